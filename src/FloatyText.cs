using UnityEngine;

/// <summary>
/// A short text (a gain or a cost) that rises from a point of the HUD and fades away.
/// HUDManager places the prefab, fills NormText and shows BG if asked; the text then ends through
/// HUDManager.DestroyFloatyText, which also stops tracking it.
/// </summary>
public class FloatyText : MonoBehaviour
{
	private const float LIFETIME	= 1.5f;		// seconds from start to end
	private const float FADE_TIME	= 0.5f;		// the last seconds, in which the text fades out
	private const float RISE_SPEED	= 60.0f;	// UI units (screen pixels) per second

	[SerializeField]
	private GameObject	m_bg = null;			// backing shown behind the text
	[SerializeField]
	private TextMesh	m_normText = null;

	private Vector3		m_startPos;
	private Transform	m_anchor;
	private float		m_time;
	private bool		m_isRunning = false;

	public GameObject BG { get { return m_bg; } }

	public TextMesh NormText { get { return m_normText; } }

	/// <summary>
	/// Rises from a fixed position of the UI camera's space.
	/// </summary>
	public void Initialize(Vector3 worldPos)
	{
		Initialize(worldPos, null);
	}

	/// <summary>
	/// Rises from worldPos, the anchor's place on the HUD, and keeps above the anchor while the
	/// game camera pans or zooms. The anchor is an object of the game world, seen through the game
	/// camera (HUDManager's anchors are heroes' icons and idle spots).
	/// </summary>
	public void Initialize(Vector3 worldPos, Transform anchor)
	{
		m_startPos = worldPos;
		m_anchor = anchor;
		m_time = 0.0f;
		m_isRunning = true;
		transform.position = worldPos;
	}

	private void Update()
	{
		if (!m_isRunning)
		{
			return;
		}

		m_time += Time.deltaTime;

		Vector3 position = _AnchorPosition();
		position.y += RISE_SPEED * m_time;
		transform.position = position;

		if (m_normText != null && m_time > LIFETIME - FADE_TIME)
		{
			Color color = m_normText.color;
			color.a = Mathf.Clamp01((LIFETIME - m_time) / FADE_TIME);
			m_normText.color = color;
		}

		if (m_time >= LIFETIME)
		{
			m_isRunning = false;
			if (HUDManager.Instance != null)
			{
				HUDManager.Instance.DestroyFloatyText(gameObject);
			}
			else
			{
				Destroy(gameObject);
			}
		}
	}

	private Vector3 _AnchorPosition()
	{
		if (m_anchor == null || CameraManager.Instance == null || CameraManager.Instance.GameCamera == null
			|| UIManager.Instance == null || UIManager.Instance.UICamera == null)
		{
			return m_startPos;
		}

		Vector3 screenPos = CameraManager.Instance.GameCamera.WorldToScreenPoint(m_anchor.position);
		Vector3 position = UIManager.Instance.UICamera.ScreenToWorldPoint(screenPos);
		position.z = m_startPos.z;
		return position;
	}
}
