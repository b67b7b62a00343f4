/*
 * Base for window scenes: a per-instance cancellable flag that subclasses check before closing,
 * and a static double-tap switch shared by every window scene.
 */
using UnityEngine;

public class WindowedScene : Scene
{
	protected bool m_isCancellable = true;
	protected static bool s_enabled = true;
	
	public static bool IsDoubleTapEnabled()
	{
        return s_enabled;
	}
	
	public static void SetDoubleTapEnabled(bool isEnabled)
	{
        s_enabled = isEnabled;
	}

    public virtual void _CheckDoubleTap()
    {
        if (!s_enabled)
            return;
	}
	
	public bool IsCancellable()
	{
		return m_isCancellable;
	}
	
	public void SetCancellable(bool isCancellable)
	{
		m_isCancellable = isCancellable;
	}
}
