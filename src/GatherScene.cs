/*
 * Shows one gather task for one hero in a modal scene. It reads the task and hero from the
 * initialization parameters and loads a prefab. It fills that prefab's icons and text meshes with
 * the hero's stats and the task's requirements and rewards, and wires the back and gather buttons
 * and a scrollable list of required items. Each frame, once the opening scale animation has
 * finished, it updates the slider, the requirement list, child managers, Escape and double-tap
 * input. Leaving plays the scale-down animation when there is one, then asks SceneManager to exit.
 * A successful gather tap assigns the task to the hero before exiting. Static tutorial delegates,
 * set from outside, run on cancel and gather taps.
 */
using System;
using UnityEngine;

public class GatherScene : WindowedScene 
{
	// ~~~~~ CONSTANT ~~~~~

	// Animation managers
	private const string MANAGER_NAME_ANIM = "Animation Manager";


	// ~~~~~ INSTANCE ~~~~~

	// UI ELEMENTS
	private GameObject m_gatherRoot = null;
	/// <summary>
	/// Component on the loaded prefab root that exposes every transform this scene fills in; if it
	/// is null, _Initialize stops before any UI is built.
	/// </summary>
	private GatherPanelProperties m_props = null;
	/// <summary>
	/// Stays null when no NewHero is passed in; then the gather button and unit box are hidden and
	/// the turns text is left empty.
	/// </summary>
	private NewHero m_hero = null;

	// ANIMATION
	private ScaleAnimation m_scaleAnim = null;

	// CURRENT TASK
	private NewGather m_currentTask = null;

	// PANELS
	private UISlider m_slider = null;
	/// <summary>
	/// Vertical list holding one panel per required item, linked to m_slider for scrolling; the
	/// reward container below gets no panels in this code.
	/// </summary>
	private UIPanelContainer m_reqPanelContainer = null;
	private UIPanelContainer m_rewPanelContainer = null;
	/// <summary>
	/// Used only for hit tests in _UpdateSliderButtons: a single touch landing on either button
	/// locks the slider to that finger.
	/// </summary>
	private UIElement m_upButton = null;
	private UIElement m_downButton = null;

	// SPRITES
	private Sprite m_tappedSprite = null;
	/// <summary>
	/// Captured from the slider background renderer during setup; _UpdateSliderButtons swaps
	/// between this and m_tappedSprite depending on whether the slider is scrolling.
	/// </summary>
	private Sprite m_unTappedSprite = null;
	private SpriteRenderer m_scrollBarRenderer = null;

	// TUTORIAL
	private static TutorialManager.TutorialDelegate s_onCancel = null;
	/// <summary>
	/// Both tutorial delegates are static, so they can be set before any scene exists and stay set
	/// across instances until the matching Clear method runs; s_onTravel is the one fired by the
	/// gather tap.
	/// </summary>
	private static TutorialManager.TutorialDelegate s_onTravel = null;


	/// ---------------------------------------------------------
	/// CONSTRUCTION
	/// ---------------------------------------------------------
	public GatherScene() {}


	/// ---------------------------------------------------------
	/// WindowedScene
	/// ---------------------------------------------------------
	public override void Initialize(params object[] param) { base.Initialize(param); _Initialize(param); }
	/// <summary>
	/// Pausing does nothing and unpausing calls an empty method, so no state changes across a
	/// pause.
	/// </summary>
	public override void UpdateManager(float dt) { _UpdateManager(dt); }
	public override void PauseManager() { }
	public override void UnpauseManager() { _UnpauseManager(); }
	public override void DisposeManager() { _DisposeManager(); }
	/// <summary>
	/// Reports true once the prefab root has loaded, even if _Initialize then stopped for a missing
	/// GatherPanelProperties.
	/// </summary>
	public override bool HasInitialized() { return _HasInitialized(); }


	// ~~~~~ PROPERIES ~~~~~
	public GatherPanelProperties Props { get { return m_props; } }


