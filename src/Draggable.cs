/*
 * Turns a held or moving tap into a drag. Each tap-down and tap frame adds elapsed time and
 * measures how far the touch has moved from where it began. Once either threshold is passed, it
 * fires a drag start and then drag updates until release ends the drag and resets the state. By
 * default, dragging moves the object to the point under the touch.
 */
using UnityEngine;

public class Draggable : Tappable {

	protected const float DRAG_START_TIME = 0.5f;
	protected const float DRAG_MIN_DISTANCE = 50;

	private float m_dragTime = 0;
	private Vector2 m_dragStartPos = Vector2.zero;

	protected bool m_isDragged = false;

	protected override void _Update(float dt) {
		base._Update(dt);
	}

	protected override void _OnTapDown (float dt)
	{
		m_dragStartPos = InputManager.Instance.GetTouch(0).position;
		// A new touch records its start position before the check runs, so distance is measured
		// from where this touch began.
		_CheckIfDragged(dt);
		base._OnTapDown (dt);
	}
	protected override void _OnTap(float dt) {
		_CheckIfDragged(dt);
		base._OnTap(dt);
	}
	protected override void _OnTapUp (float dt)
	{
		if (m_isDragged) {
			// The drag end runs before the flags are cleared, so overrides still see m_isDragged
			// as true.
			_OnDragEnd(dt);
		}
		m_dragTime = 0;
		m_isDragged = false;
		base._OnTapUp (dt);
	}

	private void _CheckIfDragged(float dt) {
		// Check time passed to make sure player wants to drag
		m_dragTime += dt;
		if(_CheckDragTime() || _CheckDragDistance()) {
			if(!m_isDragged) {
				// The frame that recognizes the drag only calls _OnDragStart; _OnDrag begins on
				// the next tap frame.
				_OnDragStart(dt);
				m_isDragged = true;
			} else if (m_isDragged) {
				_OnDrag(dt);
			}
		}
	}

	private bool _CheckDragTime() {
		return m_dragTime > DRAG_START_TIME;
	}
	private bool _CheckDragDistance() {
		return (Vector2.Distance(m_dragStartPos,InputManager.Instance.GetTouch(0).position) > DRAG_MIN_DISTANCE);
	}
	
	/// <summary>
	/// When dragging is recognized
	/// </summary>
	/// <param name="dt">Dt.</param>
	protected virtual void _OnDragStart(float dt) {

	}
	/// <summary>
	/// When dragging
	/// </summary>
	/// <param name="dt">Dt.</param>
	protected virtual void _OnDrag(float dt) {
		Vector3 startPos = CameraManager.Instance.GameCamera.ScreenToWorldPoint(InputManager.Instance.GetTouch(0).position);
		startPos.z = 0;
		transform.position = startPos;
	}
	/// <summary>
	/// When dragging ends
	/// </summary>
	/// <param name="dt">Dt.</param>
	protected virtual void _OnDragEnd(float dt) {

	}
}
