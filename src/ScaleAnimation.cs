/*
 * Grows a UI transform from zero to the scale it had when opening began, and later shrinks it to
 * zero before removing itself. StartScaleUpAnimation records the current scale and zeroes it.
 * Update then runs a grow step and a shrink step each frame, and the grow step stops acting once
 * StartScaleDownAnimation sets the closing flag. Closing disables the UIManager until the shrink
 * ends. It then re-enables the UIManager, calls the end callback and destroys this component.
 */
using UnityEngine;

// This Class Shows Animation of a Transform Object scaling With the Original Size Factor
// Only Used for UI Widget
public class ScaleAnimation : MonoBehaviour
{
  public enum ScaleAxis
  {
    X = 0,
    Y,
    XandY,
    NONE
  }

  public delegate void EndAnimDelegate();

  /// <summary>
  /// Scale units per second on each animated axis. At 60 frames per second a step is 0.1, so
  /// growing to a scale of 1 takes about ten frames.
  /// </summary>
  private const float ANIMATION_SPEED = 6.0f;
  private Vector3 m_startScale = Vector3.zero;
  /// <summary>
  /// NONE animates both axes just as XandY does, because only X and Y exclude an axis.
  /// </summary>
  private ScaleAxis m_animationType = ScaleAxis.NONE;
  private bool m_isClosing = false;
  private EndAnimDelegate m_endDeleg = null;
  public bool IsOpeningDone
  {
    get
    {
      // This returns true once the scale matches the start scale, so it stays false while the
      // panel is still growing, and again while it shrinks to close.
      if (transform.localScale == m_startScale)
      {
        return true;
      }
      return false;
    }
  }

  public void StartScaleUpAnimation(ScaleAxis sA)
  {
    m_animationType = sA;
    _InitializeAnimation();
    _StartUpAnimation();
  }

  /// <summary>
  /// This can run without a prior StartScaleUpAnimation; the axis mode is then NONE and both axes
  /// shrink.
  /// </summary>
  public void StartScaleDownAnimation(EndAnimDelegate endDeleg)
  {
    if (UIManager.Instance != null)
    {
      UIManager.Instance.enabled = false;
    }
    m_endDeleg = endDeleg;
    _StartDownAnimation();
  }

  private void Update()
  {
    _UpdateAnimation(Time.deltaTime);
  }

  //===============================================================================
  // Internal
  //===============================================================================
  private void _InitializeAnimation()
  {
    if (transform != null)
    {
      m_startScale = transform.localScale;
      m_isClosing = false;
    }
  }

  private void _StartUpAnimation()
  {
    if (transform != null)
    {
      transform.localScale = Vector3.zero;
    }
  }

  private void _UpAnimation(float deltaTime)
  {
    if (transform == null || m_isClosing == true)
    {
      return;
    }
    if (transform.localScale != m_startScale)
    {
      // Setup Defualt movement
      float movemement = deltaTime * ANIMATION_SPEED;
      Vector3 curScale = transform.localScale;

      // X axis animatino
      if (m_animationType != ScaleAxis.Y)
      {
        curScale.x += movemement;
        if (curScale.x >= m_startScale.x)
        {
          curScale.x = m_startScale.x;
        }
      }
      else
      {
        // An axis left out of the animation is held at its start value rather than at zero.
        curScale.x = m_startScale.x;
      }
      // Y axis animation
      if (m_animationType != ScaleAxis.X)
      {
        curScale.y += movemement;
        if (curScale.y >= m_startScale.y)
        {
          curScale.y = m_startScale.y;
        }
      }
      else
      {
        curScale.y = m_startScale.y;
      }
      curScale.z = 1.0f;

      // Substitute the Data
      transform.localScale = curScale;
    }
  }

  private void _StartDownAnimation()
  {
    m_isClosing = true;
  }

  private void _DownAnimation(float deltaTime)
  {
    if (transform == null)
    {
      return;
    }
    if (m_isClosing == true)
    {
      // Ends when either axis reaches zero. In a one-axis animation the other axis is held at its
      // start scale, so only the animated axis can end it.
      if (transform.localScale.x == 0.0f || transform.localScale.y == 0.0f)
      {
        if (UIManager.Instance != null)
        {
          UIManager.Instance.enabled = true;
        }

        if (m_endDeleg != null)
        {
          m_endDeleg();
        }

        // Only this component is destroyed; the object stays with zero scale on the animated axis.
        Destroy(this);
        return;
      }
      // Setup Defualt movement
      float movemement = deltaTime * (-ANIMATION_SPEED);
      Vector3 curScale = transform.localScale;

      // X axis animatino
      if (m_animationType != ScaleAxis.Y)
      {
        curScale.x += movemement;
        if (curScale.x <= 0.0f)
        {
          curScale.x = 0.0f;
        }
      }
      else
      {
        curScale.x = m_startScale.x;
      }
      // Y axis animation
      if (m_animationType != ScaleAxis.X)
      {
        curScale.y += movemement;
        if (curScale.y <= 0.0f)
        {
          curScale.y = 0.0f;
        }
      }
      else
      {
        curScale.y = m_startScale.y;
      }

      // Substitute the Data
      transform.localScale = curScale;
    }
  }

  //===============================================================================
  // Update
  //===============================================================================
  private void _UpdateAnimation(float deltaTime)
  {
    // Both steps run each frame, and their own checks decide which one acts. Growing stops once
    // the scale equals the start scale, and shrinking acts only while closing.
    _UpAnimation(deltaTime);
    _DownAnimation(deltaTime);
  }
}
