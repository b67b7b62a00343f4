/*
 * Builds and runs a confirmation window for sending a hero on a travel task. _Initialize picks the
 * task and hero out of the Initialize parameters by type, loads the panel prefab and wires the
 * travel and cancel buttons. It then fills in the destination planet, the turn count, the label
 * and up to two requirement rows. Each update waits for the opening scale animation to finish
 * before it handles the panel, the Escape key and double-taps, which all act as back. A travel tap
 * checks the task status again: on success the window scales down, assigns the task and exits, and
 * on failure it shows an error message. Static tutorial callbacks fire after the cancel and travel
 * taps.
 */
using UnityEngine;

public class TravelScene : WindowedScene
{
	private const string MANAGER_NAME_ANIM = "Animation Manager";

	private GameObject m_recruitRoot;

	private TravelPanelProperties m_props;

	/// <summary>
	/// Can stay null. Without a hero the travel button is hidden and the label text is not set.
	/// </summary>
	private NewHero m_hero;

	private ScaleAnimation m_scaleAnim;

	/// <summary>
	/// Taken from the Initialize parameters. _Initialize dereferences it without checking for null,
	/// so a NewTravel must be among those parameters.
	/// </summary>
	private NewTravel m_currentTask;

	private UISlider m_slider;
	private UIPanelContainer m_panelContainer;

	private UIElement m_upButton;
	private UIElement m_downButton;

	/// <summary>
	/// Shown on the scroll bar while the slider is scrolling; m_unTappedSprite is shown otherwise.
	/// </summary>
	private Sprite m_tappedSprite;
	private Sprite m_unTappedSprite;

	private SpriteRenderer m_scrollBarRenderer;

	/// <summary>
	/// Static, so a tutorial callback set here applies to every TravelScene until it is cleared. It
	/// is invoked after a successful back tap.
	/// </summary>
	private static TutorialManager.TutorialDelegate s_onCancel = null;
	private static TutorialManager.TutorialDelegate s_onTravel = null;


	#region Interface methods

	#region Necessary Overrides

	/// <summary>
	/// The base Initialize runs before _Initialize, so the scene state from the base exists before
	/// the managers and prefab are added.
	/// </summary>
	public override void Initialize(params object[] param)
	{
		base.Initialize(param);

		_Initialize(param);
	}

	public override void UpdateManager(float dt)
	{
		_UpdateManager(dt);
	}

	public override void PauseManager()
	{}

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

	public TravelPanelProperties GetTravelPanelProps
	{
		get{ return m_props; }
	}
	
	public NewTravel CurrentTask
	{
		get{ return m_currentTask; }
	}

	#endregion

