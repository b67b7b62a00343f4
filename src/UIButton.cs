using UnityEngine;

/// <summary>
/// Base class for buttons. Inherits from UIElement.
/// </summary>
public class UIButton : UIElement {

    public enum ButtonTypes {
        TOGGLE,
        TRANSITION_IN_APP,
        TRANSITION_OUT_APP,
        NONE
    }

    protected Transform m_transform;

    protected Scaler m_scaler;
    protected Vector3 m_initScale = Vector3.zero;

    /// <summary>
    /// Type of this button.
    /// </summary>
    protected ButtonTypes m_currentType = ButtonTypes.NONE;

    // Initialize
    public virtual void Initialize(ButtonTypes buttonType) {
        // The transform is cached once, so Initialize must run before the scaler or the transform
        // is used.
        m_transform = this.transform;

        // The scale at this moment becomes the base for the scaler. Calling Initialize while the
        // button is scaled makes that scale the new base.
        m_initScale = m_transform.localScale;
        m_scaler = new Scaler(m_transform, m_initScale);

        m_currentType = buttonType;

        InitializeCollider();
    }

    /// <summary>
    /// Accessor for button scaler component.
    /// </summary>
    public Scaler ButtonScaler {
        get { return m_scaler; }
    }

    public ButtonTypes CurrentType {
        get { return m_currentType; }
    }

    /// <summary>
    /// UIManager calls these entry points in place of Unity's mouse events.
    /// </summary>
    public void NotifyButtonDown() {
        _OnMouseDown();
    }

    /// <summary>
    /// Called when the mouse is pressed over this element.
    /// </summary>
    protected virtual void _OnMouseDown() { 

    }

    /// <summary>
    /// Called when the mouse is released over this element.
    /// </summary>
    /// <returns>True if the mouse is released on top of this element.</returns>
    public bool NotifyButtonUp() {
        return _OnMouseUp();
    }

    /// <summary>
    /// Called when the mouse is released over this element.
    /// </summary>
    /// <returns>True if the mouse is released on top of this element.</returns>
    protected virtual bool _OnMouseUp() {
        // Plain buttons report false, so UIManager does no transition or sound for them.
        return false;
    }

    /// <summary>
    /// Called by the UIManager to update the button.
    /// </summary>
    /// <param name="deltaTime">Time between frames.</param>
    public virtual void UpdateButton(float deltaTime) {
    }
}
