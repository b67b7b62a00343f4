using UnityEngine;

/// <summary>
/// A world object the player can tap (planet, building, hero icon). Each frame it reads the touch
/// that InputManager tracks and calls the hooks: _OnTapDown when a touch goes down on this object,
/// _OnTap every frame that touch is held, _OnTapUp when it is lifted, and _OnDoubleTap when that
/// lift completes a double tap. Only the touch that went down on the object reaches _OnTap and
/// _OnTapUp, wherever the finger is by then. A touch finds the object through its collider.
/// </summary>
[RequireComponent(typeof(Collider2D))]
public class Tappable : MonoBehaviour
{
	/// <summary>
	/// True while the current touch belongs to this object: set when it goes down here, cleared
	/// when it is lifted. A subclass may set it to take over a touch already held.
	/// </summary>
	protected bool	m_isTapped = false;

	private bool	m_isInputMasterEnabled = true;

	private void Update()
	{
		_Update(Time.deltaTime);
	}

	/// <summary>
	/// While disabled the object ignores every touch (the tutorial locks planets this way).
	/// </summary>
	public void SetInputMasterEnabled(bool isInputMasterEnabled)
	{
		m_isInputMasterEnabled = isInputMasterEnabled;
	}

	/// <summary>
	/// Enables input again and forgets any touch the object held.
	/// </summary>
	public void ResetInput()
	{
		m_isInputMasterEnabled = true;
		m_isTapped = false;
	}

	protected virtual void _Update(float dt)
	{
		InputManager input = InputManager.Instance;
		if (input == null || !m_isInputMasterEnabled)
		{
			return;
		}

		if (input.OnDown())
		{
			// InputManager's hits are those of the touch that just went down.
			m_isTapped = input.WillHitTappable(gameObject);
			if (m_isTapped)
			{
				_OnTapDown(dt);
			}
		}
		else if (input.OnPress())
		{
			if (m_isTapped)
			{
				_OnTap(dt);
			}
		}
		else if (input.OnUp())
		{
			if (m_isTapped)
			{
				m_isTapped = false;
				_OnTapUp(dt);

				// The lift that completes a double tap on this object.
				if (input.OnDoubleTapSuccess())
				{
					_OnDoubleTap(dt);
				}
			}
		}
	}

	protected virtual void _OnTapDown(float dt)
	{
	}

	protected virtual void _OnTap(float dt)
	{
	}

	protected virtual void _OnTapUp(float dt)
	{
	}

	protected virtual void _OnDoubleTap(float dt)
	{
	}
}
