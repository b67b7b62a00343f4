// Stand-in for the ad service: this build has no ad network, so no ad is ever shown.
// ShowAd returns at once and the game goes on as it does after an ad: its caller (HUDManager's
// SOS button) gives its reward right after the call and waits for nothing.
using UnityEngine;

public class AdManager : Manager
{
	private static AdManager s_instance;

	private bool m_hasInitialized = false;

	public static AdManager Instance { get { return s_instance; } }

	private void Awake()
	{
		s_instance = this;
	}

	public override void Initialize(params object[] param)
	{
		m_hasInitialized = true;
	}

	public override bool HasInitialized()
	{
		return m_hasInitialized;
	}

	/// <summary>
	/// Would show an ad; no ad is shown here.
	/// </summary>
	public void ShowAd(bool show)
	{
	}
}
