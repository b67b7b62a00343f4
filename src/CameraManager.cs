/*
 * Moves and zooms the orthographic "SpaceCamera", either by finger drags in the galaxy view or by
 * scripted pans and zooms that ease toward a target. Each UpdateManager call first applies the
 * drag through _UpdateCameraMovement and _MoveCameraDirectInput, then advances any pan started by
 * PanTo and any zoom started by ChangeZoomLevel. The drag is clamped to a box that
 * ComputeCameraPanRanges fits around the ship and the travellable planets, widened or narrowed
 * with the current zoom. All sizes are base values multiplied by m_scaler, the horizontal aspect
 * scale read in _Initialize, so Initialize must run before any update or zoom call.
 */
using UnityEngine;

/// <summary>
/// Camera manager.
/// 
/// Handle camera movement and camera control features that
/// may or may not be included in different platforms.
/// </summary>
public class CameraManager : Manager
{
    /// <summary>
    /// Both delegate types are invoked with no arguments, so a handler's param array arrives empty.
    /// </summary>
    public delegate void OnPanEndDelegate(params object[] param);
    public delegate void OnZoomEndDelegate(params object[] param);

    /// <summary>
    /// Set by Awake, so Instance stays null until the component has awoken, and the last instance
    /// to wake replaces any earlier one.
    /// </summary>
    private static CameraManager s_instance;
    /// <summary>
    /// Awake already sets this to true, so HasInitialized reports true before Initialize has run.
    /// </summary>
    private bool m_hasInitialized = false;

    // Constants
    private const float MOVE_DAMP_TIME = 0.2f;
    /// <summary>
    /// Smoothing times in seconds handed to SmoothDamp, 0.2 for pans and 0.06 for zooms.
    /// </summary>
    private const float ZOOM_DAMP_TIME = 0.06f;

    /// <summary>
    /// Base orthographic sizes for each CameraMode; the camera's real size is the constant times
    /// m_scaler.
    /// </summary>
    private const float CAMERASIZE_GALAXY = 4000.0f;
    private const float CAMERASIZE_PLANET = 1000.0f;
	private const float CAMERASIZE_SHIP   =  850.0f;

    private const float JUMP_MOVE_SPEED = 500.0f;
    private const float JUMP_MOVE_TIME = 2.0f;

    // Handlers for pan & zoom
    private OnPanEndDelegate m_onPanEndDelegate = null;
    /// <summary>
    /// Called from the update loop when a pan or zoom finishes, and again on every later update
    /// while no pan or zoom runs.
    /// </summary>
    private OnZoomEndDelegate m_onZoomEndDelegate = null;

    /// <summary>
    /// Input Restriction
    /// </summary>
    enum CameraInputState
    {
        /// <summary>
        /// VALID only while a touch that began off the UI and outside a pinch is still held; only
        /// then does a drag move the camera.
        /// </summary>
        INVALID,
        VALID
    };

    /// <summary>
    /// Movement restriction
    /// </summary>
    [SerializeField]
    private bool m_isInputMasterEnabled = true;
    /// <summary>
    /// One flag per InputManager.InputType, indexed by the type's integer value, so only values 0
    /// to 3 fit this four-slot array.
    /// </summary>
    [SerializeField]
    private bool[] m_isInputEnabled = new bool[4];

    /// <summary>
    /// Camera overriding constraints (for animation and stuff)
    /// </summary>
    private Camera m_gameCamera, m_bgCamera;
    /// <summary>
    /// Horizontal aspect scale; every size constant, zoom limit and target size is multiplied by it
    /// before reaching the camera.
    /// </summary>
    private float m_scaler;

    // A move command asked by the controller will set these two variables
    private bool m_isPanning = false, m_isZooming = false;
	/// <summary>
	/// Drag state kept across frames: set VALID on a qualifying touch down and reset to INVALID by
	/// a pinch or a touch up.
	/// </summary>
	private CameraInputState m_cameraInputState;

