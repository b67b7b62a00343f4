using UnityEngine;
using System.Collections.Generic;

public class UIManager : MonoBehaviour {

    /// <summary>
    /// Screen position enum. Combination of vertical and horizontal positions.
    /// </summary>
    public enum ScreenPosition
    {
        /// <summary>
        /// The values are numbered row by row. The row comes from the value range and the column
        /// from the value mod 3.
        /// </summary>
        UPPER_LEFT = 1,
        UPPER_CENTER = 2,
        UPPER_RIGHT = 3,
        MIDDLE_LEFT = 4,
        MIDDLE_CENTER = 5,
        MIDDLE_RIGHT = 6,
        LOWER_LEFT = 7,
        LOWER_CENTER = 8,
        LOWER_RIGHT = 9
    }

    /// <summary>
    /// Time delay for switching UI elements on or off to be activated by input.
    /// </summary>
    private const float TAP_TIME_OUT = 1.0f;
	private const int MENU_UI_LAYER = 8;	// Should line up.

    private static UIManager s_instance;

    private Camera m_camera;

    /// <summary>
    /// Root object for UI. Top object to this script.
    /// </summary>
    private GameObject m_activeObj;

    private UIButton m_transitionButton;

    /// <summary>
    /// Current time that has passed.
    /// </summary>
    private float m_timePassed;

    // A list of buttons that are active.
    private List<UIButton> m_activeButtons;

    /// <summary>
    /// Which button will get the current event for mouse down and mouse up.
    /// </summary>
    private UIButton m_currButton;

    /// <summary>
    /// Master switch to disable input for UI.
    /// </summary>
    private bool m_isInputMasterEnabled = true;

    /// <summary>
    /// call to re-initialize this UI manager. i.e. for clientsetup
    /// </summary>
    public void Initialize() {
        // A GameObject tagged "UICamera" must exist, or this throws.
        m_camera = GameObject.FindGameObjectWithTag("UICamera").camera;
        m_timePassed = TAP_TIME_OUT;
	}
	
	/// <summary>
	/// Accessor for the UI Manager instance.
	/// </summary>
	public static UIManager Instance {
		get {
			return s_instance;
		}
	}
    
    public Camera UICamera
    {
        get
        {
            return m_camera;
        }
    }

    public GameObject UIActiveGameObject
    {
        get
        {
            return m_activeObj;
        }
        set
        {
            _ChangeUIActiveGameObject(value);
        }
    }
    
    /// <summary>
    /// Is exception to only update and activate certain UIs on screen.
    /// </summary>
    public bool IsInputExceptionOn {
        // A non-null list means only the listed buttons receive updates and input.
        get { return m_activeButtons != null; }
    }
    
    //Utility functions   
    public static void PositionOnScreen(Transform toPosition, UIManager.ScreenPosition sPos)
    {
		if(toPosition != null && Instance != null)
		{
	        Vector2 screenPosition = Vector2.zero;
	         
	        // Values 1-6 sit at the top or middle of the screen. Values 7-9 keep y = 0, the bottom
	        // edge in Unity screen coordinates.
	        if (sPos <= ScreenPosition.MIDDLE_RIGHT)
	        {
	            screenPosition.y = Screen.height;
	            if(sPos >= ScreenPosition.MIDDLE_LEFT) screenPosition.y *= 0.5f;
	        }
	         
	        // Values 3, 6 and 9 go to the right edge, values 2, 5 and 8 to the centre, and the
	        // rest keep x = 0. Example: MIDDLE_CENTER (5) on 1920x1080 gives screen (960,540),
	        // which is world (0,0).
	        if(((int)sPos) % 3 == 0)
	        {
	            screenPosition.x = Screen.width;
	        }
	        else if(((int)sPos + 1) % 3 == 0)
	        {
	            screenPosition.x = Screen.width * 0.5f;
	        }
        
	        toPosition.position = Instance.ScreentoWorldPos(screenPosition);
		}
    }
    