	// ~~~~~ OPERATIONS ~~~~~
	private void _Initialize(params object[] param) 
	{
		// The animation manager is created and registered before parameters are read, so it exists
		// even when initialization bails out below.
		_CreateAnimationManager();

		#region Task and Hero
		try 
		{
			// Parameters are matched by type, so their order does not matter; if several of one
			// type are passed, the last one wins, and null entries fail both checks and are
			// skipped.
			if (param.Length > 0)
			{
				for (int i = 0; i < param.Length; ++i)
				{
					if (param[i] is NewGather)
					{
						m_currentTask = (NewGather)param[i];
					}
					if (param [i] is NewHero)
					{
						m_hero = (NewHero)param [i];
					}
				}
			}
		}
		catch (Exception e) 
		{
			// Any exception while reading parameters is logged and the scene asks to be exited
			// before any UI is loaded.
			Debug.LogError (e);
			if (SceneManager.Instance != null) 
			{
				SceneManager.Instance.ExitCurrentScene ();
			}
			return;
		}
		#endregion


		#region Sound
		if (SoundManager.Instance != null) 
		{
			SoundManager.Instance.PlayGatherSound ();
		}
		#endregion

		// ELEMENTS
		m_gatherRoot = ResourceLoader.GetResource(PrefabID.GatherScene);
		// GatherPanelProperties is looked up only when the prefab loaded; either being null ends
		// setup here.
		if (m_gatherRoot != null)
		{
			m_props = m_gatherRoot.GetComponent<GatherPanelProperties>();
		}

		if (m_gatherRoot == null)		{ return; }
		if (m_props == null)			{ return; }

		#region CenterTransform
		if (m_gatherRoot != null)
		{
			// Attaching a UIElement with an initialized collider makes the center panel a UI
			// element; _CheckDoubleTap ignores double taps that UIManager reports as hitting a UI
			// element.
			if (m_gatherRoot.transform.FindChild("Center").GetComponent<BoxCollider2D>() != null)
			{
				UIElement centerUIElement = m_gatherRoot.transform.FindChild("Center").gameObject.AddComponent<UIElement>();
				centerUIElement.InitializeCollider();
			}
			// Parents the prefab under this scene's transform before anything is positioned.
			m_gatherRoot.transform.parent = transform;

			Transform gatherButtonTrans = m_props.GatherButtonTransform;
			if (gatherButtonTrans != null)
			{
                // With a hero, the button look follows CheckStatus: all okay uses the normal
                // selected sprite, otherwise a red base sprite and a red selected sprite. The tap
                // still goes to _OnGatherButtonTap, which shows the error. Without a hero, the
                // button is hidden.
                if (m_hero != null)
				{
					//if the player has insufficient stats, mark button appearance as red to indicate
					//player cannot send hero.
					StatusData statData = m_currentTask.CheckStatus(m_hero);
					if (statData.AllOkay)
					{
						_InitializeButton(gatherButtonTrans, ResourceLoader.GetResource(SpriteID.GatherSelected), _OnGatherButtonTap, null);
					}
					else
					{
                        // In the failing case the TapButton is added only when a SpriteRenderer
                        // exists, so without one the button gets no tap handler.
                        SpriteRenderer buttonRenderer = gatherButtonTrans.GetComponent<SpriteRenderer>();
						if( buttonRenderer != null )
						{
							buttonRenderer.sprite = ResourceLoader.GetResource(SpriteID.GatherButtonRed);
							_InitializeButton(gatherButtonTrans, ResourceLoader.GetResource(SpriteID.GatherButtonSelectedRed), _OnGatherButtonTap, null);
						}
					}
				}
                else
                {
                    gatherButtonTrans.gameObject.SetActive(false);
                }
            }
		}
		#endregion
		#region Unit Info
		// Each hero field is written only when its transform and TextMesh both exist; missing
		// pieces are skipped silently.
		if (m_hero != null)
		{
			// ICON
			Transform heroIconTrans = m_props.HeroIconTransform;
			if (heroIconTrans != null)
			{
				SpriteRenderer iconRenderer = heroIconTrans.GetComponent<SpriteRenderer>();
				if (iconRenderer != null)
				{
					iconRenderer.sprite = ResourceLoader.GetResource(m_hero.Icon);
				}
			}

			// NAME
			Transform heroNameTrans = m_props.HeroNameTransform;
			if (heroNameTrans != null)
			{
				TextMesh nameText = heroNameTrans.GetComponent<TextMesh>();
				if (nameText != null)
				{
					nameText.text = m_hero.Name;
				}
			}

			// ABLILTY
			Transform heroAbilityTrans = m_props.HeroABLTransform;
			if (heroAbilityTrans != null)
			{
				TextMesh ablText = heroAbilityTrans.GetComponent<TextMesh>();
				if (ablText != null)
				{
					ablText.text = m_hero.ABILITY.ToString();
				}
			}

			// STAMINA
			Transform heroStaminaTrans = m_props.HeroSTATransform;
			if (heroStaminaTrans != null)
			{
				TextMesh staminaText = heroStaminaTrans.GetComponent<TextMesh>();
				if (staminaText != null)
				{
					staminaText.text = m_hero.STAMINA.ToString();
				}
			}

			// KNOWLEDGE
			Transform heroKnowledgeTrans = m_props.HeroKNWTransform;
			if (heroKnowledgeTrans != null)
			{
				TextMesh knowledgeText = heroKnowledgeTrans.GetComponent<TextMesh>();
                if (knowledgeText != null)
                {
                    knowledgeText.text = m_hero.KNOWLEDGE.ToString();
                }
			}
		}
        else
        {
            //display RIP screen
            Transform unitBox = m_props.CenterTransform.FindChild("Info/unitBox");
            if (unitBox != null && unitBox.gameObject != null)
            {
                unitBox.gameObject.SetActive(false);
            }
        }
		#endregion
		#region Requirement Info
		//race Icons
		if (m_currentTask.Requirements.races != null)
		{
			// Race icons are set only when not every race is allowed; otherwise the icons keep
			// their prefab sprites.
			if(!m_currentTask.Requirements.races.IsAllTrue())
			{
				Transform[] raceIconsTrans = m_props.RaceIconsTransforms;
				if(raceIconsTrans != null)
				{
					// The loop is capped at four slots, at the number of icon transforms and at the
					// number of compatible races.
					for(int i = 0; i < 4; ++i)
					{
						// Example: 4 icon transforms and 2 compatible races set slots 0 and 1 and
						// leave slots 2 and 3 as they are in the prefab.
						if(i < raceIconsTrans.Length && i < m_currentTask.Requirements.races.GetCompatibleRaces().Length)
						{
							SpriteRenderer iconRenderer = raceIconsTrans[i].GetComponent<SpriteRenderer>();
							if(iconRenderer != null)
							{
								iconRenderer.sprite = ResourceLoader.GetResource(
									ResourceLoader.GetIconSpriteID(m_currentTask.Requirements.races.GetCompatibleRaces()[i]));
							}
						}
					}
				}
			}
		}

		// ABLILTY
		Transform reqAbilityTrans = m_props.ReqABLTransform;
		if (reqAbilityTrans != null)
		{
			TextMesh ablText = reqAbilityTrans.GetComponent<TextMesh>();
			if (ablText != null)
			{
				// Requirement stats are shown as plain numbers, while rewards below get a leading
				// plus sign.
				ablText.text = m_currentTask.Requirements.stats.ability.ToString();
			}
		}

		// STAMINA
		Transform reqStaminaTrans = m_props.ReqSTATransform;
		if (reqStaminaTrans != null)
		{
			TextMesh staminaText = reqStaminaTrans.GetComponent<TextMesh>();
			if (staminaText != null)
			{
				staminaText.text = m_currentTask.Requirements.stats.stamina.ToString();
			}
		}

		// KNOWLEDGE
		Transform reqKnowledgeTrans = m_props.ReqKNWTransform;
		if (reqKnowledgeTrans != null)
		{
			TextMesh knowledgeText = reqKnowledgeTrans.GetComponent<TextMesh>();
			if (knowledgeText != null)
			{
				knowledgeText.text = m_currentTask.Requirements.stats.knowledge.ToString();
			}
		}
		#endregion
		#region Reward Info
		// ABLILTY
		Transform reqAbilityPlusTrans = m_props.RewABLTransform;
		if (reqAbilityTrans != null)
		{
			TextMesh ablText = reqAbilityPlusTrans.GetComponent<TextMesh>();
			if (ablText != null)
			{
				// A reward ability of 3, for example, is shown as "+3".
				ablText.text = "+" + m_currentTask.Rewards.stats.ability.ToString();
			}
		}

		// STAMINA
		Transform reqStaminaPlusTrans = m_props.RewSTATransform;
		if (reqStaminaTrans != null)
		{
			TextMesh staminaText = reqStaminaPlusTrans.GetComponent<TextMesh>();
			if (staminaText != null)
			{
				staminaText.text = "+" + m_currentTask.Rewards.stats.stamina.ToString();
			}
		}

		// KNOWLEDGE
		Transform reqKnowledgePlusTrans = m_props.RewKNWTransform;
		if (reqKnowledgeTrans != null)
		{
			TextMesh knowledgeText = reqKnowledgePlusTrans.GetComponent<TextMesh>();
			if (knowledgeText != null)
			{
				knowledgeText.text = "+" + m_currentTask.Rewards.stats.knowledge.ToString();
			}
		}

		//TURNS
		Transform turnsTrans = m_props.TurnsTextTransform;
		if( turnsTrans != null )
		{
			TextMesh turnsText = turnsTrans.GetComponent<TextMesh>();
			if( turnsText != null )
			{
				if( m_hero != null )
				{
					// CheckStatus is run again here just to read daysToFinish, e.g. "TURNS: 5".
					turnsText.text = "TURNS: " + m_currentTask.CheckStatus( m_hero ).daysToFinish.ToString();
				}
				else
				{
					turnsText.text = string.Empty;
				}
			}
		}
		#endregion
		#region Back Button
		Transform backButtonTrans = m_props.BackButtonTransform;
		if( backButtonTrans != null )
		{
			// The back button calls _OnBackButtonTap as its start delegate; its animation check
			// returns m_isCancellable, the same gate the tap handler uses.
			TapButton backTapButton = backButtonTrans.gameObject.AddComponent<TapButton>();
			backTapButton.Initialize(UIButton.ButtonTypes.TRANSITION_IN_APP);
			backTapButton.UseSpriteChangeAnimation(ResourceLoader.GetResource(SpriteID.ButtonBack));
			backTapButton.SetStartDelegate(_OnBackButtonTap);
            backTapButton.SetAnimationCheckDelegate(_OnBackButtonTapAnim);
        }
        #endregion
        #region Panel Containers
        // Panels are built after the static texts and before positioning.
        _InitializePanels();
		#endregion

		// Layout happens before the scale animation starts, so the opening animates the final
		// layout.
		_PositionObjects();

		#region Center Animation
		//Center Animation
		Transform centerTrans = m_props.CenterTransform;
		if(centerTrans != null) 
		{
			// _UpdateManager skips all input and updates until this animation reports
			// IsOpeningDone.
			m_scaleAnim = centerTrans.gameObject.AddComponent<ScaleAnimation>();
			m_scaleAnim.StartScaleUpAnimation(ScaleAnimation.ScaleAxis.X);
		}
		#endregion

	}