	/// <summary>
	/// Parameters are matched by runtime type, so their order doesn't matter. If two NewTravel or
	/// two NewHero values are passed, the later one wins.
	/// </summary>
	void _Initialize(params object[] param)
	{
		// The animation manager is created first, so it exists even if parameter parsing fails and
		// the method returns early.
		_CreateAnimationManager();
		
		try
		{
			if(param.Length > 0)
			{
				for(int i = 0; i < param.Length; i++)
				{
					if(param[i] is NewTravel)
					{
						m_currentTask = (NewTravel)param[i];
					}
					if(param[i] is NewHero)
					{
						m_hero = (NewHero)param[i];
					}
				}
			}
		}
		catch(System.Exception e)
		{
            // On failure the scene exits itself. m_recruitRoot stays null, so HasInitialized
            // reports false.
            Debug.LogError(e);
            if(SceneManager.Instance != null)
            {
				SceneManager.Instance.ExitCurrentScene();
			}
			return;
		}
		
		// If the prefab or its TravelPanelProperties is missing, the method returns here and
		// nothing below is set up.
		m_recruitRoot = ResourceLoader.GetResource(PrefabID.TravelScene);
	    if(m_recruitRoot != null)
		{
			m_props = m_recruitRoot.GetComponent<TravelPanelProperties>();
		}
		
        if(m_recruitRoot == null)
            return;
        if(m_props == null)
            return;

	    if(m_recruitRoot != null)
		{
			Transform centerTrans = m_recruitRoot.transform.FindChild("Center");
			if(centerTrans.GetComponent<BoxCollider2D>() != null)
			{
				// The "Center" child gets a UIElement only if it has a BoxCollider2D, so the
				// center area registers as a UI hit.
				UIElement centerElem = centerTrans.gameObject.AddComponent<UIElement>();
				centerElem.InitializeCollider();
			}

            // Parenting the prefab under this scene is what lets it be found and destroyed
            // together with the scene.
            m_recruitRoot.transform.parent = this.transform;

			//Initialize Buttons;
			Transform zoomTrans = m_props.TravelButtonTransform;
			if(zoomTrans != null)
			{
				if(m_hero != null)
				{
					// The current status only chooses how the button looks: normal or red sprites.
					// Both variants call _OnTravelButtonTap, which checks the status again and
					// shows the error if the task still fails.
					StatusData status = m_currentTask.CheckStatus(m_hero);
					if(status.AllOkay)
					{
						_InitializeButton(zoomTrans, 
						                  ResourceLoader.GetResource(SpriteID.TravelSelected),
						                  new TapButton.TapDelegate(_OnTravelButtonTap), null);
					}
					else
					{
						SpriteRenderer sRend = zoomTrans.GetComponent<SpriteRenderer>();
						if(sRend != null)
						{
							sRend.sprite = ResourceLoader.GetResource(SpriteID.TravelButtonRed);
						}
						
						_InitializeButton(zoomTrans, 
							                  ResourceLoader.GetResource(SpriteID.TravelButtonSelectedRed),
							                  new TapButton.TapDelegate(_OnTravelButtonTap), null);
					}
				}
				else
				{
					zoomTrans.gameObject.SetActive(false);
				}
			}

		}
		Transform cancelTransform = m_props.CancelButtonTransform;
		if(cancelTransform != null)
		{
			TapButton clickButton = cancelTransform.gameObject.AddComponent<TapButton>();
			// The cancel button's animation-check delegate returns m_isCancellable, so a
			// non-cancellable window blocks both the press animation and the back action.
			clickButton.Initialize(UIButton.ButtonTypes.TRANSITION_IN_APP);
			clickButton.UseSpriteChangeAnimation(ResourceLoader.GetResource(SpriteID.CancelSelected));
			clickButton.SetStartDelegate(new TapButton.TapDelegate(_OnBackButtonTap));
			clickButton.SetAnimationCheckDelegate(new TapButton.TapDelegate(_OnBackButtonTapAnim));
		}

		Transform bodyTrans = m_props.BodyTransform;
		if(bodyTrans != null)
		{
			SpriteRenderer bodyRenderer = bodyTrans.GetComponent<SpriteRenderer>();
			if(bodyRenderer != null)
			{
				NewPathFinder.Path path = m_currentTask.TravelPath;
				if(path.destination != null)
				{
					// The body sprite is chosen from the destination's ID. With no destination,
					// the prefab's sprite is kept.
					bodyRenderer.sprite = ResourceLoader.GetResource(ResourceLoader.GetPlanetSpriteID(m_currentTask.TravelPath.destination.ID));
				}
			}
		}

		Transform turnsTrans = m_props.CenterTransform.FindChild("Info/turns");
		if(turnsTrans != null)
		{
			TextMesh turnMesh = turnsTrans.GetComponent<TextMesh>();
			if(turnMesh != null)
			{
				// Picks singular or plural: daysToFinish 3 gives "3 Turns", while 1, 0 or a
				// negative value gives "1 Turn", "0 Turn" and so on.
				if(m_currentTask.CheckStatus(m_hero).daysToFinish > 1)
				{
				    turnMesh.text = m_currentTask.CheckStatus(m_hero).daysToFinish.ToString() + " Turns";
				}
				else
				{
					turnMesh.text = m_currentTask.CheckStatus(m_hero).daysToFinish.ToString() + " Turn";
				}
			}
		}

		Transform labelTrans = m_props.LabelTransform;
		if(labelTrans != null)
		{
			TextMesh labelMesh = labelTrans.GetComponent<TextMesh>();
			if(labelMesh != null)
			{
				if(m_hero != null)
				{
                    NewPathFinder.Path path = m_currentTask.TravelPath;
                    if(path.destination != null)
                    {
                        // Only set when a hero is present and the path has a destination;
                        // otherwise the prefab text stays.
                        labelMesh.text = "Travel to " + m_currentTask.TravelPath.destination.Name + "?";
                    }
				}
			}
		}



		// The panels and the on-screen position are set before the scale animation starts, so the
		// window opens in place.
		_InitializePanels();
		_PositionObjects();

		Transform centerTrans2 = m_props.CenterTransform;
		if(centerTrans2 != null)
		{
			// _UpdateManager ignores all input until this opening animation reports IsOpeningDone.
			m_scaleAnim = centerTrans2.gameObject.AddComponent<ScaleAnimation>();
			m_scaleAnim.StartScaleUpAnimation(ScaleAnimation.ScaleAxis.X);
		}

	    // The requirement row is hidden by default and only switched back on when there is a first
	    // item or a non-zero stat requirement.
	    Transform reqTrans = m_props.CenterTransform.FindChild("Info/req");
		if(reqTrans != null && reqTrans.gameObject != null)
		{
			reqTrans.gameObject.SetActive(false);
		}
		// With an item array, an empty array means no requirement. With no item array, zero stats
		// mean no requirement. In either case the label is moved to y = 0 and setup stops before
		// the requirement rows are filled. A non-empty array whose first entry is null leaves the
		// row hidden but setup still continues.
		if(m_currentTask.Requirements.items != null)
		{
			if(m_currentTask.Requirements.items.Length > 0)
			{
				if(m_currentTask.Requirements.items[0] != null)
				{
					if(reqTrans != null && reqTrans.gameObject != null)
					{
						reqTrans.gameObject.SetActive(true);
					}
				}
			}
			else
			{
				Vector3 litePos2 = m_props.LabelTransform.localPosition;
				litePos2.y = 0.0f;
				m_props.LabelTransform.localPosition = litePos2;
				return;
			}
		}
		else
		{
			if(m_currentTask.Requirements.stats != Stats.zero)
			{
				if(reqTrans != null && reqTrans.gameObject != null)
				{
					reqTrans.gameObject.SetActive(true);
				}
			}
			else
			{
				Vector3 litePos2 = m_props.LabelTransform.localPosition;
				litePos2.y = 0.0f;
				m_props.LabelTransform.localPosition = litePos2;
				return;
			}
		}

		Transform reqIconTrans = m_props.ReqIconTransform;
		if(reqIconTrans != null)
		{
			SpriteRenderer reqRend = reqIconTrans.GetComponent<SpriteRenderer>();
			if(reqRend != null)
			{
				// Stat requirements take precedence over items. Among the stats, the first
				// positive one in the order ability, stamina, knowledge wins. For example, ability
				// 0 and stamina 5 shows the stamina icon, even if knowledge is also positive.
				if(m_currentTask.Requirements.stats != Stats.zero)
				{
					if(m_currentTask.Requirements.stats.ability > 0)
					{
						reqRend.sprite = ResourceLoader.GetResource(SpriteID.StatAbility);
					}
					else if(m_currentTask.Requirements.stats.stamina > 0)
					{
						reqRend.sprite = ResourceLoader.GetResource(SpriteID.StatStamina);
					}
					else if(m_currentTask.Requirements.stats.knowledge > 0)
					{
						reqRend.sprite = ResourceLoader.GetResource(SpriteID.StatKnowledge);
					}
				}
				else
				{
					if(m_currentTask.Requirements.items != null)
					{
						if(m_currentTask.Requirements.items.Length > 0)
						{
							if(m_currentTask.Requirements.items[0] != null)
							{
								reqRend.sprite = m_currentTask.Requirements.items[0].Icon;
							}
						}
					}
				}
			}
		}

		Transform reqAmountTrans = m_props.ReqAmountTransform;
		if(reqAmountTrans != null)
		{
			TextMesh reqAmountMesh = reqAmountTrans.GetComponent<TextMesh>();
			if(reqAmountMesh != null)
			{
				// Uses the same precedence as the icon, so the amount always matches the icon
				// shown above.
				if(m_currentTask.Requirements.stats != Stats.zero)
				{
					if(m_currentTask.Requirements.stats.ability > 0)
					{
						reqAmountMesh.text = m_currentTask.Requirements.stats.ability.ToString();
					}
					else if(m_currentTask.Requirements.stats.stamina > 0)
					{
						reqAmountMesh.text = m_currentTask.Requirements.stats.stamina.ToString();
					}
					else if(m_currentTask.Requirements.stats.knowledge > 0)
					{
						reqAmountMesh.text = m_currentTask.Requirements.stats.knowledge.ToString();
					}
				}
				else
				{
					if(m_currentTask.Requirements.items != null)
					{
						if(m_currentTask.Requirements.items.Length > 0)
						{
							if(m_currentTask.Requirements.items[0] != null)
							{
								reqAmountMesh.text = m_currentTask.Requirements.items[0].Amount.ToString();
							}
						}
					}
				}
			}
		}

		Transform reqNameTrans = m_props.ReqNameTransform;
		if(reqNameTrans != null)
		{
			TextMesh reqNameMesh = reqNameTrans.GetComponent<TextMesh>();
			if(reqNameMesh != null)
			{
				// Uses the same precedence again, so the icon, amount and name always describe the
				// same requirement.
				if(m_currentTask.Requirements.stats != Stats.zero)
				{
					if(m_currentTask.Requirements.stats.ability > 0)
					{
						reqNameMesh.text = "Ability";
					}
					else if(m_currentTask.Requirements.stats.stamina > 0)
					{
						reqNameMesh.text = "Stamina";
					}
					else if(m_currentTask.Requirements.stats.knowledge > 0)
					{
						reqNameMesh.text = "Knowledge";
					}
				}
				else
				{
					if(m_currentTask.Requirements.items != null)
					{
						if(m_currentTask.Requirements.items.Length > 0)
						{
							if(m_currentTask.Requirements.items[0] != null)
							{
								string itemString = m_currentTask.Requirements.items[0].Name;
								// "__" is replaced before "_" so a double underscore becomes one
								// space. For example, "A__B_C" becomes "A B C", while the reverse
								// order would give two spaces.
								itemString = itemString.Replace("__", " ");
								itemString = itemString.Replace("_", " ");

								reqNameMesh.text = itemString;
							}
						}
					}
				}
			}
		}

		// The second row only reflects items[1]. Stats never appear here, and with fewer than two
		// items the row keeps the prefab's content.
		Transform reqIconTrans2 = m_props.ReqIconTransform2;
		if(reqIconTrans2 != null)
		{
			SpriteRenderer reqRend = reqIconTrans2.GetComponent<SpriteRenderer>();
			if(reqRend != null)
			{
				if(m_currentTask.Requirements.items != null)
				{
					if(m_currentTask.Requirements.items.Length > 1)
					{
						if(m_currentTask.Requirements.items[1] != null)
						{
							reqRend.sprite = m_currentTask.Requirements.items[1].Icon;
						}
					}
				}
			}
		}
		
		Transform reqAmountTrans2 = m_props.ReqAmountTransform2;
		if(reqAmountTrans2 != null)
		{
			TextMesh reqAmountMesh = reqAmountTrans2.GetComponent<TextMesh>();
			if(reqAmountMesh != null)
			{
				if(m_currentTask.Requirements.items != null)
				{
					if(m_currentTask.Requirements.items.Length > 1)
					{
						if(m_currentTask.Requirements.items[1] != null)
						{
							reqAmountMesh.text = m_currentTask.Requirements.items[1].Amount.ToString();
						}
					}
				}
			}
		}
		
		Transform reqNameTrans2 = m_props.ReqNameTransform2;
		if(reqNameTrans2 != null)
		{
			TextMesh reqNameMesh = reqNameTrans2.GetComponent<TextMesh>();
			if(reqNameMesh != null)
			{
				if(m_currentTask.Requirements.items != null)
				{
					if(m_currentTask.Requirements.items.Length > 1)
					{
						if(m_currentTask.Requirements.items[1] != null)
						{
							string itemString = m_currentTask.Requirements.items[1].Name;
							itemString = itemString.Replace("__", " ");
							itemString = itemString.Replace("_", " ");
							
							reqNameMesh.text = itemString;
						}
					}
				}
			}
		}

	}
	
