/*
 * Runs a windowed research screen. It takes research tasks and an optional hero from the scene
 * parameters, builds a tech list, an info panel with requirements and an ongoing-research list
 * from one loaded prefab, and lets the player assign the selected research to the hero. Setup
 * happens in a fixed order: parameters, prefab and props, buttons, panels, then positions and the
 * opening scale animation. Each frame the update waits for that animation to finish, then drives
 * the two sliders, the panel containers, child managers and the back inputs. Selecting a tech
 * panel sets the shared current task, which the info panel, requirement list, research button and
 * task assignment all read. Switching between the two views toggles objects and repopulates
 * whichever list is now active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ResearchScene : WindowedScene {

//	***** PRIVATE VARIABLES *****
//	OBJECTS
	private const string MANAGER_NAME_ANIM = "Animation Manager";

	/// <summary>
	/// Root of the loaded research prefab. It is parented under this scene and destroyed on
	/// dispose, and its presence is the only thing _HasInitialized tests.
	/// </summary>
	private GameObject m_researchRoot;
	/// <summary>
	/// Component on the prefab root that supplies every transform the scene wires up. Later setup
	/// reads its transforms directly, so it must be present on the root before _ChangeShownFolders
	/// runs.
	/// </summary>
	private ResearchPanelProperties m_props;
	
//	LISTS
	private List<NewResearch> m_researchTasks;
	/// <summary>
	/// Scale animation on the center object. While it exists, the update loop waits for its opening
	/// to finish, and exits go through its closing animation.
	/// </summary>
	private ScaleAnimation m_scaleAnim;
	/// <summary>
	/// Hero the research would be assigned to. When it is null, the research button stays hidden,
	/// status checks are skipped and every tech panel gets the clear border.
	/// </summary>
	private NewHero m_hero;
	/// <summary>
	/// Heroes passed as a parameter. _PopulateList replaces this with UnitBuilder's unlocked heroes
	/// each time it rebuilds the ongoing list.
	/// </summary>
	private List<NewHero> m_heroList;
	
//	DICTIONARIES
	private Dictionary<GameObject, NewResearch> m_techToObjDict;

//	TASK
	private NewResearch m_currentTask;
	
//	VIEW
	private View m_view;
		
//	INFO PANEL
	private TextMesh m_selectedTechName;
	/// <summary>
	/// Icon renderer of the info panel. It is set to no sprite when nothing is selected.
	/// </summary>
	private SpriteRenderer m_selectedTechRend;
	/// <summary>
	/// The description, useful-description and requirement blocks each pair a UIPanel with the
	/// TextMesh of its "Text" child. The mesh receives the text, and the panel rewraps it for the
	/// two description blocks.
	/// </summary>
	private UIPanel m_selectedTechDesc;
	private TextMesh m_selectedDescMesh;
	private UIPanel m_selectedTechUseDesc;
	private TextMesh m_selectedUseDescMesh;
	private UIPanel m_selectedTechReqs;
	private TextMesh m_selectedReqsMesh;
	/// <summary>
	/// Border over the selected icon, found as the "border" child of the item image. It only gets a
	/// sprite once a tech is selected.
	/// </summary>
	private SpriteRenderer m_borderRend;

//	Tech icon panel
	private UISlider m_slider;
	/// <summary>
	/// Container for the tech list, scrolled by m_slider. The GameObjects of its panels are the
	/// keys of m_techToObjDict.
	/// </summary>
	private UIPanelContainer m_panelContainer;
	/// <summary>
	/// Used only as hit areas: while the slider is idle, a single touch on either of them hands
	/// that finger to the slider.
	/// </summary>
	private UIElement m_upButton;
	private UIElement m_downButton;
	/// <summary>
	/// The tapped sprite comes from the resource loader, while the untapped one is the bar's
	/// original prefab sprite.
	/// </summary>
	private Sprite m_tappedSprite;
	private Sprite m_unTappedSprite;
	private SpriteRenderer m_scrollBarRenderer;
	
//	Ongoing Panel
	private UISlider m_altSlider;
	/// <summary>
	/// Same arrangement as the tech list fields above, for the list of heroes currently
	/// researching.
	/// </summary>
	private UIPanelContainer m_altPanelContainer;
	private UIElement m_altUpButton;
	private UIElement m_altDownButton;
	private Sprite m_altTappedSprite;
	private Sprite m_altUnTappedSprite;
	private SpriteRenderer m_altScrollBarRenderer;

	/// <summary>
	/// Container for the requirement tiles of the current task, with two items per tile.
	/// </summary>
	private UIPanelContainer m_resPanelContainerEven;
	private UISlider m_sliderEven;
	/// <summary>
	/// Panel that is currently highlighted. Its sprite and "root/overlay" child are reset when
	/// another panel is tapped, and _IsResearchTappable needs it to be non-null.
	/// </summary>
	private UIPanel m_previousPanelTapped;

//	***** PRIVATE METHODS *****
	
	public ResearchScene() : base() {
		
	}
	
	/// <summary>
	/// Base initialization runs before the scene's own setup.
	/// </summary>
	public override void Initialize(params object[] param) {
		base.Initialize(param);
		
		_Initialize (param);
	}
	
	public override void UpdateManager (float dt){
		_UpdateManager(dt);
	}
	
	public override void PauseManager() {
	}
	
	public override void UnpauseManager() {
		_UnpauseManager ();
	}
	
	public override void DisposeManager() {
		_DisposeManager ();
	}
	
	public override bool HasInitialized() {
		return _HasInitialized ();
	}
	
	/// <summary>
	/// Reads the parameters by type, in any order. A List&lt;NewTask&gt; keeps only its NewResearch
	/// entries, a NewHero becomes the hero, and a List&lt;NewHero&gt; becomes the hero list. Any
	/// exception while reading logs the error, asks the scene manager to leave, and skips all
	/// further setup.
	/// </summary>
	private void _Initialize (params object[] param) {
		//	CREATE ANIMATION MANAGER
		_CreateAnimationManager ();
		
		//	GET THE PARAMETERS
		try {
			if (param.Length > 0){
				for (int i = 0; i < param.Length; ++i){
					if (param[i] is List<NewTask>){
						List<NewTask> tasksList = (List<NewTask>)param[i];
						if (tasksList != null){
							// A fresh list is made for each task-list parameter, so with several
							// the last one wins. A list with no research items leaves an empty
							// list rather than null.
							m_researchTasks = new List<NewResearch>();
							for (int j = 0; j < tasksList.Count; j++) {
								if (tasksList[j] is NewResearch)
									m_researchTasks.Add((NewResearch)tasksList[j]);
							}
						}
					} else if (param[i] is NewHero){
						m_hero = (NewHero)param[i];
					} else if(param[i] is List<NewHero>){
						m_heroList = (List<NewHero>)param[i];
					}
				}
			}
		} catch (Exception e) {
			Debug.LogError(e);
			if (SceneManager.Instance != null) 
				SceneManager.Instance.ExitCurrentScene();
			return;
		}

		if (SoundManager.Instance != null) 
			SoundManager.Instance.PlayResearchSound();

		//	GET COMPONENTS
		m_researchRoot = ResourceLoader.GetResource(PrefabID.ResearchScene);
		m_props = m_researchRoot.GetComponent<ResearchPanelProperties> ();
		
		//	INITIALIZE EVERYTHING
		if (m_researchRoot != null) {
			// The "Center" child gets a UIElement with an initialized collider only when it
			// already carries a BoxCollider2D.
			if(m_researchRoot.transform.FindChild("Center").GetComponent<BoxCollider2D>() != null){
				UIElement centerT = m_researchRoot.transform.FindChild("Center").gameObject.AddComponent<UIElement>();
				centerT.InitializeCollider();
			}

			// Runs before the panels exist, so its _PopulateList call finds no container and fills
			// nothing. m_view still holds its default, Researchable, so this only sets up the
			// first view's objects.
			_ChangeShownFolders();
			m_researchRoot.transform.parent = this.transform;
			//	Back Button Animation initialization
			Transform backButtonTrans = m_props.BackButtonTransform;
			if (backButtonTrans != null){
				TapButton backButton = backButtonTrans.gameObject.AddComponent<TapButton>();
				backButton.Initialize (UIButton.ButtonTypes.TRANSITION_IN_APP);
				backButton.UseSpriteChangeAnimation(ResourceLoader.GetResource(SpriteID.ButtonBack));
				backButton.SetEndDelegate(_OnBackButtonTap);
			}

			Transform researchButtonTrans = m_props.ResearchButtonTransform;
			if (researchButtonTrans != null){
				// The research button gets a TapButton only when a hero was passed, and it starts
				// hidden either way. _OnPanelItemTap shows it later when a hero exists.
				if(m_hero != null) {
					_InitializeButton(researchButtonTrans, ResourceLoader.GetResource(SpriteID.ResearchClicked),_OnResearchButtonTap, null);
				}
				if (researchButtonTrans.gameObject  != null){
					researchButtonTrans.gameObject.SetActive(false);
				}
			}
			
			Transform onGoingButtonTrans = m_props.OnGoingButtonTransform;
			if (onGoingButtonTrans != null){
				_InitializeButton(onGoingButtonTrans, ResourceLoader.GetResource(SpriteID.OnGoingResClicked), _OnOngoingResearchButtonTap, null);
			}
			
			Transform techListButtonTrans = m_props.TechListButtonTransform;
			if (techListButtonTrans != null){
				_InitializeButton(techListButtonTrans, ResourceLoader.GetResource(SpriteID.TechListClicked), _OnTechListButtonTap, null);
			}
			
			// Panels are built, and the first tech is auto-selected, before positioning; the
			// scale-up starts last.
			_InitializePanels();
			_PositionObjects();
	
			Transform centerTrans = m_props.CenterTransform;
			if (centerTrans != null){
				// Opens along the X axis. Until IsOpeningDone is true, _UpdateManager does
				// nothing.
				m_scaleAnim = centerTrans.gameObject.AddComponent<ScaleAnimation>();
				m_scaleAnim.StartScaleUpAnimation(ScaleAnimation.ScaleAxis.X);
			}
		}
	}
	
	/// <summary>
	/// The early return blocks panel updates, back inputs, child managers and double taps until the
	/// opening animation is done. With no animation, nothing is blocked.
	/// </summary>
	private void _UpdateManager (float deltaTime) {
		if (m_scaleAnim != null &&
		    !m_scaleAnim.IsOpeningDone){
			return;
		}
	
		//	UPDATE THE PANELS
		_UpdatePanel(deltaTime);
		
		//	CHECK FOR BACK BUTTON (ANDROID)
		if (Input.GetKeyDown(KeyCode.Escape)){
			// Escape is the Android back key in Unity. It takes the same animated exit as the
			// on-screen back button.
			_OnBackButtonTap();
		}
		
	//	GO THROUGH OTHER SCENE MANAGERS
		for (int i = 0; i < m_listManagers.Count; ++i){
			m_listManagers[i].UpdateManager(deltaTime);
		}
		
		_CheckDoubleTap ();
	}

	/// <summary>
	/// Does nothing while windowed scenes are disabled. A successful double tap exits only when its
	/// touch-down point would not hit a UI element, so double-tapping a button or panel does not
	/// close the window.
	/// </summary>
	public override void _CheckDoubleTap() {
		if (!WindowedScene.s_enabled)
			return;

		if (InputManager.Instance.OnDoubleTapSuccess()){
			Vector3 touchPos = InputManager.Instance.TouchDownPos;
			if (UIManager.Instance.WillHitUIElement (touchPos)) {
				return;
			}
			_OnBackButtonTap();
		}
	}
	
	private void _UnpauseManager () {
	}
	
	/// <summary>
	/// Base disposal runs first, then the prefab root is destroyed.
	/// </summary>
	private void _DisposeManager () {
		base.DisposeManager ();
		if (m_researchRoot != null){
			GameObject.Destroy(m_researchRoot);
		}
	}
	
	private bool _HasInitialized() {
		if (m_researchRoot == null)
			return false;
				
		return true;		
	}
	
	/// <summary>
	/// Anchors the borders, back button and center to screen positions, then stretches the top
	/// border and the time bar according to the screen width.
	/// </summary>
	private void _PositionObjects() {
		//POSITIONS
		if (m_researchRoot != null && UIManager.Instance != null){
		//	Back Button
			UIManager.PositionOnScreen(m_props.BackButtonTransform, UIManager.ScreenPosition.LOWER_LEFT);
			UIManager.PositionOnScreen(m_props.LeftBorderTransform, UIManager.ScreenPosition.UPPER_LEFT);
			UIManager.PositionOnScreen(m_props.RightBorderTransform, UIManager.ScreenPosition.UPPER_RIGHT);
			Transform topBorder = m_props.TopBorderTransform;
			if (topBorder != null){
				UIManager.PositionOnScreen(topBorder, UIManager.ScreenPosition.UPPER_CENTER);
				
				Transform parent = topBorder.parent;
				// Unparenting makes localScale equal to world scale, and Unity's parent setter
				// keeps the world transform on reattach. The new x therefore holds in world terms.
				topBorder.parent = null;
				Vector3 newScale = topBorder.localScale;
				// Example: with a screen 1024 pixels wide and a parent lossy scale of 1, x = (1024
				// - 724) / 300 = 1. A wider screen gives a larger x.
				newScale.x = (Screen.width - (724f*parent.lossyScale.x))/300f;
				topBorder.localScale = newScale;
				topBorder.parent = parent;
			}

			Transform timeBar = m_props.PlaceTimeBarTransform;
			if (timeBar != null){
				Transform parent = timeBar.parent;
				timeBar.parent = null;
				Vector3 newScale = timeBar.localScale;
				// Same pattern: with a width of 1024 and a parent scale of 1, x = (1024 - 165) /
				// 859 = 1.
				newScale.x = (Screen.width - (165f*parent.lossyScale.x))/859f;
				timeBar.localScale = newScale;
				timeBar.parent = parent;
			}
			
			UIManager.PositionOnScreen(m_props.CenterTransform, UIManager.ScreenPosition.MIDDLE_CENTER);
		}
	}
	
	/// <summary>
	/// Finds the info panel's text and image components, wraps the description blocks in UIPanels,
	/// then blanks everything through _OnSelectTech(null). Each part is optional and stays null
	/// when its transform is missing, which the null checks in _OnSelectTech allow for.
	/// </summary>
	private void _InitializeInformationPanel() {
		//INITIALIZATION OF INFO PANEL
		if (m_researchRoot != null){
			// INITIALIZE TEXT OBJECTS
			if (m_props.NameTransform != null) {
				m_selectedTechName = m_props.NameTransform.GetComponent<TextMesh>();
				// The name and the two description texts go to the "3-GUI" sorting layer at order
				// 4. The requirement text keeps its prefab sorting.
				ResourceLib.ChangeSortingLayer(m_props.NameTransform, "3-GUI", 4);
			}
			
			//  INITIALIZE RENDERER
			if (m_props.ItemImageTransform != null) {
				m_selectedTechRend = m_props.ItemImageTransform.GetComponent<SpriteRenderer>();
				// The image transform is expected to have a child named "border".
				m_borderRend = m_props.ItemImageTransform.FindChild("border").GetComponent<SpriteRenderer>();
			}
			
			//  INITIALIZE PANELS
			if (m_props.DescriptionTransform != null) {
				m_selectedTechDesc = m_props.DescriptionTransform.gameObject.AddComponent<UIPanel>();
				m_selectedTechDesc.Initialize("default", 15, TextAlignment.Left, TextAnchor.UpperLeft);
				m_selectedDescMesh = m_selectedTechDesc.transform.FindChild("Text").GetComponent<TextMesh>();
				ResourceLib.ChangeSortingLayer(m_selectedTechDesc.transform.FindChild("Text"), "3-GUI", 4);
			}

			if (m_props.UsefulDescriptionTransform != null) {
				m_selectedTechUseDesc = m_props.UsefulDescriptionTransform.gameObject.AddComponent<UIPanel>();
				m_selectedTechUseDesc.Initialize("default", 15, TextAlignment.Left, TextAnchor.UpperLeft);
				m_selectedUseDescMesh = m_selectedTechUseDesc.transform.FindChild("Text").GetComponent<TextMesh>();
				ResourceLib.ChangeSortingLayer(m_selectedTechUseDesc.transform.FindChild("Text"), "3-GUI", 4);
			}
			
			if (m_props.RequirementTransform != null) {
				m_selectedTechReqs = m_props.RequirementTransform.gameObject.AddComponent<UIPanel>();
				m_selectedTechReqs.Initialize("default", 15, TextAlignment.Left, TextAnchor.UpperLeft);
				m_selectedReqsMesh = m_selectedTechReqs.transform.FindChild("Text").GetComponent<TextMesh>();
			}
			
			// The panel starts empty until a tech is picked.
			_OnSelectTech (null);
		}
	}

	//Change Info Panel 
	private void _OnSelectTech(NewResearch task) {
		// With a task, fills the icon, name, both descriptions, requirement lines and turn count.
		// With null, blanks the icon, name, description and requirement text, but leaves the
		// useful description as it was.
		if (task != null) {
			//  change image
			if (m_selectedTechRend != null) {
				m_selectedTechRend.sprite = ResourceLoader.GetResource(ResourceLoader.GetTechIcon(task.ID));
			}
			if (m_borderRend != null) {
				m_borderRend.sprite = ResourceLoader.GetResource(SpriteID.TechIconBorder);
			}

			//  change name
			string nameText = task.Name;
			// Double underscores are replaced first so they become one space rather than two:
			// "A__B_C" becomes "A B C".
			nameText = nameText.Replace("__", " ");
			nameText = nameText.Replace("_", " ");
			if (m_selectedTechName != null) {
				m_selectedTechName.text = nameText;
			}
			
			//  change description
			if (m_selectedDescMesh != null) {
				m_selectedDescMesh.text = DescriptionSource.GetDescription(task.ID);
				// Character size and font size are reset each time a task is shown, before the
				// panel rewraps the text.
				m_selectedDescMesh.gameObject.GetComponentInChildren<TextMesh>().characterSize = 12f;
				m_selectedDescMesh.gameObject.GetComponentInChildren<TextMesh>().fontSize = 15;
				if (m_selectedTechDesc != null)
					m_selectedTechDesc.TextWrap();
			}
			
			if (m_selectedUseDescMesh != null) {
				m_selectedUseDescMesh.text = DescriptionSource.GetUsefulDescription(task.ID);
				m_selectedUseDescMesh.gameObject.GetComponentInChildren<TextMesh>().characterSize = 12f;
				m_selectedUseDescMesh.gameObject.GetComponentInChildren<TextMesh>().fontSize = 15;
				if (m_selectedTechUseDesc != null)
					m_selectedTechUseDesc.TextWrap();
			}

			//  change requirements
			if (m_selectedReqsMesh != null) {
				// Each requirement becomes "amount name" on its own line, with underscores turned
				// into spaces. For example, items (3, "IRON_ORE") and (2, "GAS") give "3 IRON
				// ORE\n2 GAS", with no trailing newline.
				List<string> reqList = new List<string>();
				Requirements reqs = task.Requirements;
				// A null items array leaves the requirement text empty.
				if (reqs.items != null) {
					for (int i = 0; i < task.Requirements.items.Length; i++) {
						Requirements reqs_2 = task.Requirements;
						string nameString = reqs_2.items[i].Name;
						nameString = nameString.Replace("__", " ");
						nameString = nameString.Replace("_", " ");
						reqList.Add(task.Requirements.items[i].Amount.ToString() + " " + nameString);
					}
				}
				
				string reqString = string.Empty;
				for (int i = 0; i < reqList.Count; i++) {
					reqString += reqList[i];
					if (i+1 < reqList.Count) {
						reqString += "\n";
					}
				}
				
				m_selectedReqsMesh.text = reqString;
			}

			//	STATUS
			if(m_props.PrimaryInfoScreen != null) {
				// The turn count reads m_currentTask rather than the argument; the non-null caller
				// passes m_currentTask. Values of 1 or less take the singular, so 1 gives "1 Turn"
				// and 0 gives "0 Turn". Without a hero the text is cleared.
				Transform daysText = m_props.PrimaryInfoScreen.FindChild("turns");
			if (daysText != null) {
				TextMesh turnsText = daysText.GetComponent<TextMesh>();
				if (turnsText != null) {
					if (m_hero != null) {
						if (m_currentTask.CheckStatus(m_hero).daysToFinish > 1) {
							turnsText.text = m_currentTask.CheckStatus(m_hero).daysToFinish.ToString() + " Turns";
						} else {
							turnsText.text = m_currentTask.CheckStatus(m_hero).daysToFinish.ToString() + " Turn";
						}
					}
					else {
						turnsText.text = string.Empty;
					}
				}
			}
			}

		} else {
			if(m_selectedTechRend != null) {
				m_selectedTechRend.sprite = null;
			}
			if(m_selectedTechName != null) {
				m_selectedTechName.text = string.Empty;
			}
			if(m_selectedDescMesh != null) {
				m_selectedDescMesh.text = string.Empty;
			}
			if(m_selectedReqsMesh != null) {
				m_selectedReqsMesh.text = string.Empty;
			}
		}
	}
	
	private void _InitializePanels() {
		// Builds the info panel first, then the tech list and ongoing list with their sliders and
		// scroll areas, then the requirement container under "RequirementPanelx/RequirementsBox1",
		// and finally fills the lists. Each slider is created before its container, because the
		// container is given its slider as soon as it is made.
		if (m_researchRoot != null) {
			//  STATS
			_InitializeInformationPanel();
			
			//  ITEM SLOTS
			Transform sliderTrans = m_props.SliderTransform;
			if (sliderTrans != null) {
				//	slider components
				m_slider = sliderTrans.gameObject.AddComponent<UISlider>();
				m_slider.Initialize(0.825f);
				// The slider starts at position 1, the same value _PopulateList resets it to after
				// clearing.
				m_slider.PositionPercentage = 1;

				Transform barTransform = sliderTrans.FindChild("BG");
				if (barTransform != null){
					m_scrollBarRenderer = barTransform.GetComponent<SpriteRenderer>();
					if (m_scrollBarRenderer != null)
						m_unTappedSprite = m_scrollBarRenderer.sprite;
					m_tappedSprite = ResourceLoader.GetResource(SpriteID.SliderSelected);
				}
			}
			
			Transform itemListTrans = m_props.PanelTransform;
			if (itemListTrans != null) {
				//	Components
				m_panelContainer = itemListTrans.gameObject.AddComponent<UIPanelContainer>();
				m_panelContainer.Initialize(UIPanelContainer.ContainerTypes.VERTICAL);
				m_panelContainer.Slider = m_slider;

			}
			
			Transform upButtonTrans = m_props.ScrollUpButtonTransform;
			if (upButtonTrans != null) {
				//	Components
				m_upButton = upButtonTrans.gameObject.AddComponent<UIElement>();
				m_upButton.InitializeCollider();
			}
			
			Transform downButtonTrans = m_props.ScrollDownButtonTransform;
			if (downButtonTrans != null) {
				//	Components
				m_downButton = downButtonTrans.gameObject.AddComponent<UIElement>();
				m_downButton.InitializeCollider();
			}
			
			//	ALT SCROLL STUFF
			Transform altSliderTrans = m_props.AltSliderTransform;
			if (altSliderTrans != null) {
				//	slider components
				m_altSlider = altSliderTrans.gameObject.AddComponent<UISlider>();
				m_altSlider.Initialize(0.825f);
				m_altSlider.PositionPercentage = 1;
				
				Transform barTransform = altSliderTrans.FindChild("BG");
				if (barTransform != null){
					m_altScrollBarRenderer = barTransform.GetComponent<SpriteRenderer>();
					if (m_altScrollBarRenderer != null)
						m_altUnTappedSprite = m_altScrollBarRenderer.sprite;
					m_altTappedSprite = ResourceLoader.GetResource(SpriteID.SliderSelected);
				}
			}
			
			Transform altItemListTrans = m_props.AltPanelTransform;
			if (altItemListTrans != null) {
				//	Components
				m_altPanelContainer = altItemListTrans.gameObject.AddComponent<UIPanelContainer>();
				m_altPanelContainer.Initialize(UIPanelContainer.ContainerTypes.VERTICAL);
				m_altPanelContainer.Slider = m_altSlider;
				
			}
			
			Transform altUpButtonTrans = m_props.AltScrollUpButtonTransform;
			if (altUpButtonTrans != null) {
				//	Components
				m_altUpButton = altUpButtonTrans.gameObject.AddComponent<UIElement>();
				m_altUpButton.InitializeCollider();
			}
			
			Transform altDownButtonTrans = m_props.AltScrollDownButtonTransform;
			if (altDownButtonTrans != null) {
				//	Components
				m_altDownButton = altDownButtonTrans.gameObject.AddComponent<UIElement>();
				m_altDownButton.InitializeCollider();
			}

		//REQUIREMENTS LIST
			Transform primeInfoTrans = m_props.PrimaryInfoScreen;
			// PrimaryInfoScreen is read here without a check, so the prefab must provide it.
			Transform resListParent = primeInfoTrans.transform.FindChild("RequirementPanelx");
			if(resListParent != null) {
				Transform resListTransEven = resListParent.FindChild("RequirementsBox1");
				if (resListTransEven != null) {
					//  components
					m_resPanelContainerEven = resListTransEven.gameObject.AddComponent<UIPanelContainer>();
					m_resPanelContainerEven.Initialize(UIPanelContainer.ContainerTypes.VERTICAL);
					m_resPanelContainerEven.Slider = m_sliderEven;
				}
			}
			
			// Runs after every container exists, so this is the first call that actually fills the
			// lists.
			_PopulateList();
		}
	}
	
	//Fills the research list as needed
	private void _PopulateList() {
		// Rebuilds only containers that are active in the hierarchy, so after _ChangeShownFolders
		// only the visible view's list is refreshed. The tech map is recreated before the panels
		// are made because _CreatePanel adds to it.
		if (m_panelContainer != null && m_panelContainer.gameObject.activeInHierarchy) {
			m_panelContainer.ClearContainer();
			m_slider.PositionPercentage = 1;
			
			m_techToObjDict = new Dictionary<GameObject, NewResearch>();
			
			// This return leaves the whole method, so the ongoing block below is skipped on that
			// call too, and the map stays empty.
			if (m_researchTasks == null || m_researchTasks.Count == 0)
				return;
			
			for (int i = 0; i < m_researchTasks.Count; i++) {
				m_panelContainer.AddPanel(_CreatePanel(m_researchTasks[i]));
			}

			// Auto-selecting the first panel sets the current task and fills the info panel,
			// requirements and research button before the user taps anything.
			if (m_panelContainer.PanelCount > 0)
				_OnPanelItemTap(m_panelContainer.GetPanels()[0].gameObject, null);
			
			// The shader and sorting are applied after all panels are added, so every new text
			// mesh is reached.
			_InitializeTexts(m_panelContainer.transform);
			_SliderSetActive(m_panelContainer.IsPanelScrollable);
		}
		
		if(m_altPanelContainer != null && m_altPanelContainer.gameObject.activeInHierarchy) {
			m_altPanelContainer.ClearContainer();
			m_altSlider.PositionPercentage = 1;
			
			// Only heroes whose current task is a NewResearch get a panel; others are skipped.
			m_heroList = UnitBuilder.GetUnlockedHeroList().ToList();
			if(m_heroList != null) {
				for (int i = 0; i < m_heroList.Count; i++) {
					if(m_heroList[i].CurrentTask != null) {
						if(m_heroList[i].CurrentTask as NewResearch != null)
							m_altPanelContainer.AddPanel(_CreatePanelForOnGoing(m_heroList[i]));
					}
				}
			}
			
			_InitializeTexts(m_altPanelContainer.transform);
			_AltSliderSetActive(m_altPanelContainer.IsPanelScrollable);
		}
	}
	
	/* Deal with creating the Requirement panel */
	private void _PopulateResList()	{
		// Tiles the requirement items two per panel. Only even indices start a tile, and the odd
		// neighbour joins as its second item. For example, 5 items give tiles (0,1), (2,3) and (4,
		// none), three tiles in all, while an empty items array gives none. A null item at an even
		// index makes _CreateReqPanel return null.
		if (m_resPanelContainerEven != null) {
			m_resPanelContainerEven.ClearContainer();
			if(m_currentTask != null) {
				Requirements reqs = m_currentTask.Requirements;
				if(reqs.items != null) {
					for (int i = 0; i < m_currentTask.Requirements.items.Length; i++) {
						if (i%2 != 0)
							continue;
						
					//	Double Item Panel
						Item item1 = null;
						Item item2 = null;
						Requirements reqs_2 = m_currentTask.Requirements;
						if (reqs_2.items[i] != null) {
							Requirements reqs_3 = m_currentTask.Requirements;
							item1 = reqs_3.items[i];
						}
						// This bound check handles an odd item count, where the last tile has no
						// partner.
						if (i+1 < m_currentTask.Requirements.items.Length) {
							Requirements reqs_3 = m_currentTask.Requirements;
							if (reqs_3.items[i+1] != null) {
								Requirements reqs_4 = m_currentTask.Requirements;
								item2 = reqs_4.items[i+1];
							}
						}

						m_resPanelContainerEven.AddPanel(_CreateReqPanel(item1, item2));
					}
				}
			}
			
			_InitializeTexts(m_resPanelContainerEven.transform);
			
			// The main list slider's visibility follows the main tech list, not the requirement
			// list.
			_SliderSetActive(m_panelContainer.IsPanelScrollable);
		}
	}
	
	//Sets the slider active based on input parameter
	private void _SliderSetActive(bool isActive) {
		// Shows or hides the slider together with the parent object of the down button. A missing
		// piece ends the method early, so with no slider the buttons are left as they are.
		if (m_slider == null || m_slider.gameObject == null) {
			return;
		}
		m_slider.gameObject.SetActive(isActive);
		
		if (m_downButton == null || m_downButton.transform == null || m_downButton.transform.parent == null) {
			return;
		}
		m_downButton.transform.parent.gameObject.SetActive(isActive);
	}
	
	/// <summary>
	/// Same as _SliderSetActive, for the ongoing list's slider and down button.
	/// </summary>
	private void _AltSliderSetActive(bool isActive) {
		if (m_altSlider == null || m_altSlider.gameObject == null) {
			return;
		}
		m_altSlider.gameObject.SetActive(isActive);
		
		if (m_altDownButton == null || m_altDownButton.transform == null || m_altDownButton.transform.parent == null) {
			return;
		}
		m_altDownButton.transform.parent.gameObject.SetActive(isActive);
	}


	//	ITEM LIST PANELS
	
	//Deals with populating the Tech List
	private UIPanel _CreatePanel(NewResearch techTask) {
		// Builds one tech-list panel from the item panel prefab and registers its GameObject with
		// the task in the tech map, so taps can find the task. Returns null when the prefab cannot
		// be loaded.
		GameObject techPanel = ResourceLoader.GetResource(PrefabID.ItemPanelBase);
		if (techPanel != null) {
			string tempString = techTask.ID.ToString();
			// Both the panel name and the display text turn "__" into a line break and "_" into a
			// space, so "DEEP__CORE_DRILL" shows "DEEP" above "CORE DRILL".
			tempString = tempString.Replace("__", "\n");
			tempString = tempString.Replace("_", " ");
			techPanel.name = tempString;
			
			UIPanel panel = techPanel.AddComponent<UIPanel>();
			panel.Initialize();
			panel.UseSpriteChangeAnimation (ResourceLoader.GetResource(SpriteID.PanelResearchSelected),false);
			panel.SetDelegate(_OnPanelItemTap);
			
			//Border
			Transform border = techPanel.transform.FindChild("root");
			if (border != null){
				SpriteRenderer borderSprite = border.GetComponent<SpriteRenderer>();
				
				// The border shows whether the hero meets all of the task's conditions. With no
				// hero, every panel shows the clear border.
				if (m_hero != null){
					if (techTask.CheckStatus(m_hero).AllOkay) {
						borderSprite.sprite = ResourceLoader.GetResource(SpriteID.PanelClear);
					} 
					else {
						borderSprite.sprite = ResourceLoader.GetResource(SpriteID.PanelNotClear);
					}
				}
				else {
					borderSprite.sprite = ResourceLoader.GetResource(SpriteID.PanelClear);
				}
			}

				//Item Icon
			Transform itemIcon = techPanel.transform.FindChild("root/Item");
			if (itemIcon != null){
				SpriteRenderer itemIconSprite = itemIcon.GetComponent<SpriteRenderer>();
				if (itemIconSprite != null){
					itemIconSprite.sprite = ResourceLoader.GetResource(ResourceLoader.GetTechIcon(techTask.ID));
				}
			}
				
					
			//  name
			Transform itemName = techPanel.transform.FindChild("root/Name");
			if (itemName != null) {
				TextMesh itemDisplayName = itemName.GetComponent<TextMesh>();
				if (itemDisplayName != null) {
					itemDisplayName.text = tempString;
				}
			}
			
			// The map must already have been created by _PopulateList. Dictionary.Add throws if
			// the same GameObject is added twice.
			m_techToObjDict.Add(techPanel,techTask);
			
			return panel;
		}
		
		return null;
	}
	
	//Deals with populating the Requirement Window when an tech panel is clicked
	private UIPanel _CreateReqPanel(Item item1, Item item2) {
		// Returns null when the first item is missing. The second item is optional, and "root2" is
		// shown only when it exists.
		if (item1 == null) { 
			return null;
		}
		
		GameObject requirementPanel = ResourceLoader.GetResource(PrefabID.RequirementTile);
		if (requirementPanel != null) {
			requirementPanel.name = item1.Name;
			UIPanel panel = requirementPanel.AddComponent<UIPanel>();
			panel.Initialize();
			
			Transform iconPanel1 = requirementPanel.transform.FindChild("root1");
			if (iconPanel1 != null) {
				SpriteRenderer iconPanelSprite1 = iconPanel1.GetComponent<SpriteRenderer>();
				if (iconPanelSprite1 != null && GameManager.Instance != null) {
					// The tile background switches to the insufficient sprite only when the
					// inventory holds fewer than the required amount; otherwise the prefab sprite
					// stays.
					if (GameManager.Instance.Inventory.Amount(item1) < item1.Amount) {
						iconPanelSprite1.sprite = ResourceLoader.GetResource(SpriteID.PanelInventoryInsufficient);
					}
				}
				
				Transform itemIcon1 = iconPanel1.FindChild("Item");
				if (itemIcon1 != null) {
					SpriteRenderer itemIconSprite1 = itemIcon1.GetComponent<SpriteRenderer>();
					if (itemIconSprite1 != null) {
						itemIconSprite1.sprite = item1.Icon;
					}
				}

				Transform itemName = iconPanel1.FindChild("Text");
				if (itemName != null) {
					TextMesh itemNameMesh = itemName.GetComponent<TextMesh>();
					if (itemNameMesh != null) {
						string tempString = item1.Name;
						tempString = tempString.Replace("__", "\n");
						tempString = tempString.Replace("_"," ");
						itemNameMesh.text = tempString;
					}
				}
				
				Transform itemNumber = iconPanel1.FindChild("Number");
				if (itemNumber != null) {
					TextMesh itemNumberMesh = itemNumber.GetComponent<TextMesh>();
					if (itemNumberMesh != null && GameManager.Instance != null) {
						// Shows required over owned, so 5 needed with 3 held reads "5/3".
						itemNumberMesh.text = item1.Amount + "/" + GameManager.Instance.Inventory.Amount(item1);
					}
				}
			}
			
			if (item2 != null) {
				Transform iconPanel2 = requirementPanel.transform.FindChild("root2");
				if (iconPanel2 != null) {
					if (iconPanel2.gameObject != null) {
						// "root2" is activated explicitly, so tiles with a single item leave it in
						// its prefab state.
						iconPanel2.gameObject.SetActive(true);
					}
					
					SpriteRenderer iconPanelSprite2 = iconPanel2.GetComponent<SpriteRenderer>();
					if (iconPanelSprite2 != null && GameManager.Instance != null) {
						if (GameManager.Instance.Inventory.Amount(item2) < item2.Amount) {
							iconPanelSprite2.sprite = ResourceLoader.GetResource(SpriteID.PanelInventoryInsufficient);
						}
					}
					
					Transform itemIcon2 = iconPanel2.FindChild("Item");
					if (itemIcon2 != null) {
						SpriteRenderer itemIconSprite2 = itemIcon2.GetComponent<SpriteRenderer>();
						if (itemIconSprite2 != null) {
							itemIconSprite2.sprite = item2.Icon;
						}
					}

					Transform itemName = iconPanel2.FindChild("Text");
					if (itemName != null) {
						TextMesh itemNameMesh = itemName.GetComponent<TextMesh>();
						if (itemNameMesh != null) {
							string tempString = item2.Name;
							tempString = tempString.Replace("__", "\n");
							tempString = tempString.Replace("_"," ");
							itemNameMesh.text = tempString;
						}
					}
					
					Transform itemNumber = iconPanel2.FindChild("Number");
					if (itemNumber != null) {
						TextMesh itemNumberMesh = itemNumber.GetComponent<TextMesh>();
						if (itemNumberMesh != null && GameManager.Instance != null) {
							itemNumberMesh.text = item2.Amount + "/" + GameManager.Instance.Inventory.Amount(item2);
						}
					}
				}
			}

			return panel;
		}
		
		return null;
	}
	
	//Creates the panel for a hero's ongoing research
	private UIPanel _CreatePanelForOnGoing(NewHero hero) {
		// Builds an ongoing panel with the hero's icon and name, the research icon, a
		// "Researching:" line and the days remaining. These panels are not added to the tech map,
		// so tapping one only moves the highlight and redraws the task that is already current.
		if (hero == null) {
			return null;
		}

		GameObject researchHeroPanel = ResourceLoader.GetResource(PrefabID.OnGoingPanel);
		if (researchHeroPanel != null) {
			// Reads CurrentTask without a check; _PopulateList only passes heroes whose task is
			// research.
			researchHeroPanel.name = hero.CurrentTask.Name;
			UIPanel panel = researchHeroPanel.AddComponent<UIPanel>();
			panel.Initialize();
			SpriteRenderer panelBack = panel.GetComponent<SpriteRenderer>();
			if(panelBack != null){
				panelBack.sprite = ResourceLoader.GetResource(SpriteID.OngoingRes);
			}
			panel.SetDelegate(_OnPanelItemTap);

			Transform heroIcon = researchHeroPanel.transform.FindChild("UnitIcon");
			if (heroIcon != null){
				SpriteRenderer heroIconSprite = heroIcon.GetComponent<SpriteRenderer>();
				if (heroIconSprite != null){
					heroIconSprite.sprite = ResourceLoader.GetResource(hero.Icon);
				}
			}

			Transform researchIcon = researchHeroPanel.transform.FindChild("ObjIcon");
			if (researchIcon != null) {
				SpriteRenderer researchIconSprite = researchIcon.GetComponent<SpriteRenderer>();
				if (researchIconSprite != null){
					NewResearch task  = hero.CurrentTask as NewResearch;
					if(task != null) {
						researchIconSprite.sprite = ResourceLoader.GetResource(ResourceLoader.GetTechIcon(task.ID));
					}
					else {
						// The generic icon is used when the task is not a NewResearch.
						researchIconSprite.sprite = ResourceLoader.GetResource(SpriteID.GenericTech);
					}
				}
			}

			Transform HeroNameText = researchHeroPanel.transform.FindChild("Name");
			if (HeroNameText != null) {
				TextMesh HeroNameComponent = HeroNameText.GetComponent<TextMesh>();
				if (HeroNameComponent != null) {
					HeroNameComponent.text = hero.Name;
				}
			}

			Transform HeroResearch = researchHeroPanel.transform.FindChild("ObjDesc");
			if (HeroResearch != null) {
				TextMesh HeroDescComponent = HeroResearch.GetComponent<TextMesh>();
				if (HeroDescComponent != null){
					NewResearch taskObj = null;
				if (hero.CurrentTask as NewResearch != null) {
					taskObj = (NewResearch)hero.CurrentTask;
					if(taskObj != null) {
						//Format string: 'BASE_MINER' -> 'Base Miner'
						string TaskDescDisp = "Researching: "+taskObj.ID.ToString();
						// Double underscores collapse to one space before single underscores are
						// replaced.
						TaskDescDisp = TaskDescDisp.Replace("__", " ");
						TaskDescDisp = TaskDescDisp.Replace("_"," ");
						HeroDescComponent.text = TaskDescDisp;
					}
					}
				}
			}

			Transform HeroTimerText = researchHeroPanel.transform.FindChild("Turns");
			if (HeroTimerText != null) {
				TextMesh HeroTimerComponent = HeroTimerText.GetComponent<TextMesh>();
				if (HeroTimerComponent != null) {
					string daysWord = string.Empty;
					// One day or fewer takes the singular, so 0 reads "0 day left".
					if(hero.CurrentTask.DaysRemaining > 1) daysWord = " days left";
					else daysWord = " day left";
					HeroTimerComponent.text = hero.CurrentTask.DaysRemaining.ToString() + daysWord;
				}
			}
			return panel;
		}
		return null;
	}
	

