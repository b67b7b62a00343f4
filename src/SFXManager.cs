using UnityEngine;

/// <summary>
/// Sound effects manager of the persistent managers. The game plays its effects through
/// SoundManager, so this manager only reports itself ready once initialized.
/// </summary>
public class SFXManager : Manager
{
	private bool m_hasInitialized = false;

	public override void Initialize(params object[] param)
	{
		m_hasInitialized = true;
	}

	public override bool HasInitialized()
	{
		return m_hasInitialized;
	}
}
