using UnityEngine;

/// <summary>
/// Button which is aware of starting tap, ending tap, and animates upon tap.
/// </summary>
public class TapButton : UIButton {

    /// <summary>
    /// Callback function delegate. Takes no parameters, returns a bool.
    /// </summary>
    public delegate bool TapDelegate();

    /// <summary>
    /// Callback function delegate. Takes a GameObject as parameter, returns void.
    /// </summary>
    public delegate void ParamDelegate(GameObject callerObj);

    /// <summary>
    /// Animation style for the button when it's tapped.
    /// </summary>
    public enum AnimationType {
        DEFAULT,
        CHANGE_SPRITE
    }
    /// <summary>
    /// Each half of the default scale animation lasts this long, so a tap grows the button for
    /// 0.05s and shrinks it back for 0.05s.
    /// </summary>
    private const float DEFAULT_TAP_TIME = 0.05f;
    /// <summary>
    /// Peak scale at the top of the tap animation, relative to the scale captured at Initialize.
    /// </summary>
    private const float ON_TAP_SCALE = 1.1f;

    protected AnimationType m_currAnimType = AnimationType.DEFAULT;

    protected float m_tapAnimDuration = DEFAULT_TAP_TIME; //default duration if not initialized to something else

    /// <summary>
    /// -1 means no animation is running. _OnTapStart only starts an animation from -1, and the
    /// checks compare against exactly -1.
    /// </summary>
    protected float m_tapAnimTimer = -1;
    /// <summary>
    /// The sign sets the direction the timer moves: +1 grows, -1 shrinks, 0 holds the timer still.
    /// </summary>
    protected float m_tapAnimMultiplier = 1;

    // Sprite stuff. Not sure what this should get factored into.
    private SpriteRenderer m_buttonRenderer;
    private Sprite m_defaultSprite;
    private Sprite m_tappedSprite;

    // Callback delegates
    private TapDelegate m_onTapStartDelegate;
    private TapDelegate m_onTapEndDelegate;
    private TapDelegate m_willUseAnimationDelegate;
    private TapDelegate m_willEndAnimationDelegate;
    private ParamDelegate m_onTapParamDelegate;

	// Initialize
    public new void Initialize() {
        base.Initialize(UIButton.ButtonTypes.NONE);
        _InitializeAnimation(DEFAULT_TAP_TIME);
    }

	// Initialize with specified tap animation duration.
    public void Initialize(float tapAnimDuration) {
        base.Initialize(UIButton.ButtonTypes.NONE);
        _InitializeAnimation(tapAnimDuration);
    }

    // Initialize with button type and tap animation duration.
    public void Initialize(UIButton.ButtonTypes type, float tapAnimDuration) {
        base.Initialize(type);
        _InitializeAnimation(tapAnimDuration);
    }

    // Initialize with button type and default tap animation.
    public override void Initialize(UIButton.ButtonTypes type) {
        base.Initialize(type);
        _InitializeAnimation(DEFAULT_TAP_TIME);
    }

    private void _InitializeAnimation(float tapAnimDuration) {
        m_tapAnimDuration = tapAnimDuration;
        m_tapAnimTimer = -1;
        // A multiplier of 0 keeps the timer frozen until _StartTapAnimation sets it to 1.
        m_tapAnimMultiplier = 0;
        m_currAnimType = AnimationType.DEFAULT;
    }
    
    // On mouse up, try to tap. Unity hook.
	protected override bool _OnMouseUp() {
        base._OnMouseUp();

        // The base result is discarded. A release counts as a tap unless the start delegate vetoes
        // it.
        return _OnTapStart();
    }

    // On mouse down, select sprite. Unity hook.
    protected override void _OnMouseDown()
    {
        base._OnMouseDown();
        // Pressing shows the tapped sprite right away, unless the animation check delegate
        // refuses.
        SelectSprite();
    }

    public override void UpdateButton(float deltaTime) {
        _UpdateTapAnimation(deltaTime);
    }

    public void DisableAnimation() {
        // With no scaler and a duration of 0, nothing scales. The timer still turns negative on
        // the first update, so the end callbacks fire on the second update after the tap.
        m_scaler = null;
        m_tapAnimDuration = 0;
    }

    /// <summary>
    /// The renderer's current sprite becomes the default, so set it before calling this. Call this
    /// after Initialize, because Initialize puts the type back to DEFAULT. It replaces any duration
    /// given to Initialize with 0.1s.
    /// </summary>
    public void UseSpriteChangeAnimation(Sprite tappedSprite) {
        m_buttonRenderer = this.gameObject.GetComponent<SpriteRenderer>();
        
        if (m_buttonRenderer != null) {
            m_defaultSprite = m_buttonRenderer.sprite;
        }

        m_tappedSprite = tappedSprite;

        m_tapAnimDuration = 0.1f;

        m_currAnimType = AnimationType.CHANGE_SPRITE;
    }

    public void ResetSprite() {
        if (m_buttonRenderer == null || m_defaultSprite == null) {
            return;
        }

        // The return value is ignored. The delegate is only called when there is a renderer and a
        // default sprite to restore.
        if (m_willEndAnimationDelegate != null) {
            m_willEndAnimationDelegate();
        }

        m_buttonRenderer.sprite = m_defaultSprite;
    }

    public void SelectSprite() {
        // A check delegate returning false leaves whatever sprite is showing.
        if (m_willUseAnimationDelegate != null && m_willUseAnimationDelegate() == false) {
            return;
        }

        if (m_buttonRenderer == null || m_tappedSprite == null) {
            return;
        }

        m_buttonRenderer.sprite = m_tappedSprite;
    }