	/*
	 * _UpdateManager()
	 * -update the animation of the manager and pops the manager on click-
	 */
	private void _UpdateManager( float deltaTime ) 
	{
		// HOT FIX: DISABLE SCENE WHILE OPENING
		if (m_scaleAnim != null && !m_scaleAnim.IsOpeningDone) 
		{
			// Per the hot-fix note above, this disables the scene while it opens. Panel updates,
			// Escape handling, child managers and the double-tap check run once the opening
			// animation has finished, or when there is no scale animation at all.
			return;
		}

		_UpdatePanel(deltaTime);

		// INPUT
        if( Input.GetKeyDown( KeyCode.Escape ) )
        {
            // Escape takes the same path as the back button, including the m_isCancellable gate.
            _OnBackButtonTap();
        }

		// UPDATE MANAGERS
		for( int i = 0; i < m_listManagers.Count; ++i )
		{
			m_listManagers[i].UpdateManager(deltaTime);
		}

		// Runs last, after the child managers have updated this frame.
		_CheckDoubleTap();
	}

	public override void _CheckDoubleTap()
	{
		// Static switch shared by windowed scenes; while it is false, double taps are ignored
		// here.
		if (!WindowedScene.s_enabled) 	{ return; }

		if (InputManager.Instance.OnDoubleTapSuccess ()) 
		{
			// PICK THROUGH TAP FROM UI
			if (UIManager.Instance.WillHitUIElement( InputManager.Instance.TouchDownPos ))
			{
				// Double taps that land on a UI element, such as a button or the center panel, do
				// not close the scene.
				return;
			}
			
			// ACTUALLY PICK
			_OnBackButtonTap();
		}
	}