    /// <summary>
    /// Smallest and largest base orthographic size ZoomCamera allows, each multiplied by m_scaler
    /// when clamping.
    /// </summary>
    private float[] m_spaceZoomRange = new float[] { 2000.0f, 14000.0f };
    /// <summary>
    /// The minimum and maximum corners of the planets' box, set by ComputeCameraPanRanges. In
    /// sectors 0 and 1 the drag stays within its span, scaled with the zoom, about its centre.
    /// </summary>
    private Vector2[] m_spacePanRange = new Vector2[2] 
    { 
        new Vector2(-12500f, -12000f), new Vector2(24500.0f, 13424.0f)
    };

    /// <summary>
    /// Box used for sectors 2 and 3; ComputeCameraPanRanges replaces only m_spacePanRange, so this
    /// one keeps its starting corners.
    /// </summary>
    private Vector2[] m_spacePanRange3 = new Vector2[2] 
    { 
        new Vector2(-12500f, -12000f), new Vector2(24500.0f, 13424.0f)
    };

    /// <summary>
    /// Shared target of MoveTo, PanTo and _PanToPoint; only x and y are used.
    /// </summary>
    private Vector2 m_jumpTarget = Vector2.zero;
    /// <summary>
    /// Base size that _ZoomToSize eases toward while m_isZooming is set; starts at the galaxy size.
    /// </summary>
    private float m_camSize = CAMERASIZE_GALAXY;
    /// <summary>
    /// m_delta holds the last drag step in world units; m_currentVel is the SmoothDamp velocity
    /// that pans carry from frame to frame.
    /// </summary>
    private Vector3 m_delta = Vector3.zero, m_currentVel = Vector3.zero;

    private void Awake()
    {
        s_instance = this;
        m_hasInitialized = true;
    }

    /// <summary>
    /// Returns the singleton instance.
    /// </summary>
    public static CameraManager Instance { get { return s_instance; } }

    #region === MANAGED_CODE_BLOCK ===

    /// <summary>
    /// The params are ignored.
    /// </summary>
    public override void Initialize(params object[] param)
    {
        _Initialize();
    }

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

    /// <summary>
    /// Needs Main.Instance and two objects tagged "SpaceCamera" and "BgCamera" to exist, or the
    /// lookups below fail. The game camera starts at the galaxy size, for example 4000 × 1.5 = 6000
    /// when the aspect scale is 1.5.
    /// </summary>
    private void _Initialize()
    {
        m_scaler = Main.Instance.AspectScale.x;

        m_gameCamera = GameObject.FindGameObjectWithTag("SpaceCamera").camera;
        m_gameCamera.orthographicSize = CAMERASIZE_GALAXY * m_scaler;
        m_gameCamera.farClipPlane *= m_scaler;

        m_bgCamera = GameObject.FindGameObjectWithTag("BgCamera").camera;

        // The background camera is scaled only while its size is still exactly 1, so a second call
        // does not scale it again unless the scale is 1.
        if( m_bgCamera.orthographicSize == 1f )
        {
            m_bgCamera.orthographicSize *= m_scaler;
        }

        m_hasInitialized = true;
    }

    /// <summary>
    /// Drag input runs first, so a drag in this frame clears m_isPanning before _PanToPoint would
    /// move the camera.
    /// </summary>
    private void _UpdateManager(float dt)
    {
        _UpdateCameraMovement(dt);

        _PanToPoint();
        _ZoomToSize(m_camSize);
    }

    private void _UnpauseManager()
    {
    }

    /// <summary>
    /// Both cameras are re-enabled before the references are dropped, so the objects are left
    /// active.
    /// </summary>
    private void _DisposeManager()
    {
        m_gameCamera.gameObject.SetActive(true);
        m_bgCamera.gameObject.SetActive(true);

        m_gameCamera = null;
        m_bgCamera = null;

        // Super DisposeManager. Because C#.
        base.DisposeManager();
    }

    private bool _HasInitialized()
    {
        return m_hasInitialized;
    }

