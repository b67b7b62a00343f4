using UnityEngine;

//===============================================================================
// This Class Scales the Transform Object With the Original Size Factor
// Only Used for UI Widget
//===============================================================================
public class Scaler
{
  // Target transform which we will be scaling
  private Transform m_target = null;
  // Initial Scale Factor
  private Vector3 m_initScale = Vector3.zero;

  public Scaler(Transform target)
  {
    m_target = target;
    // This reads the scale at construction. A null target throws here, unlike the check in Scale.
    m_initScale = m_target.localScale;
  }

  public Scaler(Transform target, Vector3 initScale)
  {
    m_target = target;
    m_initScale = initScale;
  }

  // Scaled Animation function should be called for each frame
  // that is generated from the (Unity) main loop
  public void Scale(float multiplier)
  {
    if (m_target == null)
    {
      return;
    }

    // The multiplier applies to the initial scale each time, so calls set the size rather than
    // accumulate. Z is left at its initial value.
    Vector3 newScale = m_initScale;
    newScale.x *= multiplier;
    newScale.y *= multiplier;
    m_target.localScale = newScale;
  }
}