	private void _UnpauseManager()
	{
	}

	/// <summary>
	/// Base managers are disposed first, then the prefab instance this scene loaded is destroyed.
	/// </summary>
	private void _DisposeManager() 
	{
		// DISPOSE MANAGERS
		base.DisposeManager();
		
		if( m_gatherRoot!=null ) 		{ GameObject.Destroy( m_gatherRoot ); }

		if (m_gatherRoot != null)		{ GameObject.Destroy(m_gatherRoot); }
	}

	private bool _HasInitialized() 
	{
		if (m_gatherRoot == null)		{ return false; }

		return true;
	}

	#region Positioning
	/*
	 * _PositionObjects()
	 * -position each element on proper position in the screen-
	 */
	private void _PositionObjects() 
	{
		if (m_gatherRoot == null && m_gatherRoot == null) { return; }

		if (UIManager.Instance != null)
		{
			// BUTTON
			UIManager.PositionOnScreen(m_props.BackButtonTransform, UIManager.ScreenPosition.LOWER_LEFT);

			//Border
			UIManager.PositionOnScreen(m_props.LeftBorderTransform, UIManager.ScreenPosition.UPPER_LEFT);
			UIManager.PositionOnScreen(m_props.RightBorderTransform, UIManager.ScreenPosition.UPPER_RIGHT);

			//Top Border
			Transform topBorderTrans = m_props.TopBorderTransform;
			if (topBorderTrans != null)
			{
				UIManager.PositionOnScreen(topBorderTrans, UIManager.ScreenPosition.UPPER_CENTER);
				// Cache parent
				Transform parent = topBorderTrans.parent;
				topBorderTrans.parent = null;
				
				// Reassignment needed
				Vector3 scale = topBorderTrans.localScale;
				// Unparenting makes localScale the world scale, so the width works out in screen
				// terms: with Screen.width 1024 and parent lossyScale.x 1, scale.x is (1024 − 724)
				// / 300 = 1.0; at 1324 it is 2.0. Setting the parent again keeps that world scale.
				scale.x = (Screen.width - 724f * parent.lossyScale.x) / 300f;
				topBorderTrans.localScale = scale;

				// Return parent
				topBorderTrans.parent = parent;
			}

			// CENTER
			UIManager.PositionOnScreen(m_props.CenterTransform, UIManager.ScreenPosition.MIDDLE_CENTER);
		}
	}
	#endregion