    /// <summary>
    /// Jumps with no easing; z is forced to -40 whatever it was before.
    /// </summary>
    private void _MoveToPoint()
    {
        Vector3 p = m_gameCamera.transform.position;
        p.x = m_jumpTarget.x;
        p.y = m_jumpTarget.y;
        p.z = -40f;
        m_gameCamera.transform.position = p;
    }

    /// <summary>
    /// Eases the camera toward m_jumpTarget each update and keeps its own z. With no pan running, a
    /// registered handler is invoked on every call, not once, so callers that want a single call
    /// clear it in the handler.
    /// </summary>
    private void _PanToPoint()
    {
        // Just do nothing.
        if (m_isPanning == false)
        {
            if (m_onPanEndDelegate != null)
            {
                m_onPanEndDelegate();
            }
            return;
        }

        Vector3 p = m_gameCamera.transform.position;
        Vector3 dest = new Vector3(m_jumpTarget.x, m_jumpTarget.y, p.z);

        // m_currentVel is a field, so the easing keeps its speed from frame to frame instead of
        // restarting from rest.
        p = Vector3.SmoothDamp(p, dest, ref m_currentVel, MOVE_DAMP_TIME);

        m_gameCamera.transform.position = p;

        // If the position is neraly reached, stop moving.
        if (Vector3.Distance(p, dest) <= 1.0f)
        {
            m_isPanning = false;
        }
    }

    public void SetPanEndDelegate(OnPanEndDelegate onPanEndDelegate)
    {
        m_onPanEndDelegate = onPanEndDelegate;
    }

    public void ClearPanEndDelegate()
    {
        m_onPanEndDelegate = null;
    }

    /// <summary>
    /// Eases orthographic size toward size × m_scaler, for example 1000 × 1.5 = 1500 for the planet
    /// mode, and stops once within 1 unit. Like the pan, the handler is also invoked on every call
    /// while no zoom runs.
    /// </summary>
    private void _ZoomToSize(float size)
    {
        // Do nothing.
        if (m_isZooming == false)
        {
            if (m_onZoomEndDelegate != null)
            {
                m_onZoomEndDelegate();
            }
            return;
        }

        float cam = m_gameCamera.orthographicSize;
        float vel = 0f;
        cam = Mathf.SmoothDamp(cam, size * m_scaler, ref vel, ZOOM_DAMP_TIME);
        m_gameCamera.orthographicSize = cam;

        // If the size is nearly reached, stop zooming
        if (Mathf.Abs(cam - (size * m_scaler)) < 1.0f)
        {
            m_isZooming = false;
            // Invoked here on the finishing frame, and from the idle branch above on the following
            // updates.
            if (m_onZoomEndDelegate != null)
            {
                m_onZoomEndDelegate();
            }
        }
    }

    public void SetZoomEndDelegate(OnZoomEndDelegate onZoomEndDelegate)
    {
        m_onZoomEndDelegate = onZoomEndDelegate;
    }

    public void ClearZoomEndDelegate()
    {
        m_onZoomEndDelegate = null;
    }
    
    public bool IsInputMasterEnabled()
    {
        return m_isInputMasterEnabled;
    }

    public void SetInputMasterEnabled(bool isInputMasterEnabled)
    {
        m_isInputMasterEnabled = isInputMasterEnabled;
    }

    /// <summary>
    /// Casts the enum to an index into m_isInputEnabled, so a type outside 0 to 3 throws
    /// IndexOutOfRangeException.
    /// </summary>
    public bool IsInputEnabled(InputManager.InputType inputType)
    {
        return m_isInputEnabled[(int)inputType];
    }

    public void SetInputEnabled(InputManager.InputType inputType, bool isInputEnabled)
    {
        m_isInputEnabled[(int)inputType] = isInputEnabled;
    }

    /// <summary>
    /// The master switch is turned back on and every per-type flag off; drags still work afterwards
    /// because the master switch alone allows them.
    /// </summary>
    public void ResetInput()
    {
        m_isInputMasterEnabled = true;

        for (int i = 0; i < m_isInputEnabled.Length; i++)
        {
            m_isInputEnabled[i] = false;
        }
    }

