using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manager class that handles the HUD (Heads-Up Display)
/// </summary>
public class HUDManager : Manager
{
	/// <summary>
	/// Fuel at or below this value counts as empty and brings up the SOS refuel button: 0 to 40 is
	/// EMPTY, 41 to 199 is LOW, 200 and above is NORMAL.
	/// </summary>
	private const uint SOS_FUEL			= 40u;
	/// <summary>
	/// Fuel below this value (and above SOS_FUEL) counts as LOW, which shows the pulsing fuel alert
	/// and paints the fuel text red.
	/// </summary>
	private const uint MINIMUM_FUEL		= 200u;
	/// <summary>
	/// Seconds the pending Next button waits for a second tap before the idle confirmation is
	/// dropped and the player has to tap twice again.
	/// </summary>
	private const float IDLE_TIMER_MAX	= 3f;
	/// <summary>
	/// Alpha units per second for the pulsing fuel alert and pending Next button: a fade from 1 to
	/// 0 takes 0.5 s, so a full pulse takes about 1 s.
	/// </summary>
	private const float FADE_SPEED		= 2f;
	/// <summary>
	/// Multiplies the ticker timer, so one fade of a notification (timer from 0 to pi) takes pi /
	/// 0.8, about 3.9 s.
	/// </summary>
	private const float NOTIF_SPEED		= 0.8f;
	/// <summary>
	/// The ticker timer is an angle whose sine is the text alpha. Once the timer passes this value
	/// the next notification is shown and the sine starts again from zero.
	/// </summary>
	private const float PI			= 3.1415927f;
	/// <summary>
	/// Slider percentage added or taken away each frame while a list arrow shows its pressed
	/// sprite.
	/// </summary>
	private const float SCROLL_SPEED	= 0.075f;
	/// <summary>
	/// Local x offset from the opened list position to the closed one: the panel slides 403 units
	/// left of the x recorded when it was first placed on screen.
	/// </summary>
	private const float UNIT_LIST_CLOSED= -403f;
	/// <summary>
	/// Panels in the list only update while m_dragTimer is below this value.
	/// </summary>
	private const float DRAG_THRESH		= 0.25f;

	// This class is implemented with Singleton pattern
	private static HUDManager s_hudManager;

	/// <summary>
	/// Describes the magnitude of the planet's stats change when instantiated into the scene.
	/// </summary>
	public enum FloatyTextColor
	{
		/// <summary>
		/// Each value is an index into m_colors, so the order here has to match the order of that
		/// array. SIZE is only a count and has no color.
		/// </summary>
		BASIC = 0,
		RED,
		BLUE,
		GREEN,
		SIZE
	}

	/// <summary>
	/// Describes the basic stat that the floaty text displays when instantiated into the scene.
	/// </summary>
	public enum FloatyTextStatType
	{
		STA = 0,
		KNW,
		ABL,
		SIZE
	}

	/// <summary>
	/// Describes the state of the fuel display based on the amount of fuel a player has.
	/// </summary>
	private enum FuelLevelState
	{
		NORMAL = 0,
		LOW,
		EMPTY
	}

	/// <summary>
	/// Describes the state of the next button based on the units that are on planets or are not doing anything.
	/// </summary>
	private enum NextButtonState
	{
		NORMAL = 0,
		IDLE,
		ERROR
	}

	/// <summary>
	/// Describes the state that the unit list or planet list currently is in.
	/// </summary>
	private enum ListState
	{
		CLOSED = 0,
		OPENING,
		OPEN,
		CLOSING
	}

	/// <summary>
	/// Describes which list should be displayed, or whether the list is closed.
	/// </summary>
	public enum ListDisplayState
	{
		CLOSE = 0,
		UNIT,
		PLANET
	}

	/// <summary>
	/// Describes the sprites that will show an error message if the player attempts
	/// to travel to another planet, attempts to embark a unit on a quest, but
	/// cannot because he does not have the resources or the correct unit attributes.
	/// </summary>
	public enum ErrorMessageType
	{
		/// <summary>
		/// The order of these values sets which SpriteID DisplayErrorMessage picks, because the
		/// sprite ID is m_errorSpIDStart plus the value. Adding or reordering entries moves every
		/// later sprite.
		/// </summary>
		LOCKED = 0,	
		INSUFFICIENT_FUEL,
		INSUFFICIENT_REQUIREMENTS,
		RACE_NOT_MATCH,
		UNIT_BUSY,
		TASK_ASSIGNED,
		INSUFFICIENT_CAPACITY,
		MAX_UNITS,
		DISABLED_FOR_TUTORIAL,
		SAVE_SUCCESS
	};

	/// <summary>
	/// Describes the types of view that the unit/planet list can describe
	/// </summary>
	private enum ListView
	{
		Unit = 0,
		Planet,
		Size
	};

	/// <summary>
	/// Indexed by (int)FloatyTextColor: white, red, blue and green for BASIC, RED, BLUE and GREEN.
	/// Passing FloatyTextColor.SIZE would index past the end.
	/// </summary>
	public Color[] m_colors = new Color[]
	{
		new Color(1f, 1f, 1f, 1f),
		new Color(0.9019608f, 0.3921569f, 0.3921569f, 1f),
		new Color(0.4313726f, 0.627451f, 0.9411765f, 1f),
		new Color(0.4705882f, 1f, 0.4705882f, 1f)
	};
	
	// Keeps track of the floaty text that appear when a player's planet's stats change.
	private List<GameObject> m_floatyTextObjList = new List<GameObject>();

	/// <summary>
	/// The error sprite ID is this base plus the ErrorMessageType index, so the SpriteID values
	/// must sit in the same order as the enum. For example, INSUFFICIENT_FUEL (index 1) gives 505.
	/// </summary>
	private int m_errorSpIDStart = 504;
	private bool m_isSOSEnabled = true;
	private bool m_isSideButtonsEnabled = true;
	
	private GameObject m_HUDroot;
	private Transform m_borderClipRoot;
	private List<string> m_notifications;
	// Day on which each notification was added
	private List<uint> m_notifDays;

	private HUDRootProperties m_hudRootProps;

	// Sprites that appear in the Next button
	private NextButtonState m_nextBtnState;

	// Reference objects - Error message
	private Transform m_errMsgPos;
	private SpriteRenderer m_errorMsg;
	
	// Reference objects - Fuel display
	private GameObject m_fuelDisplay;
	private SpriteRenderer m_fuelWarning;
	private GameObject m_fuelSOS;
	private GameObject m_fuelSOSDis;
	private bool m_isFuelAlertFadingIn;

	// Reference objects - Texts
	private TextMesh m_dayText;
	private TextMesh m_galaxyText;

	private FuelLevelState m_fuelLevelState;
	private TextMesh m_fuelText;

	private Tappable m_lastTappable;

	private GameObject m_nextNormal;
	private GameObject m_nextPending;
	private GameObject m_nextError;
	private SpriteRenderer m_nextPendingSR;
	private bool m_isNextFadingIn;

	// Tracks idle state if the user tries to press the next turn button
	// even if there are some units that aren't doing anything
	private bool m_idleConfirm;
	/// <summary>
	/// Counts up only while m_idleConfirm is set. It is reset to zero when it reaches
	/// IDLE_TIMER_MAX or when the second tap ends the turn.
	/// </summary>
	private float m_idleConfirmTimer;
	private bool m_isNextBtnEnabled = true;

	// Non-universe view - Parent object is used to disable the non-universe abilities
	// when the camera is in the universe view.
	private GameObject m_nonUniverseHUD;

	// Universe view - Reference object to the universe text
	private TextMesh m_currentGalaxyText;

	// Stores the delegate for the next button
	private NextButtonDelegate m_nextBtnDelegate;

	// Reference objects - Unit List
	private GameObject m_listRoot;
	private GameObject m_panelSelected;
	private Transform m_listPanel;
	private ListState m_currentListState;
	/// <summary>
	/// Local x of the list panel when open, captured after it is placed on screen. The closed
	/// position is always this value plus UNIT_LIST_CLOSED.
	/// </summary>
	private float m_unitListOpened;
	private UIPanelContainer m_unitPanelCont;
	private UISlider m_unitSlider;
	private SpriteRenderer m_arrowDownRend;
	private SpriteRenderer m_arrowUpRend;
	private SidePanelProperties m_sidePanelProps;
	private ListView m_listView = ListView.Unit;

	// Reference objects - Notification
	private float m_notifTimer;
	private int m_notifAnimIndex;
	private TextMesh m_notifAnimText;
	private UIElement m_notifBounds;
	private MeshRenderer m_notifRend;

	// Delegate for receiving a callback whenever the unit list is opened
	private OpenUnitListDelegate m_onOpenUnitList;
	// Delegate for receiving a callback whenever the unit list is closed
	private CloseUnitListDelegate m_onCloseUnitList;
	// Delegate for receiving a callback whenever the planet list is opened
	private OpenPlanetListDelegate m_onOpenPlanetList;
	// Delegate for receiving a callback whenever the planet list is closed
	private ClosePlanetListDelegate m_onClosePlanetList;

	// Timer that changes the panel drag property of the unit panels
	// from tappable to draggable
	private float m_dragTimer;

	// For tutorial
	TutorialManager.TutorialDelegate m_tutorialDelegate;

	/// <summary>
	/// Gets the instance of the HUD manager.
	/// </summary>
	public static HUDManager Instance
	{
		get { return s_hudManager; }
	}

	private void Awake()
	{
		// The last HUDManager to run Awake becomes the instance, and Instance stays null until
		// some HUDManager has run Awake.
		s_hudManager = this;
	}

	//Override behaviors of the manager
	//-------------------------//
	/// <summary>
	/// Initializes properties of the manager
	/// </summary>
	public override void Initialize (params object[] param)
	{
		_Initialize();
	}

	/// <summary>
	/// Updates the manager
	/// </summary>
	/// <param name="dt">Delta time, which refers to the number of seconds since last update.</param>
	public override void UpdateManager (float dt)
	{
		_UpdateManager(dt);
	}
	
	/// <summary>
	/// Whenever the manager is paused, unloads and clean up all data.
	/// </summary>
	public override void PauseManager(){
		_PauseManager();
	}

	/// <summary>
	/// Whenever the manager is unpaused, loads the objects with new data.
	/// </summary>
	public override void UnpauseManager(){
		_UnpauseManager();
	}

	/// <summary>
	/// Completely destroys all objects this manager has instantiated.
	/// </summary>
	public override void DisposeManager() {
		_DisposeManager();
	}

	/// <summary>
	/// Check if this manager has initialized everything it needs to. Usually returns
	/// false is manager has not instantiated its designated prefab or asset.
	/// </summary>
	/// <returns></returns>
	public override bool HasInitialized(){
		return _HasInitialized();
	}

	//Custom Functions
	//-------------------------//
	/// <summary>
	/// Sets DaysPassed of in the game upon call. Display changes
	/// as data is set.
	/// </summary>
	public uint DaysPassed {
		set{
			_ChangeDay(value);
		}
	}
	
	/// <summary>
	/// Adds an event to a list of events
	/// </summary>
	/// <param name="notif">Reads event's msg</param>
	public void AddNotification(string notif)
	{
		// Empty strings are ignored, as are calls made before _InitializeNotifAnimation creates
		// the lists. A null notif would throw on .Length.
		if (m_notifications != null && notif.Length > 0)
		{
			// Only concatenate the notification to the existing
			// string if it has a value (non null)
			if (m_notifications.Count > NotificationScene.MAX_NOTIFS)
			{
				m_notifications.RemoveAt(0);
				m_notifDays.RemoveAt(0);
			}
			// Without a GameManager there is no current turn to record, so the notification is
			// dropped; the oldest entry may already have been removed above.
			if(GameManager.Instance != null)
			{
				m_notifications.Add(notif);
				m_notifDays.Add(GameManager.Instance.CurrentTurn);
				// For the first notification, setting the timer to pi makes the very next ticker
				// update pass the threshold and show it, instead of waiting a full cycle.
				if (m_notifications.Count == 1)
				{
					m_notifTimer = PI;
					m_notifAnimIndex = 0;
				}
			}
		}
	}

	/// <summary>
	/// Updates the fuel and days display and populates the unit list
	/// </summary>
	/// <param name="daysPassed">Days passed.</param>
	public void UpdateHUD(uint daysPassed)
	{
		_ChangeDay(daysPassed);
		// The inventory amount is cast to uint, so a negative amount would wrap to a very large
		// value and read as NORMAL fuel.
		_ChangeFuel((uint)GameManager.Instance.Inventory.Amount(ResourceID.Fuel));

		// Populates the panel container
		_PopulatePanelContainer(m_listView);
		// Only with a planet selected: in planet view the unit list opens when any unlocked hero
		// stands on that planet. Otherwise the unit tab is hidden and the list is closed.
		if (GameManager.Instance.SelectedPlanet != null)
		{
			bool hasHeroOnPlanet = false;
			NewHero[] heroes = UnitBuilder.GetUnlockedHeroList();
			for (int j = 0; j < heroes.Length; j++)
			{
				if (GameManager.Instance.GetPlanetTappable(heroes[j].CurrentLocation) == GameManager.Instance.SelectedPlanet)
				{
					hasHeroOnPlanet = true;
				}
			}

			if (GameManager.Instance.CurrentGameView == GameManager.GameView.Planet)
			{
				if (hasHeroOnPlanet)
				{
					ToggleList(ListDisplayState.UNIT);
				}
				else
				{
					ToggleUnitListButton(false);
					ToggleList(ListDisplayState.CLOSE);
				}
			}
		}
	}

	/// <summary>
	/// Updates the fuel and the days display.
	/// </summary>
	public void UpdateHUD()
	{
		// Guard for calls made before the game state exists. UpdateHUD(uint) itself reads the
		// inventory and GameManager with no check.
		if (GameManager.Instance == null || GameManager.Instance.Inventory == null)
			return;
		UpdateHUD(GameManager.Instance.CurrentTurn);
	}

	public HUDRootProperties GetHUDRootProperties
	{
		get { return m_hudRootProps; }
	}

	public bool IsNextBtnEnabled()
	{
		return m_isNextBtnEnabled;
	}

	public void SetNextBtnEnabled(bool isNextBtnEnabled)
	{
		m_isNextBtnEnabled = isNextBtnEnabled;
	}
	
