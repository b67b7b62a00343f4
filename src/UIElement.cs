using UnityEngine;

/// <summary>
/// Rectangle hit testing for UI elements, taken from a BoxCollider2D that is then removed so the
/// physics collider does not stay on the object.
/// </summary>
public class UIElement : MonoBehaviour {
	public enum Pivot {
		CENTER,
		RIGHT,
		NONE
	}

	/// ---- Collider Bounds

	protected Vector2 m_colliderSize = Vector2.zero;
	protected Vector2 m_colliderCenter = Vector2.zero;
	private Pivot m_currentPivot = Pivot.NONE;

	// Initialize Collider Method for Elements where Unity script is placed in the left pivot position

	public virtual void InitializeCollider () {
		_InitializeColliderRegion ();
	}
	
	// Initialize Collider Method for Elements where Unity script is not placed in the left pivot position
	
	public virtual void InitializeCollider (Pivot uiPivot) {
		m_currentPivot = uiPivot;
		_InitializeColliderRegion ();
	}

	public virtual bool IsHit (Vector2 worldPos) {
		if (m_currentPivot == Pivot.CENTER) {
			return _IsCenterPivotHit (worldPos);
		} else if (m_currentPivot == Pivot.RIGHT) {
			return _IsRightPivotHit (worldPos);
		}
		return _IsHit (worldPos);
	}

	public float Height {
		// m_colliderSize holds half extents, so full height and width are twice the stored value.
		get { return m_colliderSize.y * 2.0f; }
	}
	public float Top {
		get { return Center.y + m_colliderSize.y; }
	}
	public float Bottom {
		get { return Center.y - m_colliderSize.y; }
	}

	public float Width {
		get { return m_colliderSize.x * 2.0f; }
	}
	public float Left {
		get { return Center.x - m_colliderSize.x; }
	}
	public float Right {
		get { return Center.x + m_colliderSize.x; }
	}

	public Vector2 Center {
		get { return (Vector2)transform.position + m_colliderCenter; }
	}

	// Method for initializing collider region if UI element has size

	private void _InitializeColliderRegion () {
		BoxCollider2D boxCollider = gameObject.GetComponent <BoxCollider2D> ();
		if (boxCollider != null) {
			float scaleX = transform.lossyScale.x;
			float scaleY = transform.lossyScale.y;
			
			// With a pivot set, scale is applied at hit time instead, so it is not baked in here
			// as well.
			if (m_currentPivot != Pivot.NONE) {
				scaleX = 1;
				scaleY = 1;
			}
			
			m_colliderCenter = new Vector2 (boxCollider.center.x * scaleX, boxCollider.center.y * scaleY);
			
			Quaternion localRotAngle = transform.localRotation;
			// A local rotation of about ±90° on Z (x, y = 0; |w|, |z| rounded to 0.7) swaps width
			// and height.
			if (localRotAngle.y == 0f && localRotAngle.x == 0f && Mathf.Abs (Mathf.RoundToInt (localRotAngle.w * 10f) * 0.1f) == 0.7f && Mathf.Abs (Mathf.RoundToInt (localRotAngle.z * 10f) * 0.1f) == 0.7f) {
				m_colliderSize = new Vector2 (boxCollider.size.y * 0.5f * scaleY, boxCollider.size.x * 0.5f * scaleX);
			} else {
				m_colliderSize = new Vector2 (boxCollider.size.x * 0.5f * scaleX, boxCollider.size.y * 0.5f * scaleY);
			}
			
			// Destroy runs at the end of the frame; the size has already been copied out, so later
			// reads do not need the collider.
			Destroy (boxCollider);
		}
		else {
			Debug.LogError ("UIElements must have a BoxCollider2D component");
		}
	}

	// Method for checking if the element is hit if placed on a center pivot

	private bool _IsCenterPivotHit (Vector2 worldPos) {
		Vector3 scale = transform.lossyScale;


		float vertBound = Mathf.Abs (Top - Bottom);
		// The bound is half the stored height times the current lossy scale, so scale changes
		// after initialisation still count.
		vertBound *= scale.y * 0.5f;
		if (worldPos.y > Center.y - vertBound && worldPos.y < Center.y + vertBound) {
			float horizBound = Mathf.Abs (Right - Left);
			horizBound *= scale.x * 0.5f;
			if (worldPos.x > Center.x - horizBound && worldPos.x < Center.x + horizBound) {
				return true;
			}
		}
		return false;
	}

	// Method for checking if the element is hit if placed on a right pivot

	private bool _IsRightPivotHit (Vector2 worldPos) {
		Vector3 scale = transform.lossyScale;


		float vertBound = Mathf.Abs (Top - Bottom);
		vertBound *= scale.y * 0.5f;
		if (worldPos.y > Center.y - vertBound && worldPos.y < Center.y + vertBound) {
			float horizBound = Mathf.Abs (Right - Left);
			horizBound *= scale.x;
			// The right edge is fixed and the scaled width reaches left from it.
			if (worldPos.x > Right - horizBound && worldPos.x < Right) {
				return true;
			}
		}
		return false;
	}
	
	// Check if hit on point from top-left

	private bool _IsHit (Vector2 worldPos) {
		if (worldPos.y > Bottom && worldPos.y < Top && worldPos.x > Left && worldPos.x < Right) {
			return true;
		}
		return false;
	}
}