    /// <summary>
    /// Camera listeners
    /// </summary>
    private void _UpdateCameraMovement(float dt)
    {
		// Turns touch state into drag moves, and only in the galaxy view. A touch down on a UI
		// element or during a pinch never reaches VALID, a pinch at any time ends the drag, and a
		// touch up ends it too.
		if(InputManager.Instance == null) {
			return;
		}

		if (GameManager.Instance.CurrentGameView != GameManager.GameView.Galaxy)
		{
			return;
		}
		
		// A new touch down restarts the drag state on every press, so a drag interrupted by a
		// pinch can resume only with a fresh touch.
		if (InputManager.Instance.OnDown()) 
        {
			if(UIManager.Instance.WillHitUIElement(InputManager.Instance.GetTouch(0).position))
			{
				return;
			}
			
			if(InputManager.Instance.IsZooming)
			{
				return;
			}
			
            m_cameraInputState = CameraInputState.VALID;
        }
			
		if (InputManager.Instance.IsZooming)
        {
            m_cameraInputState = CameraInputState.INVALID;
        }

        switch( m_cameraInputState )
        {
            case CameraInputState.INVALID:
                break;
            case CameraInputState.VALID:
                if (InputManager.Instance.IsZooming)
                {
                    m_cameraInputState = CameraInputState.INVALID;
                    break;
                }

                // Either the master switch or the PRESS flag alone allows the drag.
                if (m_isInputMasterEnabled || m_isInputEnabled[(int)InputManager.InputType.PRESS])
                {
                    if (InputManager.Instance.OnPress())
                    {
						// Returning here also skips the OnUp check below for this frame, so the
						// state stays VALID until a later frame sees the release.
						if(UIManager.Instance.WillHitUIElement(InputManager.Instance.GetTouch(0).position))
						{
							return;
						}
                        _MoveCameraDirectInput();
                    }
                }
		// Ending the drag on release stops the next touch from moving the camera until it passes
		// the OnDown checks again.
		if (InputManager.Instance.OnUp()) 
                {
                    m_cameraInputState = CameraInputState.INVALID;
                }
                break;
        }
    }
	
	
    /// <summary>
    /// Moves the camera by one frame of finger motion, then clamps it to the sector's pan box
    /// scaled by the current zoom.
    /// </summary>
    private void _MoveCameraDirectInput ()
    {
		// Without a touch, GetTouch(0) below would be invalid, so the frame is skipped.
		if(TapHandler.TouchCount <= 0) {
			return;
		}

		
        // The delta is old minus new in world space, so the camera moves opposite the finger and
        // the touched point stays under it.
        Vector3 oldPos = m_gameCamera.ScreenToWorldPoint(TapHandler.GetTouch(0).position - TapHandler.GetTouch(0).deltaPosition);
        Vector3 newPos = m_gameCamera.ScreenToWorldPoint(TapHandler.GetTouch(0).position);
        m_delta = oldPos - newPos;
        /*
         * Range assignment
         */
        Vector2[] range = new Vector2[2] { m_spacePanRange[0], m_spacePanRange[1] };
        // Without a DatabaseManager, the unscaled box from m_spacePanRange is used as is.
        if (DatabaseManager.Instance != null)
        {
            float centerX = 0f, spanX = 0f, centerY = 0f, spanY = 0f, factor = 0f;
            switch (DatabaseManager.Instance.SectorNumber)
            {
                case 0:
                    centerX = (m_spacePanRange[1].x + m_spacePanRange[0].x) / 2.0f;
                    spanX = m_spacePanRange[1].x - m_spacePanRange[0].x;
                    centerY = (m_spacePanRange[1].y + m_spacePanRange[0].y) / 2.0f;
                    spanY = m_spacePanRange[1].y - m_spacePanRange[0].y;
                    break;

                case 1:
                    centerX = (m_spacePanRange[1].x + m_spacePanRange[0].x) / 2.0f;
                    spanX = m_spacePanRange[1].x - m_spacePanRange[0].x;
                    centerY = (m_spacePanRange[1].y + m_spacePanRange[0].y) / 2.0f;
                    spanY = m_spacePanRange[1].y - m_spacePanRange[0].y;
                    break;

                // Sectors 2 and 3 use the second box, whose corners ComputeCameraPanRanges never
                // changes.
                case 2:
                    centerX = (m_spacePanRange3[1].x + m_spacePanRange3[0].x) / 2.0f;
                    spanX = m_spacePanRange3[1].x - m_spacePanRange3[0].x;
                    centerY = (m_spacePanRange3[1].y + m_spacePanRange3[0].y) / 2.0f;
                    spanY = m_spacePanRange3[1].y - m_spacePanRange3[0].y;
                    break;

                case 3:
                    centerX = (m_spacePanRange3[1].x + m_spacePanRange3[0].x) / 2.0f;
                    spanX = m_spacePanRange3[1].x - m_spacePanRange3[0].x;
                    centerY = (m_spacePanRange3[1].y + m_spacePanRange3[0].y) / 2.0f;
                    spanY = m_spacePanRange3[1].y - m_spacePanRange3[0].y;
                    break;
            }
            // Evaluated as (size / 1000) × m_scaler. With scale 1 and the default box, size 1000
            // gives factor 1 and y limits 712 ± 12712, the box itself, while size 4000 gives
            // factor 4 and x limits 6000 ± 74000.
            factor = m_gameCamera.orthographicSize / CAMERASIZE_PLANET * m_scaler;
            range[0].x = centerX - spanX * 0.5f * factor;
            range[1].x = centerX + spanX * 0.5f * factor;
            range[0].y = centerY - spanY * 0.5f * factor;
            range[1].y = centerY + spanY * 0.5f * factor;
        }

        Vector3 pos = m_gameCamera.transform.position;
        // The position is clamped to the sector- and zoom-dependent range computed above.
        pos.x = Mathf.Clamp(pos.x + m_delta.x, range[0].x, range[1].x);
        pos.y = Mathf.Clamp(pos.y + m_delta.y, range[0].y, range[1].y);

        m_gameCamera.transform.position = pos;
        // A manual drag cancels any PanTo still in progress.
        m_isPanning = false;
    }

