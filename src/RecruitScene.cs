/*
 * Builds and runs a pop-up recruit window. Initialize takes a NewRecruit task and an optional
 * NewHero from its params, loads the RecruitScene prefab and wires its recruit and cancel buttons.
 * It then fills in the body sprite, the title text and a single requirement row, and starts a
 * scale-up animation on the center piece. m_scaleAnim is the shared state: until its opening
 * finishes, per-frame updates do nothing, and the back and recruit exits both wait for its
 * scale-down callback when it exists. The recruit path checks the task status and free ship slots
 * before assigning the task to the hero and leaving the scene.
 */
using UnityEngine;
using System;
public class RecruitScene : WindowedScene 
{
	/************************DATA MEMBERS**********************/
	
	private const string MANAGER_NAME_ANIM 	= "Animation Manager";

	/// <summary>
	/// Root of the loaded RecruitScene prefab; HasInitialized reports true only once this is set,
	/// and DisposeManager destroys it.
	/// </summary>
	private GameObject m_recruitRoot;

	/// <summary>
	/// Component on the prefab root that holds the transforms for the buttons, body, label, center
	/// and requirement row.
	/// </summary>
	private RecruitPanelProperties m_props;

	//feature additions
	
	private NewHero m_hero;
	/// <summary>
	/// Added to the center transform during setup; it gates per-frame input until the window has
	/// opened and sequences the exit animations.
	/// </summary>
	private ScaleAnimation m_scaleAnim;
	/// <summary>
	/// Task read from the Initialize params; its ID picks the body sprite and hero name, and its
	/// Requirements drive the requirement row.
	/// </summary>
	private NewRecruit m_currentTask;

	//slider stuff
	private UISlider 			m_slider;
	/// <summary>
	/// Cleared and refilled by _PopulateList and updated every frame, whenever it is not null.
	/// </summary>
	private UIPanelContainer 	m_panelContainer;

	/// <summary>
	/// Arrow elements of the slider; a single touch that hits either one hands its finger ID to the
	/// slider.
	/// </summary>
	private UIElement			m_upButton;
	private UIElement			m_downButton;

	/// <summary>
	/// Sprite pair for the scroll bar: the tapped sprite while the slider is scrolling, the
	/// untapped one otherwise.
	/// </summary>
	private Sprite				m_tappedSprite;
	private Sprite				m_unTappedSprite;

	private SpriteRenderer		m_scrollBarRenderer;

	/*******************IMPLEMENTED METHODS*****************/
	