    /// <summary>
    /// Resize the element to fill screen or up to maximum size. Fills in X dimension.
    /// </summary>
    /// <param name="fillerRoot">Element to resize to fill x-screen space.</param>
    /// <param name="nonFillerPixels">Screen elements to ignore for filling (right side of sprite.)</param>
    /// <param name="fillerPixels">Sprite width in pixels of fill element</param>
    public static void ResizeXBorderFiller(Transform fillerRoot, float nonFillerPixels, float fillerPixels) {
        if (fillerRoot != null) {
            Transform parent = fillerRoot.parent;
            Vector3 fillerScale = fillerRoot.localScale;

            // The filler needs a parent. Example: 1080 - 200 * 1.5 = 780 pixels, and with a
            // 100-pixel sprite the x scale is 7.8. A zero fillerPixels divides by zero.
            float fillerWidth = Screen.width - nonFillerPixels * parent.lossyScale.x;
            if (fillerWidth < 0) {
                fillerWidth = 0;
            }
            fillerScale.x = fillerWidth / fillerPixels;

            // Detaching makes the scale apply in world terms. Reattaching through .parent keeps
            // the world scale by adjusting localScale for the parent.
            fillerRoot.parent = null;
            fillerRoot.localScale = fillerScale;
            fillerRoot.parent = parent;

            fillerScale = fillerRoot.localScale;
            // The local y scale is then reset to 1.
            fillerScale.y = 1.0f;
            fillerRoot.localScale = fillerScale;
        }
    }

    /// <summary>
    /// Resize the element to fill screen or up to maximum size. Fills in Y dimension.
    /// </summary>
    /// <param name="fillerRoot">Element to resize to fill y-screen space.</param>
    /// <param name="nonFillerPixels">Screen elements to ignore for filling (top side of sprite.)</param>
    /// <param name="fillerPixels">Sprite width in pixels of fill element</param>
    public static void ResizeYBorderFiller(Transform fillerRoot, float nonFillerPixels, float fillerPixels) {
        if (fillerRoot != null) {
            Transform parent = fillerRoot.parent;
            Vector3 fillerScale = fillerRoot.localScale;

            float fillerHeight = Screen.height - nonFillerPixels * parent.lossyScale.y;
            if (fillerHeight < 0) {
                fillerHeight = 0;
            }
            fillerScale.y = fillerHeight / fillerPixels;

            fillerRoot.parent = null;
            fillerRoot.localScale = fillerScale;
            fillerRoot.parent = parent;

            fillerScale = fillerRoot.localScale;
            fillerScale.x = 1.0f;
            fillerRoot.localScale = fillerScale;
        }
    }

    /// <summary>
    /// Get/set the master input toggle for UI.
    /// </summary>
    /// <returns>True if input is enabled for UI.</returns>
    public bool IsInputMasterEnabled() {
        return m_isInputMasterEnabled;
    }

    /// <summary>
    /// Get/set the master input toggle for UI.
    /// </summary>
    /// <param name="isInputMasterEnabled">if set to <c>true</c> [is input master enabled].</param>
    public void SetIsInputMasterEnabled(bool isInputMasterEnabled) {
        this.m_isInputMasterEnabled = isInputMasterEnabled;
    }

    /// <summary>
    /// Resets the UI button exception list.
    /// </summary>
    public void ResetUIButtonExceptionList() {
        // Null turns the restriction off, so every button under the active object responds again.
        m_activeButtons = null;
    }

    /// <summary>
    /// Set UI button exceptions.
    /// </summary>
    /// <param name="buttons">List of UI buttons to set exceptions for.</param>
    public void SetUIButtonActiveExcept(UIButton[] buttons, bool isActive) {
        if (buttons != null) {
            for (int i = 0; i < buttons.Length; i ++) {
                SetUIButtonActiveExcept(buttons[i], isActive);
            }
        }
    }

    /// <summary>
    /// Set UI button exception.
    /// </summary>
    /// <param name="button">Single UI element to set exception for.</param>
    public void SetUIButtonActiveExcept(UIButton button, bool isActive) {
        //lazy instantiation of exception set (only when something in this set is needed)
        if (m_activeButtons == null) {
            // The list exists only while a restriction is in use.
            m_activeButtons = new List<UIButton>();
        }

        //add/remove the button from the exception list for reaction
        if (isActive) {
            if (m_activeButtons.Contains(button)) {
                m_activeButtons.Remove(button);
            }

            if (m_activeButtons.Count == 0) {
                m_activeButtons = null;
            }
        }
        else {
            // Listed buttons become the only ones _GetActiveButtons returns.
            m_activeButtons.Add(button);
        }
    }