    /// <summary>
    /// Fits m_spacePanRange around the ship and every travellable planet that has a tappable
    /// object. If GameManager, the planet list or the ship's tappable is missing, the old box is
    /// kept.
    /// </summary>
    public void ComputeCameraPanRanges()
    {
        if (GameManager.Instance == null)
        {
            return;
        }
        
        if(PlanetBuilder.GetTravellablePlanets() == null) {
            return;
        }
        
        Vector2[] range = new Vector2[2];

        if (GameManager.Instance.GetPlanetTappable(PlanetBuilder.GetPlanet(PlanetID.Ship)) == null)
        {
            return;
        }

        // The box starts as a single point at the ship, so the ship always lies inside it.
        range[0] = GameManager.Instance.GetPlanetTappable(PlanetBuilder.GetPlanet(PlanetID.Ship)).transform.position;
        range[1] = GameManager.Instance.GetPlanetTappable(PlanetBuilder.GetPlanet(PlanetID.Ship)).transform.position;

        float minX = range[0].x, minY = range[0].y, maxX = range[1].x, maxY = range[1].y, tempX = range[0].x, tempY = range[0].y;

        foreach (NewPlanet NP in PlanetBuilder.GetTravellablePlanets())
        {
            if(NP == null) {
                continue;
            }
            if (GameManager.Instance.GetPlanetTappable(PlanetBuilder.GetPlanet(NP.ID)) == null)
            {
                continue;
            }
            
            tempX = GameManager.Instance.GetPlanetTappable(PlanetBuilder.GetPlanet(NP.ID)).transform.position.x;
            tempY = GameManager.Instance.GetPlanetTappable(PlanetBuilder.GetPlanet(NP.ID)).transform.position.y;

            // Using else-if here is enough: min never exceeds max, so a value above max cannot
            // also be below min.
            if (tempX > maxX)
            {
                maxX = tempX;
            }
            else if( tempX < minX ) {
            minX = tempX;
            }
			
            if (tempY > maxY)
            {
                maxY = tempY;
            }
            else if( tempY < minY ) {
            minY = tempY;
            }
        }

        m_spacePanRange = new Vector2[2] { new Vector2(minX, minY), new Vector2(maxX, maxY) };
    }