	public override void Initialize(params object[]param)
	{
		// Base setup runs before this scene's own setup.
		base.Initialize(param);
		_Initialize(param);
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
	
	//---------------------Misc --------------------
	public override bool HasInitialized()
	{
		return _HasInitialized();
	}	

	/***********************METHODS ***********/
	
	private void _Initialize(params object[]param)
	{
		// Created before the params are read, so the animation manager exists even if parsing
		// fails and the scene exits.
		_CreateAnimationManager();

		//check params passed in
		try
		{
			if(param.Length > 0)
			{
				for(int i = 0; i < param.Length; i++)
				{
					// Each param is matched by type, so order does not matter; if two params share
					// a type, the later one wins.
					if(param[i] is NewRecruit)
					{
						m_currentTask = (NewRecruit)(param[i]);
					}
					if(param[i] is NewHero)
					{
						m_hero = (NewHero)(param[i]);
					}
				}
			}
		}
		catch(Exception e)
		{
			// Any exception while reading params is logged and the scene exits before the prefab
			// loads, so HasInitialized stays false.
			Debug.LogError(e);
			if(SceneManager.Instance != null)
			{
				SceneManager.Instance.ExitCurrentScene();
			}

			return;
		}
		//create recruit mission screen

		m_recruitRoot 			= ResourceLoader.GetResource(PrefabID.RecruitScene);
		
		if(m_recruitRoot != null)
		{
			m_props = m_recruitRoot.GetComponent<RecruitPanelProperties>();
		}

		// Without the root or its properties component, setup stops here and no buttons are wired.
		if(m_recruitRoot == null)
		{
			return;
		}
		
		if(m_props == null)
		{
			return;
		}


		if(m_recruitRoot != null)
		{
			// The Center child gets a UIElement with an initialized collider only if it already
			// has a BoxCollider2D.
			if(m_recruitRoot.transform.FindChild("Center").GetComponent<BoxCollider2D>() != null)
			{
				UIElement middleEle = m_recruitRoot.transform.FindChild("Center").gameObject.AddComponent<UIElement>();
				middleEle.InitializeCollider();
			}
			m_recruitRoot.transform.parent = this.transform;

			//recruit button
			Transform recruitButtonTrans = m_props.RecruitButtonTransform;
			if(recruitButtonTrans != null)
            {
				if(m_hero != null)
				{
					// The button is wired in both branches, and a tap still goes through
					// _TryAssignTask, which checks the status again. A failing status only
					// switches to red sprites so that a tap explains the failure.
					if(m_currentTask.CheckStatus(m_hero).AllOkay)
					{
						_InitializeButton(recruitButtonTrans, ResourceLoader.GetResource(SpriteID.RecruitSelected),
							                  new TapButton.TapDelegate(_OnRecruitButtonTap), null);
					}
					else
					{
						SpriteRenderer buttonRenderer = recruitButtonTrans.GetComponent<SpriteRenderer>();
						if(buttonRenderer != null)
						{
							buttonRenderer.sprite = ResourceLoader.GetResource(SpriteID.RecruitButtonRed);
						}
						_InitializeButton(recruitButtonTrans, ResourceLoader.GetResource(SpriteID.RecruitButtonSelectedRed),
							                  new TapButton.TapDelegate(_OnRecruitButtonTap), null);
					}
				}
				else
				{
					// Without a hero, the recruit button is hidden and the window only informs.
					recruitButtonTrans.gameObject.SetActive(false);
				}
			}
		}

		//cancel button
		Transform cancelButtonTrans = m_props.CancelButtonTransform;
		if(cancelButtonTrans != null)
		{
			TapButton cancelButton = cancelButtonTrans.gameObject.AddComponent<TapButton>();
			// The cancel button uses TRANSITION_IN_APP, while _InitializeButton gives the recruit
			// button NONE.
			cancelButton.Initialize(UIButton.ButtonTypes.TRANSITION_IN_APP);
			cancelButton.UseSpriteChangeAnimation(ResourceLoader.GetResource(SpriteID.CancelSelected));
			cancelButton.SetEndDelegate(new TapButton.TapDelegate(_OnBackButtonTap));
		}

		//body image
		Transform bodyTrans = m_props.BodyTransform;
		if(bodyTrans != null)
		{
			SpriteRenderer bodyRenderer = bodyTrans.GetComponent<SpriteRenderer>();
			if(bodyRenderer != null)
			{
				// HeroID.Size is treated as having no hero, so the prefab's default body sprite is
				// left in place.
				if(m_currentTask.ID != HeroID.Size)
				{
					bodyRenderer.sprite = ResourceLoader.GetResource(ResourceLoader.GetBodySpriteID(m_currentTask.ID));
				}
			}
		}

		//text
		Transform textTrans = m_props.LabelTransform;
		if(textTrans != null)
		{
			TextMesh text = textTrans.GetComponent<TextMesh>();
			if(text != null)
			{
				if(m_hero != null)
				{
					if(m_currentTask.ID != HeroID.Size)
					{
						// With a hero the title reads "Recruit <name>?"; without one it reads
						// "<name> is here.".
						text.text = "Recruit " + UnitBuilder.GetHero(m_currentTask.ID).Name + "?";
					}
				}
				else
				{
					text.text = UnitBuilder.GetHero(m_currentTask.ID).Name + " is here.";
				}
			}
		}

		_InitializePanels();

		// The center piece is placed at the middle of the screen before its scale-up starts.
		_PositionObjects();
		
		//Start the center piece's scaleup animation
		Transform centerTrans = m_props.CenterTransform;
		if(centerTrans != null)
		{
			m_scaleAnim = centerTrans.gameObject.AddComponent<ScaleAnimation>();
			m_scaleAnim.StartScaleUpAnimation(ScaleAnimation.ScaleAxis.X);
		}

		// The req child starts hidden. It is shown again only when the task has a non-null first
		// item or non-zero stats.
		Transform ReqTrans = m_props.CenterTransform.FindChild("Info/req");
		if(ReqTrans != null && ReqTrans.gameObject != null)
		{
			ReqTrans.gameObject.SetActive(false);
		}

		//only display requirements info if we have one
		if(m_currentTask.Requirements.items != null)
		{
			if(m_currentTask.Requirements.items.Length > 0)
			{
				if(m_currentTask.Requirements.items[0] != null)
				{
					if(ReqTrans != null && ReqTrans.gameObject != null)
					{
						ReqTrans.gameObject.SetActive(true);
					}
				}
			}
		}

		if(m_currentTask.Requirements.stats != Stats.zero)
		{
			if(ReqTrans != null && ReqTrans.gameObject != null)
			{
				ReqTrans.gameObject.SetActive(true);
			}
		}

		// With no requirement shown, the label moves up to local y 0 and setup ends, skipping the
		// icon, amount and name.
		if(ReqTrans.gameObject != null && !ReqTrans.gameObject.activeSelf)
		{
			//need to move text higher up
			Vector3 currentPos = m_props.LabelTransform.localPosition;
			currentPos.y = 0;
			m_props.LabelTransform.localPosition = currentPos;

			return;
		}

		//requirement icon
		Transform reqIconTrans = m_props.ReqIconTransform;
		if(reqIconTrans != null)
		{
			SpriteRenderer iconRenderer = reqIconTrans.GetComponent<SpriteRenderer>();
			if(iconRenderer != null)
			{
				// Stats take precedence over items. Among stats, the first positive one in the
				// order ability, stamina, knowledge is used: with ability 0, stamina 5 and
				// knowledge 3, the stamina icon is chosen. The amount and name blocks use the same
				// order, so all three agree.
				if(m_currentTask.Requirements.stats != Stats.zero)
				{
					if(m_currentTask.Requirements.stats.ability > 0)
					{
						iconRenderer.sprite = ResourceLoader.GetResource(SpriteID.StatAbility);
					}
					else if(m_currentTask.Requirements.stats.stamina > 0)
					{
						iconRenderer.sprite = ResourceLoader.GetResource(SpriteID.StatStamina);
					}
					else if (m_currentTask.Requirements.stats.knowledge > 0)
					{
						iconRenderer.sprite = ResourceLoader.GetResource(SpriteID.StatKnowledge);
					}
				} 
				else if(m_currentTask.Requirements.items != null)
				{
					if(m_currentTask.Requirements.items.Length > 0)
					{
						if(m_currentTask.Requirements.items[0] != null)
						{
							iconRenderer.sprite = m_currentTask.Requirements.items[0].Icon;
						}
					}
				}
			}
		}

		//requirement amount
		Transform amountTrans = m_props.ReqAmountTransform;
		if(amountTrans != null)
		{
			TextMesh amountText = amountTrans.GetComponent<TextMesh>();
			if(amountText != null)
			{
				if(m_currentTask.Requirements.stats != Stats.zero)
				{
					if(m_currentTask.Requirements.stats.ability > 0)
					{
						amountText.text = m_currentTask.Requirements.stats.ability.ToString();
					}
					else if(m_currentTask.Requirements.stats.stamina > 0)
					{
						amountText.text = m_currentTask.Requirements.stats.stamina.ToString();
					}
					else if (m_currentTask.Requirements.stats.knowledge > 0)
					{
						amountText.text = m_currentTask.Requirements.stats.knowledge.ToString();
					}
				}
				else if(m_currentTask.Requirements.items != null)
				{
					if(m_currentTask.Requirements.items.Length > 0)
					{
						if(m_currentTask.Requirements.items[0] != null)
						{
							// For an item requirement, the amount shown is the first item's
							// Amount.
							amountText.text = m_currentTask.Requirements.items[0].Amount.ToString();
						}
					}
				}
			}
		}

		//requirement name
		Transform nameTrans = m_props.ReqNameTransform;
		if(nameTrans != null)
		{
			TextMesh nameText = nameTrans.GetComponent<TextMesh>();
			if(nameText != null)
			{
				if(m_currentTask.Requirements.stats != Stats.zero)
				{
					if(m_currentTask.Requirements.stats.ability > 0)
					{
						nameText.text = "Ability";
					}
					else if(m_currentTask.Requirements.stats.stamina > 0)
					{
						nameText.text = "Stamina";
					}
					else if (m_currentTask.Requirements.stats.knowledge > 0)
					{
						nameText.text = "Knowledge";
					}
				}
				else if(m_currentTask.Requirements.items != null)
				{
					if(m_currentTask.Requirements.items.Length > 0)
					{
						if(m_currentTask.Requirements.items[0] != null)
						{
							string name = m_currentTask.Requirements.items[0].Name;
							// Double underscores are replaced before single ones, so "A__B_C"
							// becomes "A B C" with one space in each gap.
							name = name.Replace("__", " ");
							name = name.Replace ("_", " ");
							nameText.text = name;
						}
					}
				}
			}
		}
	}

	private void _UpdateManager(float deltaTime)
	{
		// Until the scale-up animation reports opening done, this returns before any panel update,
		// Escape key, child manager update or double-tap check runs.
		if(m_scaleAnim != null && !m_scaleAnim.IsOpeningDone)
		{
			return;
		}

		_UpdatePanel(deltaTime);

		// Escape behaves like the back button and plays the same closing animation.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			_OnBackButtonTap();
		}

		// Child managers are updated after the panel, once the opening has finished.
		for (int i = 0; i < m_listManagers.Count; i++)
		{
			m_listManagers[i].UpdateManager(deltaTime);
		}

		_CheckDoubleTap();
	}