    //Position settings, etc.
    public Vector2 WorldtoScreenPos(Vector3 worldPosition) {
        // UI space has its origin at the screen centre, with one unit per pixel. The result is
        // zero when there is no UI camera.
        Vector2 screenPosition = Vector2.zero;

        if(UICamera != null) {
            screenPosition.x = worldPosition.x + 0.5f * (float)Screen.width;
            screenPosition.y = worldPosition.y + 0.5f * (float)Screen.height;
        }
        
        return screenPosition;
    }
    public Vector3 ScreentoWorldPos(Vector2 screenPosition) {
        Vector3 initPos = Vector3.zero;

        // Example: screen (0,0) on 1920x1080 becomes (-960,-540).
        initPos.x = screenPosition.x - 0.5f * (float)Screen.width;
        initPos.y = screenPosition.y - 0.5f * (float)Screen.height;
        
        return initPos;
    }
   


    /// <summary>
    /// Returns true if the tap should be ignored by scene logic.
    /// </summary>
    public bool WillHitUIElement() {
        //for single touches on tap entrance.
        for (int i = 0; i < TapHandler.TouchCount; i++) {
            TapHandler.Touch touch = TapHandler.GetTouch(i);
            if (touch.phase == TouchPhase.Began) {
                return WillHitUIElement(TapHandler.GetTouch(i).position);
            }
        }
	
        return false;
    }

    public bool WillHitUIElement(Vector2 screenPos) {
        if (m_activeObj == null) {
            return false;
        }
    
        // GetComponentsInChildren skips inactive objects by default.
        UIElement[] uiElements = m_activeObj.GetComponentsInChildren<UIElement>();
        if (uiElements == null) {
            return false;
        }

        //convert position to UI space
        Vector2 worldPosition = m_camera.ScreenToWorldPoint(screenPos);
    
        for (int i = 0; i < uiElements.Length; i++) {
            if (uiElements[i] != null && uiElements[i].IsHit(worldPosition)) {
                // This element never blocks a tap, even when it is hit.
                if (uiElements[i].name == "Push_notif") {
                    continue;
                }

                if (uiElements[i].gameObject != null 
                    && uiElements[i].gameObject.activeInHierarchy) {
                    return true;
                }
            }
        }                                                      
    
        return false;
    }
    
    private void Awake() {
        // The last instance to wake becomes the instance, and it is cleared on destroy.
        s_instance = this;
    }
    
    private void Start() {
        Initialize();
    }
    
    private void OnDestroy() {
        s_instance = null;
    }
    
    // Update is called once per frame
    private void Update() {
        // Buttons keep animating while input is disabled or timed out.
        _UpdateActiveButtons(Time.deltaTime);
        if (!m_isInputMasterEnabled) {
            // No input allowed on this pass.
            return;
        }

        if (m_timePassed < TAP_TIME_OUT) {
            m_timePassed += Time.deltaTime;
            // Input resumes on the frame after the timeout, not the frame it is reached.
            return;
        }

        // Multi-touch frames are ignored, and m_currButton is kept through them.
        if (TapHandler.TouchCount == 1) {
            TapHandler.Touch currTouch = TapHandler.GetTouch(0);
                
            // On tap start, find the corresponding button.
            if (currTouch.phase == TouchPhase.Began) {
                m_currButton = GetButton(currTouch.position);

                if (m_currButton != null && m_currButton.gameObject.activeInHierarchy) {
                    m_currButton.NotifyButtonDown();
                }
            } else if (currTouch.phase == TouchPhase.Moved) {

                UIButton hoverButton = GetButton(currTouch.position);

                // Dragging off the pressed button restores its sprite, and dragging back reselects
                // it.
                if (m_currButton != null && m_currButton is TapButton) {
                    if (hoverButton == null || hoverButton != m_currButton) {
                        TapButton tapButton = (TapButton)m_currButton;
                        tapButton.ResetSprite();
                    } else if (hoverButton == m_currButton) {
                        TapButton tapButton = (TapButton)m_currButton;
                        tapButton.SelectSprite();
                    }
                }

            } else if (currTouch.phase == TouchPhase.Ended) {
                // On tap end, find the corresponding button and notify it of button up.
                UIButton releasedButton = GetButton(currTouch.position);
                
                // A tap counts only if it is released over the same button it began on.
                if (m_currButton != null && m_currButton == releasedButton) {
                    if (releasedButton.NotifyButtonUp()) {
                        if (releasedButton.CurrentType == UIButton.ButtonTypes.TRANSITION_IN_APP) {
                            if (!releasedButton.NotifyButtonUp()) {
                                return;
                            }
                            // The transition button keeps updating after the active object is
                            // cleared. With no active object, GetButton returns null until a new
                            // one is set.
                            m_transitionButton = releasedButton;
                            m_activeObj = null;
                        } else if (releasedButton.CurrentType == UIButton.ButtonTypes.TRANSITION_OUT_APP) {
                            // Starts the TAP_TIME_OUT lockout.
                            m_timePassed = 0;
                        }
                        _PlayButtonSound();
                    }
                    m_currButton = null;
                }
            }
        } else if (TapHandler.TouchCount == 0) {
            // When all fingers lift with a button still pending, every active tap button's sprite
            // is restored. m_currButton is only cleared if there are active buttons.
            if (m_currButton != null) {
                UIButton[] buttons = _GetActiveButtons();

                if (buttons != null) {
                    for (int i = 0; i < buttons.Length; i++) {
                        if (buttons[i] is TapButton) {
                            TapButton tapButton = (TapButton)buttons[i];
                            tapButton.ResetSprite();
                        }
                    }
                    m_currButton = null;
                }
            }
        }
    }
    