    /// <summary>
    /// Tap animation start.
    /// </summary>
    protected virtual void _StartTapAnimation() {
        m_tapAnimTimer = 0;
        m_tapAnimMultiplier = 1;

        if (m_currAnimType == AnimationType.CHANGE_SPRITE) {
            // Starting at the full duration makes the next update end the animation and fire the
            // end callbacks. The sprite is restored immediately.
            m_tapAnimTimer = m_tapAnimDuration;
            ResetSprite();
        }
    }

    /// <summary>
    /// Update the current tap animation.
    /// </summary>
    protected virtual void _UpdateTapAnimation(float deltaTime)
    {
        if (m_tapAnimTimer != -1) {
            //For default animation
            if (m_currAnimType == AnimationType.DEFAULT) {
                _DefaultAnimation();

                // Example with a 0.05s duration: the scale rises 1.0 to 1.1 over about 0.05s, then
                // falls back. The end callbacks fire once the timer drops to 0 or below.
                if (m_tapAnimTimer >= m_tapAnimDuration) {
                    // The timer can overshoot the duration by one frame. Mathf.Lerp clamps its
                    // ratio, so the scale caps at 1.1.
                    m_tapAnimMultiplier = -1;
                } else if (m_tapAnimTimer <= 0 && m_tapAnimMultiplier < 0) {
                    m_tapAnimTimer = -1;
                    m_tapAnimMultiplier = 0;
                    _OnTapEnd();
                    return;
                }
            } else if (m_currAnimType == AnimationType.CHANGE_SPRITE) {
                _ChangeSpriteAnimation();

                if (m_tapAnimTimer >= m_tapAnimDuration) {
                    m_tapAnimTimer = -1;
                    _OnTapEnd();
                    return;
                } else if (m_tapAnimTimer >= m_tapAnimDuration * 0.5f && m_buttonRenderer != null) {
                    m_buttonRenderer.sprite = m_defaultSprite;
                }
            }
        
            // The timer advances after the checks, so each check sees the previous frame's value.
            m_tapAnimTimer += deltaTime * m_tapAnimMultiplier;
        }
    }

    /// <summary>
    /// Default tap animation (scaling).
    /// </summary>
    private void _DefaultAnimation() {
        if (m_scaler != null) {
            // Example: a timer of 0.025 over 0.05 gives a ratio of 0.5 and a scale of 1.05.
            float ratio = m_tapAnimTimer / m_tapAnimDuration;
            float normScale = Mathf.Lerp(1.0f, ON_TAP_SCALE, ratio);
            m_scaler.Scale(normScale);
        }
    }

    /// <summary>
    /// Tap animation changing sprites.
    /// </summary>
    private void _ChangeSpriteAnimation() {
        // Exact comparison: this only applies on an update where the timer is exactly 0.
        if (m_tapAnimTimer == 0 && m_buttonRenderer != null) {
            m_buttonRenderer.sprite = m_tappedSprite;
        }
    }

    /// <summary>
    /// Set the delegate responsible for deciding to use the animation on tap.
    /// </summary>
    /// <param name="willUseAnimation">Delegate responsible for deciding if button will animate on tap.</param>
    public void SetAnimationCheckDelegate(TapDelegate willUseAnimation) {
        m_willUseAnimationDelegate = willUseAnimation;
    }

    /// <summary>
    /// Set the delegate called when the tapped sprite is reset.
    /// </summary>
    /// <param name="willEndAnimation">Delegate called before the button returns to its default sprite.</param>
    public void SetAnimationEndDelegate(TapDelegate willEndAnimation) {
        m_willEndAnimationDelegate = willEndAnimation;
    }

    /// <summary>
    /// Sets the delegate for on tap start. Delegate gets called when the button is pressed.
    /// </summary>
    /// <param name="tapStartDelegate">Delegate function to be stored for tap start.</param>
    public void SetStartDelegate(TapDelegate tapStartDelegate) {
        m_onTapStartDelegate = tapStartDelegate;
    }

    /// <summary>
    /// Sets the delegate for on tap end. Called after OnTapParamDelegate.
    /// </summary>
    /// <param name="tapEndDelegate">Delegate function to be stored for tap end.</param>
    public void SetEndDelegate(TapDelegate tapEndDelegate) {
        m_onTapEndDelegate = tapEndDelegate;
    }

    /// <summary>
    /// Sets the delegate for on tapped with this button as a parameter.
    /// </summary>
    /// <param name="paramDelegate">Delegate function to be stored for tap end.</param>
    public void SetParamDelegate(ParamDelegate paramDelegate) {
        m_onTapParamDelegate = paramDelegate;
    }

    /// <summary>
    /// Trigger on tap start (from delegate).
    /// </summary>
    private bool _OnTapStart() {
        // The start delegate can veto the tap. A false result makes UIManager skip its transition
        // and sound handling.
        if (m_onTapStartDelegate != null && !m_onTapStartDelegate()) {
            //tap start delegate did not allow the button to start tap
            return false;
        }

        // A tap during a running animation still reports success but does not restart the
        // animation, so the end callbacks fire once per animation.
        if (m_tapAnimTimer == -1) {
            //tap was ok to pass, start animation
            _StartTapAnimation();
        }

        return true;
    }

    /// <summary>
    /// Trigger on tap end (from delegates).
    /// </summary>
    private void _OnTapEnd() {
        // Both callbacks run when the animation finishes, not at release, and the param delegate
        // runs first.
        if (m_onTapParamDelegate != null) {
            m_onTapParamDelegate(this.gameObject);
        }

        if (m_onTapEndDelegate != null) {
            m_onTapEndDelegate();
        }
    }
}