//	ON TAP/CLICK EVENTS 
	private void _OnPanelItemTap(GameObject objTapped, string text) {
		//Panel
		UIPanel newUIPanel = objTapped.GetComponent<UIPanel>();
		//Child panel
		Transform borderTransform = null;
		// Moves the highlight: the previous panel gets its normal sprite and a hidden
		// "root/overlay", and the tapped one gets its selected sprite and a visible overlay. An
		// object without a UIPanel skips this step but still continues below.
		if (newUIPanel != null) {
			if (m_previousPanelTapped != null){
				m_previousPanelTapped.ResetSprite();
				borderTransform = m_previousPanelTapped.transform.FindChild("root/overlay");
				if(borderTransform != null && borderTransform.gameObject != null) {
					borderTransform.gameObject.SetActive(false);
				}
			}
			newUIPanel.SelectSprite();
			borderTransform = objTapped.transform.FindChild("root/overlay");
			if (borderTransform != null && borderTransform.gameObject != null) {
				borderTransform.gameObject.SetActive(true);
			}

			m_previousPanelTapped = newUIPanel;
		}
		
		//Tech
		NewResearch task = null;
		// A tap on a panel that is not in the map leaves m_currentTask as it was.
		m_techToObjDict.TryGetValue(objTapped, out task);
		if (task != null) { //Get properties based on tech referenced in panel
			m_currentTask = task;
		}
		
		// With a hero, the research button is shown and switched to the normal or red sprite pair,
		// depending on whether the current task passes CheckStatus. This step needs m_currentTask
		// to be set.
		if (m_hero != null) {
			m_props.ResearchButtonTransform.gameObject.SetActive(true);
			SpriteRenderer researchButtonRend = m_props.ResearchButtonTransform.GetComponent<SpriteRenderer>();
			if (researchButtonRend != null) {
				if(m_currentTask.CheckStatus(m_hero).AllOkay){
					researchButtonRend.sprite = ResourceLoader.GetResource(SpriteID.ResearchButton);
					m_props.ResearchButtonTransform.GetComponent<TapButton>().UseSpriteChangeAnimation(ResourceLoader.GetResource(SpriteID.ResearchClicked));
				} 
				else {
					researchButtonRend.sprite = ResourceLoader.GetResource(SpriteID.ResearchButtonRed);
					m_props.ResearchButtonTransform.GetComponent<TapButton>().UseSpriteChangeAnimation(ResourceLoader.GetResource(SpriteID.ResearchButtonSelectedRed));
				}
			}
		}
		// The info panel and requirement list are always redrawn from m_currentTask, even when the
		// tap did not change it.
		_OnSelectTech(m_currentTask);
		_PopulateResList();
	}
	
	/// <summary>
	/// Sets the text when the transform has a TextMesh; otherwise it does nothing.
	/// </summary>
	private void _ChangeText(Transform textTrans, string newText) {
		if (textTrans != null) {
			TextMesh textValue = textTrans.GetComponent<TextMesh>();
			if (textValue != null) {
				textValue.text = newText;
			}
		}
	}

	/// <summary>
	/// Gives every TextMesh under the root the masked text shader and GUI sorting at order 10. In
	/// Unity, reading .material gives each renderer its own material instance, so the shader change
	/// does not touch the shared material.
	/// </summary>
	private void _InitializeTexts(Transform textRoot) {
		if (textRoot != null) {
			MeshRenderer[] textMeshes = textRoot.GetComponentsInChildren<MeshRenderer>();
			for (int i = 0; i < textMeshes.Length; i++) {
				TextMesh mesh = textMeshes[i].transform.GetComponent<TextMesh>();
				if (mesh != null) {
					textMeshes[i].material.shader = Resources.Load<Shader>("Test/MaskedText");
					ResourceLib.ChangeSortingLayer(textMeshes[i].transform, "3-GUI", 10);
				}
			}
		}
	}
	

	/// <summary>
	/// Each frame, sliders update before containers, and each one only while it is active in the
	/// hierarchy.
	/// </summary>
	private void _UpdatePanel(float deltaTime) {
	//UPDATE SLIDERS
		//ITEM LIST
		if (m_slider != null && m_slider.gameObject.activeInHierarchy){
			m_slider.UpdateSlider(deltaTime);
			
			_UpdateSliderButtons();
		}
		//ONGOING LIST
		if (m_altSlider != null && m_altSlider.gameObject.activeInHierarchy) {
			m_altSlider.UpdateSlider(deltaTime);
			
			_UpdateAltSliderButtons();
		}

	//UPDATE PANEL CONTAINERS
		//ITEM LIST
		if (m_panelContainer != null && m_panelContainer.gameObject.activeInHierarchy){
			m_panelContainer.UpdateContainer(deltaTime);
		}
		//ONGOING LIST
		if (m_altPanelContainer != null && m_altPanelContainer.gameObject.activeInHierarchy) {
			m_altPanelContainer.UpdateContainer(deltaTime);
		}
		//RESEARCH LIST EVEN
		if (m_resPanelContainerEven != null && m_resPanelContainerEven.gameObject.activeInHierarchy && m_resPanelContainerEven.PanelCount > 2) {
			m_resPanelContainerEven.UpdateContainer(deltaTime);
		}

	}

	/// <summary>
	/// While the slider is idle, a single touch landing on the up or down area is handed to the
	/// slider by finger ID. The bar shows the tapped sprite while scrolling and the untapped one
	/// otherwise.
	/// </summary>
	private void _UpdateSliderButtons() {
		if (m_slider != null){
			if (m_slider.IsScrolling == false){
				if (TapHandler.TouchCount == 1 && UIManager.Instance != null){
					TapHandler.Touch tapData = TapHandler.GetTouch(0);
					Vector3 touchPos = UIManager.Instance.ScreentoWorldPos(tapData.position);
					if (m_upButton.IsHit(touchPos) ||
					    m_downButton.IsHit(touchPos)){
						m_slider.SetTouchID(tapData.fingerId);
					}
				}
				if (m_scrollBarRenderer != null){
					m_scrollBarRenderer.sprite = m_unTappedSprite;
				}
			}
			else {
				if (m_scrollBarRenderer != null){
					m_scrollBarRenderer.sprite = m_tappedSprite;
				}
			}
		}
	}
	
	/// <summary>
	/// Same as _UpdateSliderButtons for the ongoing list, except each scroll area is null-checked
	/// before its hit test.
	/// </summary>
	private void _UpdateAltSliderButtons() {
		if (m_altSlider != null){
			if (m_altSlider.IsScrolling == false){
				if (TapHandler.TouchCount == 1 && UIManager.Instance != null){
					TapHandler.Touch tapData = TapHandler.GetTouch(0);
					Vector3 touchPos = UIManager.Instance.ScreentoWorldPos(tapData.position);
					if ((m_altUpButton != null && m_altUpButton.IsHit(touchPos)) ||
					    (m_altDownButton != null && m_altDownButton.IsHit(touchPos))){
						m_altSlider.SetTouchID(tapData.fingerId);
					}
				}
				if (m_altScrollBarRenderer != null){
					m_altScrollBarRenderer.sprite = m_altUnTappedSprite;
				}
			}
			else {
				if (m_altScrollBarRenderer != null){
					m_altScrollBarRenderer.sprite = m_altTappedSprite;
				}
			}
		}
	}
	
	/// <summary>
	/// The Researchable view shows the info screen, slider and ongoing button, and hides the
	/// ongoing screen and tech-list button; the other view does the reverse. It ends with
	/// _PopulateList, so the newly active list is rebuilt.
	/// </summary>
	private void _ChangeShownFolders() {
		if (m_view == View.Researchable) {
			m_props.OnGoingInfoScreenTransform.gameObject.SetActive(false);
			m_props.TechListButtonTransform.gameObject.SetActive(false);
			m_props.PrimaryInfoScreen.gameObject.SetActive(true);
			
			m_props.SliderRootTransform.gameObject.SetActive(true);
			m_props.SliderBGTransform.gameObject.SetActive(true);
			
			m_props.OnGoingButtonTransform.gameObject.SetActive(true);
		} 
		else {
			m_props.PrimaryInfoScreen.gameObject.SetActive(false);
			
			m_props.SliderRootTransform.gameObject.SetActive(false);
			m_props.SliderBGTransform.gameObject.SetActive(false);
			
			m_props.OnGoingButtonTransform.gameObject.SetActive(false);
			
			m_props.OnGoingInfoScreenTransform.gameObject.SetActive(true);
			m_props.TechListButtonTransform.gameObject.SetActive(true);
		}
		
		_PopulateList();
	}
	
	//	TAP BUTTON CALL BACKS
	private void _InitializeButton(Transform buttonTrans, Sprite clickedSprite, TapButton.TapDelegate tDeleg, TapButton.TapDelegate startDeleg) {
		// Makes a button of type NONE. The start delegate may be null, as every shown caller
		// passes, and the end delegate is the tap action.
		if (buttonTrans != null) {
			TapButton button = buttonTrans.gameObject.AddComponent<TapButton>();
			button.Initialize(UIButton.ButtonTypes.NONE);
			button.SetStartDelegate(startDeleg);
			button.UseSpriteChangeAnimation(clickedSprite);
			button.SetEndDelegate(tDeleg);
		}
	}
	
	/// <summary>
	/// Shared exit path for the back button, the Escape key and the double tap. It plays the
	/// closing animation with the exit as its callback, or exits at once when there is no
	/// animation. Returns true as the tap delegate result.
	/// </summary>
	public bool _OnBackButtonTap() {
		if (m_scaleAnim != null){
			m_scaleAnim.StartScaleDownAnimation(_ExitScene);
		}
		else {
			_ExitScene();
		}
		return true;
	}
	
	private void _ExitScene() {
		if (SceneManager.Instance != null) {
			SceneManager.Instance.ExitCurrentScene();
		}
	}
	

	
	/// <summary>
	/// True only with a highlighted panel and a current task, plus a passing status when a hero
	/// exists. Without a hero, the status is not checked.
	/// </summary>
	private bool _IsResearchTappable() {
		if (m_previousPanelTapped == null) {
			return false;
		}
		
		if (m_currentTask == null) {
			return false;
		}
		
		if (m_hero != null) {
			if (m_currentTask.CheckStatus(m_hero).AllOkay == false) {
				return false;
			}
		}
		
		return true;
	}

	/// <summary>
	/// Switches to the ongoing-research view and rebuilds its list.
	/// </summary>
	private bool _OnOngoingResearchButtonTap() {
		m_view = View.Researching;
		_ChangeShownFolders();
		
		return true;
		
	}
	
	private bool _OnTechListButtonTap() {
		m_view = View.Researchable;
		_ChangeShownFolders();
		
		return true;
		
	}
	
	private bool _OnResearchButtonTap() {
		_TryAssignTask();
				
		return true;
	}
	
	/// <summary>
	/// Does not assign the task itself: on a passing status it plays the closing animation, and
	/// _EndScene assigns. On failure it shows a HUD error. Stats and resources failures share one
	/// message, and any other code shows nothing.
	/// </summary>
	private void _TryAssignTask() {
		if (m_currentTask == null) {
			return;
		}
		
		if (m_hero == null) {
			return;
		}
		
		//check if research is doable
		StatusData status = m_currentTask.CheckStatus(m_hero);
		if (status.AllOkay) {
			if (m_scaleAnim != null) {
				m_scaleAnim.StartScaleDownAnimation(_EndScene);
			}
			else {
				_EndScene();
			}
		} 
		else { //  Do failed stuff
			switch (status.errCode) {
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
	
	/// <summary>
	/// Assigns the task to the hero if there is one, refreshes idle heroes for the selected planet
	/// and the game UI, then leaves the scene. With no current task nothing happens and the scene
	/// stays open.
	/// </summary>
	private void _EndScene() {
		if (m_currentTask != null) {
			if (m_hero != null) {
				m_hero.AssignTask(m_currentTask, true);
			}
			
			GameManager.Instance.UpdateIdleHeroes(GameManager.Instance.SelectedPlanetProperties);
			GameUIManager.Instance.UpdateDisplayInfo();
			
			if (SceneManager.Instance != null) {
				SceneManager.Instance.ExitCurrentScene();
			}
		}
	}

	/// <summary>
	/// Creates the animation manager through ResourceLib under the fixed name, registers it with
	/// AddUnit, then initializes it. _Initialize calls this before anything else.
	/// </summary>
	private void _CreateAnimationManager () {
		//Find the manager
		m_animManager = ResourceLib.CreateManager<AnimationManager>(ref m_aniManagerObj, MANAGER_NAME_ANIM);
		AddUnit(m_animManager);
		
		//Initialize it
		m_animManager.Initialize();
	}

	/// <summary>
	/// Researchable is the first member and so the default, which makes a new scene start in the
	/// tech-list view.
	/// </summary>
	enum View {
		Researchable,
		Researching,
		Size,
	}
}