    private void _ChangeUIActiveGameObject(GameObject uiObj) {
        // Null is ignored, so this setter cannot clear the active object.
        if (uiObj != null) {
            m_activeObj = uiObj;
            m_transitionButton = null;
        }
    }
    
    private UIButton[] _GetActiveButtons() {
        if (m_activeObj != null) {
            UIButton[] buttons = m_activeObj.GetComponentsInChildren<UIButton>();
            if (buttons != null && buttons.Length > 0) {
                // Without a restriction, all buttons are returned. With one, only the listed
                // buttons are returned in hierarchy order, which may give an empty array.
                if (m_activeButtons == null || m_activeButtons.Count < 1) {
                    //No exceptions, so give all
                    return buttons;
                } else {
                    //return only those that have an exception (current behavior includes those with an exception.)
                    List<UIButton> exceptButtons = new List<UIButton>();
                    for (int i = 0; i < buttons.Length; i++) {
                        if (m_activeButtons.Contains(buttons[i])) {
                            exceptButtons.Add(buttons[i]);
                        }
                    }
                    return exceptButtons.ToArray();
                }
            }
        }
        
        return null;
    }
    
    private void _UpdateActiveButtons(float deltaTime) {
        if (m_transitionButton != null) {
            m_transitionButton.UpdateButton(deltaTime);
        }
        
        UIButton[] buttons = _GetActiveButtons();
        if (buttons == null) {
            return;
        }
        
        for (int i = 0; i < buttons.Length; i++) {
            buttons[i].UpdateButton(deltaTime);
        }
    }
    
    public UIButton GetButton(Vector2 position) {
        UIButton[] buttons = _GetActiveButtons();
        if (buttons == null) {
            return null;
        }

        UIButton hitButton = null;

        //convert position to UI space
        Vector2 worldPosition = m_camera.ScreenToWorldPoint(position);
        
        for (int i = 0; i < buttons.Length; i++) {
            if (buttons[i] != null && buttons[i].IsHit(worldPosition)
                && buttons[i].gameObject != null
                && buttons[i].gameObject.activeInHierarchy) {

                //for buttons that are behind/in front of each other, take the one closest
                if (hitButton != null) {
                    float currDist = Vector2.Distance(worldPosition, hitButton.transform.position);
                    float nextDist = Vector2.Distance(worldPosition, buttons[i].transform.position);
                    if (nextDist < currDist) {
                        hitButton = buttons[i];
                    }
                } else {
                    hitButton = buttons[i];
                }
            }
        }
        
        return hitButton;
    }
    
    private void _PlayButtonSound() {
        if (DataManager.Instance != null && SoundManager.Instance != null) {
        }
    }

    /// <summary>
    /// 0 imposes the full one-second lockout. TAP_TIME_OUT or more re-enables input on the next
    /// frame.
    /// </summary>
    public void SetTimePassed(float time) {
        m_timePassed = time;
    }
}
