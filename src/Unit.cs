/*
 * Holds a unit's race and its three stats, set once by the constructor, and exposes them through
 * virtual read-only properties that subclasses may override; the icon keeps its SpriteID.Size
 * default unless a subclass assigns m_icon.
 */
using UnityEngine;

public class Unit : Base
{
	#region PROTECTED_VARS

	protected SpriteID m_icon = SpriteID.Size;
	protected RaceID m_race = RaceID.Size;
	protected Stats m_stats = new Stats();

	#endregion PROTECTED_VARS

	#region PROTECTED_FUNC

	protected Unit( string name, RaceID race, int STA, int KNW, int ABL )
		: base( name )
	{
		m_race = race;
		m_stats = new Stats( STA, KNW, ABL );
	}

	#endregion PROTECTED_FUNC

	#region PUBLIC_FUNC

	public virtual SpriteID Icon
	{
		get
		{
			return m_icon;
		}
	}

	public virtual int STAMINA
	{
		get
		{
			return m_stats.stamina;
		}
	}

	public virtual int KNOWLEDGE
	{
		get
		{
			return m_stats.knowledge;
		}
	}

	public virtual int ABILITY
	{
		get
		{
			return m_stats.ability;
		}
	}

	public virtual RaceID Race
	{
		get
		{
			return m_race;
		}
	}

	#endregion PUBLIC_FUNC
}
