using UnityEngine;

/// <summary>
/// The thumb of a vertical scroll bar. Its value, PositionPercentage, runs from 1 at the top of
/// the track (where the thumb sits in the prefab) to 0 at the bottom, Initialize's length below,
/// and the thumb is kept at the place of its value. A UIPanelContainer linked to the slider
/// scrolls its panels by the value and writes it back when the panels are dragged.
/// The combat gauge's needle (Initialize without a length) runs instead from the gauge's BarStart
/// (value 0) to its BarEnd (value 1), the ends its slices are laid out between.
/// A scene hands the slider the finger that touches one of its scroll arrows (SetTouchID); while
/// that finger is held, UpdateSlider moves the thumb towards it, so holding an arrow scrolls that
/// way and sliding along the track drags the thumb.
/// </summary>
public class UISlider : MonoBehaviour
{
	public enum ScrollingState
	{
		NONE,
		UP,
		DOWN,
	}

	private const float	SCROLL_SPEED = 1.0f;	// value per second: the whole track in one second
	private const float	REACHED = 0.005f;		// closer to the finger than this, the thumb stays
	private const int	NO_TOUCH = -1;

	private float			m_length = 0.0f;		// track length below the top, in the parent's space
	private Vector3			m_topPosition;			// local position of the thumb at value 1
	private float			m_position = 1.0f;
	private int				m_touchID = NO_TOUCH;
	private Transform		m_barStart;				// the gauge's ends, for a needle
	private Transform		m_barEnd;
	private ScrollingState	m_scrollDirection = ScrollingState.NONE;

	/// <summary>
	/// A slider with a track of the given length, below the thumb's present place.
	/// </summary>
	public void Initialize(float length)
	{
		m_length = Mathf.Max(length, 0.0f);
		m_topPosition = transform.localPosition;
		_PlaceThumb();
	}

	/// <summary>
	/// The combat gauge's needle, placed at its value between its siblings BarStart and BarEnd.
	/// </summary>
	public void Initialize()
	{
		m_barStart = transform.parent.Find("BarStart");
		m_barEnd = transform.parent.Find("BarEnd");
	}

	/// <summary>
	/// From 0 (bottom) to 1 (top); values outside are clamped.
	/// </summary>
	public float PositionPercentage
	{
		get
		{
			return m_position;
		}
		set
		{
			m_position = Mathf.Clamp01(value);
			_PlaceThumb();
		}
	}

	/// <summary>
	/// True while the slider follows a finger.
	/// </summary>
	public bool IsScrolling { get { return m_touchID != NO_TOUCH; } }

	/// <summary>
	/// The way the thumb moves towards the finger; NONE when it is not scrolling or has reached it.
	/// </summary>
	public ScrollingState ScrollDirection { get { return m_scrollDirection; } }

	/// <summary>
	/// The slider follows the finger with this id until it is lifted.
	/// </summary>
	public void SetTouchID(int touchID)
	{
		m_touchID = touchID;
	}

	public void UpdateSlider(float dt)
	{
		m_scrollDirection = ScrollingState.NONE;
		if (m_touchID == NO_TOUCH)
		{
			return;
		}

		// The finger is let go once it is lifted or no longer reported.
		TapHandler.Touch touch;
		if (!_FindTouch(out touch) || touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
		{
			m_touchID = NO_TOUCH;
			return;
		}

		if (m_length <= 0.0f || UIManager.Instance == null)
		{
			return;
		}

		// Distances along the track in value units: the track's world length is value 1.
		float scaleY = (transform.parent != null) ? transform.parent.lossyScale.y : 1.0f;
		float worldLength = m_length * scaleY;
		if (worldLength <= 0.0f)
		{
			return;
		}

		float toFinger = (UIManager.Instance.ScreentoWorldPos(touch.position).y - transform.position.y) / worldLength;
		float step = SCROLL_SPEED * dt;

		if ((toFinger > REACHED && m_position < 1.0f) || (toFinger < -REACHED && m_position > 0.0f))
		{
			m_scrollDirection = (toFinger > 0.0f) ? ScrollingState.UP : ScrollingState.DOWN;
			PositionPercentage = m_position + Mathf.Clamp(toFinger, -step, step);
		}
	}

	private bool _FindTouch(out TapHandler.Touch touch)
	{
		for (int i = 0; i < TapHandler.TouchCount; ++i)
		{
			touch = TapHandler.GetTouch(i);
			if (touch.fingerId == m_touchID)
			{
				return true;
			}
		}

		touch = default(TapHandler.Touch);
		return false;
	}

	private void _PlaceThumb()
	{
		if (m_barStart != null)
		{
			transform.position = Vector3.Lerp(m_barStart.position, m_barEnd.position, m_position);
			return;
		}
		if (m_length <= 0.0f)
		{
			return;
		}

		Vector3 position = m_topPosition;
		position.y -= (1.0f - m_position) * m_length;
		transform.localPosition = position;
	}
}
