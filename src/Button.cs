/*
 * Gives a UI element a rectangular world-space hit area and a Scaler, and passes press and release
 * notices to overridable hooks. Subclasses call _Initialize first. It records the starting scale,
 * builds the Scaler from it, and turns any BoxCollider2D into a stored center and half-size before
 * destroying the collider. IsHit then tests points against those values plus the current position.
 * The area follows movement but not later scale changes.
 */
using UnityEngine;

public class Button : MonoBehaviour
{
  public enum ButtonTypes
  {
    TOGGLE = 0,
    TRANSITION_IN_APP,
    TRANSITION_OUT_APP,
    NONE
  }

  protected Transform m_transform = null;
  protected Scaler m_scaler = null;
  protected Vector3 m_initScale = Vector3.zero;
  protected ButtonTypes m_currentType = ButtonTypes.NONE;
  private Vector2 m_colliderSize = Vector2.zero;
  private Vector2 m_colliderCenter = Vector2.zero;

  protected virtual void _Initialize(ButtonTypes buttonType)
  {
    m_transform = transform;
    m_initScale = m_transform.localScale;
    m_scaler = new Scaler(m_transform, m_initScale);
    m_currentType = buttonType;
    _InitializeColliderRegion();
  }

  private void _InitializeColliderRegion()
  {
    BoxCollider2D collider2D = gameObject.GetComponent<BoxCollider2D>();
    if (collider2D != null)
    {
      float scaleX = transform.localScale.x;
      float scaleY = transform.localScale.y;
      // Multiplies local scales up the parent chain to get the total scale, ignoring rotation.
      // Example: own scale 1 under a parent scaled 0.5, with collider size (2, 1), gives
      // half-sizes (0.5, 0.25).
      for (Transform tempTransform = transform.parent;
           tempTransform != null; tempTransform = tempTransform.parent)
      {
        scaleX *= tempTransform.localScale.x;
        scaleY *= tempTransform.localScale.y;
      }
      m_colliderCenter = new Vector2((collider2D.center.x * scaleX), (collider2D.center.y * scaleY));
      m_colliderSize = new Vector2((collider2D.size.x * 0.5f * scaleX), (collider2D.size.y * 0.5f * scaleY));

      // Once the collider is measured it is removed, so hits come only from IsHit.
      Destroy(collider2D);
    }
  }

  /// Accessors

  // Scaler related to button
  public Scaler ButtonScaler
  {
    get { return m_scaler; }
  }

  // Current type of the button
  public ButtonTypes CurrentType
  {
    get { return m_currentType; }
  }

  /// Functions for Recieving Input from Hardware
  public void NotifyButtonDown()
  {
    _OnMouseDown();
  }

  protected virtual void _OnMouseDown()
  {
  }

  public bool NotifyButtonUp()
  {
    return _OnMouseUp();
  }

  /// <summary>
  /// The base returns false; overrides supply the value that NotifyButtonUp passes back.
  /// </summary>
  protected virtual bool _OnMouseUp()
  {
    return false;
  }

  public bool IsHit(Vector2 worldPos)
  {
    Vector2 worldPosBtn = (Vector2)transform.position;
    worldPosBtn += m_colliderCenter;
    // The comparisons are strict, so a point exactly on an edge misses. Without a BoxCollider2D
    // both vectors stay zero and no point hits.
    if (worldPos.x > (worldPosBtn.x - m_colliderSize.x) &&
        worldPos.x < (worldPosBtn.x + m_colliderSize.x) &&
        worldPos.y > (worldPosBtn.y - m_colliderSize.y) &&
        worldPos.y < (worldPosBtn.y + m_colliderSize.y))
    {
      return true;
    }
    return false;
  }


  public virtual void UpdateButton(float deltaTime)
  {

  }
}