	/// <summary>
	/// A successful double tap that does not land on a UI element closes the window the same way
	/// the back button does.
	/// </summary>
	public override void _CheckDoubleTap()
	{
		if(s_enabled == false)
		{
			return;
		}

		if(InputManager.Instance.OnDoubleTapSuccess())
		{
			// Double taps on a UI element are left to that element.
			if(UIManager.Instance.WillHitUIElement(InputManager.Instance.TouchDownPos))
			{
				return;
			}
			else
			{

				_OnBackButtonTap();
			}
		}
	}

	private void _UnpauseManager()
	{
	}

	private void _DisposeManager()
	{
		// Base disposal runs before the prefab root is destroyed.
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

	private bool _HasInitialized()
	{
		if(m_recruitRoot == null)
		{
			return false;
		}
		return true;
	}

	private void _PositionObjects()
	{
		//Align vertical objects

		
		if(m_recruitRoot != null || m_recruitRoot != null)
		{
			if(UIManager.Instance != null)
			{
				// Centering is skipped when there is no UIManager instance.
				UIManager.PositionOnScreen(m_props.CenterTransform, UIManager.ScreenPosition.MIDDLE_CENTER);
			}

		}
	}

		private void _InitializePanels()
	{
		_PopulateList();
	}

	private void _PopulateList()
	{
		if(m_panelContainer != null)
		{
			m_panelContainer.ClearContainer();
			// After the container is cleared, the slider is set to position 1.0, then the texts
			// are re-styled and the slider is shown only if the panel can scroll.
			m_slider.PositionPercentage = 1.0f;
			//Now initialize texts
			_InitializeTexts(m_panelContainer.transform);
			_SliderSetActive(m_panelContainer.IsPanelScrollable);
		}
	}

		/// <summary>
		/// Shows or hides the slider and the down button's parent together, and stops at the first
		/// missing piece.
		/// </summary>
		private void _SliderSetActive(bool isActive)
	{
		if(m_slider == null || m_slider.gameObject == null)
		{
			return;
		}

		m_slider.gameObject.SetActive(isActive);

		if(m_downButton == null || m_downButton.transform == null || m_downButton.transform.parent == null)
		{
			return;
		}

		m_downButton.transform.parent.gameObject.SetActive(isActive);
	}

	private void _ChangeText(Transform textTrans, string newText)
	{
		if(textTrans != null)
		{
			TextMesh textMesh = textTrans.GetComponent<TextMesh>();
			if(textMesh != null)
			{
				textMesh.text = newText;
			}
		}
	}

	private void _InitializeTexts(Transform textRoot)
	{
		if(textRoot != null)
		{
			// Only renderers that also carry a TextMesh are changed. Reading .material gives each
			// renderer its own material instance before the masked-text shader is set, and the
			// sorting layer becomes "3-GUI" with order 10.
			MeshRenderer[] textRenderers = textRoot.GetComponentsInChildren<MeshRenderer>();
			
			for(int i = 0; i < textRenderers.Length; i++)
			{
				TextMesh textMesh = textRenderers[i].transform.GetComponent<TextMesh>();
				if(textMesh != null)
				{
					textRenderers[i].material.shader = Resources.Load<Shader>("Test/MaskedText");
					
					ResourceLib.ChangeSortingLayer(textRenderers[i].transform, "3-GUI", 10);
				}
			}
		}
	}

	private void _UpdatePanel(float deltaTime)
	{
		if(m_slider != null)
		{	
			// The slider is updated before the button check, so IsScrolling reflects this frame.
			m_slider.UpdateSlider(deltaTime);
			_UpdateSliderButtons();
		}

		if(m_panelContainer != null)
		{
			m_panelContainer.UpdateContainer(deltaTime);
		}
	}

		private void _UpdateSliderButtons()
	{
		if(m_slider != null)
		{
			if(!m_slider.IsScrolling)
			{
				// Only a single-finger touch can take over the slider, and only while it is not
				// already scrolling.
				if(TapHandler.TouchCount == 1)
				{
					if(UIManager.Instance != null)
					{

						TapHandler.Touch currTouch = TapHandler.GetTouch(0);
						Vector3 touchPos = UIManager.Instance.ScreentoWorldPos(currTouch.position);
						if(m_upButton.IsHit(touchPos) || m_downButton.IsHit(touchPos))
						{
							m_slider.SetTouchID(currTouch.fingerId);
						}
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
	/// Adds and configures a TapButton. The start delegate may be null, as it is for the recruit
	/// button; the end delegate runs on tap.
	/// </summary>
	private void _InitializeButton(Transform buttonTrans, Sprite clickedSprite, TapButton.TapDelegate tDeleg, TapButton.TapDelegate startDeleg)
	{
		if(buttonTrans != null)
		{
			TapButton button = buttonTrans.gameObject.AddComponent<TapButton>();
			button.Initialize(UIButton.ButtonTypes.NONE);

			button.UseSpriteChangeAnimation(clickedSprite);
			button.SetStartDelegate(startDeleg);
			button.SetEndDelegate(tDeleg);
		}
	}

	/// <summary>
	/// Always returns true. Used by the cancel button, the Escape key and double taps.
	/// </summary>
	public bool _OnBackButtonTap()
	{
		if(m_scaleAnim != null)
		{
			// Leaving is deferred until the scale-down finishes; without an animation the scene
			// exits at once.
			m_scaleAnim.StartScaleDownAnimation(new ScaleAnimation.EndAnimDelegate(_ExitScene));
		}
		else
		{
			_ExitScene();
		}
		
		return true;
	}

	private void _ExitScene()
	{
		if(SceneManager.Instance != null)
		{
			SceneManager.Instance.ExitCurrentScene();
		}
	}

	private bool _OnRecruitButtonTap()
	{
		_TryAssignTask();
		
		return true;
	}

	/// <summary>
	/// A null task does nothing. On a good status, recruiting needs ShipSlots to be strictly
	/// greater than the number of unlocked heroes: 4 slots with 3 heroes goes ahead, while 4 with 4
	/// shows MAX_UNITS. If there is no DatabaseManager, nothing happens.
	/// </summary>
	private void _TryAssignTask()
	{
		if (m_currentTask == null)
		{
			return;
		}

		StatusData data = m_currentTask.CheckStatus(m_hero);
		
		if (data.AllOkay)
		{
			if(DatabaseManager.Instance != null)
			{
				if(DatabaseManager.Instance.ShipSlots > UnitBuilder.GetUnlockedHeroList().Length)
				{
			        if(m_scaleAnim != null)
					{
						m_scaleAnim.StartScaleDownAnimation(new ScaleAnimation.EndAnimDelegate(_EndScene));
					}
					else
					{
						_EndScene();
					}
				}
				else
				{
					//no free slot for another hero
					if(HUDManager.Instance != null)
					{
						HUDManager.Instance.DisplayErrorMessage(HUDManager.ErrorMessageType.MAX_UNITS);
					}
				}
			}
		}
		else
		{
			if(HUDManager.Instance)
			{
				// Stat and resource shortfalls share the INSUFFICIENT_REQUIREMENTS message; any
				// other code shows nothing.
				switch (data.errCode)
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
				default:
					break;
				}
			}
		}
	}

	private void _EndScene()
	{
		if(m_currentTask != null)
		{
			// The task is assigned first, so that idle heroes for the selected planet and the UI
			// display info are refreshed before the scene exits.
			m_hero.AssignTask(m_currentTask, true);
			
			GameManager.Instance.UpdateIdleHeroes(GameManager.Instance.SelectedPlanetProperties);
			GameUIManager.Instance.UpdateDisplayInfo();
			
			if(SceneManager.Instance != null)
			{
				SceneManager.Instance.ExitCurrentScene();
			}
		}
	}

	private void _CreateAnimationManager()
	{
		// The manager is created under MANAGER_NAME_ANIM, registered with AddUnit and then
		// initialized.
		m_animManager = (AnimationManager)ResourceLib.CreateManager<AnimationManager>(ref m_aniManagerObj, MANAGER_NAME_ANIM);
		AddUnit(m_animManager);
		m_animManager.Initialize();
	}
}
