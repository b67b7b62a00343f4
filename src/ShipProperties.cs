/*
 * Holds the ship's scene references: internal and external objects, four structures, idle
 * positions and sprites, and its galaxy position. EnableStructs switches the idle, research,
 * armory and manufacture structures on or off together, but a structure marked locked through
 * UnlockStruct stays off. UnlockStruct only records the flag, so the change takes effect on the
 * next EnableStructs call.
 */
using UnityEngine;

public class ShipProperties : Properties
{
	[SerializeField]
	private GameObject m_shipInternal = null;

	[SerializeField]
	private GameObject m_shipExternal = null;

	[SerializeField]
	private GameObject m_researchStruct = null;

	[SerializeField]
	private GameObject m_armoryStruct = null;

	[SerializeField]
	private GameObject m_manufactureStruct = null;
	
	[SerializeField]
	private GameObject m_idleStruct = null;
	
	/// <summary>
	/// Two integers. The getter returns this same array, so callers can change it in place, and the
	/// setter replaces it.
	/// </summary>
	[SerializeField]
	private int[] m_galaxyPosition = new int[2];

	// structures might be locked in the dev menu
	// we use theses to prevent galaxy view from enabling them
	private bool m_isResUnlocked = true;

	private bool m_isArmUnlocked = true;

	private bool m_isManUnlocked = true;

	private bool m_isIdlUnlocked = true;

	// idle struct
	[SerializeField]
	private Transform[] m_idleTransforms = new Transform[5];

	/// <summary>
	/// Background and foreground renderers for the idle slots. They stay empty arrays unless
	/// assigned in the Inspector.
	/// </summary>
	[SerializeField]
	private SpriteRenderer[] m_idleBgs = new SpriteRenderer[0];

	[SerializeField]
	private SpriteRenderer[] m_idleFgs = new SpriteRenderer[0];

	/// <summary>
	/// The internal and external ship objects are not touched, and a null structure reference is
	/// skipped.
	/// </summary>
	public void EnableStructs(bool isEnabled) {
		if(m_idleStruct != null) {
			m_idleStruct.SetActive(!m_isIdlUnlocked ? false : isEnabled);
		}
		
		if(m_researchStruct != null) {
			m_researchStruct.SetActive(!m_isResUnlocked ? false : isEnabled);
		}

		if(m_armoryStruct != null) {
			m_armoryStruct.SetActive(!m_isArmUnlocked ? false : isEnabled);
		}

		if(m_manufactureStruct != null) {
			m_manufactureStruct.SetActive(!m_isManUnlocked ? false : isEnabled);
		}
	}

	/// <summary>
	/// Matches by reference against the four structures; an object that is none of them changes
	/// nothing.
	/// </summary>
	public void UnlockStruct(GameObject obj, bool isUnlocked) {
		if(obj == m_idleStruct) {
			m_isIdlUnlocked = isUnlocked;
		}
		
		if(obj == m_researchStruct) {
			m_isResUnlocked = isUnlocked;
		}

		if(obj == m_armoryStruct) {
			m_isArmUnlocked = isUnlocked;
		}

		if(obj == m_manufactureStruct) {
			m_isManUnlocked = isUnlocked;
		}
	}

	public int[] GalaxyPosition {
		get {
			return m_galaxyPosition;
		}
		set {
			m_galaxyPosition = value;
		}
	}

	public GameObject ShipInternal {
		get {
			return m_shipInternal;
		}
	}

	public GameObject ShipExternal {
		get {
			return m_shipExternal;
		}
	}

	public GameObject ResearchStruct {
		get {
			return m_researchStruct;
		}
	}

	public GameObject ArmoryStruct {
		get {
			return m_armoryStruct;
		}
	}

	public GameObject ManufactureStruct {
		get {
			return m_manufactureStruct;
		}
	}
	
	public GameObject IdleStruct {
		get {
			return m_idleStruct;
		}
	}
	
	/// <summary>
	/// Returns the serialized idle transforms, five slots by default.
	/// </summary>
	public Transform[] IdlePositions {
		get {
			return m_idleTransforms;
		}
	}
	
	public SpriteRenderer[] IdleBgs {
		get {
			return m_idleBgs;
		}
	}
	
	public SpriteRenderer[] IdleFgs {
		get {
			return m_idleFgs;
		}
	}

}
