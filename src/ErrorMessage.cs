using UnityEngine;

/// <summary>
/// Shows one of HUDManager's error messages for a while, fades it out, then ends it through
/// HUDManager.DestroyErrorMessage. A newer message destroys this one before its time.
/// </summary>
public class ErrorMessage : MonoBehaviour
{
	private const float SHOW_TIME	= 1.5f;		// seconds at full opacity
	private const float FADE_TIME	= 0.5f;		// seconds of fading after that

	private SpriteRenderer	m_renderer;
	private float			m_time = 0.0f;

	private void Start()
	{
		m_renderer = GetComponent<SpriteRenderer>();
	}

	private void Update()
	{
		m_time += Time.deltaTime;

		if (m_renderer != null && m_time > SHOW_TIME)
		{
			Color color = m_renderer.color;
			color.a = Mathf.Clamp01(1.0f - (m_time - SHOW_TIME) / FADE_TIME);
			m_renderer.color = color;
		}

		if (m_time < SHOW_TIME + FADE_TIME)
		{
			return;
		}

		// HUDManager holds the message it shows last; this one is it unless a newer message has
		// just replaced it.
		HUDManager hud = HUDManager.Instance;
		if (hud != null && hud.GetErrorMsg != null && hud.GetErrorMsg.gameObject == gameObject)
		{
			hud.DestroyErrorMessage();
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