	#region Sliders and Panels
	private void _InitializePanels()
	{
		if (m_gatherRoot != null)
		{
			#region Slider
			Transform sliderTrans = m_props.SliderTransform;
			if (sliderTrans != null)
			{
				// The slider is set to position 1.0 before any panels are added.
				m_slider = sliderTrans.gameObject.AddComponent<UISlider>();
				m_slider.Initialize(0.825f);
				m_slider.PositionPercentage = 1.0f;

				Transform scrollBarTrans = sliderTrans.FindChild("BG");

				if( scrollBarTrans != null )
				{
					m_scrollBarRenderer = scrollBarTrans.GetComponent<SpriteRenderer>();
					if( m_scrollBarRenderer != null )
					{
						// The background's original sprite is remembered so it can be restored
						// after scrolling.
						m_unTappedSprite = m_scrollBarRenderer.sprite;
					}
					m_tappedSprite = ResourceLoader.GetResource( SpriteID.SliderSelected );
				}
			}
			#endregion

			#region Req Panel Container
			Transform reqPanelContTrans = m_props.ReqPanelTransform;
			if (reqPanelContTrans != null)
			{
				m_reqPanelContainer = reqPanelContTrans.gameObject.AddComponent<UIPanelContainer>();
				m_reqPanelContainer.Initialize(UIPanelContainer.ContainerTypes.VERTICAL);
				// Only the requirement list is bound to the slider; the reward container has no
				// slider.
				m_reqPanelContainer.Slider = m_slider;
			}
			#endregion
			#region Reward Panel Container
			Transform rewPanelContTrans = m_props.RewPanelTransform;
			if (rewPanelContTrans != null)
			{
				m_rewPanelContainer = rewPanelContTrans.gameObject.AddComponent<UIPanelContainer>();
				m_rewPanelContainer.Initialize(UIPanelContainer.ContainerTypes.VERTICAL);
			}
			#endregion

			#region Slider Buttons
			Transform upTrans = m_props.ScrollUpButtonTransform;
			if (upTrans != null)
			{
				m_upButton = upTrans.gameObject.AddComponent<UIElement>();
				m_upButton.InitializeCollider();
			}

			Transform downTrans = m_props.ScrollDownButtonTransform;
			if (downTrans != null)
			{
				m_downButton = downTrans.gameObject.AddComponent<UIElement>();
				m_downButton.InitializeCollider();
			}
			#endregion

			// Population runs last because it toggles the slider and the down button's parent,
			// which must already be assigned.
			_PopulateList();
		}
	}