	void _UpdateManager(float deltaTime)
	{
		// Nothing runs while the opening animation plays, including Escape and double-tap, so the
		// window can't close mid-open.
		if(m_scaleAnim != null && !m_scaleAnim.IsOpeningDone)
			return;
		
		_UpdatePanel(deltaTime);
		
		// Escape goes through the same path as the cancel button, so it respects m_isCancellable.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			_OnBackButtonTap();
		}
		
        // Each registered manager is updated after the panel, with the same delta time.
        for(int i = 0; i < m_listManagers.Count; i++)
        {
            m_listManagers[i].UpdateManager(deltaTime);
        }
		_CheckDoubleTap();
	}

    /// <summary>
    /// Only active while the shared switch is on. A double-tap whose touch-down point lands on a UI
    /// element is ignored, so taps on the buttons don't also close the window.
    /// </summary>
    public override void _CheckDoubleTap()
    {
        if (!s_enabled)
            return;

        if (InputManager.Instance.OnDoubleTapSuccess())
        {
            if (UIManager.Instance.WillHitUIElement(InputManager.Instance.TouchDownPos))
                return;

            _OnBackButtonTap();
        }
    }

	void _UnpauseManager()
	{
	}
	
	/// <summary>
	/// The base disposal runs first, then the prefab root is destroyed if it was loaded.
	/// </summary>
	void _DisposeManager()
	{
		base.DisposeManager();
		
		if(m_recruitRoot != null)
		{
			GameObject.Destroy(m_recruitRoot);
		}
		
		if(m_recruitRoot != null)
		{
			GameObject.Destroy(m_recruitRoot);
		}
	}
	
	bool _HasInitialized()
	{
        // Initialization counts as done only when the prefab loaded; a failed parameter parse or a
        // missing prefab leaves this false.
        if(m_recruitRoot == null)
            return false;
		
		return true;
	}

	void _PositionObjects()
	{
		if(m_recruitRoot != null && m_recruitRoot != null)
		{
			if(UIManager.Instance != null)
			{
				// Centers the panel's center transform on screen.
				UIManager.PositionOnScreen(m_props.CenterTransform, UIManager.ScreenPosition.MIDDLE_CENTER);
			}
		}
	}

	void _InitializePanels()
	{
		_PopulateList();
	}

	/// <summary>
	/// Does nothing unless a panel container is set. Otherwise it clears the container, resets the
	/// slider position, reapplies the text shader and shows the slider only when the content can
	/// scroll.
	/// </summary>
	void _PopulateList()
	{
		if(m_panelContainer != null)
		{
			m_panelContainer.ClearContainer();
			m_slider.PositionPercentage = 1.0f;

			_InitializeTexts(m_panelContainer.transform);
			
			_SliderSetActive(m_panelContainer.IsPanelScrollable);
		}
	}

	void _SliderSetActive(bool isActive)
	{
		if(m_slider == null || m_slider.gameObject == null)
			return;

		// The slider and the down button's parent are shown and hidden together.
		m_slider.gameObject.SetActive(isActive);

		if(m_downButton == null || m_downButton.transform == null || m_downButton.transform.parent == null)
			return;

		m_downButton.transform.parent.gameObject.SetActive(isActive);
	}

	void _ChangeText(Transform textTrans, string newText)
	{
		if(textTrans != null)
		{
			TextMesh mesh = textTrans.GetComponent<TextMesh>();
			if(mesh != null)
			{
				mesh.text = newText;
			}
		}
	}

	/// <summary>
	/// Every child TextMesh gets the masked text shader from Resources and is moved to the "3-GUI"
	/// sorting layer with order 10, so text is clipped with the panel and drawn above it.
	/// </summary>
	void _InitializeTexts(Transform textRoot)
	{
		if(textRoot != null)
		{
			MeshRenderer[] meshRends = textRoot.GetComponentsInChildren<MeshRenderer>();
			for(int i = 0; i < meshRends.Length; i++)
			{
				TextMesh mText = meshRends[i].transform.GetComponent<TextMesh>();
				if(mText != null)
				{
					meshRends[i].material.shader = Resources.Load<Shader>("Test/MaskedText");
                    ResourceLib.ChangeSortingLayer(meshRends[i].transform, "3-GUI", 10);
				}
			}
		}
	}


	void _UpdatePanel(float deltaTime)
	{
		if(m_slider != null)
		{
			m_slider.UpdateSlider(deltaTime);
			_UpdateSliderButtons();
		}

		if(m_panelContainer != null)
		{
			m_panelContainer.UpdateContainer(deltaTime);
		}
	}

	void _UpdateSliderButtons()
	{
		if(m_slider != null)
		{
			// While the slider is idle, a single touch that hits the up or down button hands that
			// finger to the slider. The scroll bar sprite then shows the tapped or untapped state.
			if(!m_slider.IsScrolling)
			{
				if(TapHandler.TouchCount == 1 && UIManager.Instance != null)
				{
					TapHandler.Touch tap = TapHandler.GetTouch(0);	
					Vector3 world = UIManager.Instance.ScreentoWorldPos(tap.position);
					if(m_upButton.IsHit(world) || m_downButton.IsHit(world))
					{
						m_slider.SetTouchID(tap.fingerId);
					}
				}

				if(m_scrollBarRenderer != null)
				{
					m_scrollBarRenderer.sprite = m_unTappedSprite;
				}
			}
			else
			{
				if(m_scrollBarRenderer != null)
				{
					m_scrollBarRenderer.sprite = m_tappedSprite;
				}
			}
		}
	}

	/// <summary>
	/// Buttons set up here use type NONE. The travel button passes its handler as the end delegate,
	/// so it fires when the tap ends, and passes null as the start delegate.
	/// </summary>
	void _InitializeButton(Transform buttonTrans, Sprite clickedSprite, 
	                       TapButton.TapDelegate tDeleg, TapButton.TapDelegate startDeleg)
	{
		if(buttonTrans != null)
		{
			TapButton tButt = buttonTrans.gameObject.AddComponent<TapButton>();
			tButt.Initialize(UIButton.ButtonTypes.NONE);
			tButt.UseSpriteChangeAnimation(clickedSprite);
			tButt.SetStartDelegate(startDeleg);
			tButt.SetEndDelegate(tDeleg);
		}
	}


	public static void SetOnCancelTutorial(TutorialManager.TutorialDelegate tutDelegate)
	{
		s_onCancel = tutDelegate;
	}
	public static void ClearOnCancelTutorial()
	{
		s_onCancel = null;
	}
	
	public static void SetOnTravelTutorial(TutorialManager.TutorialDelegate tutDelegate)
	{
		s_onTravel = tutDelegate;
	}
	public static void ClearOnTravelTutorial()
	{
		s_onTravel = null;
	}

	/// <summary>
	/// Returns false and does nothing when the window isn't cancellable. Otherwise the window
	/// scales down before exiting, or exits at once without an animation. The tutorial callback
	/// runs right away, before the close animation finishes.
	/// </summary>
	public bool _OnBackButtonTap()
	{
		if(!m_isCancellable)
			return false;
		
		if(m_scaleAnim != null)
		{
			m_scaleAnim.StartScaleDownAnimation(_ExitScene);
		}
		else
		{
			_ExitScene();
		}

		if(s_onCancel != null)
			s_onCancel();

		return true;
	}

	public bool _OnBackButtonTapAnim()
	{
		// Gates the cancel button's press animation with the same cancellable flag.
		if(!m_isCancellable)
			return false;

		return true;
	}

	void _ExitScene()
	{
		if(SceneManager.Instance != null)
		{
			SceneManager.Instance.ExitCurrentScene();
		}
	}

	/// <summary>
	/// Always reports the tap as handled. The tutorial callback runs whether or not the task could
	/// be assigned.
	/// </summary>
	bool _OnTravelButtonTap()
	{
		_TryAssignTask();
		
		if(s_onTravel != null)
			s_onTravel();

		return true;
	}

	void _TryAssignTask()
	{
		if(m_currentTask == null)
			return;
		
		// The status is checked again at tap time, because the hero's state may have changed since
		// the button was drawn.
		StatusData data = m_currentTask.CheckStatus(m_hero);
		if(data.AllOkay)
		{
			if(m_scaleAnim != null)
			{
				m_scaleAnim.StartScaleDownAnimation(_EndScene);
			}
			else
			{
				_EndScene();
			}
		}
		else
		{
			// Stat and resource shortfalls share one message, fuel has its own, and any other
			// error code shows nothing.
			switch(data.errCode)
			{
			case StatusErrorCode.INSUFFICIENT_STATS:
			case StatusErrorCode.INSUFFICIENT_RESOURCES:
				HUDManager.Instance.DisplayErrorMessage(HUDManager.ErrorMessageType.INSUFFICIENT_REQUIREMENTS);
				break;
			case StatusErrorCode.INSUFFICIENT_FUEL:
				HUDManager.Instance.DisplayErrorMessage(HUDManager.ErrorMessageType.INSUFFICIENT_FUEL);
				break;
			}
		}
	}

	/// <summary>
	/// Runs after the close animation. It assigns the task to the hero, refreshes the game UI and
	/// exits the scene. It then floats red text with the first required item's amount at the HUD
	/// fuel position, so an amount of 3 shows "- 3".
	/// </summary>
	void _EndScene()
	{
		if(m_currentTask != null)
		{
			m_hero.AssignTask(m_currentTask, true);
			GameUIManager.Instance.UpdateDisplayInfo();

			if(SceneManager.Instance != null)
			{
				SceneManager.Instance.ExitCurrentScene();

				if(HUDManager.Instance != null)
				{
					string msg = "- " + m_currentTask.Requirements.items[0].Amount.ToString();
					Vector3 pos = HUDManager.Instance.GetHUDRootProperties.FuelFloatyTransform.position;

					HUDManager.Instance.DisplayFloatyText(msg, 
					                                      HUDManager.FloatyTextColor.RED, 
					                                      pos, 
					                                      true, false);
				}
			}
		}
	}

	/// <summary>
	/// The manager is registered with AddUnit before it is initialized, so the scene owns it from
	/// the start.
	/// </summary>
	void _CreateAnimationManager()
	{
		m_animManager = ResourceLib.CreateManager<AnimationManager>(ref m_aniManagerObj, MANAGER_NAME_ANIM);
		AddUnit(m_animManager);
		
		m_animManager.Initialize();
	}
}