	/// <summary>
	/// Fits the HUD element on the screen.
	/// </summary>
	private void _PositionObjects()
	{
		// Each element is pinned to a screen anchor so the layout follows the screen size. Missing
		// children are passed through as null.
		if (m_HUDroot != null && UIManager.Instance != null)
		{
			// Sets the HUD elements to specific screen positions
			UIManager.PositionOnScreen(m_HUDroot.transform.FindChild("Non-universe view/Toggle Button"), UIManager.ScreenPosition.LOWER_LEFT);
			UIManager.PositionOnScreen(m_HUDroot.transform.FindChild("Non-universe view/Next Button"), UIManager.ScreenPosition.LOWER_RIGHT);
			UIManager.PositionOnScreen(m_HUDroot.transform.FindChild("Non-universe view/Next Button-error"), UIManager.ScreenPosition.LOWER_RIGHT);
			UIManager.PositionOnScreen(m_HUDroot.transform.FindChild("Non-universe view/Next Button-pending"), UIManager.ScreenPosition.LOWER_RIGHT);

			UIManager.PositionOnScreen(m_HUDroot.transform.FindChild("Non-universe view/ErrorMsg"), UIManager.ScreenPosition.LOWER_CENTER);
			UIManager.PositionOnScreen(m_HUDroot.transform.FindChild("Non-universe view/Fuel"), UIManager.ScreenPosition.LOWER_CENTER);

			UIManager.PositionOnScreen(m_HUDroot.transform.FindChild("Non-universe view/Side Buttons"), UIManager.ScreenPosition.MIDDLE_RIGHT);
			UIManager.PositionOnScreen(m_HUDroot.transform.FindChild("Non-universe view/Side Buttons/Left Buttons"), UIManager.ScreenPosition.MIDDLE_RIGHT);

			// Sets the border pieces to their respective screen corners
			Transform borders = m_HUDroot.transform.FindChild("Non-universe view/Border");
			if (borders != null)
			{
				UIManager.PositionOnScreen(borders.FindChild("Left-border"), UIManager.ScreenPosition.UPPER_LEFT);
				UIManager.PositionOnScreen(borders.FindChild("Right-border"), UIManager.ScreenPosition.UPPER_RIGHT);
				UIManager.PositionOnScreen(borders.FindChild("Top-border"), UIManager.ScreenPosition.UPPER_LEFT);
			}
		}
	}