	/* 
	 * _PopulateList()
	 */
	private void _PopulateList()
	{
		// REQ
		if (m_reqPanelContainer != null)
		{
			//first clear children from req panel container
			m_reqPanelContainer.ClearContainer();

			if (m_currentTask != null)
			{
				// With no item list, no requirement panels are added.
				if (m_currentTask.Requirements.items != null)
				{
					for (int i = 0; i < m_currentTask.Requirements.items.Length; ++i)
					{
						// _CreatePanel returns null for a null item or a missing prefab, and that
						// null is passed to AddPanel as is.
						m_reqPanelContainer.AddPanel(_CreatePanel(m_currentTask.Requirements.items[i]));
					}
				}
			}

			// SWIM LANE TEXTS
			_InitializeTexts(m_reqPanelContainer.transform);

			// SLIDER BUTTONS
			_SliderSetActive(m_reqPanelContainer.IsPanelScrollable);
		}

		// REWARDS
		if (m_props == null) { return; }

		Transform[] gatherIcons = m_props.GatherableIconsTransforms;
		if (gatherIcons == null) { return; }

		if( m_currentTask.GetGatherables() == null ) { return; }
		
		for( int i = 0; i < 4; ++i )
		{
			// Stops at whichever runs out first: 4 icons and 2 gatherables fill two slots, and the
			// rest keep their prefab state.
			if (i >= gatherIcons.Length || i >= m_currentTask.GetGatherables().Length ) { break; }
			// Entries equal to ResourceID.Size are skipped, leaving that icon untouched.
			if (gatherIcons[i] != null && m_currentTask.GetGatherables()[i] != ResourceID.Size)
			{
				// ICON
				gatherIcons[i].gameObject.SetActive(true);
				SpriteRenderer gatherIconRenderer = gatherIcons[i].GetComponent<SpriteRenderer>();
				if(gatherIconRenderer != null)
				{
					gatherIconRenderer.sprite = ResourceLoader.GetResource(
						ResourceLoader.GetResourceIcon(m_currentTask.GetGatherables()[i])
						);
				}

				// NAME
				Transform nameTrans = gatherIcons[i].FindChild("text");
				if (nameTrans != null)
				{
					TextMesh nameText = nameTrans.GetComponent<TextMesh>();
					if (nameText != null)
					{
						string name = m_currentTask.GetGatherables()[i].ToString();
						// Order matters: "__" becomes a line break before single "_" becomes a
						// space, so "A__B_C" shows as "A", a new line, then "B C"; the reverse
						// order would give two spaces.
						name = name.Replace("__", "\n");
						name = name.Replace("_", " ");
						nameText.text = name;
					}
				}
			}
		}
	}


	/* 
	 * _SliderSetActive()
	 * -activates/deactivates slider child objects-
	 */
	private void _SliderSetActive( bool isActive )
	{
		// Shows or hides the slider and then the down button's parent object; each step stops
		// quietly if its object is missing.
		if (m_slider == null || m_slider.gameObject == null) { return; }

		m_slider.gameObject.SetActive( isActive );
		
		if (m_downButton == null || m_downButton.transform == null || m_downButton.transform.parent == null) { return; }

		m_downButton.transform.parent.gameObject.SetActive( isActive );
	}


	/* 
	 * _CreatePanel()
	 */
	private UIPanel _CreatePanel( Item item )
	{
		if (item == null)
		{
			return null;
		}


		// The panel object is renamed to the item's name, and a UIPanel component is added and
		// initialized.
		GameObject panelGO = ResourceLoader.GetResource(PrefabID.GatherPanel);
		if( panelGO != null )
		{
			panelGO.name = item.Name;
			UIPanel panel = panelGO.AddComponent<UIPanel>();
			panel.Initialize();

			// ICON
			Transform iconTrans = panelGO.transform.FindChild("root/icon");
			if (iconTrans != null)
			{
				SpriteRenderer iconRenderer = iconTrans.GetComponent<SpriteRenderer>();
				if (iconRenderer != null)
				{
					iconRenderer.sprite = item.Icon;
				}
			}

			// NAME
			Transform nameTrans = panelGO.transform.FindChild("root/name");
			if (nameTrans != null)
			{
				TextMesh nameText = nameTrans.GetComponent<TextMesh>();
				if (nameText != null)
				{
					string name = item.Name;
					// Unlike the gatherable names, "__" here becomes a space, so item names stay
					// on one line.
					name = name.Replace("__", " ");
					name = name.Replace("_", " ");
					nameText.text = name;
				}
			}

			//HAVE
			Transform reqTrans = panelGO.transform.FindChild( "root/req" );
			if( reqTrans != null )
			{
				TextMesh reqText = reqTrans.GetComponent<TextMesh>();
				if( reqText != null )
				{
					// Example: an item amount of 3 shows "Required: 3".
					reqText.text = "Required: " + item.Amount;
				}
			}

			//Inventory
			Transform invTrans = panelGO.transform.FindChild( "root/inventory" );
			if( invTrans != null )
			{
				TextMesh invText = invTrans.GetComponent<TextMesh>();
				if( invText != null )
				{
					// The first matching type among the five wins, and its ID is used for the
					// inventory count; an item of none of these types keeps the prefab's text.
					Weapon weaponReq = item as Weapon;
					Armor armorReq = item as Armor;
					Tool toolReq = item as Tool;
					Resource resReq = item as Resource;
					Special specReq = item as Special;

					if( weaponReq != null )
					{
						invText.text = "You Have: " + GameManager.Instance.Inventory.Amount(weaponReq.ID);
					}
					else if( armorReq != null )
					{
						invText.text = "You Have: " + GameManager.Instance.Inventory.Amount(armorReq.ID);
					}
					else if( toolReq != null )
					{
						invText.text = "You Have: " + GameManager.Instance.Inventory.Amount(toolReq.ID);
					}
					else if( resReq != null )
					{
						invText.text = "You Have: " + GameManager.Instance.Inventory.Amount(resReq.ID);
					}
					else if( specReq != null )
					{
						invText.text = "You Have: " + GameManager.Instance.Inventory.Amount(specReq.ID);
					}
				}
			}

			return panel;
		}

		return null;
	}

