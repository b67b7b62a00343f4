/*
 * Turns touches read from TapHandler into one touch state per update, fires registered callbacks
 * on each change, and adds hit testing, double-tap detection and pinch or key zooming. Each update
 * runs in a fixed order: the state is derived, a 2D raycast from the touch is cached, then double
 * tap and pinch read that same state. Only the first touch drives the state and raycasts; a second
 * touch is read only by the phone pinch. Callers poll OnDown, OnPress, OnUp and OnEnd, which are
 * gated by per-type and master enable flags.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputManager : Manager
{
    /// <summary>
    /// Set in Awake; a later InputManager replaces the earlier reference.
    /// </summary>
    private static InputManager s_inputManager;

    private bool m_hasInitialized = false;
	[SerializeField]
    private TouchState m_touchState = TouchState.None;
    /// <summary>
    /// Starts as Ended, so the first touch after startup is treated as a fresh touch down.
    /// </summary>
    private TouchPhase m_curTouchPhase = TouchPhase.Ended;
    /// <summary>
    /// Callbacks registered here are always invoked by this class with no arguments.
    /// </summary>
    public delegate void InputDelegate(params object[] param);
    private InputDelegate m_onDownDelegate;
    private InputDelegate m_onPressDelegate;
    private InputDelegate m_onUpDelegate;
    private InputDelegate m_onEndDelegate;
    /// <summary>
    /// Hits cached while the touch is Down or Pressed and cleared to null on Up; the
    /// WillHitTappable overloads read this cache instead of casting again.
    /// </summary>
    private RaycastHit2D[] m_hits;
    /// <summary>
    /// Seconds allowed between the first release and the second for a double tap.
    /// </summary>
    private const float DOUBLE_TAP_DETECT_TIME = .25f;
    private float m_doubleTapTime = 0;
    [SerializeField] private DoubleTapState m_doubleTapState = DoubleTapState.NONE;
    /// <summary>
    /// Seconds two phone touches may keep the same distance before the pinch state is cleared.
    /// </summary>
    private const float PINCH_DELAY = 0.02f;
    private float m_pinchTimer = 0;
    private float MOVE_SPEED = 100;
    /// <summary>
    /// NONE becomes DETECTING after a release, DETECTING becomes SUCCESS on a second release in
    /// time, and SUCCESS returns to NONE on the following update.
    /// </summary>
    private enum DoubleTapState
    {
        NONE,
        DETECTING,
        SUCCESS,
    }
    #region Enums

    public enum TouchState
    {
        None,
        Down,
        Up,
        Press,
    }

    public enum InputType
    {
        END,
        DOWN,
        PRESS,
        UP,
    }
    #endregion

    private Vector2 m_touchDownPos = Vector2.zero;
    private bool m_isInputUpdateEnabled = true;
    [SerializeField]
    private bool m_isInputMasterEnabled = true;
    [SerializeField]
    private bool[] m_isInputEnabled = new bool[4];
    #region private variables
    /// <summary>
    /// Screen position of the first touch the last time it was Down or Pressed.
    /// </summary>
    private Vector2 m_lastPos = Vector2.zero;
    #endregion

    public enum PinchState
    {
        In,Out,None
    }
    /// <summary>
    /// In and Out cause a zoom on every update while they hold; None stops zooming.
    /// </summary>
    private PinchState m_currentPinch = PinchState.None;

	#region Static access methods
    public static InputManager Instance
    {
        get
        {
            return s_inputManager;
        }
    }
    #endregion

    #region Unity Methods
    private void Awake()
    {
        s_inputManager = this;
    }
    #endregion

    #region Initialization Methods
    public override void Initialize(params object[] param)
    {
        _Initialize();
    }
    #endregion

    #region Manager Method Block   

    public override void UpdateManager(float dt)
    {
        _UpdateManager(dt);
    }

    public override void PauseManager()
    {
    }

    public override void UnpauseManager()
    {
        _UnpauseManager();
    }

    public override void DisposeManager()
    {
        _DisposeManager();
    }

    public override bool HasInitialized()
    {
        return _HasInitialized();
    }
    #endregion

    #region Body

    private void _Initialize()
    {
        m_hasInitialized = true;
    }

    /// <summary>
    /// The touch state must be derived first because the raycast, double-tap and pinch steps all
    /// read it during this same update.
    /// </summary>
    private void _UpdateManager(float dt)
    {
        _UpdateTouchState();
        _UpdateTouchHitObjects();
        _DetectDoubleTap(dt);
        _DetectPinch();
    }

    private void _UnpauseManager()
    {
    }

    
    private void _DisposeManager()
    {
        base.DisposeManager();
    }

    private bool _HasInitialized()
    {
        return m_hasInitialized;
    }

    public TouchState GetTouchState
    {
        get
        {
            return m_touchState;
        }
    }

    public void SetTouchState(TouchState touchState)
    {
        m_touchState = touchState;
    }
    #endregion

    public Vector2 TouchDownPos
    {
        get
        {
            return m_touchDownPos;
        }
    }

    public void SetInputUpdateEnabled(bool isInputUpdateEnabled)
    {
        m_isInputUpdateEnabled = isInputUpdateEnabled;
    }

    /// <summary>
    /// Compares the phase stored at the previous update with the first touch's phase now: Ended
    /// then Began gives Down, Began, Moved or Stationary then Ended gives Up, and Began, Moved or
    /// Stationary then a still active phase gives Press. Each change fires its callbacks before the
    /// state is set.
    /// </summary>
    private void _UpdateTouchState()
    {
        //If you don't want your updates to run, then
        //set the touch state to none and do not runn
        if (m_isInputUpdateEnabled == false)
        {
            // The stored phase is left untouched, so when updates resume the next change is judged
            // against the phase from before disabling.
            m_touchState = TouchState.None;
            return;
        }

        //If there is no touch...
        if (TapHandler.TouchCount <= 0)
        {
            //Run End Delegates
            if (m_onEndDelegate != null)
            {
                // Fires on every update that has no touch, not only once after a release.
                m_onEndDelegate();
            }
    
            m_touchState = TouchState.None;
            return;
        }
        //Check if you have just touched down...
        if (m_curTouchPhase == TouchPhase.Ended)
        {
            TapHandler.Touch currentTouchData = TapHandler.GetTouch(0);

            if (currentTouchData.phase == TouchPhase.Began)
            {
                // Exposed as TouchDownPos and kept after release.
                m_touchDownPos = TapHandler.GetTouch(0).position;
                //FIRE DOWN DELEGATES
                if (m_onDownDelegate != null)
                {
                        m_onDownDelegate();
                }
                
                m_touchState = TouchState.Down;
            }
        }
        else if (m_curTouchPhase == TouchPhase.Began || m_curTouchPhase == TouchPhase.Stationary || m_curTouchPhase == TouchPhase.Moved)
        {
            TapHandler.Touch currentTouchData = TapHandler.GetTouch(0);

            //If the touch has ended...
            if (currentTouchData.phase == TouchPhase.Ended)
            {
                //FIRE UP DELEGATES
                if (m_onUpDelegate != null)
                {
                        m_onUpDelegate();
                }   

                // A quick tap therefore reads Down on the Began update, Up on the Ended update,
                // then None once the touch count drops to zero.
                m_touchState = TouchState.Up;
            }
            else if ((TapHandler.GetTouch(0).phase == TouchPhase.Began) ||
                (TapHandler.GetTouch(0).phase == TouchPhase.Moved) ||
                (TapHandler.GetTouch(0).phase == TouchPhase.Stationary))
            {
                //FIRE PRESS DELEGATES
                if (m_onPressDelegate != null)
                {
                        m_onPressDelegate();
                }

                m_touchState = TouchState.Press;
            }
        }

        // Kept for the next update's comparison; a new Began after Ended is what yields the next
        // Down.
        m_curTouchPhase = TapHandler.GetTouch(0).phase;
    }

    /// <summary>
    /// Same effect as SetInputUpdateEnabled.
    /// </summary>
    public void ToggleInput(bool enabled)
    {
        m_isInputUpdateEnabled = enabled;
    }


    public TapHandler.Touch GetTouch(int touchId)
    {
        // With no touch the default TapHandler.Touch value is returned.
        if (TapHandler.TouchCount <= 0)
        {
            return default(TapHandler.Touch);
        }
        return TapHandler.GetTouch(0);
    }

    public int GetTouchCount()
    {
        return TapHandler.TouchCount;
    }

    private bool _OnDown()
    {
        return m_touchState == TouchState.Down;
    }

    public bool OnDown()
    {
        // True when the state is Down and either the DOWN flag or the master flag is set, so with
        // the master flag on, a cleared per-type flag does not block it.
        if ((m_isInputEnabled[(int)InputType.DOWN] || m_isInputMasterEnabled) && _OnDown())
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private bool _OnPress()
    {
        return m_touchState == TouchState.Press;
    }

    public bool OnPress()
    {
        if ((m_isInputEnabled[(int)InputType.PRESS] || m_isInputMasterEnabled) && _OnPress())
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private bool _OnUp()
    {
        return m_touchState == TouchState.Up;
    }

    public bool OnUp()
    {
        if ((m_isInputEnabled[(int)InputType.UP] || m_isInputMasterEnabled) && _OnUp())
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private bool _OnEnd()
    {
        return m_touchState == TouchState.None;
    }

    /// <summary>
    /// None comes both from having no touch and from disabled input updates, so both count as End.
    /// </summary>
    public bool OnEnd()
    {
        if ((m_isInputEnabled[(int)InputType.END] || m_isInputMasterEnabled) && _OnEnd())
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    #region Input Enabling
    public bool IsInputMasterEnabled()
    {
        return m_isInputMasterEnabled;
    }

    public void SetInputMasterEnabled(bool isInputMasterEnabled)
    {
        m_isInputMasterEnabled = isInputMasterEnabled;
    }

    public bool IsInputEnabled(InputType inputType)
    {
        return m_isInputEnabled[(int)inputType];
    }

    public void SetInputEnabled(InputType inputType, bool isInputEnabled)
    {
        m_isInputEnabled[(int)inputType] = isInputEnabled;
    }

    /// <summary>
    /// After a reset the master flag alone enables every query; switching it off then leaves all
    /// four types disabled until each is set again.
    /// </summary>
    public void ResetInput()
    {
        m_isInputMasterEnabled = true;
        for (int i = 0; i < m_isInputEnabled.Length; ++i)
        {
            m_isInputEnabled[i] = false;
        }
    }
    #endregion

    #region delegate methods
    public void AddDownDelegate(InputDelegate inputDelegate)
    {
        m_onDownDelegate += inputDelegate;
    }

    public void RemoveDownDelegate(InputDelegate inputDelegate)
    {
        m_onDownDelegate -= inputDelegate;
    }

    public void ClearDownDelegate(InputDelegate inputDelegate)
    {
        // Discards every registered Down callback, whichever argument is passed.
        m_onDownDelegate = null;
    }

    public void AddPressDelegate(InputDelegate inputDelegate)
    {
        m_onPressDelegate += inputDelegate;
    }

    public void RemovePressDelegate(InputDelegate inputDelegate)
    {
        m_onPressDelegate -= inputDelegate;
    }

    public void ClearPressDelegate(InputDelegate inputDelegate)
    {
        m_onPressDelegate = null;
    }

    public void AddUpDelegate(InputDelegate inputDelegate)
    {
        m_onUpDelegate += inputDelegate;
    }

    public void RemoveUpDelegate(InputDelegate inputDelegate)
    {
        m_onUpDelegate -= inputDelegate;
    }

    public void ClearUpDelegate(InputDelegate inputDelegate)
    {
        m_onUpDelegate = null;
    }

    public void AddEndDelegate(InputDelegate inputDelegate)
    {
        m_onEndDelegate += inputDelegate;
    }

    public void RemoveEndDelegate(InputDelegate inputDelegate)
    {
        m_onEndDelegate -= inputDelegate;
    }

    public void ClearEndDelegate(InputDelegate inputDelegate)
    {
        m_onEndDelegate = null;
    }
    #endregion

    public Vector2 CursorLastPos
    {
        get
        {
            return m_lastPos;
        }
    }

    private void _UpdateTouchHitObjects()
    {
        // Without a game camera, or with no touch, the previous cache is kept as it was.
        if (CameraManager.Instance == null || CameraManager.Instance.GameCamera == null)
        {
            return;
        }
        if (TapHandler.TouchCount <= 0)
        {
            return;
        }
        if (_OnDown() || _OnPress())
        {
			// RaycastAll with infinite length records every 2D collider along the camera ray, not
			// just the nearest.
			Ray ray = CameraManager.Instance.GameCamera.ScreenPointToRay(TapHandler.GetTouch(0).position);
			m_hits = Physics2D.RaycastAll(ray.origin, ray.direction, Mathf.Infinity);
            m_lastPos = TapHandler.GetTouch(0).position;
        }
        else if (_OnUp())
        {
            // Other states keep the previous cache unchanged.
            m_hits = null;
        }

    }

	public bool WillHitTappable()
	{
		return _WillHitTappable();
	}

	private bool _WillHitTappable()
	{
		if (m_hits == null)
		{
			return false;
		}

        for (int index = 0; index < m_hits.Length; ++index)
		{
			// Returns on the first hit collider that carries a Tappable component.
			if (m_hits[index].collider.GetComponent<Tappable>() != null)
			{
				return true;
			}
		}

		return false;
	}

    public bool WillHitTappable(GameObject obj)
	{
		return _WillHitTappable(obj);
	}

	private bool _WillHitTappable(GameObject obj)
	{
		if (m_hits == null)
		{
			return false;
		}
		
		for (int index = 0; index < m_hits.Length; ++index)
		{
			// Matches by the object's 2D collider, so an object without one never matches.
			if (m_hits[index].collider == obj.collider2D)
			{
				return true;
			}
		}
		
		return false;
	}

    public bool WillHitTappable(out List<Tappable> tappableList)
    {
        return _WillHitTappable(out tappableList);
    }

    private bool _WillHitTappable(out List<Tappable> tappableList)
    {
        // The list is created before any check, so callers always get a non-null list, empty
        // whenever false is returned.
        tappableList = new List<Tappable>();
        if (m_hits == null)
        {
            return false;
        }

        if (m_hits.Length <= 0)
        {
            return false;
        }
        for (int index = 0; index < m_hits.Length; ++index)
        {
            if (m_hits[index].collider.GetComponent<Tappable>() != null)
            {
                tappableList.Add(m_hits[index].collider.GetComponent<Tappable>());
            }
        }
        if (tappableList.Count > 0)
        {
            return true;
        }
        return false;
    }

    public bool WillCastRayHitTappable(Vector2 position, out List<Tappable> tappableList)
    {
        return _WillCastRayHitTappable(position, out tappableList);
    }

    public bool WillCastRayHitTappable(Vector2 position)
    {
        List<Tappable> tappablelList = null;
        return _WillCastRayHitTappable(position, out tappablelList);
    }

    public bool WillCastRayHitTappable(Vector2 position, GameObject go)
    {
        List<Tappable> tappableList = null;
        // Casts a fresh ray at the given screen position instead of reading the cache, then looks
        // for a Tappable sitting on exactly go.
        _WillCastRayHitTappable(position, out tappableList);

        foreach (Tappable tappable in tappableList)
        {
            if (tappable.gameObject == go)
            {
                return true;
            }
        }

        return false;
    }

    private bool _WillCastRayHitTappable(Vector2 position, out List<Tappable> tappableList)
    {
        // Always produces a non-null list, as the cached variant does.
        tappableList = new List<Tappable>();

        if (CameraManager.Instance == null || CameraManager.Instance.GameCamera == null)
        {
            return false;
        }

        Ray ray = CameraManager.Instance.GameCamera.ScreenPointToRay(position);
        RaycastHit2D[] hits = Physics2D.RaycastAll(ray.origin, ray.direction, Mathf.Infinity);


        if (hits == null)
        {
            return false;
        }

        if (hits.Length <= 0)
        {
            return false;
        }
        for (int index = 0; index < hits.Length; ++index)
        {
            if (hits[index].collider.GetComponent<Tappable>() != null)
            {
                tappableList.Add(hits[index].collider.GetComponent<Tappable>());
            }
        }
        if (tappableList.Count > 0)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Trace with 0.1 s updates: a release sets DETECTING, the timer reaches 0.2 s and a second
    /// release then gives SUCCESS; with no release by 0.25 s the state returns to NONE. SUCCESS
    /// holds for a single update, so OnDoubleTapSuccess must be polled within it.
    /// </summary>
    private void _DetectDoubleTap(float dt)
    {
        if (_OnDoubleTapNone())
        {
            if (OnUp())
            {
                m_doubleTapState = DoubleTapState.DETECTING;
            }
        }
        else if (_OnDoubleTapDetecting())
        {
            m_doubleTapTime += dt;
            if (m_doubleTapTime >= DOUBLE_TAP_DETECT_TIME)
            {
                _ResetDoubleTapState();
            }

            if (OnUp())
            {
                m_doubleTapState = DoubleTapState.SUCCESS;
            }
        }
        else if (_OnDoubleTapSuccess())
        {
            _ResetDoubleTapState();
        }
    }

    public bool OnDoubleTapNone()
    {
        return _OnDoubleTapNone();
    }
    private bool _OnDoubleTapNone()
    {
        return m_doubleTapState == DoubleTapState.NONE;
    }
    private bool _OnDoubleTapDetecting()
    {
        return m_doubleTapState == DoubleTapState.DETECTING;
    }
    public bool OnDoubleTapSuccess()
    {
        return _OnDoubleTapSuccess();
    }
    private bool _OnDoubleTapSuccess()
    {
        return m_doubleTapState == DoubleTapState.SUCCESS;
    }
    public void ResetDoubleTapState()
    {
        _ResetDoubleTapState();
    }
    private void _ResetDoubleTapState()
    {
        m_doubleTapTime = 0;
        m_doubleTapState = DoubleTapState.NONE;
    }

    /// <summary>
    /// True while the pinch state is In or Out.
    /// </summary>
    public bool IsZooming
    {
        get
        {
            return m_currentPinch != PinchState.None;
        }
    }

    /// <summary>
    /// -1 means no earlier two-finger distance has been recorded.
    /// </summary>
    private float m_prevPinchDistance = -1;

    /// <summary>
    /// Editors and desktop players use keys or the wheel; phones use two-finger distance. Other
    /// platforms leave the pinch state unchanged.
    /// </summary>
    private void _DetectPinch()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsEditor:
			case RuntimePlatform.OSXEditor:
            case RuntimePlatform.WindowsPlayer: 
            case RuntimePlatform.OSXPlayer:
                {
                    _DetectPCPinch();
                    }break;
            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.Android:
                {
                    _DetectPhonePinch();
                }
                break;
        }
        if (CameraManager.Instance == null)
        {
            return;
        }
        // In zooms by +MOVE_SPEED and Out by -MOVE_SPEED on every update the state holds, so zoom
        // speed follows the update rate.
        switch (m_currentPinch)
        {
            case PinchState.In:
                {
                    CameraManager.Instance.ZoomCamera(MOVE_SPEED);
                }
                break;
            case PinchState.Out:
                {
                    CameraManager.Instance.ZoomCamera(-MOVE_SPEED);
                }
                break;
        }
    }

    private void _DetectPCPinch()
    {
        if (CameraManager.Instance == null)
        {
            return;
        }
        // Keypad keys set a state that keeps zooming on later updates; the scroll wheel zooms once
        // directly and leaves m_currentPinch as it was.
        if (Input.GetKey(KeyCode.KeypadPlus))
        {
            m_currentPinch = PinchState.In;
        }
        else if (Input.GetKey(KeyCode.KeypadMinus))
        {
            m_currentPinch = PinchState.Out;
        }
        else if (Input.GetAxis("Mouse ScrollWheel") > 0f)
        {
            CameraManager.Instance.ZoomCamera(MOVE_SPEED);
        }
        else if (Input.GetAxis("Mouse ScrollWheel") < 0f)
        {
            CameraManager.Instance.ZoomCamera(-MOVE_SPEED);
        }
        else
        {
            m_currentPinch = PinchState.None;
        }
    }

    private void _DetectPhonePinch()
    {
        if (TapHandler.TouchCount != 2)
        {
            // Any count other than exactly two touches clears the pinch so the next one starts
            // from a fresh distance.
            m_prevPinchDistance = -1;
            m_pinchTimer = 0;
            m_currentPinch = PinchState.None;
        }
        else
        {

            TapHandler.Touch a = TapHandler.GetTouch(0);

            float d1 = Vector2.Distance(a.position, TapHandler.GetTouch(1).position);
            // The first two-finger update only records the distance; then 100 followed by 120
            // gives In, and 120 followed by 90 gives Out.
            if (m_prevPinchDistance != -1)
            {
                if (m_prevPinchDistance > d1)
                {
                    m_currentPinch = PinchState.Out;
                    m_pinchTimer = 0;
                }
                else if (m_prevPinchDistance < d1)
                {
                    m_currentPinch = PinchState.In;
                    m_pinchTimer = 0;
                }
                else
                {
                    // Uses Time.deltaTime rather than the dt passed to UpdateManager.
                    m_pinchTimer += Time.deltaTime;
                    if (m_pinchTimer > PINCH_DELAY)
                    {
                        m_currentPinch = PinchState.None;
                        m_prevPinchDistance = -1;
                        m_pinchTimer = 0;
                    }
                }
            }

            // Runs on every two-finger update, so the next comparison uses this distance even
            // after the branch above has cleared the state.
            m_prevPinchDistance = d1;
        }
    }
}