    /// <summary>
    /// Only picks the target size and starts the zoom; _ZoomToSize does the easing on later
    /// updates. An unknown mode keeps the previous target but still starts a zoom.
    /// </summary>
    public void ChangeZoomLevel (CameraMode cMode) {
        switch ( cMode ) {
            case CameraMode.GALAXY:
                m_camSize = CAMERASIZE_GALAXY;
            break;

            case CameraMode.PLANET:
                m_camSize = CAMERASIZE_PLANET;
            break;
                
            case CameraMode.SHIP:
                m_camSize = CAMERASIZE_SHIP;
            break;
        }

        m_isZooming = true;
    }

    // Move the camera to a point
    public void MoveTo(Vector2 pos) {
        // The target is stored and the camera jumps there at once.
        m_jumpTarget = pos;
        // Also settles a pan in progress: _PanToPoint now finds the camera already at the target
        // and stops it on the next update.
        _MoveToPoint();
    }

    // Move the camera to a point
    public void PanTo(Vector2 pos) {
        // Takes effect on the next UpdateManager; replacing the target mid-pan keeps the current
        // velocity.
        m_jumpTarget = pos;
        m_isPanning = true;
    }

    // Move the camera to a point
    public void PanTo(Vector3 pos)
    {
        // The z component is dropped; the camera keeps its own z while panning.
        m_jumpTarget = new Vector2(pos.x, pos.y);
        m_isPanning = true;
    }

    // Simply set a flag so the camera does not resume 
    // its move after this command has done
    // Like, when the player is playing with the mouse
    public void InterruptCamera() {
        // m_currentVel is left as is, so the next PanTo starts with whatever speed remained.
        m_isPanning = false;
    }

    /// <summary>
    /// Re-enables both camera objects; it needs Initialize to have run first.
    /// </summary>
    public void ResetCameras() {
        m_gameCamera.gameObject.SetActive(true);
        m_bgCamera.gameObject.SetActive(true);
    }

    public void ZoomCamera(float scaleSpeed)
    {
		// Manual zoom is ignored in the planet view.
		if(GameManager.Instance.CurrentGameView == GameManager.GameView.Planet)
		{
			return;
		}
		
        // Cancels any ChangeZoomLevel easing so it does not fight the pinch.
        m_isZooming = false;

        float[] camRange = new float[2];

        camRange = m_spaceZoomRange;

        float camSize = m_gameCamera.orthographicSize;
        camSize -= scaleSpeed * m_scaler;
        // A positive scaleSpeed shrinks the view (zooms in). With scale 1, size 2500 and speed
        // 1000 the result is 1500, clamped up to 2000.
        if (camSize < camRange[0] * m_scaler)
        {
            camSize = camRange[0] * m_scaler;
        }
        else if (camSize > camRange[1] * m_scaler)
        {
            camSize = camRange[1] * m_scaler;
        }

        m_gameCamera.orthographicSize = camSize;
    }

    public Camera GameCamera { get { return m_gameCamera; } }
    public Camera BgCamera { get { return m_bgCamera; } }
	
    /// <summary>
    /// Chooses the target base size in ChangeZoomLevel: GALAXY 4000, PLANET 1000, SHIP 850.
    /// </summary>
    public enum CameraMode
    {
        GALAXY,
        PLANET,
		SHIP
    }
}