	/// <summary>
	/// Sets a TextMesh's text when both the transform and the component exist, and does nothing
	/// otherwise.
	/// </summary>
	private void _ChangeText( Transform textTrans, string newText )
	{
		if (textTrans != null)
		{
			TextMesh text = textTrans.GetComponent<TextMesh>();
			if (text != null)
			{
				text.text = newText;
			}
		}
	}


	/* 
	 * _InitializeTexts()
	 */
	private void _InitializeTexts( Transform textRoot )
	{
		if( textRoot != null )
		{
			// Every MeshRenderer under the root is visited, but only those with a TextMesh get the
			// "Test/MaskedText" shader and sorting layer "3-GUI" at order 10; the shader is loaded
			// again for each text.
			MeshRenderer[] textsRenderer = textRoot.GetComponentsInChildren<MeshRenderer>();
			for (int i = 0; i < textsRenderer.Length; ++i)
			{
				TextMesh tempText = textsRenderer[i].transform.GetComponent<TextMesh>();
				if( tempText != null )
				{
					textsRenderer[i].material.shader = Resources.Load<Shader>("Test/MaskedText");
					ResourceLib.ChangeSortingLayer(textsRenderer[i].transform, "3-GUI", 10 );
				}
			}
		}
	}


	/*
	 * _UpdatePanel()
	 * -update animation of the dialog-
	 */
	private void _UpdatePanel(float deltaTime)
	{
		// SLIDER
		if( m_slider != null )
		{
			// The slider and its buttons update every frame; the requirement list itself updates
			// only when it holds more than three panels, so with exactly three it stays still.
			m_slider.UpdateSlider(deltaTime);
			_UpdateSliderButtons();
		}

		// PANEL CONTAINERS
		if(m_reqPanelContainer != null && m_reqPanelContainer.PanelCount > 3)	{ m_reqPanelContainer.UpdateContainer( deltaTime ); }
	}

	/*
	 * _UpdateSliderButtons()
	 * -determines if the slider buttons are being touched-
	 */
	private void _UpdateSliderButtons()
	{
		// While the user is not scrolling, the background shows the untapped sprite and a tap on
		// the up or down button hands the slider to that finger; while scrolling, the tapped
		// sprite is shown.
		if( m_slider != null )
		{
			// IF SLIDER IS NOT BEING SCROLLED BY USER...
			if( m_slider.IsScrolling == false )
			{
				// IF TOUCH IS REGISTERED DOWN (TAPPED)...
				if( TapHandler.TouchCount == 1 && UIManager.Instance != null)
				{
					// Only a single touch is considered; its position is converted to world space
					// before the hit tests.
					TapHandler.Touch temp = TapHandler.GetTouch(0);

					Vector3 tapScreenPos = UIManager.Instance.ScreentoWorldPos(temp.position);

					// IF BUTTON IS TAPPED...
					if( m_upButton.IsHit(new Vector2(tapScreenPos.x, tapScreenPos.y)) ||
						m_downButton.IsHit(new Vector2(tapScreenPos.x, tapScreenPos.y)) )
					{
						// LOCK USAGE TO CURRENT TOUCH
						m_slider.SetTouchID( temp.fingerId );
					}
				}

				// CHANGE BACKGROUND SPRITE
				if( m_scrollBarRenderer != null )
				{
					// Reset every frame the slider is idle, so the tapped look lasts only while
					// IsScrolling is true.
					m_scrollBarRenderer.sprite = m_unTappedSprite;
				}
			}
			else
			{
				// CHANGE BACKGROUND SPRITE
				if( m_scrollBarRenderer != null )
				{
					m_scrollBarRenderer.sprite = m_tappedSprite;
				}
			}
		}
	}
	#endregion


	#region Buttons
	/* 
	 * _InitializeButton()
	 */
	private void _InitializeButton(Transform buttonTrans, Sprite clickedSprite, TapButton.TapDelegate tDeleg, TapButton.TapDelegate startDeleg )
	{
		// Gather-style buttons use type NONE and run the tap handler as the end delegate, unlike
		// the back button, which acts on its start delegate.
		if( buttonTrans != null )
		{
			TapButton tapButton = buttonTrans.gameObject.AddComponent<TapButton>();
			tapButton.Initialize(UIButton.ButtonTypes.NONE);
			tapButton.UseSpriteChangeAnimation(clickedSprite);
			tapButton.SetStartDelegate(startDeleg);
			tapButton.SetEndDelegate(tDeleg);
		}
	}
	#endregion