	/// <summary>
	/// Resizes the borders.
	/// </summary>
	private void _ResizeBorders()
	{
		if (m_HUDroot != null)
		{
			Transform topBorder = m_HUDroot.transform.FindChild("Non-universe view/Border/Top-border");
			// Stretches the top border filler across the screen. The numbers are passed through to
			// UIManager.ResizeXBorderFiller as they stand.
			UIManager.ResizeXBorderFiller(topBorder, 0f, 1024f);
			
			Transform botBorder = m_HUDroot.transform.FindChild("Non-universe view/Next Button/Bottom-border");
			UIManager.ResizeXBorderFiller(botBorder, 165f, 694f);
			Vector3 botBorderScale = botBorder.localScale;
			// Widens the bottom border by a further 37.5 % after resizing, e.g. a scale of 2
			// becomes 2.75.
			botBorderScale.x *= 1.375f;
			botBorder.localScale = botBorderScale;


			if (topBorder != null)
			{
				// The clips object is looked up under a child that is also named Top-border, one
				// level below topBorder.
				m_borderClipRoot = topBorder.FindChild("Top-border/clips");
				
				if (m_borderClipRoot != null)
				{
					// Puts every clipped mesh under the clips root on the 3-GUI layer at order 5,
					// so it sorts with the HUD.
					foreach (SetRenderQueue queue in m_borderClipRoot.GetComponentsInChildren<SetRenderQueue>())
					{
						MeshRenderer mesh = queue.gameObject.GetComponent<MeshRenderer>();
						
						if (mesh != null)
						{
							mesh.sortingLayerName = "3-GUI";
							mesh.sortingOrder = 5;
						}
					}
				}
				
				// The clips stay hidden until _ShowList turns them on, and HideList turns them off
				// again. This line runs even when the lookup above found nothing.
				m_borderClipRoot.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Displays a floaty text that rises from the given anchor. The isGuiPos boolean specifies whether the
	/// object is using a gui origin coordinate system or a game world origin coordinate system
	/// </summary>
	/// <param name="text">The floaty text.</param>
	/// <param name="color">Floaty text color.</param>
	/// <param name="anchor">Origin to float away from.</param>
	public void DisplayFloatyText(string text, FloatyTextColor color, Transform anchor, bool isGuiPos, bool isBgShown)
	{
		// GetResource is treated as returning a new instance: it is reparented, tracked in
		// m_floatyTextObjList and later destroyed one by one.
		GameObject floatyTextPrefab = ResourceLoader.GetResource(PrefabID.FloatyText);
		
		if (floatyTextPrefab == null)
		{
			return;
		}
		
		if (anchor == null)
		{
			return;
		}
		
		Vector3 pos = Vector3.zero;
		Vector3 worldPos = Vector3.zero;
		
		// Projects the anchor to screen space with the camera that renders it (UI camera for GUI
		// positions, game camera otherwise). It then converts back with the UI camera, so the text
		// sits over the anchor in HUD space.
		if (isGuiPos)
		{
			pos = UIManager.Instance.UICamera.WorldToScreenPoint(anchor.position);
		}
		else
		{
			pos = CameraManager.Instance.GameCamera.WorldToScreenPoint(anchor.position);
		}
		
		worldPos = UIManager.Instance.UICamera.ScreenToWorldPoint(pos);
		
		// The floaty text is parented to the HUD root, so it is hidden with the HUD and destroyed
		// with it.
		floatyTextPrefab.transform.parent = m_HUDroot.transform;
		floatyTextPrefab.transform.position = worldPos;
		
		FloatyText floatyText = floatyTextPrefab.GetComponent<FloatyText>();
		floatyText.Initialize(worldPos, anchor);
		floatyText.BG.SetActive(isBgShown);
		
		TextMesh textMesh = floatyText.NormText;
		
		if (textMesh == null)
		{
			return;
		}
		
		textMesh.text = text;
		// The color enum indexes m_colors directly; see the note on that array.
		textMesh.color = m_colors[(int)color];
		textMesh.alignment = TextAlignment.Left;
		
		// Only added when the text mesh exists. The early return above leaves the object alive but
		// untracked.
		m_floatyTextObjList.Add(floatyTextPrefab);
	}

	/// <summary>
	/// Displays a floaty text that rises from the given world pos. The isGuiPos boolean specifies whether
	/// the world pos is using a gui origin coordinate system or a game world origin coordinate system
	/// </summary>
	/// <param name="text">The floaty text.</param>
	/// <param name="color">Floaty text color.</param>
	/// <param name="worldPos">Origin to float away from.</param>
	public void DisplayFloatyText(string text, FloatyTextColor color, Vector3 worldPos, bool isGuiPos, bool isBgShown)
	{
		// Same as the anchor overload, but for a fixed position. The text does not follow a moving
		// object because no anchor is passed to Initialize.
		GameObject floatyTextPrefab = ResourceLoader.GetResource(PrefabID.FloatyText);
		
		if (floatyTextPrefab == null)
		{
			return;
		}
		
		Vector3 pos = Vector3.zero;
		Vector3 gameWorldPos = Vector3.zero;

		if (isGuiPos)
		{
			pos = UIManager.Instance.UICamera.WorldToScreenPoint(worldPos);
		}
		else
		{
			pos = CameraManager.Instance.GameCamera.WorldToScreenPoint(worldPos);
		}

		gameWorldPos = UIManager.Instance.UICamera.ScreenToWorldPoint(pos);

		floatyTextPrefab.transform.parent = m_HUDroot.transform;
		floatyTextPrefab.transform.position = gameWorldPos;

		FloatyText floatyText = floatyTextPrefab.GetComponent<FloatyText>();
		floatyText.Initialize(gameWorldPos);
		floatyText.BG.SetActive(isBgShown);
		
		TextMesh textMesh = floatyText.NormText;
		
		if (textMesh == null)
		{
			return;
		}
		
		textMesh.text = text;
		textMesh.color = m_colors[(int)color];
		
		m_floatyTextObjList.Add(floatyTextPrefab);
	}

	/// <summary>
	/// Destroys the floaty text.
	/// </summary>
	/// <param name="floatyTextObj">Floaty text object.</param>
	public void DestroyFloatyText(GameObject floatyTextObj)
	{
		if (floatyTextObj == null)
		{
			return;
		}		

		// Removes the object from tracking before destroying it, so the list never holds a
		// destroyed object. An object that is not in the list is still destroyed.
		m_floatyTextObjList.Remove(floatyTextObj);
		Destroy(floatyTextObj);
	}

	public SpriteRenderer GetErrorMsg
	{
		get { return m_errorMsg; }
	}

	private void _InitializeErrorMsgDisplay()
	{
		if( m_HUDroot == null )
		{
			return;
		}
		
		Transform errorMsgParent = m_HUDroot.transform.FindChild("Non-universe view/ErrorMsg");
		
		if( errorMsgParent == null )
		{
			return;
		}
		
		// Error messages are only shown when this marker is found. DisplayErrorMessage returns
		// early while it is null.
		m_errMsgPos = errorMsgParent.FindChild("ErrorMsgPos");
		
		if( m_errMsgPos == null )
		{
			return;
		}
	}

	public void DisplayErrorMessage(ErrorMessageType errorMsgType)
	{
		if( m_errMsgPos == null )
		{
			return;
		}
		
		// For example, SAVE_SUCCESS (index 9) maps to sprite 513.
		SpriteID spriteID = (SpriteID)(m_errorSpIDStart + (int)errorMsgType);
		
		// Only one error message is shown at a time: a newer one replaces the old one at once.
		if( m_errorMsg != null )
		{
			_DestroyErrorMessage();
		}
		
		// Retrieve error message prefab
		GameObject newErrorMsg = ResourceLoader.GetResource(PrefabID.Error);

		m_errorMsg = newErrorMsg.GetComponent<SpriteRenderer>();
		// Change sprite
		m_errorMsg.sprite = ResourceLoader.GetResource(spriteID);
		
		// Parented to this manager rather than the HUD root, so hiding the HUD root does not hide
		// the message.
		m_errorMsg.transform.parent = this.transform;
		m_errorMsg.transform.position = m_errMsgPos.position;

		// The added ErrorMessage component handles the message from here; DestroyErrorMessage only
		// clears the reference this class holds.
		newErrorMsg.AddComponent<ErrorMessage>();

		//This will depend if error is good or bad
		if (errorMsgType == ErrorMessageType.SAVE_SUCCESS)
		{
			SoundManager.Instance.PlaySoundOnce(SoundManager.GameSoundName.Alert, 0f);
		}
		else
		{
			// Play the error sound
			SoundManager.Instance.PlaySoundOnce(SoundManager.GameSoundName.ButtonDeny, 0f);
		}
	}
		
	/// <summary>
	/// Destroys the error message removes its fade animation.
	/// </summary>
	private void _DestroyErrorMessage()
	{
		if( m_errorMsg == null )
		{
			return;
		}
		
		Destroy(m_errorMsg.gameObject);
		m_errorMsg = null;
	}

	public void DestroyErrorMessage()
	{
		_DestroyErrorMessage ();
	}
	
	public bool IsSOSEnabled{
		get { return m_isSOSEnabled; }
	}

	public void SetSOSEnabled(bool isEnabled)
	{
		m_isSOSEnabled = isEnabled;
		// Refreshes at once, so the SOS buttons follow the new setting without waiting for the
		// next fuel change. Needs GameManager and its inventory to exist.
		_UpdateFuelDisplay((uint)GameManager.Instance.Inventory.Amount(ResourceID.Fuel));
	}

	/// <summary>
	/// Initializes the fuel display.
	/// </summary>
	private void _InitializeFuelDisplay()
	{
		if (m_HUDroot != null)
		{
			Transform fuelDisplay = m_HUDroot.transform.FindChild("Non-universe view/Fuel");
			if (fuelDisplay != null)
			{
				// All fuel elements are looked up by path under the HUD prefab, and any of them
				// may be missing. _UpdateFuelDisplay does not check these fields for null, though.
				m_fuelDisplay = fuelDisplay.gameObject;
			}

			// Fuel warning - Only shows when fuel is less than its minimum
			Transform fuelWarningTr = m_HUDroot.transform.FindChild("Non-universe view/Fuel/Fuel_Alert");

			if (fuelWarningTr != null)
			{
				m_fuelWarning = fuelWarningTr.GetComponent<SpriteRenderer>();
				// Starts hidden; _UpdateFuelDisplay shows it whenever fuel is below MINIMUM_FUEL.
				m_fuelWarning.gameObject.SetActive(false);
			}
			
			// SOS Button at Fuel Tap E: Added tap button to it
			Transform fuelTransformSOS = m_HUDroot.transform.FindChild("Non-universe view/Fuel/SOS-Button");

			if(fuelTransformSOS != null)
			{
				m_fuelSOS = fuelTransformSOS.gameObject;
				TapButton tapSOS = fuelTransformSOS.gameObject.AddComponent<TapButton>();
				tapSOS.Initialize(UIButton.ButtonTypes.NONE);
				tapSOS.UseSpriteChangeAnimation(ResourceLoader.GetResource(SpriteID.ButtonHUDSOSSelected));

				// Adds sounds
				if(SoundManager.Instance != null)
				{
					tapSOS.SetStartDelegate(SoundManager.Instance.PlayYesButton);
				}
				// Adds the callback method to the delegate for tap.
				tapSOS.SetEndDelegate(_OnSOSButtonTapEnd);
				// The animation check limits the pressed-sprite feedback to the conditions
				// _OnSOSButtonTapEnd accepts (game scene, universe view).
				tapSOS.SetAnimationCheckDelegate(_OnSOSButtonTapEndAnimateCheck);
				
				// Both SOS variants start hidden and are shown only in the EMPTY state, with at
				// most one of them visible.
				m_fuelSOS.gameObject.SetActive(false);
			}

			// SOS Button Hidden at fuel
			Transform fuelTransformSOSDisabled = m_HUDroot.transform.FindChild("Non-universe view/Fuel/SOS-Button-Disabled");
			
			if(fuelTransformSOSDisabled != null)
			{
				m_fuelSOSDis = fuelTransformSOSDisabled.gameObject;
				TapButton tapSOS = fuelTransformSOSDisabled.gameObject.AddComponent<TapButton>();
				tapSOS.Initialize(UIButton.ButtonTypes.NONE);
				tapSOS.UseSpriteChangeAnimation(ResourceLoader.GetResource(SpriteID.ButtonHUDSOSSelected));
				
				// Adds sounds
				if(SoundManager.Instance != null)
				{
					// The disabled variant plays the "no" sound and its tap shows the
					// DISABLED_FOR_TUTORIAL error instead of refueling.
					tapSOS.SetStartDelegate(SoundManager.Instance.PlayNoButton);
				}
				// Adds the callback method to the delegate for tap.
				tapSOS.SetEndDelegate(_OnSOSButtonDisTapEnd);
				tapSOS.SetAnimationCheckDelegate(_OnSOSButtonDisTapEndAnimateCheck);
				
				m_fuelSOSDis.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Updates the state of the fuel display.
	/// </summary>
	/// <param name="fuel">Fuel.</param>
	private void _UpdateFuelDisplay(uint fuel)
	{
		// Changes the state of the fuel based on the fuel that the player has.
		if (fuel <= SOS_FUEL)	// 40 or below - EMPTY STATE
		{
			m_fuelLevelState = FuelLevelState.EMPTY;
			// The alert object is shown for both EMPTY and LOW; its pulse is driven by
			// _UpdateFuelAlertAnim.
			m_fuelWarning.gameObject.SetActive(true);
			m_fuelText.color = Color.red;
			
			// In sector 0, or while SOS is disabled, the disabled SOS button replaces the working
			// one, matching the sector check in _OnSOSButtonTapEnd.
			if( !m_isSOSEnabled || (DatabaseManager.Instance != null &&
			     DatabaseManager.Instance.SectorNumber == 0))
			{
				m_fuelSOS.SetActive(false);
				m_fuelSOSDis.SetActive(true);
			}
			else
			{
				m_fuelSOS.SetActive(true);
				m_fuelSOSDis.SetActive(false);
			}
		}
		else if (fuel < MINIMUM_FUEL)	// 41 - 199
		{
			m_fuelLevelState = FuelLevelState.LOW;
			m_fuelWarning.gameObject.SetActive(true);
			m_fuelText.color = Color.red;			
			
			m_fuelSOS.SetActive(false);
			m_fuelSOSDis.SetActive(false);
		}
		else	// 200 and above - NORMAL STATE
		{
			m_fuelLevelState = FuelLevelState.NORMAL;
			m_fuelWarning.gameObject.SetActive(false);
			m_fuelText.color = Color.white;

			m_fuelSOS.SetActive(false);
			m_fuelSOSDis.SetActive(false);
		}
	}

	public void EnableFuelDisplay(bool isEnabled)
	{
		if (m_fuelDisplay != null)
		{
			m_fuelDisplay.SetActive(isEnabled);	
		}
	}

	/// <summary>
	/// Updates the fuel alert animation.
	/// </summary>
	private void _UpdateFuelAlertAnim()
	{
		if (m_fuelWarning == null)
		{
			return;
		}
		
		// The alert only pulses while fuel is LOW or EMPTY. In NORMAL state the alert object is
		// hidden anyway.
		if (m_fuelLevelState == FuelLevelState.NORMAL)
		{
			return;
		}
		
		Color alpha = m_fuelWarning.color;
		
		if (!m_isFuelAlertFadingIn)
		{
			// Alpha swings between about 0 and 1 and may overshoot by one frame's step before the
			// direction flips. At FADE_SPEED 2 each half of the pulse takes 0.5 s.
			alpha.a -= FADE_SPEED * Time.deltaTime;
			
			if (alpha.a < 0f)
			{
				m_isFuelAlertFadingIn = true;
			}
		}
		else
		{
			alpha.a += FADE_SPEED * Time.deltaTime;
			
			if (alpha.a > 1f)
			{
				m_isFuelAlertFadingIn = false;
			}
		}
		
		m_fuelWarning.color = alpha;
	}

	/// <summary>
	/// Initializes the day and fuel text.
	/// </summary>
	private void _InitializeText()
	{
		if (m_HUDroot != null)
		{
			// Day text -- Highest sorting order and object for the day text
			Transform dayTransform = m_HUDroot.transform.FindChild("Non-universe view/Next Button/Day Text");
			
			if (dayTransform != null)
			{
				// Order 2 on the 3-GUI layer draws the day text above the button sprite it sits
				// on; the same applies to the galaxy and fuel texts below.
				ResourceLib.ChangeSortingLayer(dayTransform, "3-GUI", 2);
				
				m_dayText = dayTransform.GetComponent<TextMesh>();
			}
			
			// Galaxy Text
			Transform galaxyTransform = m_HUDroot.transform.FindChild("Non-universe view/Toggle Button/Galaxy Text");
			
			if (galaxyTransform != null)
			{
				ResourceLib.ChangeSortingLayer(galaxyTransform, "3-GUI", 2);
				
				m_galaxyText = galaxyTransform.GetComponent<TextMesh>();
			}

			// Fuel text that appears in the fuel tab of the HUD	
			Transform fuelTransform	= m_HUDroot.transform.FindChild("Non-universe view/Fuel/Fuel Text");

			if (fuelTransform != null)
			{
				ResourceLib.ChangeSortingLayer(fuelTransform, "3-GUI", 2);
				
				m_fuelText = fuelTransform.GetComponent<TextMesh>();
			}
		}
	}
	/// <summary>
	/// Updates the day text.
	/// </summary>
	/// <param name="day">Current game day.</param>
	private void _ChangeDay(uint day)
	{
		if (m_dayText != null)
		{
			m_dayText.text = day.ToString();
		}
	}

	/// <summary>
	/// Updates the fuel text.
	/// </summary>
	/// <param name="fuel">Current fuel.</param>
	private void _ChangeFuel(uint fuel)
	{
		if (m_fuelText != null)
		{
			m_fuelText.text = fuel.ToString();
		}
		
		// Changes the state of the fuel based on the fuel that the player has.
		if (fuel <= SOS_FUEL)	// 40 or below - EMPTY STATE
		{
			m_fuelLevelState = FuelLevelState.EMPTY;
			m_fuelWarning.gameObject.SetActive(true);
			m_fuelText.color = Color.red;
		}
		else if (fuel < MINIMUM_FUEL)	// 41 - 199
		{
			m_fuelLevelState = FuelLevelState.LOW;
			m_fuelWarning.gameObject.SetActive(true);
			m_fuelText.color = Color.red;			
		}
		else	// 200 and above - NORMAL STATE
		{
			m_fuelLevelState = FuelLevelState.NORMAL;
			m_fuelWarning.gameObject.SetActive(false);
			m_fuelText.color = Color.white;
		}
		
		_UpdateFuelDisplay(fuel);
	}

	public void ChangeGalaxyText(string name)
	{
		_ChangeGalaxy(name);
	}

	/// <summary>
	/// Change the galaxy name in the game.
	/// </summary>
	/// <param name="name">New galaxy name.</param>
	private void _ChangeGalaxy(string name)
	{
		if (m_galaxyText != null)
		{
			// The universe view text copies this value, so it is only updated when the galaxy text
			// exists.
			m_galaxyText.text = name + " Galaxy";
		}

		if (m_currentGalaxyText != null)
		{
			m_currentGalaxyText.text = m_galaxyText.text;
		}
	}

	/// <summary>
	/// Initializes the HUD UI
	/// </summary>
	private void _Initialize()
	{
		// Reinitializing destroys the previous HUD first, so a second call never leaves two HUD
		// roots in the scene.
		if (m_HUDroot != null)
		{
			ResourceLib.SafeDestroy(m_HUDroot.gameObject);
		}
		
		m_HUDroot = ResourceLoader.GetResource(PrefabID.HUD);
		
		if (m_HUDroot != null)
		{
			m_hudRootProps = m_HUDroot.GetComponent<HUDRootProperties>();

			// Must run before any AddNotification call, because it creates the notification lists
			// that AddNotification checks for null.
			_InitializeNotifAnimation();
			
			// Text and fuel references must be set before anything calls _ChangeFuel or
			// _UpdateFuelDisplay, which use them without checks.
			_InitializeText();
			_InitializeFuelDisplay();
			_InitializeErrorMsgDisplay();
			
			// The HUD root is placed and resized before being parented under this manager.
			_PositionObjects();
			_ResizeBorders();
			
			m_HUDroot.transform.parent = transform;

			// Logic for showing the new turn and new fuel count when changing between galaxies.
            m_nonUniverseHUD = m_HUDroot.transform.FindChild("Non-universe view").gameObject;

			#region NEXT BUTTON
			// Logic for the next button functionality
			// State 1. NEXT - RED / NORMAL
			// State 2. NEXT - FLASH / PENDING
			// State 3. NEXT - PULSING / ERROR
			
			// NEXT - NORMAL STATE
			Transform nextRedTransform = m_HUDroot.transform.FindChild("Non-universe view/Next Button/NEXT-button");
			if (nextRedTransform != null)
			{
				m_nextNormal = nextRedTransform.gameObject;

				TapButton tap = nextRedTransform.gameObject.AddComponent<TapButton>();
				tap.Initialize(UIButton.ButtonTypes.NONE);
				tap.UseSpriteChangeAnimation(ResourceLoader.GetResource(SpriteID.ButtonHUDNext));
				
				// Adds sounds
				if(SoundManager.Instance != null)
				{
					tap.SetStartDelegate(SoundManager.Instance.PlayYesButton);
				}
				tap.SetEndDelegate(_OnNextButtonTapEnd);
				// Pressed-sprite feedback only plays while the Next button is enabled.
				tap.SetAnimationCheckDelegate(IsNextBtnEnabled);
			}
			
			// NEXT - PENDING STATE (TOP)
			Transform nextFlashTransform = m_HUDroot.transform.FindChild("Non-universe view/Next Button/NEXT-pending");
			if (nextFlashTransform != null)
			{
				m_nextPending = nextFlashTransform.gameObject;
				m_nextPendingSR = m_nextPending.GetComponent<SpriteRenderer>();

				TapButton tap = nextFlashTransform.gameObject.AddComponent<TapButton>();
				tap.Initialize(UIButton.ButtonTypes.NONE);
				tap.UseSpriteChangeAnimation(ResourceLoader.GetResource(SpriteID.ButtonHUDNext));
				
				// Adds sounds
				if(SoundManager.Instance != null)
				{
					tap.SetStartDelegate(SoundManager.Instance.PlayYesButton);
				}
				tap.SetEndDelegate(_OnNextButtonTapEnd);
				tap.SetAnimationCheckDelegate(IsNextBtnEnabled);

				// Pending and error variants start hidden; normal is the default visible state.
				m_nextPending.SetActive(false);
			}
			
			// NEXT - ERROR STATE
			Transform nextPulsingTransform = m_HUDroot.transform.FindChild("Non-universe view/Next Button/NEXT-error");
			if (nextPulsingTransform != null)
			{
				m_nextError = nextPulsingTransform.gameObject;

				TapButton tap = nextPulsingTransform.gameObject.AddComponent<TapButton>();
				// The error variant has no sprite-change animation, so a tap on it gives no
				// pressed-sprite feedback.
				tap.Initialize(UIButton.ButtonTypes.NONE);
				
				// Adds sounds
				if(SoundManager.Instance != null)
				{
					tap.SetStartDelegate(SoundManager.Instance.PlayYesButton);
				}
				tap.SetEndDelegate(_OnNextButtonTapEnd);
				tap.SetAnimationCheckDelegate(IsNextBtnEnabled);

				m_nextError.SetActive(false);
			}
			#endregion
			#region TOP SIDE, BOTTOM SIDE BUTTONS
			_InitializeButtons();
			#endregion
			m_nonUniverseHUD.SetActive(true);

			// Logic for initializing the list of units
			_InitializeUnitList();

			// Set parents
			PlanetInfoManager.SetParent(m_HUDroot.transform);
			UnitInfoManager.SetParent(m_HUDroot.transform);

			// Updates the galaxy text at the HUD.
			if (GameManager.Instance != null)
			{
				_ChangeGalaxy( GameManager.Instance.GalaxyName );
			}
		}
	}

	/// <summary>
	/// Updates the manager
	/// </summary>
	/// <param name="deltaTime">Delta time, which refers to the number of seconds since last update.</param>
	private void _UpdateManager(float deltaTime)
	{
		// Checks for pending actions from units.
		_CheckForPendingAction();
		
		// Update fuel alert animation
		_UpdateFuelAlertAnim();

		// Update Notification animation
		_UpdateNotifAnimation(deltaTime);

		PlanetInfoManager.Update(deltaTime);
		UnitInfoManager.Update(deltaTime);

		// Update the unit list
		_UpdateUnitList(deltaTime);
	}

	/// <summary>
	/// Whenever the manager is paused, unloads and clean up all data.
	/// </summary>
	private void _PauseManager()
	{
		if (m_HUDroot != null)
		{
			// Pausing only deactivates the root; nothing is unloaded, so unpausing restores the
			// same objects.
			m_HUDroot.SetActive(false);
		}
	}

	/// <summary>
	/// Whenever the manager is unpaused, loads the objects with new data.
	/// </summary>
	private void _UnpauseManager()
	{
		if (m_HUDroot != null)
		{
			m_HUDroot.SetActive(true);

			// The planet info animation is replayed because deactivating the root stops it.
			if (PlanetInfoManager.IsActive())
			{
				PlanetInfoManager.PlayAnimation();
			}
		}
	}

	/// <summary>
	/// Completely destroys all objects this manager has instantiated.
	/// </summary>
	private void _DisposeManager()
	{
		base.DisposeManager();

		PlanetInfoManager.Destroy();
		UnitInfoManager.Destroy();
	}

	/// <summary>
	/// Show planet information in the HUD.
	/// </summary>
	/// <param name="planet">The planet to show.</param>
	public void ShowPlanetInfoUI(PlanetTappable planet)
	{
		// Cancels if null
		if (planet == null)
		{
			return;
		}

		// Makes sure that the player is in the game scene.
		if (SceneManager.Instance != null && !(SceneManager.Instance.CurrentScene is GameScene))
		{
			return;
		}

		// Cancels if planet is already shown
		if (m_lastTappable == planet)
		{
			return;
		}

		PlanetInfoManager.CreateInstance(planet.Planet);

		m_lastTappable = planet;
	}

	/// <summary>
	/// Show building information in the HUD
	/// </summary>
	/// <param name="bldg">The building to show</param>
	public void ShowPlanetInfoUI(BuildingTappable bldg)
	{
		// Cancels if null
		if (bldg == null)
		{
			return;
		}

		// Makes sure that the player is in the game scene.
		if (SceneManager.Instance != null && !(SceneManager.Instance.CurrentScene is GameScene))
		{
			return;
		}

		// Cancels if building is already shown
		if (m_lastTappable == bldg)
		{
			return;
		}

		PlanetInfoManager.CreateInstance(bldg.Building, null);

		m_lastTappable = bldg;
	}

	/// <summary>
	/// Hides the planet information in the HUD.
	/// </summary>
	public void HidePlanetInfoUI()
	{
		m_lastTappable = null;
		PlanetInfoManager.Hide();
	}

	/// <summary>
	/// Show unit information in the HUD.
	/// </summary>
	/// <param name="uIcon">The unit icon to show.</param>
	public void ShowUnitInfoUI(UnitIcon uIcon)
	{
		// uIcon is not checked for null.
		UnitInfoManager.CreateInstance(uIcon.Unit);
	}

	/// <summary>
	/// Hides the unit information in the HUD.
	/// </summary>
	public void HideUnitInfoUI()
	{
		UnitInfoManager.Hide();
	}

	/// <summary>
	/// Check if this manager has initialized everything it needs to. Usually returns
	/// false is manager has not instantiated its designated prefab or asset.
	/// </summary>
	private bool _HasInitialized()
	{
		if (m_HUDroot == null)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Returns to title scene.
	/// </summary>
	private void _ReturnToTitle()
	{
		if (SceneManager.Instance != null)
		{
			SceneManager.Instance.ReplaceCurrentScene<TitleScene>();
		}
	}

	/// <summary>
	/// Adds an animation to the exit button to give feedback to the user.
	/// </summary>
	/// <returns><c>true</c>, if exit button tap was ended, <c>false</c> otherwise.</returns>
	private bool _OnExitButtonTap()
	{
		return true;
	}

	/// <summary>
	/// Called when the exit button tap ends.
	/// </summary>
	/// <returns>Always <c>false</c>.</returns>
	private bool _OnExitButtonTapEnd()
	{
		return false;
	}

	/// <summary>
	/// Checks if any unit has a pending action. If the unit does not actively do anything,
	/// a message will be shown for the user to confirm if he wants to the end the turn anyways.
	/// </summary>
	private void _CheckForPendingAction()
	{
		// Idle confirm - Allows the user to end turn without starting a quest
		if (m_idleConfirm)
		{
			// Uses Time.deltaTime rather than the dt passed to UpdateManager.
			m_idleConfirmTimer += Time.deltaTime;

			if (m_nextPendingSR != null)
			{
				Color alphaValue = m_nextPendingSR.color;

				if (!m_isNextFadingIn)
				{
					alphaValue.a -= FADE_SPEED * Time.deltaTime;
					
					if (alphaValue.a < 0f)
					{
						m_isNextFadingIn = true;
					}
				}
				else
				{
					alphaValue.a += FADE_SPEED * Time.deltaTime;
					
					if (alphaValue.a > 1f)
					{
						m_isNextFadingIn = false;
					}
				}
				
				m_nextPendingSR.color = alphaValue;

				// 3 seconds.  Idle confirm message will wait up to 3 seconds before...
				if (m_idleConfirmTimer >= IDLE_TIMER_MAX)
				{
					// Resetting
					m_idleConfirmTimer = 0f;
					m_idleConfirm = false;
					m_isNextFadingIn = false;
					alphaValue.a = 1f;
					m_nextPendingSR.color = alphaValue;
				}
			}
		}
		else // Checks for unit's task
		{
			if ((m_nextNormal == null || m_nextPending == null))
			{
				return;
			}

			if (GameManager.Instance == null)
			{
				return;
			}

			// m_idleConfirm is already known to be false in this branch, so this check never
			// returns.
			if (m_idleConfirm)
			{
				return;
			}

			// ERROR takes priority: any unlocked hero with a task at zero days remaining shows the
			// error button, even if other heroes are idle.
			NewHero[] heroes = UnitBuilder.GetUnlockedHeroList();
			for (int i = 0; i < heroes.Length; i++)
			{
				if (heroes[i].CurrentTask != null && heroes[i].CurrentTask.DaysRemaining == 0)
				{
					if (m_nextNormal != null)
					{
						m_nextNormal.SetActive(false);
					}
					if (m_nextPending != null)
					{
						m_nextPending.SetActive(false);
					}
					if (m_nextError != null)
					{
						m_nextError.SetActive(true);
					}
					m_nextBtnState = NextButtonState.ERROR;
					return;
				}
			}

			// IDLE if any hero has no task at all. Only when every hero has a task with days
			// remaining does the button return to NORMAL.
			heroes = UnitBuilder.GetUnlockedHeroList();
			for (int i = 0; i < heroes.Length; i++)
			{
				if ( heroes[i].CurrentTask == null)
				{
					if (m_nextNormal != null)
					{
						m_nextNormal.SetActive(false);
					}
					if (m_nextPending != null)
					{
						m_nextPending.SetActive(true);
					}
					if (m_nextError != null)
					{
						m_nextError.SetActive(false);
					}
					m_nextBtnState = NextButtonState.IDLE;
					return;
				}
			}

			if (m_nextNormal != null)
			{
				m_nextNormal.SetActive(true);
			}
			if (m_nextPending != null)
			{
				m_nextPending.SetActive(false);
			}
			if (m_nextError != null)
			{
				m_nextError.SetActive(false);
			}
			m_nextBtnState = NextButtonState.NORMAL;
		}
	}

	/// <summary>
	/// Changes the details text of a galaxy in the universe view
	/// </summary>
	/// <param name="galaxyRoot">Galaxy root.</param>
	private void _ChangeGalaxyDetails(Transform galaxyRoot, string newDetail)
	{
		if (galaxyRoot != null)
		{
			Transform msgTransform = galaxyRoot.FindChild("map_view_connector_left/map_view_details");
			
			if (msgTransform != null)
			{
				UIPanel msgPanel = msgTransform.GetComponent<UIPanel>();
				
				// Initialize PlanetDetailsPanel
				if (msgPanel == null)
				{
					msgPanel = msgTransform.gameObject.AddComponent<UIPanel>();
					
					// The first call creates and sets up the panel with the text. Later calls only
					// swap the text and rewrap it.
					msgPanel.Initialize(newDetail, 200, TextAlignment.Left, TextAnchor.UpperLeft);
				}
				else // Change text if PlanetDetailsPanel has been initialized already
				{
					Transform textTransform = msgPanel.transform.FindChild("Text");
					
					if (textTransform != null)
					{
						TextMesh text = textTransform.GetComponent<TextMesh>();
						
						if (text != null)
						{
							text.text = newDetail;
							
							msgPanel.TextWrap();
						}
					}
				}
			}
		}
	}
	#region TOP SIDE RIGHT BUTTONS
	/// <summary>
	/// Initializes the side buttons and makes them tappable.
	/// </summary>
	private void _InitializeButtons()
	{
		#region TOP SIDE RIGHT BUTTONS
		if (m_HUDroot != null)
		{
			// Encyclopedia button
			Transform notifTranform = m_HUDroot.transform.FindChild("Non-universe view/Side Buttons/Left Buttons/Encyclopedia_button");
			if (notifTranform != null)
			{
				TapButton tap = notifTranform.gameObject.AddComponent<TapButton>();
				tap.Initialize(UIButton.ButtonTypes.TRANSITION_IN_APP);
				tap.UseSpriteChangeAnimation(ResourceLoader.GetResource(SpriteID.ButtonHUDEncyclopedia));
				tap.SetAnimationCheckDelegate(_OnSideButtonTapAnim);
				
				// Each side button checks m_isSideButtonsEnabled both on tap start and tap end, so
				// disabling takes effect even in the middle of a tap.
				tap.SetStartDelegate(_OnEncyclopediaButtonTap);
				tap.SetEndDelegate(_OnEncyclopediaButtonTapEnd);
			}
			
			// Inventory tab
			Transform inventoryTransform = (m_HUDroot.transform.FindChild("Non-universe view/Side Buttons/Inventory_button"));
			if (inventoryTransform != null)
			{
				TapButton tap = inventoryTransform.gameObject.AddComponent<TapButton>();
				tap.Initialize(UIButton.ButtonTypes.TRANSITION_IN_APP);
				tap.UseSpriteChangeAnimation(ResourceLoader.GetResource(SpriteID.ButtonHUDInventory));
				tap.SetAnimationCheckDelegate(_OnSideButtonTapAnim);
				
				// Adds sounds
				if(SoundManager.Instance != null)
				{
					// The inventory start handler is only hooked up when a SoundManager exists.
					// Without one the tap still ends normally, but the start check is skipped.
					tap.SetStartDelegate(_OnInventoryButtonTap);
				}
				tap.SetEndDelegate(_OnInventoryButtonTapEnd);
			}
			
			// Notifications button
			Transform questTransform = (m_HUDroot.transform.FindChild("Non-universe view/Side Buttons/Notifications_button"));
			if (questTransform != null)
			{
				TapButton tap = questTransform.gameObject.AddComponent<TapButton>();
				tap.Initialize(UIButton.ButtonTypes.TRANSITION_IN_APP);
				// The notifications button has no animation check and its handlers ignore
				// m_isSideButtonsEnabled, so it stays usable when the other side buttons are
				// disabled.
				tap.UseSpriteChangeAnimation(ResourceLoader.GetResource(SpriteID.ButtonHUDNotifications));
				
				// Adds sounds
				if(SoundManager.Instance != null)
				{
					tap.SetStartDelegate(_OnNotificationsButtonTap);
				}
				tap.SetEndDelegate(_OnNotificationsButtonTapEnd);
			}
			#endregion

			#region BOTTOM SIDE RIGHT BUTTONS
			// Settings Button
			Transform settingsTransform = m_HUDroot.transform.FindChild("Non-universe view/Side Buttons/Left Buttons/Settings_button");
			if (settingsTransform != null)
			{
				TapButton tap = settingsTransform.gameObject.AddComponent<TapButton>();
				tap.Initialize(UIButton.ButtonTypes.TRANSITION_IN_APP);
				tap.UseSpriteChangeAnimation(ResourceLoader.GetResource(SpriteID.ButtonHUDSettings));
				tap.SetAnimationCheckDelegate(_OnSideButtonTapAnim);
				
				// Adds sounds
				if(SoundManager.Instance != null)
				{
					tap.SetStartDelegate(_OnSettingsButtonTap);
				}
				tap.SetEndDelegate(_OnSettingsButtonTapEnd);
			}
			#endregion
		}
	}

	/// <summary>
	/// Gets the side buttons enabled bool.
	/// </summary>
	/// <returns>The side buttons enabled.</returns>
	public bool IsSideButtonsEnabled()
	{
		return m_isSideButtonsEnabled;
	}

	/// <summary>
	/// Enables the side buttons.
	/// </summary>
	/// <param name="isSideButtonsEnabled">If set to <c>true</c> is side buttons enabled.</param>
	public void SetSideButtonsEnabled(bool isSideButtonsEnabled)
	{
		m_isSideButtonsEnabled = isSideButtonsEnabled;
	}

	/// <summary>
	/// Whenever encyclopedia button is tapped.
	/// </summary>
	/// <returns><c>true</c>, if encyclopedia button tap was ended, <c>false</c> otherwise.</returns>
	private bool _OnEncyclopediaButtonTap()
	{
		if (!m_isSideButtonsEnabled)
		{
			return false;
		}
		// Adds sounds
		if(SoundManager.Instance != null)
		{
			SoundManager.Instance.PlayYesButton();
		}
		
		return true;
	}

	/// <summary>
	/// Whenever encyclopedia button tap ends.
	/// </summary>
	/// <returns><c>true</c>, if encyclopedia button tap was ended, <c>false</c> otherwise.</returns>
	private bool _OnEncyclopediaButtonTapEnd()
	{	
		if (!m_isSideButtonsEnabled)
		{
			return false;
		}
		
		// Load pedia scene
		if (SceneManager.Instance != null)
		{
			SceneManager.Instance.SetCurrentSceneChild<EncyclopediaScene>("Encyclopedia Scene");
		}
		
		return true;
	}

	/// <summary>
	/// Whenever settings button is tapped.
	/// </summary>
	/// <returns><c>true</c>, if settings button tap was ended, <c>false</c> otherwise.</returns>
	private bool _OnSettingsButtonTap()
	{
		if (!m_isSideButtonsEnabled)
		{
			return false;
		}
		
		// Adds sounds
		if(SoundManager.Instance != null)
		{
			SoundManager.Instance.PlayYesButton();
		}
		
		return true;
	}

	/// <summary>
	/// Whenever settings button tap ends.
	/// </summary>
	/// <returns><c>true</c>, if settings button tap was ended, <c>false</c> otherwise.</returns>
	private bool _OnSettingsButtonTapEnd()
	{	
		if (!m_isSideButtonsEnabled)
		{
			return false;
		}
		if (SceneManager.Instance != null)
		{
			SceneManager.Instance.SetCurrentSceneChild<SettingsScene>();
		}
		
		return true;
	}

	/// <summary>
	/// Whenever notifications button is tapped.
	/// </summary>
	/// <returns><c>true</c>, if notifications button tap was ended, <c>false</c> otherwise.</returns>
	private bool _OnNotificationsButtonTap()
	{		
		// Adds sounds
		if(SoundManager.Instance != null)
		{
			SoundManager.Instance.PlayYesButton();
		}
		
		return true;
	}

	/// <summary>
	/// Whenever notifications button tap ends.
	/// </summary>
	/// <returns><c>true</c>, if notifications button tap was ended, <c>false</c> otherwise.</returns>
	private bool _OnNotificationsButtonTapEnd()
	{
		// Temporarily stops the notification animation
		m_notifTimer = float.MaxValue;
		// Loads notification scene
		if (SceneManager.Instance != null)
		{
			// Passes copies of both lists, so notifications added while the scene is open do not
			// change what it shows.
			SceneManager.Instance.SetCurrentSceneChild<NotificationScene>(NotificationScene.NotificationType.MULTIPLE, m_notifications.ToArray(), m_notifDays.ToArray());
		}
		
		return true;
	}
		
	/// <summary>
	/// Adds an animation to the inventory button to give feedback to the user.
	/// </summary>
	/// <returns><c>true</c>, if side button tap top was ended, <c>false</c> otherwise.</returns>
	private bool _OnSideButtonTapAnim()
	{
		if( !m_isSideButtonsEnabled )
		{
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Whenever inventory button is tapped.
	/// </summary>
	/// <returns><c>true</c>, if inventory button tap was ended, <c>false</c> otherwise.</returns>
	private bool _OnInventoryButtonTap()
	{		
		if (!m_isSideButtonsEnabled)
		{
			return false;
		}
		
		// Adds sounds
		if(SoundManager.Instance != null)
		{
			SoundManager.Instance.PlayYesButton();
		}
		
		return true;
	}

	/// <summary>
	/// Loads the inventory scene whenever tapped.
	/// </summary>
	/// <returns><c>true</c>, if inventory button tap was ended, <c>false</c> otherwise.</returns>
	private bool _OnInventoryButtonTapEnd()
	{
		if (!m_isSideButtonsEnabled)
		{
			return false;
		}
		
		// Load inventory scene
		if (SceneManager.Instance != null)
		{
			SceneManager.Instance.SetCurrentSceneChild<InventoryScene>();
		}
		
		return true;
	}

	/// <summary>
	/// Refuel player with fuel on tap end
	/// </summary>
	private bool _OnSOSButtonTapEnd()
	{
		// The SOS refuel only works in the game scene, in universe view, with a dialog builder
		// present, and outside sector 0. SceneManager.Instance and GameManager.Instance are
		// dereferenced without a null check.
		if( !(SceneManager.Instance.CurrentScene is GameScene) )
				return false;
		if( !(GameManager.Instance.CurrentGameView == GameManager.GameView.Galaxy) )
		{
				return false;
		}

		if (DialogBuilder.Instance == null)
		{
			return false;
		}
		
		if(DatabaseManager.Instance != null &&
		   DatabaseManager.Instance.SectorNumber == 0)
		{
			return false;
		}

		if(AdManager.Instance)	
				AdManager.Instance.ShowAd(true);
		// Rations for a random number of days, earning fuel for each day
		int id = UnityEngine.Random.Range(1, 4);
		Message myMessage = new Message(null, "After " + id + "  days of rationing, you have acquired " + id * 30 + " units of Fuel!");
		myMessage.sector = DatabaseManager.Instance.SectorNumber;
		// Adding the event to be displayed
		GameManager.Instance.AddEventToQueue(new EventTDialogue(myMessage));
		if(SoundManager.Instance != null)
				SoundManager.Instance.PlayYesButton();
		GameManager.Instance.Inventory.AddItem(ItemBuilder.CreateInstance(ResourceID.Fuel, id*30));
		
		GameManager.Instance.AddTurns(id);
		
		return true;
	}

	private bool _OnSOSButtonTapEndAnimateCheck()
	{
		if( !(SceneManager.Instance.CurrentScene is GameScene) )
				return false;
		if( !(GameManager.Instance.CurrentGameView == GameManager.GameView.Galaxy) )
		{
				return false;
		}
		
		return true;
	}

	/// <summary>
	/// Reached only through the disabled variant shown in sector 0: it refuses with an error
	/// message and gives no fuel.
	/// </summary>
	private bool _OnSOSButtonDisTapEnd()
	{
		if( !(SceneManager.Instance.CurrentScene is GameScene) )
				return false;
		if( !(GameManager.Instance.CurrentGameView == GameManager.GameView.Galaxy) )
		{
				return false;
		}
		
		// Adds sounds
		if(SoundManager.Instance != null)
		{
			SoundManager.Instance.PlayNoButton();
		}
		
		DisplayErrorMessage(HUDManager.ErrorMessageType.DISABLED_FOR_TUTORIAL);
		
		return true;
	}
	
	private bool _OnSOSButtonDisTapEndAnimateCheck()
	{
		if( !(SceneManager.Instance.CurrentScene is GameScene) )
				return false;
		if( !(GameManager.Instance.CurrentGameView == GameManager.GameView.Galaxy) )
		{
				return false;
		}
		
		return true;
	}
	#endregion

	/// <summary>
	/// Progresses the game by one turn
	/// </summary>
	/// <returns><c>true</c>, if next button tap ended was endeded, <c>false</c> otherwise.</returns>
	private bool _OnNextButtonTapEnd()
	{
		// Resets the notification animation as it will stop moving once we click it
		m_notifTimer = PI;
		if (!m_isNextBtnEnabled)
		{
			return false;
		}

		switch (m_nextBtnState)
		{
		case NextButtonState.NORMAL:
			if (GameManager.Instance != null)
			{
				GameManager.Instance.AdvanceTurn();
			}
			if (m_nextBtnDelegate != null)
			{
				m_nextBtnDelegate();
			}
			break;
			
		// The first tap in IDLE state only arms the confirmation and returns false. A second tap
		// within IDLE_TIMER_MAX seconds ends the turn.
		case NextButtonState.IDLE:
			
			if (!m_idleConfirm)
			{
				m_idleConfirm = true;
				return false;
			}
			
			if (GameManager.Instance != null)
			{
				GameManager.Instance.AdvanceTurn();
			}
			if (m_nextBtnDelegate != null)
			{
				m_nextBtnDelegate();
			}
			
			// Restores full opacity because the pulse may have left the pending button partly
			// faded. m_nextPendingSR is assumed to exist whenever the state is IDLE.
			Color alphaValue = m_nextPendingSR.color;
			alphaValue.a = 1f;
			
			m_nextPendingSR.color = alphaValue;
			
			m_idleConfirmTimer = 0f;
			m_idleConfirm = false;
			break;
			
		// In ERROR state a tap does nothing and still returns true.
		case NextButtonState.ERROR:
			break;
		}

		return true;
	}

	/// <summary>
	/// Sets delegate for the next button
	/// </summary>
	/// <param name="nextBtnDelegate">delegate object.</param>
	public void SetNextButtonDelegate(NextButtonDelegate nextBtnDelegate)
	{
		m_nextBtnDelegate = nextBtnDelegate;
	}

	/// <summary>
	/// Clears the next button delegate
	/// </summary>
	public void ClearNextButtonDelegate()
	{
		m_nextBtnDelegate = null;
	}

	#region NOTIFICATION TICKER
	/// <summary>
	/// Initializes the notification animation which shows the latest notification
	/// above the notification button
	/// </summary>
	private void _InitializeNotifAnimation()
	{
		// Initialize members
		m_notifications = new List<string>();
		m_notifDays = new List<uint>();
		m_notifTimer = 0f;
		m_notifAnimIndex = 0;
		if (m_HUDroot != null)
		{
			// Initialize the notification animation text
			Transform notifAnimTransform = m_HUDroot.transform.FindChild("Non-universe view/Side Buttons/Notifications_button/Push_notif/Text");
			if (notifAnimTransform != null)
			{
				m_notifAnimText = notifAnimTransform.GetComponent<TextMesh>();
				if (m_notifAnimText != null)
				{
					m_notifRend = m_notifAnimText.transform.GetComponent<MeshRenderer>();
				}
				// Order 1 on 3-GUI keeps the ticker text above the notification bar.
				ResourceLib.ChangeSortingLayer(notifAnimTransform, "3-GUI", 1);
			}
			
			Transform boundsTrans = m_HUDroot.transform.FindChild("Non-universe view/Side Buttons/Notifications_button/Push_notif");
			if (boundsTrans != null)
			{
				// The Push_notif object gives the left bound used to cut the ticker text short,
				// and it is the object hidden when no notification should show.
				m_notifBounds = boundsTrans.gameObject.AddComponent<UIElement>();
				m_notifBounds.InitializeCollider();
			}
		}
	}

	/// <summary>
	/// Updates the notification animation which goes left from the notification button.
	/// Only shows when a new notification shows up.
	/// </summary>
	/// <param name="deltaTime">Delta time from main loop.</param>
	private void _UpdateNotifAnimation(float deltaTime)
	{
		// Would not update if notification ticker has no notifications
		if (m_notifications == null || m_notifications.Count < 1)
		{
			if (m_notifBounds != null && m_notifBounds.gameObject.activeInHierarchy)
			{
				m_notifBounds.gameObject.SetActive(false);
			}
			return;
		}
		
		m_notifTimer += (deltaTime * NOTIF_SPEED);

		// If timer is greater than pi, reset it and move to the next notification
		if (m_notifTimer > PI)
		{
			// Change index if greater than number of messages or less than zero
			if (m_notifAnimIndex >= m_notifications.Count)
			{
				m_notifAnimIndex = 0;
			}
			
			// Show only the latest notification
			m_notifAnimIndex = m_notifications.Count - 1;

			// Hide the ticker if the latest notification is not from the current day
			if (m_notifDays[m_notifAnimIndex] != GameManager.Instance.CurrentTurn || m_notifTimer == float.MaxValue)
			{
				if (m_notifBounds.gameObject.activeInHierarchy)
				{
					m_notifBounds.gameObject.SetActive(false);
				}
				return;
			}
			else
			{
				if (!m_notifBounds.gameObject.activeInHierarchy)
				{
					m_notifBounds.gameObject.SetActive(true);
				}
			}
			
			// Offset timer to be more accurate
			m_notifTimer -= PI;

			// Change notification one at a time
			if (m_notifAnimText != null)
			{
				m_notifAnimText.text = m_notifications[m_notifAnimIndex];
				
				// Truncate text if it goes out of bound
				if (m_notifRend != null)
				{
					// Drops whole trailing words, adding "...", until the text's left edge is
					// inside the bounds. It gives up after 30 words or when no space is left.
					int maxIter = 30;
					for (int i = 0; i < maxIter; i++)
					{
						if (m_notifRend.bounds.min.x < m_notifBounds.Left)
						{
							string text = m_notifAnimText.text;
							
							if (text.LastIndexOf(" ") == -1)
							{
								break;
							}
							m_notifAnimText.text = text.Substring(0, text.LastIndexOf(" ")) + "...";
						}
						else
						{
							break;
						}
					}
				}
			}
		}

		// Only positive sine values are written, so the alpha rises from 0 to 1 and back to 0 over
		// each pi of timer.
		float sinValue = Mathf.Sin(m_notifTimer);
		if (sinValue > 0f)
		{
			if (m_notifAnimText != null)
			{
				Color alpha = m_notifAnimText.color;
				
				alpha.a = sinValue;
				
				m_notifAnimText.color = alpha;
			}
		}
	}
	#endregion

	#region PLANET _STATE INFO
	/// <summary>
	/// Determines whether the unit list is open.
	/// </summary>
	/// <returns><c>true</c> if this instance is list open; otherwise, <c>false</c>.</returns>
	public bool IsListOpen()
	{
		return (m_currentListState == ListState.OPEN);
	}

	public bool IsUnitListOpen()
	{
		return (IsListOpen() && m_listView == ListView.Unit);
	}

	public bool IsPlanetListOpen()
	{
		return (IsListOpen() && m_listView == ListView.Planet);
	}

	public bool OpenUnitList(bool open)
	{
		if (open)
		{
			// Opening sets the state to OPEN directly, with no OPENING or CLOSING step. The call
			// returns false when the list is already in the requested state.
			if (m_currentListState == ListState.OPEN)
			{
				return false;
			}
			
			m_currentListState = ListState.OPEN;
			
			m_listView = ListView.Unit;
			_ShowList(ListView.Unit);
			
			return true;
		}
		else
		{
			if (m_currentListState == ListState.CLOSED)
			{
				return false;
			}
			
			HideList();
			
			return true;
		}
	}

	/// <summary>
	/// Shows the unit ot planet list, or closes the list
	/// </summary>
	/// <param name="listDispState">Display state of list. Pick through the public ListDispState enum</param>
	public void ToggleList(ListDisplayState listDispState)
	{
		switch (listDispState)
		{
		// Closing fires the close callback of whichever view was showing. Closing an already
		// closed list fires nothing.
		case ListDisplayState.CLOSE:
			{
				if (m_currentListState == ListState.CLOSED)
				{
					return;
				}
				
				HideList();
				
				switch (m_listView)
				{
				case ListView.Unit:
					if (m_onCloseUnitList != null)
					{
						m_onCloseUnitList();
					}
					break;
				case ListView.Planet:
					if (m_onClosePlanetList != null)
					{
						m_onClosePlanetList();
					}
					break;
				}
			}
			break;
		case ListDisplayState.UNIT:
			{
				// Switching from planet to unit fires the planet close callback first, then the
				// unit open callback. Reopening the same view fires only the open callback.
				switch (m_listView)
				{
				case ListView.Planet:
					if (m_onClosePlanetList != null)
					{
						m_onClosePlanetList();
					}
					break;
				}
				
				m_listView = ListView.Unit;
				_ShowList(m_listView);
				
				if (m_onOpenUnitList != null)
				{
					m_onOpenUnitList();
				}
			}
			break;
		case ListDisplayState.PLANET:
			{
				switch (m_listView)
				{
				case ListView.Unit:
					if (m_onCloseUnitList != null)
					{
						m_onCloseUnitList();
					}
					break;
				}
				
				m_listView = ListView.Planet;
				_ShowList(m_listView);
				
				if (m_onOpenPlanetList != null)
				{
					m_onOpenPlanetList();
				}
			}
			break;
		}
	}

	/// <summary>
	/// Toggles the unit list
	/// </summary>
	/// <returns></returns>
	public bool ToggleUnitList()
	{
		// A tap on the unit tab closes the list only when it already shows units. From the planet
		// view it switches to units; when closed it opens on units.
		if (m_currentListState == ListState.OPEN)
		{
			if (m_listView == ListView.Unit)
			{
				HideList();
				
				if (m_onCloseUnitList != null)
				{
					m_onCloseUnitList();
				}
			}
			else
			{
				m_listView = ListView.Unit;
				_ShowList(ListView.Unit);
			
				if (m_onOpenUnitList != null)
				{
					m_onOpenUnitList();
				}
				return true;
			}
		}
		else
		{
			m_listView = ListView.Unit;
			_ShowList(ListView.Unit);
			
			if (m_onOpenUnitList != null)
			{
				m_onOpenUnitList();
			}
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Sets the callback method for when the unit list is opened
	/// </summary>
	/// <param name="onOpenUnitList">On open unit list.</param>
	public void SetOpenUnitListCallback(OpenUnitListDelegate onOpenUnitList)
	{
		m_onOpenUnitList = onOpenUnitList;
	}
	
	/// <summary>
	/// Sets the callback method for when the unit list is closed
	/// </summary>
	/// <param name="onCloseUnitList">On close unit list.</param>
	public void SetCloseUnitListCallback(CloseUnitListDelegate onCloseUnitList)
	{
		m_onCloseUnitList = onCloseUnitList;
	}

	/// <summary>
	/// Clears the callback method for when the unit list is opened
	/// </summary>
	public void ClearOpenUnitListCallback()
	{
		m_onOpenUnitList = null;
	}
	
	/// <summary>
	/// Clears the callback method for when the unit list is closed
	/// </summary>
	public void ClearCloseUnitListCallback()
	{
		m_onCloseUnitList = null;
	}

	/// <summary>
	/// Sets the callback method for when the planet list is opened
	/// </summary>
	/// <param name="onOpenPlanetList">On open planet list.</param>
	public void SetOpenPlanetListCallback(OpenPlanetListDelegate onOpenPlanetList)
	{
		m_onOpenPlanetList = onOpenPlanetList;
	}
	
	/// <summary>
	/// Sets the callback method for when the planet list is closed
	/// </summary>
	/// <param name="onClosePlanetList">On close planet list.</param>
	public void SetClosePlanetListCallback(ClosePlanetListDelegate onClosePlanetList)
	{
		m_onClosePlanetList = onClosePlanetList;
	}

	/// <summary>
	/// Clears the callback method for when the planet list is opened
	/// </summary>
	public void ClearOpenPlanetListCallback()
	{
		m_onOpenPlanetList = null;
	}
	
	/// <summary>
	/// Clears the callback method for when the planet list is closed
	/// </summary>
	public void ClearClosePlanetListCallback()
	{
		m_onClosePlanetList = null;
	}

	/// <summary>
	/// Opens the planet list, and closes the unit list
	/// </summary>
	/// <param name="open">If set to <c>true</c> open.</param>
	public bool OpenPlanetList(bool open)
	{
		if (open)
		{
			if (m_currentListState == ListState.OPEN)
			{
				return false;
			}
			
			m_currentListState = ListState.OPEN;
			
			m_listView = ListView.Planet;
			_ShowList(ListView.Planet);
			
			return true;
		}
		else
		{
			if (m_currentListState == ListState.CLOSED)
			{
				return false;
			}
			
			HideList();
			
			return true;
		}
	}

	/// <summary>
	/// Toggles the planet list
	/// </summary>
	/// <returns></returns>
	public bool TogglePlanetList()
	{
		// Mirrors ToggleUnitList, but without firing any of the list callbacks.
		if (m_currentListState == ListState.OPEN)
		{
			if (m_listView == ListView.Planet)
			{
				HideList();
			}
			else
			{
				m_listView = ListView.Planet;
				_ShowList(ListView.Planet);
				
				return true;
			}
		}
		else
		{
			m_listView = ListView.Planet;
			_ShowList(ListView.Planet);
		
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Changes the unit tab sprite back to its default (unselected) sprite
	/// </summary>
	/// <returns><c>true</c>The sprite was changed, <c>false</c> otherwise</returns>
	private bool _ChangeUnitTabSprite()
	{
		SpriteRenderer spriteRend = m_sidePanelProps.UnitButtonTransform.GetComponent<SpriteRenderer>();
		if (spriteRend != null)
		{
			spriteRend.sprite = ResourceLoader.GetResource(SpriteID.SidePanelUnitTabUnselected);
			
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Changes the planet tab sprite back to its default (unselected) sprite
	/// </summary>
	/// <returns><c>true</c>The sprite was changed, <c>false</c> otherwise</returns>
	private bool _ChangePlanetTabSprite()
	{
		SpriteRenderer spriteRend = m_sidePanelProps.PlanetButtonTransform.GetComponent<SpriteRenderer>();
		if (spriteRend != null)
		{
			spriteRend.sprite = ResourceLoader.GetResource(SpriteID.SidePanelPlanetTabUnselected);
			
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Initializes the unit list and the unit tab.
	/// </summary>
	private void _InitializeUnitList()
	{
		m_listRoot = ResourceLoader.GetResource(PrefabID.ListPrefab);
		
		if (m_listRoot != null)
		{
			m_listRoot.transform.parent = m_HUDroot.transform;
			
			m_sidePanelProps = m_listRoot.GetComponent<SidePanelProperties>();
			if (m_sidePanelProps == null)
			{
				return;
			}
			
			// Setting up unit/planet list
			m_listPanel = m_sidePanelProps.LeftTransform;
			if (m_listPanel != null)
			{
				UIManager.PositionOnScreen(m_listPanel, UIManager.ScreenPosition.MIDDLE_LEFT);
				// The open x is recorded after screen positioning, so the closed position (open x
				// minus 403) follows the screen layout.
				m_unitListOpened = m_listPanel.transform.localPosition.x;
				
				// Using UISlider
				m_unitSlider = m_sidePanelProps.SliderTransform.gameObject.AddComponent<UISlider>();
				// 0.475 is passed through to UISlider.Initialize as it stands.
				m_unitSlider.Initialize(0.475f);
				
				// Set list state to closed
				m_unitSlider.PositionPercentage = 1f;

				// Setting up unit panel container
				Transform panelRoot = m_sidePanelProps.PanelTransform;
				if (panelRoot != null)
				{
					// Setting up the panel container
					m_unitPanelCont = panelRoot.gameObject.AddComponent<UIPanelContainer>();
					
					if (m_unitPanelCont != null)
					{
						m_unitPanelCont.Initialize(UIPanelContainer.ContainerTypes.VERTICAL);
						m_unitPanelCont.Slider = m_unitSlider;
						
						m_unitSlider.PositionPercentage = 1f;
					}
				}
				
				// Setting up up button
				if (m_sidePanelProps.ArrowUpTransform != null)
				{
					m_arrowUpRend = m_sidePanelProps.ArrowUpTransform.GetComponent<SpriteRenderer>();
					
					TapButton tap;
					
					// The arrow-down button is set up inside the arrow-up check and the arrow-up
					// button inside the arrow-down check. So each arrow gets its TapButton only if
					// the other arrow's transform exists.
					_InitializeButton(m_sidePanelProps.ArrowDownTransform, ResourceLoader.GetResource(SpriteID.ButtonArrowDown));
					
					// Setting up the unit button
					tap = _InitializeButton(m_sidePanelProps.UnitButtonTransform, null);
					if (tap != null)
					{
						tap.SetEndDelegate(ToggleUnitList);
					}
				}
				
				// Setting up down button
				if (m_sidePanelProps.ArrowDownTransform != null)
				{
					m_arrowDownRend = m_sidePanelProps.ArrowDownTransform.GetComponent<SpriteRenderer>();
					
					TapButton tap;

					_InitializeButton(m_sidePanelProps.ArrowUpTransform, ResourceLoader.GetResource(SpriteID.ButtonArrowUp));

					// Setting up the planet button
					tap = _InitializeButton(m_sidePanelProps.PlanetButtonTransform, null);
					if (tap != null)
					{
						tap.SetEndDelegate(TogglePlanetList);
					}
				}
			}
			
			// List meshes sort on the 4-Popup layer at order 5, above the 3-GUI HUD elements.
			_InitializeClippingMask(m_listRoot.transform, "4-Popup", 5);
		}
		
		// Places the panel in its closed position. The state is then set to OPENING, which
		// IsListOpen reports as not open; CLOSE requests are still acted on because the state is
		// not CLOSED.
		HideList();
		
		m_currentListState = ListState.OPENING;
	}

	/// <summary>
	/// Initializes the button passed as the parameter, and adds a TapButton component to it
	/// </summary>
	/// <param name="root">Transform of the button object's root</param>
	/// <param name="clickedSprite">Sprite that plays when the button is clicked</param>
	private TapButton _InitializeButton(Transform root, Sprite clickedSprite)
	{
		if (root != null)
		{
			TapButton tap = root.gameObject.AddComponent<TapButton>();
			tap.Initialize(UIButton.ButtonTypes.NONE);
			if (clickedSprite != null)
			{
				tap.UseSpriteChangeAnimation(clickedSprite);
			}

			return tap;
		}

		return null;
	}

	/// <summary>
	/// Callback method for when the unit icon is tapped (using the delegate).
	/// This will be used when the player attempts to drag the unit onto the scene.
	/// </summary>
	/// <param name="panelObj">Panel object reference.</param>
	private void _OnUnitPanelTap(GameObject panelObj, string text)
	{
		m_panelSelected = panelObj;
	}

	/// <summary>
	/// Callback method for when the unit icon is not tapped as much (using the delegate)
	/// </summary>
	/// <param name="panelObj">Panel object reference</param>
	private void _OnUnitPanelTapEnd(GameObject panelObj, string text)
	{
		// Acts only when the tap ends on the same panel where it started. A drag-out in _DragPanel
		// clears m_panelSelected first, so this does nothing after a drag.
		if (panelObj == null || m_panelSelected == null || panelObj != m_panelSelected)
		{
			return;
		}

		Transform borderBox = m_panelSelected.transform.FindChild("border_box/Selected");
		
		if (borderBox != null)
		{
			borderBox.gameObject.SetActive(false);
		}

		HeroPanel uPanel = panelObj.GetComponent<HeroPanel>();

		if (uPanel != null)
		{
			if (uPanel.IsInputMasterEnabled() || uPanel.IsInputEnabled(HeroPanel.InputType.TAP_PANEL))
			{
                if (uPanel.Hero != null)
                {
                    // Pans to the hero's planet and selects it only if it is not already selected,
                    // so a planet that is already selected is not selected again.
                    CameraManager.Instance.PanTo(GameManager.Instance.GetPlanetTappable(uPanel.Hero.CurrentLocation).transform.position);

                    // Selects the planet the hero is on if it isn't selected already
                    if (GameManager.Instance.SelectedPlanet == null)
                    {
                        GameManager.Instance.SelectPlanet(GameManager.Instance.GetPlanetTappable(uPanel.Hero.CurrentLocation));
                    }
                    else if (uPanel.Hero.CurrentLocation != GameManager.Instance.SelectedPlanet.Planet)
                    {
                        GameManager.Instance.SelectPlanet(GameManager.Instance.GetPlanetTappable(uPanel.Hero.CurrentLocation));
                    }
                }
			}
		}
		
		m_dragTimer = 0f;
		m_panelSelected = null;
    }

	/// <summary>
	/// Callback method for when the player is holding their finger on
	/// a panel in the planets list
	/// </summary>
	/// <param name="panelObj">reference to the Unity gameobject</param>
	/// <param name="text">reference to planet name</param>
	private void _OnPlanetPanelTap(GameObject panelObj, string text)
	{
	}
	
	/// <summary>
	/// Calls back method when the player picks a planet to travel to
	/// </summary>
	/// <param name="panelObj">Panel object reference.</param>
	private void _OnPlanetPanelTapEnd(GameObject panelObj, string text)
	{
		PlanetPanel pPanel = panelObj.GetComponent<PlanetPanel>();
		
		if (pPanel != null)
		{
			if (pPanel.Planet != null)
			{
				CameraManager.Instance.PanTo(GameManager.Instance.GetPlanetTappable(pPanel.Planet).transform.position);

				// Selects the planet if it isn't selected already
				if (GameManager.Instance.SelectedPlanet == null)
				{
					GameManager.Instance.SelectPlanet(GameManager.Instance.GetPlanetTappable(pPanel.Planet));
				}
				else if (pPanel.Planet != GameManager.Instance.SelectedPlanet.Planet)
				{
					GameManager.Instance.SelectPlanet(GameManager.Instance.GetPlanetTappable(pPanel.Planet));
				}
			}
		}
	}

	#region TUTORIAL
	/// <summary>
	/// Sets the tutorial delegate
	/// </summary>
	/// <param name="tutorialDelegate">The tutorial delegate</param>
	public void SetTutorialDelegate(TutorialManager.TutorialDelegate tutorialDelegate)
	{
		m_tutorialDelegate = tutorialDelegate;
	}
	
	/// <summary>
	/// Clears the tutorial delegate
	/// </summary>
	public void ClearTutorialDelegate()
	{
		m_tutorialDelegate = null;
	}

	/// <summary>
	/// Enable or disable all inputs of the hero panels
	/// </summary>
	/// <param name="isEnabled">True or false</param>
	public void EnableMasterHeroPanelInputs(bool isEnabled)
	{
		foreach (UIPanel p in m_unitPanelCont.GetPanels())
		{
			// Panels that are not a HeroPanel, and null entries, are skipped.
			HeroPanel uPanel = p as HeroPanel;
			if (uPanel == null)
			{
				continue;
			}

			uPanel.SetInputMasterEnabled(isEnabled);
		}
	}

	/// <summary>
	/// Enable or disable a given input type of the hero panels
	/// </summary>
	/// <param name="inputType">The input type</param>
	/// <param name="isEnabled">True or false</param>
	public void EnableHeroPanelInputs(HeroPanel.InputType inputType, bool isEnabled = true)
	{
		foreach (UIPanel p in m_unitPanelCont.GetPanels())
		{
			HeroPanel uPanel = p as HeroPanel;
			if (uPanel == null)
			{
				continue;
			}

			uPanel.SetInputEnabled(inputType, isEnabled);
		}
	}

	/// <summary>
	/// Resets the inputs of the hero panels
	/// </summary>
	public void ResetHeroPanelInputs()
	{
		if (m_unitPanelCont == null)
		{
			return;
		}

		foreach (UIPanel p in m_unitPanelCont.GetPanels())
		{
			HeroPanel uPanel = p as HeroPanel;
			if (uPanel == null)
			{
				continue;
			}

			uPanel.ResetInput();
		}
	}
	#endregion
	#region 
	/// <summary>
	/// Runs the logic for dragging the unit icon onto the area of the screen.
	/// Do not lock the player into dragging the item with the camera by putting in
	/// a field.
	/// </summary>
	/// <param name="dt">Delta Time.</param>
	private void _DragPanel(float dt)
	{
		if (m_panelSelected == null)
		{
			return;
		}
		
		// Dragging needs an active touch; the first touch is the one followed.
		if (TapHandler.TouchCount == 0)
		{
			return;
		}
		
		if (UIManager.Instance == null || GameUIManager.Instance == null)
		{
			return;
		}
		
		// Check if unit panel is being dragged and is passing the right bound
		Vector3 pos = UIManager.Instance.ScreentoWorldPos(TapHandler.GetTouch(0).position);
		
		// A panel counts as dragged out once the touch passes the container's right edge. Its hero
		// icon is then moved into the game world under the finger.
		if (pos.x > m_unitPanelCont.Right)
		{
			HeroPanel uPanel = m_panelSelected.GetComponent<HeroPanel>();

			if (uPanel != null)
			{
				UnitIcon uIcon = GameUIManager.Instance.GrabIcon(uPanel.Hero.ID);
				// Only IDLE or PENDING heroes can be dragged out; any other state cancels the drag
				// with UNIT_BUSY.
				if (uIcon.Unit.CurrentState != NewHero.HeroState.IDLE && uIcon.Unit.CurrentState != NewHero.HeroState.PENDING)
				{
					m_dragTimer = 0f;
					m_panelSelected = null;
					DisplayErrorMessage(ErrorMessageType.UNIT_BUSY);
					return;
				}

				Vector3 ogPos = CameraManager.Instance.GameCamera.ScreenToWorldPoint(
					InputManager.Instance.GetTouch(0).position);
				// Flattens the icon onto the z = 0 plane, because the camera point carries the
				// camera's depth.
				ogPos.z = 0f;
				uIcon.transform.position = ogPos;
				
				uIcon.UpdateIcon();
				
				// Dragging is only enabled for heroes whose task has not started. In planet view
				// the icon is also shown at half scale.
				if (uIcon.Unit.CurrentTask == null || !uIcon.Unit.CurrentTask.HasStarted)
				{
					if (GameManager.Instance.CurrentGameView == GameManager.GameView.Planet)
					{
						uIcon.transform.localScale = Vector3.one * 0.5f;
					}
					
					uIcon.SetDragEnabled(true);
				}
				
				uIcon.gameObject.SetActive(true);
			}
			
			// The list closes once a hero is dragged out, and the tutorial callback runs after the
			// drag is done.
			HideList();
			
			m_dragTimer = 0f;
			m_panelSelected = null;

			if (m_tutorialDelegate != null)
			{
				m_tutorialDelegate();
			}
		}
	}

	/// <summary>
	/// Updates the unit list.
	/// </summary>
	/// <param name="dt">Delta Time.</param>
	private void _UpdateUnitList(float dt)
	{
		// Added a timer to make sure that the unit list is not updating after attempting to drag the unit
		if (m_dragTimer < DRAG_THRESH)
		{
			// Changing this into a seperate if statement to process the container if there are few panels
			if (m_unitPanelCont != null)
			{
				// With exactly four unit panels the container updates without its usual check. Any
				// other count, or the planet view, takes the normal update.
				if (m_listView == ListView.Unit && m_unitPanelCont.PanelCount == 4)
				{
					m_unitPanelCont.UpdateNoCheck(dt);
				}
				else
				{
					m_unitPanelCont.UpdateContainer(dt);
				}
			}
			
			_UpdateUnitButtons();
		}
		
		_DragPanel(dt);
	}

	/// <summary>
	/// Updates the unit list buttons (up and down buttons indicating  whether
	/// the user is able to scroll down or up)
	/// </summary>
	private void _UpdateUnitButtons()
	{
		if (m_arrowUpRend == null || m_arrowDownRend == null || m_unitSlider == null)
		{
			return;
		}
		
		if (m_unitPanelCont != null)
		{
			// Arrows are hidden for unit lists with fewer than four panels, and for planet lists
			// that cannot scroll.
			if (m_listView == ListView.Unit && m_unitPanelCont.PanelCount < 4)
			{
				m_arrowUpRend.gameObject.SetActive(false);
				m_arrowDownRend.gameObject.SetActive(false);
				
				return;
			}
			else if (m_listView == ListView.Planet && !m_unitPanelCont.IsPanelScrollable)
			{
				m_arrowUpRend.gameObject.SetActive(false);
				m_arrowDownRend.gameObject.SetActive(false);

				return;
			}
		}
		
		m_arrowUpRend.gameObject.SetActive(true);
		m_arrowDownRend.gameObject.SetActive(true);
		
		// An arrow showing its pressed sprite means it is being held, so the slider moves
		// SCROLL_SPEED per frame for as long as the sprite stays swapped.
		if (m_arrowUpRend.sprite == ResourceLoader.GetResource(SpriteID.ButtonArrowUp))
		{
			m_unitSlider.PositionPercentage += SCROLL_SPEED;
		}
		else if (m_arrowDownRend.sprite == ResourceLoader.GetResource(SpriteID.ButtonArrowDown))
		{
			m_unitSlider.PositionPercentage -= SCROLL_SPEED;
		}
	}

	/// <summary>
	/// Populates the panel container with unit panels, depending on
	/// what view the side panel is displaying
	/// </summary>
	/// <param name="view">The view that will populate the container</param>
	private void _PopulatePanelContainer(ListView view)
	{
		if (m_unitPanelCont == null || m_unitSlider == null)
		{
			return;
		}

		// Clear the container first
		m_unitPanelCont.ClearContainer();
		// Each repopulate clears the old panels and resets the slider to 1.
		m_unitSlider.PositionPercentage = 1f;
		
		// Change the view title
		if (m_sidePanelProps != null)
		{
			TextMesh textMesh = m_sidePanelProps.LabelTransform.GetComponent<TextMesh>();
			if (textMesh != null)
			{
				// The label comes from the enum name, giving "Unit List" or "Planet List".
				// Renaming ListView members changes the visible title.
				textMesh.text = view.ToString() + " List";
			}
		}
		
		switch (view)
		{
		case ListView.Unit:
			NewHero[] heroes = UnitBuilder.GetUnlockedHeroList();
			
			if (heroes != null)
			{
				// Populate panel container with unit panels
				if (GameManager.Instance.CurrentGameView == GameManager.GameView.Galaxy)
				{
					for (int i = 0; i < heroes.Length; i++)
					{
						// _CreateUnitPanel returns null for a null hero or a failed prefab load,
						// and that null is passed to AddPanel.
						m_unitPanelCont.AddPanel(_CreateUnitPanel(heroes[i]));
					}
				}
				else
				{
					for (int i = 0; i < heroes.Length; i++)
					{
						// Show only the panels of units that are on the current selected planet
						if (GameManager.Instance.GetPlanetTappable(heroes[i].CurrentLocation) == GameManager.Instance.SelectedPlanet)
						{
							m_unitPanelCont.AddPanel(_CreateUnitPanel(heroes[i]));
						}
					}
				}
			}
			break;
		case ListView.Planet:
			NewPlanet[] planets = PlanetBuilder.GetTravellablePlanets();
			
			if (planets != null)
			{
				// Populate panel container with planet panels
				for (int i = 0; i < planets.Length; i++)
				{
					m_unitPanelCont.AddPanel(_CreatePlanetPanel(planets[i]));
				}
			}
			break;
		}
	}

	/// <summary>
	/// Creates the unit panel from the prefab and assigns it a unit reference
	/// </summary>
	/// <returns>The created panel</returns>
    /// <param name="hero">A panel's corresponding hero</param>
	private UIPanel _CreateUnitPanel(NewHero hero)
	{
		if (hero == null)
		{
			return null;
		}
		
		GameObject unitListPanel = ResourceLoader.GetResource(PrefabID.UnitListPanel);
		
		if (unitListPanel != null)
		{
			// Get the unit panel properties
			HeroPanelProperties uPanelProps = unitListPanel.GetComponent<HeroPanelProperties>();
			if (uPanelProps == null)
			{
				return null;
			}
			
			// Initialize unit portrait, name of unit, and location
			unitListPanel.name = hero.ID.ToString();

			HeroPanel uPanel = unitListPanel.AddComponent<HeroPanel>();
			uPanel.Initialize(hero);
			uPanel.SetMouseDownDelegate(_OnUnitPanelTap);
			uPanel.SetDelegate(_OnUnitPanelTapEnd);
			
			// Replace sprite with current icon
			if (uPanelProps.IconTransform != null)
			{
				SpriteRenderer icon = uPanelProps.IconTransform.GetComponent<SpriteRenderer>();
				
				if (icon != null)
				{
					icon.sprite = ResourceLoader.GetResource(hero.Icon);
				}
			}
			if (uPanelProps.IconBorderTransform != null)
			{
				SpriteRenderer iconBorder = uPanelProps.IconBorderTransform.GetComponent<SpriteRenderer>();
				
				if (iconBorder != null)
				{
					switch (hero.CurrentState)
					{
					case NewHero.HeroState.READY:
						iconBorder.sprite = ResourceLoader.GetResource(SpriteID.icon_ready);
						break;
					case NewHero.HeroState.IDLE:
						iconBorder.sprite = ResourceLoader.GetResource(SpriteID.icon_idle);
						break;
					case NewHero.HeroState.BUSY:
						iconBorder.sprite = ResourceLoader.GetResource(SpriteID.icon_busy);
						break;
					case NewHero.HeroState.TRAVELLING:
						iconBorder.sprite = ResourceLoader.GetResource(SpriteID.icon_travel);
						break;
					case NewHero.HeroState.PENDING:
						iconBorder.sprite = ResourceLoader.GetResource(SpriteID.icon_pending);
						break;
					}
				}
			}
			
			// Replace name text
			if (uPanelProps.NameTransform != null)
			{
				ResourceLib.ChangeText(uPanelProps.NameTransform, hero.Name);
				ResourceLib.ChangeTextShader(uPanelProps.NameTransform, Resources.Load<Shader>("Test/MaskedText"));
			}
			
			// Replace location text
			if (uPanelProps.LocationNameTransform != null)
			{
				ResourceLib.ChangeText(uPanelProps.LocationNameTransform, "On " + hero.CurrentLocation.Name);
				ResourceLib.ChangeTextShader(uPanelProps.LocationNameTransform, Resources.Load<Shader>("Test/MaskedText"));
			}
			// ABL Text
			if(uPanelProps.ABLTransform != null)
			{
				ResourceLib.ChangeText(uPanelProps.ABLTransform, hero.ABILITY.ToString());
				ResourceLib.ChangeTextShader(uPanelProps.ABLTransform, Resources.Load<Shader>("Test/MaskedText"));
			}
			// STA Text
			if(uPanelProps.STATransform != null)
			{
				ResourceLib.ChangeText(uPanelProps.STATransform, hero.STAMINA.ToString());
				ResourceLib.ChangeTextShader(uPanelProps.STATransform, Resources.Load<Shader>("Test/MaskedText"));
			}
			// KNW Text
			if(uPanelProps.KNWTransform != null)
			{
				ResourceLib.ChangeText(uPanelProps.KNWTransform, hero.KNOWLEDGE.ToString());
				ResourceLib.ChangeTextShader(uPanelProps.KNWTransform, Resources.Load<Shader>("Test/MaskedText"));
			}
			// Weapon equipped
			if (uPanelProps.WeaponNameTransform != null)
			{
				// Replace weapon text
				if (hero.EquippedWeapon != null)
				{
					string equipmentName = "";
					// Remove _ and __.
					equipmentName = hero.EquippedWeapon.Name;
					// "__" is replaced before "_" so a double underscore becomes a single space
					// rather than two.
					equipmentName = equipmentName.Replace("__", " ");
					equipmentName = equipmentName.Replace("_", " ");
					ResourceLib.ChangeText(uPanelProps.WeaponNameTransform, equipmentName);
				}
				else 
				{
					ResourceLib.ChangeText(uPanelProps.WeaponNameTransform, "None");
				}				
				ResourceLib.ChangeTextShader(uPanelProps.WeaponNameTransform, Resources.Load<Shader>("Test/MaskedText"));
			}
			
			// Armor Equipped
			if (uPanelProps.ArmorNameTransform != null)
			{
				// Replace armor text
				if (hero.EquippedArmor != null)
				{
					string equipmentName = "";
					// Remove _ and __.
					equipmentName = hero.EquippedArmor.Name;
					equipmentName = equipmentName.Replace("__", " ");
					equipmentName = equipmentName.Replace("_", " ");
					ResourceLib.ChangeText(uPanelProps.ArmorNameTransform, equipmentName);
				}
				else 
				{
					ResourceLib.ChangeText(uPanelProps.ArmorNameTransform, "None");
				}	
				ResourceLib.ChangeTextShader(uPanelProps.ArmorNameTransform, Resources.Load<Shader>("Test/MaskedText"));
			}
			return uPanel;
		}
		
		return null;
	}

	/// <summary>
	/// Creates the Planet panel from the prefab and assigns it a planet reference
	/// </summary>
	/// <returns>The created panel</returns>
    /// <param name="planet">A panel's corresponding planet</param>
	private UIPanel _CreatePlanetPanel(NewPlanet planet)
	{
		if (planet == null)
		{
			return null;
		}
		
		GameObject planetListPanel = ResourceLoader.GetResource(PrefabID.PlanetListPanel);
		
		if (planetListPanel != null)
		{
			// Get the planet panel properties
			PlanetPanelProperties pPanelProps = planetListPanel.GetComponent<PlanetPanelProperties>();
			
			if (pPanelProps == null)
			{
				return null;
			}
			
			// Initialize planet icon and name of planet
			planetListPanel.name = planet.Name;

			PlanetPanel pPanel = planetListPanel.AddComponent<PlanetPanel>();
			pPanel.Initialize(planet);
			pPanel.SetMouseDownDelegate(_OnPlanetPanelTap);
			pPanel.SetDelegate(_OnPlanetPanelTapEnd);
			
			SpriteRenderer pPanelRoot = pPanelProps.SpriteRootTransform.GetComponent<SpriteRenderer>();
			
			// Replace panel sprite the planet if it is unexplored
			if (pPanelRoot != null)
			{
				if (planet.IsShrouded)
				{
					pPanelRoot.sprite = ResourceLoader.GetResource(SpriteID.SidePanelPlanetInfoBoxUnexplored);
				}
				else
				{
					pPanelRoot.sprite = ResourceLoader.GetResource(SpriteID.SidePanelPlanetInfoBox);
				}
			}
			
			if (pPanelProps.NameTransform != null)
			{
				ResourceLib.ChangeText (pPanelProps.NameTransform, planet.Name);
				ResourceLib.ChangeTextShader(pPanelProps.NameTransform, Resources.Load<Shader> ("Test/MaskedText"));
			}
			
			if (pPanelProps.SlotLabelTransform != null)
			{
                // The ship's capacity comes from DatabaseManager.ShipSlots rather than the
                // planet's own slot count.
                if (planet.ID == PlanetID.Ship)
                {
                    // Change text to ship slot instead of hero slot
                    ResourceLib.ChangeText(pPanelProps.SlotLabelTransform, planet.OccupiedHeroSlots + " of " + DatabaseManager.Instance.ShipSlots + " Taken");
                }
                else
                {
				    ResourceLib.ChangeText(pPanelProps.SlotLabelTransform, planet.OccupiedHeroSlots + " of " + planet.TotalHeroSlots + " Taken");
                }
				ResourceLib.ChangeTextShader(pPanelProps.SlotLabelTransform, Resources.Load<Shader> ("Test/MaskedText"));
			}
			
			if (pPanelProps.PlanetIconTransform != null)
			{
				SpriteRenderer icon = pPanelProps.PlanetIconTransform.GetComponent<SpriteRenderer>();
				
				if (icon != null)
				{
					icon.sprite = ResourceLoader.GetResource(ResourceLoader.GetPlanetSpriteID(planet.ID));
				}
			}			
			
			return pPanel;
		}
		
		return null;
	}
	#endregion
	/// <summary>
	/// Shows the unit or planet list in the side panel.
	/// </summary>
	private void _ShowList(ListView view)
	{
		if (m_listPanel == null)
		{
			return;
		}
		
		if (m_borderClipRoot != null)
		{
			// The border clips are shown only while the list is open.
			m_borderClipRoot.gameObject.SetActive(true);
		}
		
		// Opening either view turns the unit tab back on, undoing UpdateHUD hiding it.
		ToggleUnitListButton(true);
		
		_PopulatePanelContainer(view);

		// Replaces tab sprite with selected version
		SpriteRenderer spriteRend = null;
		
		if (view == ListView.Unit)
		{
			spriteRend = m_sidePanelProps.UnitButtonTransform.GetComponent<SpriteRenderer>();
			if (spriteRend != null)
			{
				spriteRend.sprite = ResourceLoader.GetResource(SpriteID.SidePanelUnitTab);
			}
			
			spriteRend = m_sidePanelProps.PlanetButtonTransform.GetComponent<SpriteRenderer>();
			if (spriteRend != null)
			{
				spriteRend.sprite = ResourceLoader.GetResource(SpriteID.SidePanelPlanetTabUnselected);
			}
		}
		else
		{
			spriteRend = m_sidePanelProps.UnitButtonTransform.GetComponent<SpriteRenderer>();
			if (spriteRend != null)
			{
				spriteRend.sprite = ResourceLoader.GetResource(SpriteID.SidePanelUnitTabUnselected);
			}
			
			spriteRend = m_sidePanelProps.PlanetButtonTransform.GetComponent<SpriteRenderer>();
			if (spriteRend != null)
			{
				spriteRend.sprite = ResourceLoader.GetResource(SpriteID.SidePanelPlanetTab);
			}
		}
		
		Vector3 v = m_listPanel.transform.localPosition;
		// Snaps to the open position at once; there is no slide animation.
		v.x = m_unitListOpened;
		
		m_listPanel.transform.localPosition = v;
		
		m_currentListState = ListState.OPEN;
	}

	/// <summary>
	/// Sets the sorting layer and order of every clipped mesh under the given transform.
	/// </summary>
	/// <param name="trans">Root transform</param>
	/// <param name="layerName">Sorting layer name</param>
	/// <param name="sortingOrder">Sorting order</param>
	private void _InitializeClippingMask(Transform trans, string layerName, int sortingOrder)
	{
		if (trans == null)
		{
			return;
		}

		foreach (SetRenderQueue queue in trans.GetComponentsInChildren<SetRenderQueue>())
		{
			MeshRenderer mesh = queue.gameObject.GetComponent<MeshRenderer>();

			if (mesh != null)
			{
				mesh.sortingLayerName = layerName;
				mesh.sortingOrder = sortingOrder;
			}
		}
	}

	/// <summary>
	/// Hides the HUD.
	/// </summary>
	public void HideHUD()
	{
		if (m_HUDroot != null)
		{
			if (m_HUDroot.activeInHierarchy)
			{
				m_HUDroot.SetActive(false);
			}

			HidePlanetInfoUI();
		}
	}

	/// <summary>
	/// Determines whether the HUD is active.
	/// </summary>
	/// <returns><c>true</c> if the HUD is active; otherwise, <c>false</c>.</returns>
	public bool IsHUDActive()
	{
		if (m_HUDroot == null)
		{
			return false;
		}

		if (!m_HUDroot.activeInHierarchy)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Shows the HUD, initializing it if it does not exist yet.
	/// </summary>
	public void ShowHUD()
	{
		if (m_HUDroot != null)
		{
			if (!m_HUDroot.activeInHierarchy)
			{
				m_HUDroot.SetActive(true);
				PlanetInfoManager.PlayAnimation();
			}
		}
		else
		{
			// With no HUD yet, showing it builds it. The new root is left active, so
			// PlanetInfoManager.PlayAnimation is not called on this path.
			_Initialize();
		}
	}

	/// <summary>
	/// Hides the list in the side panel.
	/// </summary>
	public void HideList()
	{
		if (m_listPanel == null)
		{
			return;
		}
		
		if (m_borderClipRoot != null)
		{
			m_borderClipRoot.gameObject.SetActive(false);
		}
		
		// Replaces tab sprite with unselected version
		SpriteRenderer spriteRend = null;

		spriteRend = m_sidePanelProps.UnitButtonTransform.GetComponent<SpriteRenderer>();
		if (spriteRend != null)
		{
			// Closing shows both tabs with the sprites used for the selected tab in _ShowList.
			spriteRend.sprite = ResourceLoader.GetResource(SpriteID.SidePanelUnitTab);
		}
		
		spriteRend = m_sidePanelProps.PlanetButtonTransform.GetComponent<SpriteRenderer>();
		if (spriteRend != null)
		{
			spriteRend.sprite = ResourceLoader.GetResource(SpriteID.SidePanelPlanetTab);
		}
		
		Vector3 v = m_listPanel.transform.localPosition;
		// For example, with an open x of 120 the closed x is 120 - 403 = -283.
		v.x = m_unitListOpened + UNIT_LIST_CLOSED;
		
		m_listPanel.transform.localPosition = v;
		
		m_currentListState = ListState.CLOSED;
	}
		
	/// <summary>
	/// Determines if the player can change tab to planets list.
	/// This is used when player is in the orbit level
	/// </summary>
	/// <param name="active">If the planet list button is active. If set to true, player can switch.</param>
	public void TogglePlanetListButton(bool active)
	{
		if (m_sidePanelProps != null && m_sidePanelProps.PlanetButtonTransform != null)
		{
			m_sidePanelProps.PlanetButtonTransform.gameObject.SetActive(active);
		}
	}
	
	/// <summary>
	/// Determines if the player can change tab to unit list.
	/// This is used when player is in the planet / surface level.
	/// </summary>
	/// <param name="active">If the unit list button is active. If set to true, player can switch</param>
	public void ToggleUnitListButton(bool active)
	{
		if (m_sidePanelProps != null && m_sidePanelProps.UnitButtonTransform != null)
		{
			m_sidePanelProps.UnitButtonTransform.gameObject.SetActive(active);
		}
	}

	/// <summary>
	/// Gets the unit list panel at a given index if there are any
	/// </summary>
	/// <returns>The unit list panel if it found one at the given index, null otherwise.</returns>
	/// <param name="index">Index of game object to retrieve</param>
	public GameObject GetUnitListPanelAtIndex(int index)
	{
		if (m_unitPanelCont != null)
		{
			return m_unitPanelCont.GetPanelAtIndex(index);
		}
		
		return null;
	}

	public HeroPanel[] GetHeroPanels()
	{
		// Entries that are not HeroPanel are added as null, so indices match
		// GetUnitListPanelAtIndex.
		List<HeroPanel> m_heroPanels = new List<HeroPanel>();

		for (int i = 0; i < m_unitPanelCont.GetPanels().Length; i++)
        {
			HeroPanel heroPanel = null;

			if (m_unitPanelCont.GetPanels()[i] is HeroPanel)
			{
				heroPanel = (HeroPanel)m_unitPanelCont.GetPanels()[i];
			}

			m_heroPanels.Add(heroPanel);
        }

		return m_heroPanels.ToArray();
	}

	#endregion

	//These are the properties of this HUD Manager
	//-----------------------------------------------------//
	/// <summary>
	/// The root game object of the HUD
	/// </summary>
	public GameObject RootGameObject {
		get{return m_HUDroot;}	
	}
	/// <summary>
	/// The lower bar object.
	/// </summary>
	public GameObject LowerBarGameObject {
		get {
			if (m_hudRootProps == null)
			{
				return null;
			}
			return m_hudRootProps.LowerBarTransform.gameObject;
		}
	}
	/// <summary>
	/// The next button object.
	/// </summary>
	public GameObject NextButtonGameObject {
		get {
			if (m_hudRootProps == null)
			{
				return null;
			}
			return m_hudRootProps.NextButtontransform.gameObject;
		}
	}
	/// <summary>
	/// The fuel object.
	/// </summary>
	public GameObject FuelObject {
		get {
			if (m_hudRootProps == null)
			{
				return null;
			}
			return m_hudRootProps.FuelTransform.gameObject;
		}
	}
	/// <summary>
	/// The days text game object.
	/// </summary>
	public GameObject DaysTextGameObject {
		get {
			if (m_hudRootProps == null)
			{
				return null;
			}
			return m_hudRootProps.DaysTextTransform.gameObject;
		}
	}
	/// <summary>
	/// The days floaty game object.
	/// </summary>
	public GameObject DaysFloatyGameObject {
		get {
			if (m_hudRootProps == null)
			{
				return null;
			}
			return m_hudRootProps.DaysFloatyTransform.gameObject;
		}
	}
	/// <summary>
	/// The galaxy name text game object.
	/// </summary>
	public GameObject GalaxyNameTextGameObject {
		get {
			if (m_hudRootProps == null)
			{
				return null;
			}
			return m_hudRootProps.GalaxyNameTextTransform.gameObject;
		}
	}
	/// <summary>
	/// The side bar game object.
	/// </summary>
	public GameObject SideBarGameObject {
		get {
			if (m_hudRootProps == null)
			{
				return null;
			}
			return m_hudRootProps.SideBarTransform.gameObject;
		}
	}
	/// <summary>
	/// The quest button game object.
	/// </summary>
	public GameObject QuestButtonGameObject {
		get {
			if (m_hudRootProps == null)
			{
				return null;
			}
			return m_hudRootProps.QuestButtonTransform.gameObject;
		}
	}
	/// <summary>
	/// The inventory button game object.
	/// </summary>
	public GameObject InventoryButtonGameObject {
		get {
			if (m_hudRootProps == null)
			{
				return null;
			}
			return m_hudRootProps.InventoryButtonTransform.gameObject;
		}
	}
	/// <summary>
	/// The notification button game object.
	/// </summary>
	public GameObject NotificationButtonGameObject {
		get {
			if (m_hudRootProps == null)
			{
				return null;
			}
			return m_hudRootProps.NotificationButtonTransform.gameObject;
		}
	}
	/// <summary>
	/// The notification bar game object.
	/// </summary>
	public GameObject NotificationBarGameObject {
		get {
			if (m_hudRootProps == null)
			{
				return null;
			}
			return m_hudRootProps.NotificationBarTransform.gameObject;
		}
	}
	/// <summary>
	/// The settings button game object.
	/// </summary>
	public GameObject SettingsButtonGameObject {
		get {
			if (m_hudRootProps == null)
			{
				return null;
			}
			return m_hudRootProps.SettingsButtonTransform.gameObject;
		}
	}
	/// <summary>
	/// The encyclopedia button game object.
	/// </summary>
	public GameObject EncyclopediaButtonGameObject {
		get {
			if (m_hudRootProps == null)
			{
				return null;
			}
			return m_hudRootProps.EncyclopediaButtonTransform.gameObject;
		}
	}
	/// <summary>
	/// The upper bar game object.
	/// </summary>
	public GameObject UpperBarGameObject {
		get {
			if (m_hudRootProps == null)
			{
				return null;
			}
			return m_hudRootProps.UpperBarTransform.gameObject;
		}
	}
	/// <summary>
	/// The unit planet list game object.
	/// </summary>
	public GameObject UnitPlanetListGameObject {
		get {
			return m_listRoot;
		}
	}
	/// <summary>
	/// The unit tab button game object.
	/// </summary>
	public GameObject UnitTabButtonGameObject {
		get {
			if (m_sidePanelProps == null)
			{
				return null;
			}
			return m_sidePanelProps.UnitButtonTransform.gameObject;
		}
	}
	/// <summary>
	/// The planet tab button game object.
	/// </summary>
	public GameObject PlanetTabButtonGameObject {
		get {
			if (m_sidePanelProps == null)
			{
				return null;
			}
			return m_sidePanelProps.PlanetButtonTransform.gameObject;
		}
	}

	#region Delegation
	/// <summary>
	/// Create a delegate 'OpenUnitListDelegate' for the Unit list
	/// </summary>
	public delegate void OpenUnitListDelegate();
	
	/// <summary>
	/// Create a delegate 'CloseUnitListDelegate' for the Unit list
	/// </summary>
	public delegate void CloseUnitListDelegate();
	
	/// <summary>
	/// Create a delegate 'OpenPlanetListDelegate' for the Planet list
	/// </summary>
	public delegate void OpenPlanetListDelegate();
	
	/// <summary>
	/// Create a delegate 'ClosePlanetListDelegate' for the Planet list
	/// </summary>
	public delegate void ClosePlanetListDelegate();
	
	/// <summary>
	/// Create a delegate 'NextButtonDelegate' for the next button
	/// </summary>
	public delegate void NextButtonDelegate();
	#endregion
}
