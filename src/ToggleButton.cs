using UnityEngine;

/// <summary>
/// Button responsible for toggling features on/off (and looking pretty).
/// </summary>
public class ToggleButton : UIButton {

    /// <summary>
    /// Callback function delegate. Takes no parameters, returns a bool.
    /// </summary>
    public delegate bool TapDelegate();

    protected SpriteRenderer m_spriteRenderer;

    protected Sprite m_enabledSprite;
    protected Sprite m_disabledSprite;
    /// <summary>
    /// Starts in the on state unless Initialize says otherwise.
    /// </summary>
    protected bool m_toggle = true;

    /// <summary>
    /// Callback tap delegate.
    /// </summary>
    private TapDelegate m_onTapStartDelegate;

    /// <summary>
    /// The sprites are stored before Initialize so that its _UpdateSprite shows the right state.
    /// </summary>
    public void Initialize(bool toggle, Sprite enabled, Sprite disabled) {
        m_toggle = toggle;
        m_enabledSprite = enabled;
        m_disabledSprite = disabled;
        Initialize(UIButton.ButtonTypes.TOGGLE);
    }
    public override void Initialize(UIButton.ButtonTypes type) {
        base.Initialize(type);

        // This is null when the renderer is not a SpriteRenderer, and then sprite swaps are
        // skipped.
        m_spriteRenderer = renderer as SpriteRenderer;
        _UpdateSprite();
    }

    /// <summary>
    /// Does callback on tap.
    /// </summary>
    protected override bool _OnMouseUp() {
        // Tapping does not flip the state itself. The delegate or its owner has to call Toggle.
        base._OnMouseUp();

        if (m_onTapStartDelegate != null) {
            // The delegate's return value is ignored, and the tap always counts.
            m_onTapStartDelegate();
        }

        return true;
    }

    /// <summary>
    /// Sets the delegate to be called upon tap.
    /// </summary>
    /// <param name="tDeleg">Delegate function to be stored for tap start.</param>
    public void SetDelegate(TapDelegate tDeleg) { 
        m_onTapStartDelegate = tDeleg;
    }

    /// <summary>
    /// Accessor for whether or not the toggle is toggled.
    /// </summary>
    public bool IsToggled {
        get { return m_toggle; }
    }

    /// <summary>
    /// Toggle the button visually.
    /// </summary>
    public virtual void Toggle() {
        m_toggle = !m_toggle;
        _UpdateSprite();
    }

    /// <summary>
    /// Update the sprite renderer with the correct sprite image.
    /// </summary>
    private void _UpdateSprite() {
        // If any piece is missing, the state still flips but the sprite is left as it is.
        if (m_spriteRenderer == null || m_enabledSprite == null || m_disabledSprite == null) {
            return;
        }
        m_spriteRenderer.sprite = m_toggle ? m_enabledSprite : m_disabledSprite;
    }
}