	#region TUTORIAL
	/// <summary>
	/// Static hooks for the tutorial; each setter replaces any delegate already stored.
	/// </summary>
	public static void SetOnCancelTutorial( TutorialManager.TutorialDelegate tutDelegate )
	{
		s_onCancel = tutDelegate;
	}

	public static void ClearOnCancelTutorial()
	{
		s_onCancel = null;
	}

	public static void SetOnGatherTutorial( TutorialManager.TutorialDelegate tutDelegate )
	{
		s_onTravel = tutDelegate;
	}
	
	public static void ClearOnGatherTutorial()
	{
		s_onTravel = null;
	}
	#endregion


	// ~~~~~ EVENTS ~~~~~
	#region On Button Tap
	public bool _OnBackButtonTap()
	{
        // A non-cancellable scene ignores back, Escape and double tap, and returns false.
        if (!m_isCancellable)
        {
            return false;
        }

		// Exit waits for the scale-down animation when there is one. The tutorial callback below
		// runs right away, before that animation ends.
		if( m_scaleAnim != null )
		{
			m_scaleAnim.StartScaleDownAnimation( _ExitScene );
		}
		else
		{
			_ExitScene();
		}


		// TUTORIAL CALLBACK
		if( s_onCancel != null )
		{
			s_onCancel();
		}


		return true;
	}

    /// <summary>
    /// Used as the back button's animation check, so a non-cancellable scene also gets no tap
    /// animation.
    /// </summary>
    public bool _OnBackButtonTapAnim()
    {
        if (!m_isCancellable)
        {
            return false;
        }

        return true;
    }

    private void _ExitScene()
    {
        // EXIT SCENE
        if (SceneManager.Instance != null)
        {
            SceneManager.Instance.ExitCurrentScene();
        }
    }

    /// <summary>
    /// Returns true and fires the tutorial callback whether or not the task was assigned.
    /// </summary>
    private bool _OnGatherButtonTap()
	{
		// TRY ASSIGN TASK
		_TryAssignTask();

		// RUN RESPONSE
		if( s_onTravel != null )
		{
			s_onTravel();
		}

        return true;
	}

	/* 
	 * _TryAssignTask()
	 */
	private void _TryAssignTask()
	{
		// Status is checked again at tap time, not taken from the button look set during setup.
		if (m_currentTask == null) 
		{
			return;
		}
		//Travel... if our status passes

		StatusData status = m_currentTask.CheckStatus(m_hero);
		// On success, the scene closes through the scale-down animation and then _EndScene, which
		// does the actual assignment.
		if (status.AllOkay)
		{
			//play animation for closing
			if (m_scaleAnim != null)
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
			// Insufficient stats and insufficient resources show the same message; an error code
			// not listed shows nothing.
			switch( status.errCode )
			{
			case StatusErrorCode.INSUFFICIENT_STATS:
				HUDManager.Instance.DisplayErrorMessage(HUDManager.ErrorMessageType.INSUFFICIENT_REQUIREMENTS);
				break;
			case StatusErrorCode.INSUFFICIENT_RESOURCES:
				HUDManager.Instance.DisplayErrorMessage(HUDManager.ErrorMessageType.INSUFFICIENT_REQUIREMENTS);
				break;
			case StatusErrorCode.INSUFFICIENT_FUEL:
				HUDManager.Instance.DisplayErrorMessage(HUDManager.ErrorMessageType.INSUFFICIENT_FUEL);
				break;
			}
		}
	}

	private void _EndScene()
	{
		if (m_currentTask != null)
		{
			// Assigns the task to the hero, refreshes the idle heroes for the selected planet and
			// the game UI, then exits; with no task, nothing happens and the scene stays open.
			m_hero.AssignTask(m_currentTask, true);
			GameManager.Instance.UpdateIdleHeroes(GameManager.Instance.SelectedPlanetProperties);
			GameUIManager.Instance.UpdateDisplayInfo();
			if( SceneManager.Instance != null )
			{
				SceneManager.Instance.ExitCurrentScene();
			}
		}
	}
	#endregion


	// NOTES:
	//		* ANIMATION MANAGER
	#region ANIMATION MANAGER
	/*
	 * _CreateAnimationManager();
	 * -create the manager-
	 */
	private void _CreateAnimationManager()
	{
		// The manager object field is passed by reference and named with MANAGER_NAME_ANIM; the
		// manager is added as a unit before Initialize is called on it.
		m_animManager = (AnimationManager)ResourceLib.CreateManager<AnimationManager>(ref m_aniManagerObj, MANAGER_NAME_ANIM);
		AddUnit(m_animManager);
		m_animManager.Initialize();
	}
	#endregion
}
