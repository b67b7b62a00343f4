/*
 * Builds and runs the manufacturing window. It reads a task list, an optional hero and a hero list
 * from the scene parameters, counts tasks by the type of their first reward to pick the first
 * non-empty tab, then loads the window prefab, attaches tap buttons bound to handler methods and
 * fills a scrollable list of craftable items. Tapping a list panel makes its task the current
 * task, which is rebuilt for the chosen quantity and drives the info text, the requirement tiles
 * and the button sprites. A second view lists heroes whose current task is a manufacture, and
 * confirming with a hero checks the task status, then assigns the task to the hero and to a
 * factory building before leaving the scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// MANUFACTURING SCENE
/// </summary>
public class ManufactureScene : WindowedScene {

    /// <summary>
    /// Tabs filter the craftable list by the type of each task's first reward. Size equals the
    /// number of real tabs, and the code here only ever selects Weapons, Armor or Tools.
    /// </summary>
    private enum TabType : int {
        Weapons = 0,
        Armor,
        Tools,
        Size
    }

    /// <summary>
    /// Which of the two screens is visible: the craftable list or the list of heroes already
    /// manufacturing. The field starts at the enum default, Manufacturable, until the on-going
    /// button is tapped.
    /// </summary>
    private enum View : int {
        Manufacturable = 0,
        Manufacturing,
        Size
    }

    public ManufactureScene(){}
    /// <summary>
    /// Object name passed to ResourceLib.CreateManager when the scene's animation manager is
    /// created in _CreateAnimationManager.
    /// </summary>
    private const string MANAGER_NAME_ANIM = "Animation Manager";
    /// <summary>
    /// Quantity to manufacture, passed to TaskBuilder by _UpdateTask. It starts at 1 and is reset
    /// to 1 when a panel is tapped after an earlier one. The down arrow is refused at 1 and the up
    /// arrow at 999 by the tappable checks.
    /// </summary>
    private int m_objectCount = 1;

    #region Fields
    /// <summary>
    /// Instance of the window prefab, parented under this scene. _HasInitialized reports true once
    /// it exists, and _DisposeManager destroys it along with every child created on it.
    /// </summary>
    private GameObject m_manufactureRoot;
    /// <summary>
    /// Component on the root that exposes the transforms of each part of the window. Nearly every
    /// method reads it without its own null check, so it has to be set before any handler runs.
    /// </summary>
    private ManufacturePanelProperties m_props;
    /// <summary>
    /// Craftable tasks handed in through Initialize. Their first reward decides the tab, the prefab
    /// and the icon of each list panel.
    /// </summary>
    private List<NewManufacture> m_manufactureTasks;

    /// <summary>
    /// Opening and closing animation on the center transform. While it exists, per-frame work waits
    /// for IsOpeningDone, and exits go through StartScaleDownAnimation.
    /// </summary>
    private ScaleAnimation m_scaleAnim;
    /// <summary>
    /// Hero who would carry out the task. When it is null, the create button is never shown, the
    /// count toggle is hidden, the time text stays empty and every list panel uses the clear
    /// background.
    /// </summary>
    private NewHero m_hero;
    /// <summary>
    /// List of heroes. _PopulateList replaces it with the unlocked heroes each time the on-going
    /// list is rebuilt, so the value passed in is not what that list shows.
    /// </summary>
    private List<NewHero> m_heroList;
    /// <summary>
    /// Maps each craftable panel's GameObject to its task so a tap can find the task. It is
    /// replaced with a new dictionary on every _PopulateList, so panels from an earlier fill no
    /// longer resolve.
    /// </summary>
    private Dictionary<GameObject, NewManufacture> m_itemToObjDict;
    /// <summary>
    /// Selected task. _UpdateTask replaces it with a freshly built task for m_objectCount, so after
    /// a tap it is a different instance from the one stored in m_manufactureTasks.
    /// </summary>
    private NewManufacture m_currentTask;
    /// <summary>
    /// Current screen. _ChangeShownFolders reads it to decide which transforms to show.
    /// </summary>
    private View m_view;

    /// <summary>
    /// Tab whose tasks fill the main list. It is set at start-up from the counts and afterwards
    /// only by the tab tap handlers.
    /// </summary>
    private TabType m_tabSelected;
    /// <summary>
    /// Per-type task counts, filled once in _Initialize. A zero count makes that tab untappable and
    /// removes it from the default-tab choice.
    /// </summary>
    private int m_weaponCount;
    private int m_armorCount;
    private int m_toolCount;

    /// <summary>
    /// Info panel parts cached by _InitializeInformationPanel. Each stays null if its transform is
    /// missing, and _OnSelectItem skips writing to any part that is null.
    /// </summary>
    private TextMesh m_selectedTechName;
    private SpriteRenderer m_selectedTechRend;
    private UIPanel m_selectedTechDesc;
    private TextMesh m_selectedDescMesh;
    private UIPanel m_selectedTechReqs;
    private TextMesh m_selectedReqsMesh;

    /// <summary>
    /// Sprite renderer of the child named "border" under the item image. _OnSelectItem gives it a
    /// weapon, armor or tool border to match the reward.
    /// </summary>
    private SpriteRenderer m_borderRend;

    /* COST PANEL */
    private UISlider m_slider;
    /// <summary>
    /// Vertical container holding the craftable panels. It is scrolled by m_slider, and its
    /// IsPanelScrollable decides whether the slider is shown.
    /// </summary>
    private UIPanelContainer m_panelContainer;
    /// <summary>
    /// Scroll arrows that only get colliders. _UpdateSliderButtons hit-tests a single touch against
    /// them to hand that finger to the slider.
    /// </summary>
    private UIElement m_upButton;
    private UIElement m_downButton;
    /// <summary>
    /// The slider background switches to the tapped sprite while IsScrolling and returns to the
    /// untapped sprite cached from the prefab otherwise.
    /// </summary>
    private Sprite m_tappedSprite;
    private Sprite m_unTappedSprite;
    private SpriteRenderer m_scrollBarRenderer;

    /* FEATURE PANEL */
    private UISlider m_altSlider;
    /// <summary>
    /// Same parts as the cost panel, for the on-going list of heroes. That list is filled only
    /// while its container is active in the hierarchy.
    /// </summary>
    private UIPanelContainer m_altPanelContainer;
    private UIElement m_altUpButton;
    private UIElement m_altDownButton;
    private Sprite m_altTappedSprite;
    private Sprite m_altUnTappedSprite;
    private SpriteRenderer m_altScrollBarRenderer;

    /* REQUIREMENT PANEL */
    private UIPanelContainer m_resPanelContainerEven;
    /// <summary>
    /// Slider assigned to the requirement tile container in _InitializePanels.
    /// </summary>
    private UISlider m_sliderEven;

    // panel choice logic
    private UIPanel m_previousPanelTapped;
    #endregion

    #region Event Binding Fields
    /// <summary>
    /// Tutorial callbacks. They are static, so a tutorial can register them before any scene
    /// instance exists, and they stay set until the matching Clear method is called.
    /// </summary>
    static TutorialManager.TutorialDelegate s_onCancel;
    static TutorialManager.TutorialDelegate s_onManufacture;
    #endregion

    #region WindowedScene
    /// <summary>
    /// Runs the base initialization first, then this scene's own setup.
    /// </summary>
    public override void Initialize(params object[] param) {
        base.Initialize(param);
        _Initialize(param);
    }
    public override void UpdateManager(float dt) { _UpdateManager(dt); }
    /// <summary>
    /// Pausing does nothing, and unpausing calls an empty method, so panel and slider state is left
    /// untouched across a pause.
    /// </summary>
    public override void PauseManager() { }
    public override void UnpauseManager() { _UnpauseManager(); }
    public override void DisposeManager() { _DisposeManager(); }
    public override bool HasInitialized() { return _HasInitialized(); }
    #endregion

    #region Class Methods
    /// <summary>
    /// Setup order matters here. Parameters are read first, then tasks are counted to choose the
    /// tab, then the prefab is loaded and buttons and panels are built. Panel building ends by
    /// filling the list, which selects the first item, so the count fields must already be set at
    /// that point.
    /// </summary>
    private void _Initialize(params object[] param) {
        // The animation manager is created before the parameters are read, so it exists even when
        // the parameter read fails and the scene exits.
        _CreateAnimationManager();

        // Each parameter is matched by its runtime type, and parameters of any other type are
        // ignored. If two parameters share a type, the later one wins. Any exception is logged,
        // the scene is asked to exit, and the rest of setup is skipped.
        try {
            if(param.Length > 0) {
                for(int i = 0; i < param.Length; i++) {
                    // The NewManufacture list must be among the parameters, because the counting
                    // loop below walks it without checking for null.
                    if(param[i] is List<NewManufacture>) {
                        m_manufactureTasks = (List<NewManufacture>)param[i];
                    } else if(param[i] is NewHero) {
                        m_hero = (NewHero)param[i];
                    } else if(param[i] is List<NewHero>) {
                        m_heroList = (List<NewHero>)param[i];
                    }
                }
            }
        } catch (Exception e) {
            // After an error the scene asks the scene manager to leave, and returns without
            // creating the root, so HasInitialized keeps returning false.
            Debug.LogError(e);
            if (SceneManager.Instance != null)
                SceneManager.Instance.ExitCurrentScene();
            return;
        }

        // count items
        foreach(NewManufacture task in m_manufactureTasks) {
	        // Null tasks are skipped, and a task counts toward at most one tab by its first
	        // reward. The default tab follows the order Weapons, Armor, Tools, taking the first
	        // one with a positive count. If all three counts are zero, the enum default, Weapons,
	        // remains selected.
	        if (task == null) continue;
	
            // weapons
            if (task.Rewards.items[0] is Weapon)
				m_weaponCount++;
            // armor 
            else if (task.Rewards.items[0] is Armor)
				m_armorCount++;
            // tools 
            else if (task.Rewards.items[0] is Tool)
				m_toolCount++;
        }

        // initialize default selected tab
        if ( m_weaponCount > 0 )
	        m_tabSelected = TabType.Weapons;
        else if ( m_armorCount > 0 ) 
	        m_tabSelected = TabType.Armor;
        else if ( m_toolCount > 0 )
	        m_tabSelected = TabType.Tools;

        // Play sound
        if(SoundManager.Instance != null)
            SoundManager.Instance.PlayManufactureSound();

        // assign root
        m_manufactureRoot = ResourceLoader.GetResource(PrefabID.ManufactureScene);
        // The properties component is read from the loaded root. The button and panel setup that
        // follows only runs when the root exists.
        m_props = m_manufactureRoot.GetComponent<ManufacturePanelProperties>();

        if(m_manufactureRoot != null) {
            // initialize top element
            if(m_manufactureRoot.transform.FindChild("Center").GetComponent<BoxCollider2D>() != null) {
                // The center gets a UIElement collider only when the prefab already has a
                // BoxCollider2D there.
                UIElement element = m_manufactureRoot.transform.FindChild("Center").gameObject.AddComponent<UIElement>();
                element.InitializeCollider();
            }

            // assign this as the parent
            m_manufactureRoot.transform.parent = transform;

            // back button
            Transform btnTrans = m_props.BackButtonTransform;
            // The back button is the only one built with TRANSITION_IN_APP. The others go through
            // _InitializeButton, which uses ButtonTypes.NONE.
            if(btnTrans != null) {
                TapButton btn = btnTrans.gameObject.AddComponent<TapButton>();
                // Its end delegate, _OnBackButtonTap, returns true and starts the exit, either
                // directly or after the scale-down animation.
                btn.Initialize(UIButton.ButtonTypes.TRANSITION_IN_APP);
                btn.UseSpriteChangeAnimation(ResourceLoader.GetResource(SpriteID.ButtonBack));
                btn.SetEndDelegate(_OnBackButtonTap);
            }

            // create button
            Transform createTrans = m_props.CreateButtonTransform;
            // The create button gets a tap handler only when a hero was passed in. Without a hero
            // the transform is left as a plain object.
            if(m_hero != null) {
                _InitializeButton(createTrans, ResourceLoader.GetResource(SpriteID.CreateClicked), _OnManufactureButtonTap, null);
            }

            // The create button starts hidden in every case. _UpdateButtons shows it again, and
            // only when a hero is present, after the first item is selected.
            if(createTrans.gameObject != null) {
                createTrans.gameObject.SetActive(false);
            }

            // count increase toggle
            Transform toggleTransform = m_props.PrimaryInfoScreen.FindChild("Count_toggle");
            // The quantity toggle is hidden when there is no hero, because a quantity is only
            // meaningful when a hero can take the task.
            if(toggleTransform != null && m_hero == null && toggleTransform.gameObject != null) {
                toggleTransform.gameObject.SetActive(false);
            }

            // weapon tab
            Transform weaponTabTrans = m_props.WeaponTabTransform;
            // The tabs have no pressed sprite. Their tappable check blocks both the animation and
            // the handler, so the tab already selected and any empty tab do nothing when tapped.
            _InitializeButton(weaponTabTrans, null, _OnWeaponTabTap, _IsWeaponTabTappable);
            // armor tab
            Transform armorTabTrans = m_props.ArmorTabTransform;
            _InitializeButton(armorTabTrans, null, _OnArmorTabTap, _IsArmorTabTappable);
            // tool tab
            Transform toolTabTrans = m_props.ToolTabTransform;
            _InitializeButton(toolTabTrans, null, _OnToolTabTap, _IsToolTabTappable);

            // count increase
            Transform upTrans = m_props.CountUpTransform;
            // The up arrow is refused without a current task, without enough resources, or at 999.
            // The down arrow is refused without a current task or at 1.
            _InitializeButton(upTrans, ResourceLoader.GetResource(SpriteID.Man_UpClicked), _OnIncreaseTap, _IsArrowUpTappable);
            // count decrease
            Transform downTrans = m_props.CountDownTransform;
            _InitializeButton(downTrans, ResourceLoader.GetResource(SpriteID.Man_DownClicked), _OnDecreaseTap, _IsArrowDownTappable);

            // On Going List Button
            Transform onGoingTrans = m_props.OnGoingButtonTransform;
            // The on-going and craftable-list buttons switch m_view. Each one is shown only in the
            // view where it is needed, by _ChangeShownFolders.
            _InitializeButton(onGoingTrans, ResourceLoader.GetResource(SpriteID.OnGoingCreClicked), _OnOngoingManufactureButtonTap, null);

            // Manufacture List Button
            Transform laborListTrans = m_props.ManufactureListButtonTransform;
            _InitializeButton(laborListTrans, ResourceLoader.GetResource(SpriteID.TechListClicked), _OnManufactureListButtonTap, null);

            // main panel
            _InitializePanels();

            // Screen anchoring runs after the panels are built, so the border widths are computed
            // against the final hierarchy.
            _PositionObjects();

            Transform centerTrans = m_props.CenterTransform;
            if(centerTrans != null) {
                // The scale animation is added last. Until its opening finishes, _UpdateManager
                // skips all per-frame work, including the back key and double tap.
                m_scaleAnim = centerTrans.gameObject.AddComponent<ScaleAnimation>();
                m_scaleAnim.StartScaleUpAnimation(ScaleAnimation.ScaleAxis.X);
            }

            // Applies the selected and unselected tab sprites and the label for the default tab
            // chosen above.
            _ChangeTabSprites();
        }
    }

    /// <summary>
    /// Refreshes the arrow and create button sprites after a selection or quantity change. Both
    /// arrows turn red together whenever _CheckResources fails, whatever the count limits are. The
    /// create button follows the hero's full status check on the current task.
    /// </summary>
    private void _UpdateButtons() {
        Transform trans = null;
        SpriteRenderer rend = null;
        // update up if current resources reach 999
        if(m_props != null) {
            trans = m_props.CountUpTransform;
            if(trans != null) {
                rend = trans.GetComponent<SpriteRenderer>();
                if(rend != null) {
                    // A missing hero or task also makes _CheckResources false, so those cases show
                    // the red arrows too.
                    if(_CheckResources())
                        rend.sprite = ResourceLoader.GetResource(SpriteID.Man_Up);
                    else
                        rend.sprite = ResourceLoader.GetResource(SpriteID.TradeToggleUpButtonRed);
                }
            }
            // update down if count reaches 1
            trans = m_props.CountDownTransform;
            if(trans != null) {
                rend = trans.GetComponent<SpriteRenderer>();
                if(rend != null) {
                    // The down arrow uses the same resource test as the up arrow, not the count,
                    // so at a count of 1 it can still show its normal sprite.
                    if(_CheckResources())
                        rend.sprite = ResourceLoader.GetResource(SpriteID.Man_Down);
                    else
                        rend.sprite = ResourceLoader.GetResource(SpriteID.TradeToggleDownButtonRed);
                }
            }

            // update create button if hero != null
            if(m_hero != null) {
                // Shows the create button and sets its idle and pressed sprites. The green pair is
                // used when CheckStatus reports AllOkay, and the red pair otherwise.
                m_props.CreateButtonTransform.gameObject.SetActive(true);
                SpriteRenderer createRend = m_props.CreateButtonTransform.GetComponent<SpriteRenderer>();
                if(createRend != null) { 
                    // Reads m_currentTask without a null check. Every caller reaches this after
                    // _OnPanelItemTap or a quantity change has set the task.
                    if(m_currentTask.CheckStatus(m_hero).AllOkay) {
                        createRend.sprite = ResourceLoader.GetResource(SpriteID.CreateButton);
                        m_props.CreateButtonTransform.GetComponent<TapButton>().UseSpriteChangeAnimation(ResourceLoader.GetResource(SpriteID.CreateClicked));
                    } else {
                        createRend.sprite = ResourceLoader.GetResource(SpriteID.CreateButtonRed);
                        m_props.CreateButtonTransform.GetComponent<TapButton>().UseSpriteChangeAnimation(ResourceLoader.GetResource(SpriteID.CreateButtonSelectedRed));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs each frame. It advances the sliders and containers, handles the Android back key,
    /// updates the managers owned by the base scene, checks for a double tap and reapplies the tab
    /// sprites.
    /// </summary>
    private void _UpdateManager(float deltaTime) {
        // Per-frame work runs only while there is no scale animation or its opening has
        // finished.
        if(m_scaleAnim != null && !m_scaleAnim.IsOpeningDone)
            return;

        // The sliders and containers only advance when there is at least one craftable task.
        if(m_manufactureTasks != null && m_manufactureTasks.Count > 0) {
            _UpdatePanel(deltaTime);
        }

        // back button (android)
        if(Input.GetKeyDown(KeyCode.Escape)) {
            // The Escape key takes the same path as the back button, including the tutorial cancel
            // callback.
            _OnBackButtonTap();
        }

        // The managers in m_listManagers come from the base scene. The animation manager added in
        // _CreateAnimationManager is expected to be updated here.
        for(int i = 0; i < m_listManagers.Count; ++i) {
            m_listManagers[i].UpdateManager(deltaTime);
        }

        // Tab sprites are reapplied every frame, on top of the calls from the tab handlers.
        _CheckDoubleTap();
        _ChangeTabSprites();
    }

    /// <summary>
    /// A successful double tap closes the window unless the touch-down point lies on a UI element,
    /// so double-tapping buttons or panels does not exit. Nothing happens while s_enabled is false.
    /// </summary>
    public override void _CheckDoubleTap() {
        if(!s_enabled) { return; }

        if(InputManager.Instance.OnDoubleTapSuccess()) {

            if(UIManager.Instance.WillHitUIElement(InputManager.Instance.TouchDownPos)) {
                return;
            }

            _OnBackButtonTap();
        }
    }

    private void _UnpauseManager() {
    }

    /// <summary>
    /// Base disposal runs first. Destroying the root then removes the components and panels added
    /// at runtime.
    /// </summary>
    private void _DisposeManager() {
        base.DisposeManager();
        if(m_manufactureRoot != null) {
            Destroy(m_manufactureRoot);
        }
    }

    /// <summary>
    /// Reports whether the prefab root was created. It stays false if parameter reading failed or
    /// the resource did not load.
    /// </summary>
    private bool _HasInitialized() {
        if(m_manufactureRoot == null) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns true only when there are both a task and a hero and every Weapon, Armor, Tool or
    /// Resource requirement needs no more than the inventory holds for that ID. Requirements of
    /// other types are not checked, and an empty requirement array passes. A null array fails. For
    /// example, a requirement of 3 of a resource with 2 in stock returns false.
    /// </summary>
    private bool _CheckResources() {
        if(m_currentTask == null) { return false; }
        if(m_hero == null) { return false; }
        // The requirement amounts come from the task that _UpdateTask rebuilt for m_objectCount,
        // so this check follows the quantity currently chosen.
        if(m_currentTask.Requirements.items != null) {
            foreach(Item item in m_currentTask.Requirements.items) {
                int amount = item.Amount;
                if(item is Weapon) {
                    if(amount > GameManager.Instance.Inventory.Amount(((Weapon)item).ID))
                        return false;
                } else if(item is Armor) {
                    if(amount > GameManager.Instance.Inventory.Amount(((Armor)item).ID))
                        return false;
                } else if(item is Tool) {
                    if(amount > GameManager.Instance.Inventory.Amount(((Tool)item).ID))
                        return false;
                } else if(item is Resource) {
                    if(amount > GameManager.Instance.Inventory.Amount(((Resource)item).ID))
                        return false;
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Anchors the back button, the side and top borders and the center to screen positions, then
    /// stretches the top border and the time bar to the screen width. It does nothing without the
    /// root or a UIManager.
    /// </summary>
    private void _PositionObjects() {
        if(m_manufactureRoot != null && UIManager.Instance != null) {
            UIManager.PositionOnScreen(m_props.BackButtonTransform, UIManager.ScreenPosition.LOWER_LEFT);
            UIManager.PositionOnScreen(m_props.LeftBorderTransform, UIManager.ScreenPosition.UPPER_LEFT);
            UIManager.PositionOnScreen(m_props.RightBorderTransform, UIManager.ScreenPosition.UPPER_RIGHT);

            Transform trans = m_props.TopBorderTransform;
            if(trans != null) {
                UIManager.PositionOnScreen(trans, UIManager.ScreenPosition.UPPER_CENTER);
                // The transform is detached so the scale is set without the parent's scale.
                // Reattaching it through the parent property keeps that world size.
                Transform parent = trans.parent;
                trans.parent = null;
                Vector3 scale = trans.localScale;
                // The border width grows with the screen. With Screen.width 1024 and parent
                // lossyScale.x 1, the scale is (1024 - 724) / 300 = 1.0, and at a width of 1324 it
                // becomes 2.0.
                scale.x = ((Screen.width - 724f * parent.lossyScale.x) / 300f);
                trans.localScale = scale;
                trans.parent = parent;
            }

            Transform expBar = m_props.PlaceTimeBarTransform;
            if(expBar != null) {
                Transform parent = expBar.parent;
                expBar.parent = null;
                Vector3 scale = expBar.localScale;
                // Same detach and stretch as the border. With Screen.width 1024 and parent
                // lossyScale.x 1, the scale is (1024 - 165) / 859 = 1.0.
                scale.x = ((Screen.width - 165f * parent.lossyScale.x) / 859f);
                expBar.localScale = scale;
                expBar.parent = parent;
            }
            // The center is positioned last, after the border changes.
            UIManager.PositionOnScreen(m_props.CenterTransform, UIManager.ScreenPosition.MIDDLE_CENTER);
        }
    }

    /// <summary>
    /// Caches the name, image, border, description and requirement text parts, and adds wrapping
    /// UIPanels to the description and requirements. It then blanks the amount and clears
    /// everything through _OnSelectItem(null), so nothing shows until an item is selected.
    /// </summary>
    private void _InitializeInformationPanel() {
        if(m_manufactureRoot != null) {
            // initialize name
            if(m_props.NameTransform != null) {
                m_selectedTechName = m_props.NameTransform.GetComponent<TextMesh>();
                // Moves the name onto the 3-GUI sorting layer at order 4, the same as the
                // description text, so it draws above the panel art.
                ResourceLib.ChangeSortingLayer(m_props.NameTransform, "3-GUI", 4);
            }

            // initialize item image and border
            if(m_props.ItemImageTransform != null) {
                m_selectedTechRend = m_props.ItemImageTransform.GetComponent<SpriteRenderer>();
                m_borderRend = m_props.ItemImageTransform.FindChild("border").
                    GetComponent<SpriteRenderer>();
            }

            // initialize description
            if(m_props.DescriptionTransform != null) {
                m_selectedTechDesc = m_props.DescriptionTransform.gameObject.AddComponent<UIPanel>();
                // The description and requirements get a UIPanel with font size 15 and upper-left
                // anchoring, and the TextMesh in its child named "Text" is cached. That child must
                // exist, because FindChild is not null-checked here.
                m_selectedTechDesc.Initialize("default", 15, TextAlignment.Left, TextAnchor.UpperLeft);
                m_selectedDescMesh = m_selectedTechDesc.transform.FindChild("Text").GetComponent<TextMesh>();
                ResourceLib.ChangeSortingLayer(m_selectedTechDesc.transform.FindChild("Text"), "3-GUI", 4);
            }

            // initialize requirements
            if(m_props.RequirementTransform != null) {
                m_selectedTechReqs = m_props.RequirementTransform.gameObject.AddComponent<UIPanel>();
                m_selectedTechReqs.Initialize("default", 15, TextAlignment.Left, TextAnchor.UpperLeft);
                m_selectedReqsMesh = m_selectedTechReqs.transform.FindChild("Text").
                    GetComponent<TextMesh>();
            }

            // set empty amount
            if(m_props.AmountTransform != null && m_props.AmountTransform.gameObject != null) {
                // The quantity text starts empty. _OnSelectItem later writes m_objectCount into
                // it.
                TextMesh text = m_props.AmountTransform.gameObject.GetComponent<TextMesh>();
                if(text != null) {
                    text.text = string.Empty;
                }
            }

            // apply changes
            _OnSelectItem(null);
        }
    }

    /// <summary>
    /// Fills the info panel from the first reward of task: icon, type border, name, description,
    /// quantity, requirement text, turn count and owned amount. A null task clears the text, icon
    /// and border, and blanks the quantity.
    /// </summary>
    private void _OnSelectItem(NewManufacture task) {
        if(task != null) {
            if(m_selectedTechRend != null) {
                // Icon, border, name, description and owned amount all use Rewards.items[0], so
                // every task shown here needs at least one reward.
                m_selectedTechRend.sprite = task.Rewards.items[0].Icon;
            }

            if(m_borderRend != null) {
                if(task.Rewards.items[0] is Weapon) {
                    m_borderRend.sprite = ResourceLoader.
                        GetResource(SpriteID.WeaponIconBorder);
                } else if(task.Rewards.items[0] is Armor) {
                    m_borderRend.sprite = ResourceLoader.
                        GetResource(SpriteID.ArmorIconBorder);
                } else if(task.Rewards.items[0] is Tool) {
                    m_borderRend.sprite = ResourceLoader.
                        GetResource(SpriteID.ToolIconBorder);
                }
            }

            // change name
            if(m_selectedTechName != null) {
                string name = task.Rewards.items[0].Name;
                // Only single underscores are replaced here. A double underscore therefore becomes
                // two spaces in the name line.
                m_selectedTechName.text = name.Replace("_", " ");
            }
            // change description
            if(m_selectedDescMesh != null) {
                m_selectedDescMesh.text = task.Rewards.items[0].Description;
                // Character and font size are applied after the text is set, then TextWrap reflows
                // the text at those sizes.
                m_selectedDescMesh.GetComponentInChildren<TextMesh>().characterSize = 12;
                m_selectedDescMesh.GetComponentInChildren<TextMesh>().fontSize = 15;

                if(m_selectedTechDesc != null) {
                    m_selectedTechDesc.TextWrap();
                }
            }

            // The quantity label shows m_objectCount, which is 1 after switching panels and keeps
            // its value when the same list is refilled.
            m_props.AmountTransform.gameObject.GetComponent<TextMesh>().text = m_objectCount.ToString();

            // change reqs
            if(m_selectedReqsMesh != null) {
                // Each requirement becomes a line of the form amount, space, name. The double
                // underscore is replaced before the single one, so "Iron__Ore" becomes "Iron Ore"
                // rather than "Iron  Ore".
                List<string> newStringList = new List<string>();

                if(task.Requirements.items != null) {
                    for(int i = 0; i < task.Requirements.items.Length; i++) {

                        string name = task.Requirements.items[i].Name;
                            name = name.Replace("__", " ");
                            name = name.Replace("_", " ");
                        newStringList.Add(task.Requirements.items[i].Amount.ToString() + " " + name);
                    }
                }

                // The time line appears only with a hero and uses the plural when daysToFinish is
                // above 1. A result of 1 gives "Time cost : 1 day" followed by a line break.
                string turnUnit = string.Empty;
                string final = string.Empty;
                if(m_hero != null) {
                    if( task.CheckStatus(m_hero).daysToFinish > 1 )
                        turnUnit = " days \n";
                    else
                        turnUnit = " day \n";
                    final = "Time cost : " +
                            task.CheckStatus(m_hero).daysToFinish.ToString() + turnUnit;
                }
                // Requirement lines are joined by newlines, with none after the last line. Three
                // requirements give two separators.
                for(int i = 0; i < newStringList.Count; i++) {
                    final += newStringList[i];
                    if(i+1 < newStringList.Count)
                        final += "\n";
                }
                m_selectedReqsMesh.text = final;
                if(m_selectedTechReqs != null) {
                    m_selectedTechReqs.TextWrap();
                }
            }
            if(m_props.PrimaryInfoScreen != null) {
                // The turns label reads m_currentTask rather than task. These are the same object
                // when called from _OnPanelItemTap, which passes m_currentTask.
                Transform turnsTrans = m_props.PrimaryInfoScreen.FindChild("turns");
                if(turnsTrans != null) {
                    TextMesh turnsMesh = turnsTrans.GetComponent<TextMesh>();
                    if(turnsMesh != null) {           
                        if(m_hero != null) {
                            // CheckStatus is called again for each read. A value of 3 gives "3
                            // Turns", and 1 or less gives the singular.
                            if( m_currentTask.CheckStatus(m_hero).daysToFinish > 1 )
                                turnsMesh.text = m_currentTask.CheckStatus(m_hero).daysToFinish.ToString() + " Turns";
                            else
                                turnsMesh.text = m_currentTask.CheckStatus(m_hero).daysToFinish.ToString() + " Turn";
                        }
                        else { 
                            turnsMesh.text = string.Empty;
                        }
                    }
                }
                // The inventory label shows how many of the reward item are already owned, for
                // example "You have : 2".
                Transform svItemTrans = m_props.PrimaryInfoScreen.FindChild("inventory");

                if(svItemTrans != null) {
                    TextMesh svItemText = svItemTrans.GetComponent<TextMesh>();
                    if(svItemText != null && GameManager.Instance != null) {
                        // The number is appended to the string through C# string concatenation,
                        // which calls ToString on the count.
                        svItemText.text = "You have : " +
                            GameManager.Instance.Inventory.Amount(task.Rewards.items[0]);
                    }
                }
            }


        } else {
            // Clearing path, used at start-up. The turns and inventory labels are left as they
            // are.
            if(m_selectedTechName != null) {
                m_selectedTechName.text = string.Empty;
            }
            if(m_selectedDescMesh != null) {
                m_selectedDescMesh.text = string.Empty;
            }
            if(m_selectedReqsMesh != null) {
                m_selectedReqsMesh.text = string.Empty;
            }
            if(m_selectedTechRend != null) {
                m_selectedTechRend.sprite = null;
            }
            if(m_borderRend != null) {
                m_borderRend.sprite = null;
            }

            // Assumes the amount transform and its TextMesh exist. This path runs for every
            // selection, including the initial clear.
            m_props.AmountTransform.gameObject.GetComponent<TextMesh>().text = string.Empty;
        }
    }

    /// <summary>
    /// Rebuilds only the parts that depend on quantity after the arrows change it: the requirement
    /// tiles, the requirement text and the turn label. The name, image and description stay as they
    /// were. It returns early when no task is selected.
    /// </summary>
    private void _UpdateInfoPanel() {
        NewTask nTask = m_currentTask;
        if(nTask == null) {
            return;
        }

        // The tiles are rebuilt first, so their owned and required numbers match the task just
        // rebuilt by _UpdateTask.
        _PopulateResList();

        // change reqs
        if(m_selectedReqsMesh != null) {
            // Builds the same requirement text as _OnSelectItem, including the "__" and "_"
            // replacement order and the singular or plural time line.
            List<string> newStringList = new List<string>();

            if(nTask.Requirements.items != null) {
                for(int i = 0; i < nTask.Requirements.items.Length; i++) {
                    string name = nTask.Requirements.items[i].Name;
                        name = name.Replace("__", " ");
                        name = name.Replace("_", " ");

                    newStringList.Add(nTask.Requirements.items[i].Amount.ToString() + " " + name);
                }
            }

            string turnUnit = string.Empty;
            string final = string.Empty;
            if(m_hero != null) {
                if( nTask.CheckStatus(m_hero).daysToFinish > 1 )
                    turnUnit = " days \n";
                else
                    turnUnit = " day \n";
                final = "Time cost : " +
                        nTask.CheckStatus(m_hero).daysToFinish.ToString() + turnUnit;
            }
            for(int i = 0; i < newStringList.Count; i++) {
                final += newStringList[i];
                if(i+1 < newStringList.Count)
                    final += "\n";
            }
            m_selectedReqsMesh.text = final;
            if(m_selectedTechReqs != null) {
                m_selectedTechReqs.TextWrap();
            }
        }
        if(m_props.PrimaryInfoScreen != null) {
            Transform turnsTrans = m_props.PrimaryInfoScreen.FindChild("turns");
            if(turnsTrans != null) {
                TextMesh turnsMesh = turnsTrans.GetComponent<TextMesh>();
                if(turnsMesh != null) {           
                    if(m_hero != null) {
                        if( m_currentTask.CheckStatus(m_hero).daysToFinish > 1 )
                            turnsMesh.text = m_currentTask.CheckStatus(m_hero).daysToFinish.ToString() + " Turns";
                        else
                            turnsMesh.text = m_currentTask.CheckStatus(m_hero).daysToFinish.ToString() + " Turn";
                    }
                    else { 
                        turnsMesh.text = string.Empty;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds the info panel, then the main list slider, container and arrows, then the same set
    /// for the on-going list, then the requirement tile container. It finishes by filling the list,
    /// because filling needs these containers and selects the first item.
    /// </summary>
    private void _InitializePanels() {
        if(m_manufactureRoot != null) {
			// Runs first so the cached text parts exist before _PopulateList selects an item and
			// writes into them.
			_InitializeInformationPanel();
			
            // Initialize Slider [stores slider component]
            Transform sliderTrans = m_props.SliderTransform;
            if(sliderTrans != null) {
                // If the slider transform is missing, m_slider stays null. The panel container is
                // then linked to a null slider.
                m_slider = sliderTrans.gameObject.AddComponent<UISlider>();
                // should always be 0.825 represent 4 items on list
                m_slider.Initialize(0.825f);

                // The starting position is 1.0, the same value _PopulateList resets to on each
                // refill.
                m_slider.PositionPercentage = 1.0f;

                // cache scroll bar change animation info
                Transform innerTrans = sliderTrans.FindChild("BG");
                if(innerTrans != null) {
                    m_scrollBarRenderer = innerTrans.GetComponent<SpriteRenderer>();
                    if(m_scrollBarRenderer != null) {
                        // The idle sprite is taken from the prefab's "BG" child before anything
                        // changes it, so it can be restored after scrolling.
                        m_unTappedSprite = m_scrollBarRenderer.sprite;
                    }
                    m_tappedSprite = ResourceLoader.GetResource(SpriteID.SliderSelected);
                }
            }
            Transform panelTrans = m_props.PanelTransform;
            if(panelTrans != null) {
                m_panelContainer = panelTrans.gameObject.AddComponent<UIPanelContainer>();
                m_panelContainer.Initialize(UIPanelContainer.ContainerTypes.VERTICAL);
                // The container and slider are linked here. Their visibility is decided later by
                // _SliderSetActive from IsPanelScrollable.
                m_panelContainer.Slider = m_slider;
            }
            Transform upTrans = m_props.ScrollUpButtonTransform;
            if(upTrans != null) {
                // The arrows only get colliders, with no tap handlers. Scrolling happens when
                // _UpdateSliderButtons hands a touch that lands on them to the slider.
                m_upButton = upTrans.gameObject.AddComponent<UIElement>();
                m_upButton.InitializeCollider();
            }
            Transform downTrans = m_props.ScrollDownButtonTransform;
            if(downTrans != null) {
                m_downButton = downTrans.gameObject.AddComponent<UIElement>();
                m_downButton.InitializeCollider();
            }




            // subpanel
            Transform altSliderTrans = m_props.AltSliderTransform;
            // The on-going list mirrors the main list, using 0.825 and a starting position of 1.0,
            // with its own sprites and arrows.
            if(altSliderTrans != null) {
                m_altSlider = altSliderTrans.gameObject.AddComponent<UISlider>();
                m_altSlider.Initialize(0.825f);

                m_altSlider.PositionPercentage = 1.0f;

                Transform innerTrans = altSliderTrans.FindChild("BG");
                if(innerTrans != null) {
                    m_altScrollBarRenderer = innerTrans.GetComponent<SpriteRenderer>();
                    if(m_altScrollBarRenderer != null) {
                        m_altUnTappedSprite = m_altScrollBarRenderer.sprite;
                    }
                    m_altTappedSprite = ResourceLoader.GetResource(SpriteID.SliderSelected);
                }
            }
            Transform altPanelTrans = m_props.AltPanelTransform;
            if(altPanelTrans != null) {
                m_altPanelContainer = altPanelTrans.gameObject.AddComponent<UIPanelContainer>();
                m_altPanelContainer.Initialize(UIPanelContainer.ContainerTypes.VERTICAL);
                m_altPanelContainer.Slider = m_altSlider;
            }
            Transform altUpTrans = m_props.AltScrollUpButtonTransform;
            if(altUpTrans != null) {
                m_altUpButton = altUpTrans.gameObject.AddComponent<UIElement>();
                m_altUpButton.InitializeCollider();
            }
            Transform altDownTrans = m_props.AltScrollDownButtonTransform;
            if(altDownTrans != null) {
                m_altDownButton = altDownTrans.gameObject.AddComponent<UIElement>();
                m_altDownButton.InitializeCollider();
            }




            // items needed
            // subpanel
            Transform parentTrans = m_props.PrimaryInfoScreen;
            // The requirement tile container lives at PrimaryInfoScreen / RequirementPanelx /
            // RequirementsBox1. If either child is missing, _PopulateResList does nothing.
            Transform reqPanelEven = parentTrans.transform.FindChild("RequirementPanelx");
            if(reqPanelEven != null) {   
                Transform resPanelEven = reqPanelEven.FindChild("RequirementsBox1");
                if(resPanelEven != null) {
                    m_resPanelContainerEven = resPanelEven.gameObject.AddComponent<UIPanelContainer>();
                    m_resPanelContainerEven.Initialize(UIPanelContainer.ContainerTypes.VERTICAL);
                    m_resPanelContainerEven.Slider = m_sliderEven;
                }
            }




            // Fills the list for the current tab, and fills the on-going list if it is visible.
            _PopulateList();
        }
    }

    /// <summary>
    /// Refills the craftable list with panels for the selected tab, selects the first one and shows
    /// the slider only if the list can scroll. It then refills the on-going list when its container
    /// is active.
    /// </summary>
    private void _PopulateList() {
        if(m_panelContainer != null) {
            // Clearing and resetting the slider come before the null check on the task list, so a
            // missing list leaves an empty container with the slider at 1.0.
            m_panelContainer.ClearContainer();

            m_slider.PositionPercentage = 1.0f;

            // A new dictionary is needed before any panel is created, because _CreatePanel
            // registers each panel in it.
            m_itemToObjDict = new Dictionary<GameObject, NewManufacture>();

            if(m_manufactureTasks == null) {
                return;
            }

            // Panels are added in task-list order, filtered by the first reward's type. The last
            // branch covers the Tools tab.
            if(m_tabSelected == TabType.Weapons) {
                for(int i = 0; i < m_manufactureTasks.Count; i++) {
                    if(m_manufactureTasks[i].Rewards.items[0] is Weapon) {
                        m_panelContainer.AddPanel(_CreatePanel(m_manufactureTasks[i]));
                    }
                }
            } else if(m_tabSelected == TabType.Armor) {
                for(int i = 0; i < m_manufactureTasks.Count; i++) {
                    if(m_manufactureTasks[i].Rewards.items[0] is Armor) {
                        m_panelContainer.AddPanel(_CreatePanel(m_manufactureTasks[i]));
                    }
                }
            } else {
                for(int i = 0; i < m_manufactureTasks.Count; i++) {
                    if(m_manufactureTasks[i].Rewards.items[0] is Tool) {
                        m_panelContainer.AddPanel(_CreatePanel(m_manufactureTasks[i]));
                    }
                }
            }

            // update the first item selected
            if(m_panelContainer.PanelCount > 0) {
                // Selecting the first panel goes through the same tap handler, so the info panel,
                // tiles, quantity and buttons follow the new tab. With no panels, the previous
                // task stays current.
                _OnPanelItemTap(m_panelContainer.GetPanels()[0].gameObject, null);
            }

            // Gives every new text mesh the masked shader and GUI sorting layer, so text is
            // clipped by the scroll area.
            _InitializeTexts(m_panelContainer.transform);

            // The slider and the parent of the down arrow are shown only when the panels overflow
            // the container.
            _SliderSetActive(m_panelContainer.IsPanelScrollable);
        }

        // onGoing manufactures
        if(m_altPanelContainer != null && m_altPanelContainer.gameObject.activeInHierarchy) {
            // The on-going list is rebuilt only while it is visible in the hierarchy, that is,
            // after _ChangeShownFolders has switched to the manufacturing view.
            m_altPanelContainer.ClearContainer();

            m_altSlider.PositionPercentage = 1.0f;

            // Fetches the unlocked heroes again on each refill, so the list shows their current
            // tasks.
            m_heroList = UnitBuilder.GetUnlockedHeroList().ToList();

            if(m_heroList != null) {
                for(int i = 0; i < m_heroList.Count; i++) {
                    // Only heroes whose current task is a NewManufacture get a panel. Heroes doing
                    // other tasks are left out.
                    if(m_heroList[i].CurrentTask != null && m_heroList[i].CurrentTask is NewManufacture) {
                        m_altPanelContainer.AddPanel(_CreatePanelForOnGoing(m_heroList[i]));
                    }
                }
            }

            _InitializeTexts(m_altPanelContainer.transform);

            _AltSliderSetActive(m_altPanelContainer.IsPanelScrollable);
        }
    }

    /// <summary>
    /// Rebuilds the requirement tiles for m_currentTask, two requirements per tile, then updates
    /// the main slider's visibility.
    /// </summary>
    private void _PopulateResList() {
        if(m_resPanelContainerEven != null) {
            m_resPanelContainerEven.ClearContainer();

            if(m_currentTask != null) {
                if(m_currentTask.Requirements.items != null) {
                    // Steps by 2. Five requirements give i = 0, 2 and 4, so three tiles are made,
                    // and the last has an empty second slot.
                    for(int i = 0; i < m_currentTask.Requirements.items.Length; i += 2) {
                        Item item1 = null;
                        Item item2 = null;

                        if(m_currentTask.Requirements.items[i] != null) {
                            item1 = m_currentTask.Requirements.items[i];
                        }
                        // The second slot is filled only when index i + 1 is inside the array and
                        // not null.
                        if(i+1 < m_currentTask.Requirements.items.Length) {
                            if(m_currentTask.Requirements.items[i+1] != null) {
                                item2 = m_currentTask.Requirements.items[i+1];
                            }
                        }

                        // _CreateReqPanel makes one tile from the pair, and shows the second half
                        // only when item2 is set.
                        m_resPanelContainerEven.AddPanel(_CreateReqPanel(item1, item2));
                    }
                }
            }

            _InitializeTexts(m_resPanelContainerEven.transform);

            // The main slider's visibility follows the craftable list, so it is set again after
            // each selection.
            _SliderSetActive(m_panelContainer.IsPanelScrollable);
        }
    }

    /// <summary>
    /// Shows or hides the main slider together with the parent of the down arrow. It stops after
    /// the slider if the arrow or its parent is missing.
    /// </summary>
    private void _SliderSetActive(bool isActive) {
        if(m_slider == null || m_slider.gameObject == null) {
            return;
        }

        m_slider.gameObject.SetActive(isActive);

        // These checks let the slider be toggled even when the arrow group is absent.
        if(m_downButton == null || m_downButton.transform == null || m_downButton.transform.parent == null) {
            return;
        }

        m_downButton.transform.parent.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// Same as _SliderSetActive, for the on-going list's slider and arrow group.
    /// </summary>
    private void _AltSliderSetActive(bool isActive) {
        if(m_altSlider == null || m_altSlider.gameObject == null) {
            return;
        }

        m_altSlider.gameObject.SetActive(isActive);

        if(m_altDownButton == null || m_altDownButton.transform == null || m_altDownButton.transform.parent == null) {
            return;
        }

        m_altDownButton.transform.parent.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// Builds one craftable list panel. Tools use the base prefab, and weapons and armor the equip
    /// prefab. The panel gets a background set by status, the reward icon and name, and, for
    /// non-tools, a stat line and an element icon. It is then registered in m_itemToObjDict and
    /// returned. It returns null if the prefab did not load.
    /// </summary>
    private UIPanel _CreatePanel(NewManufacture itemTask) {
        GameObject panelObj = null;
        // Every type other than Tool falls into the equip branch, so the stat code below treats
        // any non-weapon as armor.
        if(itemTask.Rewards.items[0] is Tool) {
            panelObj = ResourceLoader.GetResource(PrefabID.ItemPanelBase);
        } else {
            panelObj = ResourceLoader.GetResource(PrefabID.ItemPanelEquip);
        }
        if(panelObj != null) {
            // The panel is named after the task, which makes it easy to find in the hierarchy.
            panelObj.name = itemTask.Name;
            UIPanel panel = panelObj.AddComponent<UIPanel>();
            panel.Initialize();
            // Tapping shows the selected sprite, and taps are routed to _OnPanelItemTap with the
            // panel's GameObject.
            panel.UseSpriteChangeAnimation(ResourceLoader.GetResource(SpriteID.PanelResearchSelected), false);
            panel.SetDelegate(_OnPanelItemTap);

            // change root image
            Transform panelRootTrans = panelObj.transform.FindChild("root");
            if(panelRootTrans != null) {
                SpriteRenderer panelRootRend = panelRootTrans.GetComponent<SpriteRenderer>();
                // With a hero, the background shows whether the hero could start the task now.
                // Without a hero, every panel uses the clear background.
                if(m_hero != null) {
                    if(itemTask.CheckStatus(m_hero).AllOkay) {
                        panelRootRend.sprite = ResourceLoader.GetResource(SpriteID.PanelClear);
                    } else {
                        panelRootRend.sprite = ResourceLoader.GetResource(SpriteID.PanelNotClear);
                    }
                } else {
                    panelRootRend.sprite = ResourceLoader.GetResource(SpriteID.PanelClear);
                }
            }

            // change resource image
            Transform itemTrans = panelObj.transform.FindChild("root/Item");
            if(itemTrans != null) {
                SpriteRenderer itemRend = itemTrans.GetComponent<SpriteRenderer>();
                if(itemRend != null) {
                    itemRend.sprite = itemTask.Rewards.items[0].Icon;
                }
            }

            // change resource text
            Transform nameTrans = panelObj.transform.FindChild("root/Name");
            if(nameTrans != null) {
                TextMesh nameMesh = nameTrans.GetComponent<TextMesh>();
                if(nameMesh != null) {
                    string name = itemTask.Rewards.items[0].Name;
                        // In list panels a double underscore becomes a line break, so
                        // "Long__Sword" shows on two lines. The single underscore is replaced
                        // after it.
                        name = name.Replace("__", "\n");
                        name = name.Replace("_", " ");
                    nameMesh.text = name;
                }
            }
            // change sub-resource text
            if(!(itemTask.Rewards.items[0] is Tool)) {
                Transform baseTrans = panelObj.transform.FindChild("root/baseValue");
                if(baseTrans != null) {
                    TextMesh baseMesh = baseTrans.GetComponent<TextMesh>();
                    if(baseMesh != null) {
                        if(itemTask.Rewards.items[0] is Weapon) {
                            baseMesh.text = "ATK: " + ((Weapon)itemTask.Rewards.items[0]).Attack.ToString();
                        } else {
                            baseMesh.text = "DEF: " + ((Armor)itemTask.Rewards.items[0]).Defense.ToString();
                        }
                    }
                }
                Transform subTrans = panelObj.transform.FindChild("root/element");
                if(subTrans != null) {
                    SpriteRenderer subRend = subTrans.GetComponent<SpriteRenderer>();
                    if(subRend != null) {
                        if(itemTask.Rewards.items[0] is Weapon) {
                            // GetAffinitySpriteID turns the element into a sprite ID, which is
                            // then loaded like any other sprite.
                            subRend.sprite = ResourceLoader.GetResource(ResourceLoader.GetAffinitySpriteID(((Weapon)itemTask.Rewards.items[0]).Element));
                        } else {
                            subRend.sprite = ResourceLoader.GetResource(ResourceLoader.GetAffinitySpriteID(((Armor)itemTask.Rewards.items[0]).Element));
                        }
                    }
                }
            }

            // add to dict
            m_itemToObjDict.Add(panelObj, itemTask);

            return panel;
        }

        return null;
    }

    /// <summary>
    /// Builds one requirement tile holding up to two items. Each half shows the icon, the name with
    /// "__" turned into a line break, and the text "required/owned". A half turns to the
    /// insufficient sprite when the inventory holds less than required.
    /// </summary>
    private UIPanel _CreateReqPanel(Item item1, Item item2) {
        // With no first item, no tile is made and null is returned.
        if(item1 == null) { return null; }
        GameObject panelObj = ResourceLoader.GetResource(PrefabID.RequirementTile);
        if(panelObj != null) {
            panelObj.name = item1.Name;
            UIPanel panel = panelObj.AddComponent<UIPanel>();
            panel.Initialize();

            Transform rootOneTrans = panelObj.transform.FindChild("root1");
            if(rootOneTrans != null) {
                SpriteRenderer rendOne = rootOneTrans.GetComponent<SpriteRenderer>();
                // A half is marked insufficient only when the inventory holds fewer than the
                // required amount. Equal amounts keep the normal sprite.
                if(rendOne != null &&
                   GameManager.Instance != null &&
                   GameManager.Instance.Inventory.Amount(item1) < item1.Amount) {
                    rendOne.sprite = ResourceLoader.GetResource(SpriteID.PanelInventoryInsufficient);
                }
                Transform itemTrans = rootOneTrans.FindChild("Item");
                if(itemTrans != null) {
                    SpriteRenderer itemRend = itemTrans.GetComponent<SpriteRenderer>();
                    if(itemRend != null) {
                        itemRend.sprite = item1.Icon;
                    }
                }
                Transform nameTrans = rootOneTrans.FindChild("Text");
                if(nameTrans != null) {
                    TextMesh nameMesh = nameTrans.GetComponent<TextMesh>();
                    if(nameMesh != null) {
                        string name = item1.Name;
                            name = name.Replace("__", "\n");
                            name = name.Replace("_", " ");
                        nameMesh.text = name.ToString();
                    }
                }

                Transform numTrans = rootOneTrans.FindChild("Number");
                if(numTrans != null) {
                    TextMesh numMesh = numTrans.GetComponent<TextMesh>();
                    if(numMesh != null && GameManager.Instance != null) {
                        // The text is required first, then owned. Needing 3 with 5 in stock shows
                        // "3/5".
                        numMesh.text = item1.Amount + "/" + GameManager.Instance.Inventory.Amount(item1);
                    }
                }
            }
            if(item2 != null) {
                Transform rootTwoTrans = panelObj.transform.FindChild("root2");
                if(rootTwoTrans != null) {
                    if(rootTwoTrans.gameObject != null) {
                        // The second half is turned on here only when item2 exists, and is
                        // otherwise left as the prefab has it.
                        rootTwoTrans.gameObject.SetActive(true);
                    }
                    SpriteRenderer rendTwo = rootTwoTrans.GetComponent<SpriteRenderer>();
                    if(rendTwo != null &&
                       GameManager.Instance != null &&
                       GameManager.Instance.Inventory.Amount(item2) < item2.Amount) {
                        rendTwo.sprite = ResourceLoader.GetResource(SpriteID.PanelInventoryInsufficient);
                    }
                    Transform itemTrans = rootTwoTrans.FindChild("Item");
                    if(itemTrans != null) {
                        SpriteRenderer itemRend = itemTrans.GetComponent<SpriteRenderer>();
                        if(itemRend != null) {
                            itemRend.sprite = item2.Icon;
                        }
                    }
                    Transform nameTrans = rootTwoTrans.FindChild("Text");
                    if(nameTrans != null) {
                        TextMesh nameMesh = nameTrans.GetComponent<TextMesh>();
                        if(nameMesh != null) {
                            string name = item2.Name;
                                name = name.Replace("__", "\n");
                                name = name.Replace("_", " ");
                            nameMesh.text = name.ToString();
                        }
                    }
                    Transform numTrans = rootTwoTrans.FindChild("Number");
                    if(numTrans != null) {
                        TextMesh numMesh = numTrans.GetComponent<TextMesh>();
                        if(numMesh != null && GameManager.Instance != null) {
                            numMesh.text = item2.Amount + "/" + GameManager.Instance.Inventory.Amount(item2);
                        }
                    }
                }
            }


            return panel;
        }

        return null;
    }

    /// <summary>
    /// Builds one on-going panel for a hero: the hero's icon and name, the product icon, a
    /// "Manufacturing: " line from the first reward's name, and the days remaining.
    /// </summary>
    private UIPanel _CreatePanelForOnGoing(NewHero hero) {
        if(hero == null) { return null; }

        GameObject panelObj = ResourceLoader.GetResource(PrefabID.OnGoingPanel);
        if(panelObj != null) {
            // Callers only pass heroes whose CurrentTask is a NewManufacture, so CurrentTask is
            // not null here.
            panelObj.name = hero.CurrentTask.Name;
            UIPanel panel = panelObj.AddComponent<UIPanel>();
            panel.Initialize();

            // The background sprite is set on the panel root itself, unlike the list panels, which
            // use a "root" child.
            SpriteRenderer panelRend = panel.GetComponent<SpriteRenderer>();
            if(panelRend != null) {
                panelRend.sprite = ResourceLoader.GetResource(SpriteID.OngoingMan);
            }

            Transform unitIcon = panelObj.transform.FindChild("UnitIcon");
            if(unitIcon != null) {
                SpriteRenderer iconRend = unitIcon.GetComponent<SpriteRenderer>();
                if(iconRend != null) {
                    iconRend.sprite = ResourceLoader.GetResource(hero.Icon);
                }
            }

            Transform objective = panelObj.transform.FindChild("ObjIcon");
            if(objective != null) {
                SpriteRenderer objRend = objective.GetComponent<SpriteRenderer>();
                if(objRend != null) {
                    NewManufacture man = null;
                    if(hero.CurrentTask is NewManufacture) {
                        man = (NewManufacture)hero.CurrentTask;
                    }
                    objRend.sprite = man.Product.Icon;
                }
            }

            Transform nameTrans = panelObj.transform.FindChild("Name");
            if(nameTrans != null) {
                TextMesh nameMesh = nameTrans.GetComponent<TextMesh>();
                if(nameMesh != null) {
                    nameMesh.text = hero.Name;
                }
            }

            Transform desTrans = panelObj.transform.FindChild("ObjDesc");
            if(desTrans != null) {
                TextMesh desMesh = desTrans.GetComponent<TextMesh>();
                if(desMesh != null) {
                    string text = hero.CurrentTask.Rewards.items[0].Name;
                        text = text.Replace("__", " ");
                        text = text.Replace("_", " ");
                    desMesh.text = "Manufacturing: " + text;
                }
            }

            Transform turnTrans = panelObj.transform.FindChild("Turns");
            if(turnTrans != null) {
                TextMesh turnMesh = turnTrans.GetComponent<TextMesh>();
                if(turnMesh != null) {
                    string tFilter = string.Empty;
                    // More than one day uses "days left". One day, or zero, uses "day left".
                    if(hero.CurrentTask.DaysRemaining > 1)
                        tFilter = " days left";
                    else
                        tFilter = " day left";

                    // A task with 4 days remaining shows "4 days left".
                    turnMesh.text = hero.CurrentTask.DaysRemaining + tFilter;
                }
            }

            return panel;
        }
        return null;
    }

    /// <summary>
    /// Handles a tap on a craftable panel, and also the automatic first selection. It moves the
    /// highlight and overlay to the new panel, resets the quantity when a panel was selected
    /// before, and resolves the task. It then rebuilds the task for the quantity and refreshes the
    /// info, tiles and buttons in that order.
    /// </summary>
    private void _OnPanelItemTap(GameObject objTapped, string text) {
        UIPanel panel = objTapped.GetComponent<UIPanel>();
        Transform overlay = null;
        if(panel != null) {
            // The previous panel's sprite and overlay are reset before the new one is highlighted,
            // so only one panel looks selected.
            if(m_previousPanelTapped != null) {
                m_previousPanelTapped.ResetSprite();
                overlay = m_previousPanelTapped.transform.FindChild("root/overlay");
                if(overlay != null && overlay.gameObject != null) {
                    overlay.gameObject.SetActive(false);
                }
                // The quantity goes back to 1 only when some panel was selected before. The very
                // first selection keeps the starting count of 1.
                m_objectCount = 1;
            }

            // Selecting the panel and showing its overlay mark it as the current choice, until the
            // next tap resets it.
            panel.SelectSprite();
            overlay = objTapped.transform.FindChild("root/overlay");
            if(overlay != null && overlay.gameObject != null) {
                overlay.gameObject.SetActive(true);
            }
            m_previousPanelTapped = panel;
        }  

        NewManufacture itemTask = null;
        // Objects that are not in the dictionary leave itemTask null, and the current task is then
        // kept rather than cleared.
        m_itemToObjDict.TryGetValue(objTapped, out itemTask);
        if(itemTask != null) {
            m_currentTask = itemTask;
        }
        // The task is rebuilt before the info is drawn, so the requirements and days shown are for
        // the current quantity.
        _UpdateTask();

        _OnSelectItem(m_currentTask);

        _PopulateResList();
        _UpdateButtons();
    }

    /// <summary>
    /// Sets the text of the TextMesh on textTrans. It does nothing when the transform or its
    /// TextMesh is missing.
    /// </summary>
    private void _ChangeText(Transform textTrans, string newText) {
        if(textTrans != null) {
            TextMesh newMesh = textTrans.GetComponent<TextMesh>();
            if(newMesh != null) {
                newMesh.text = newText;
            }
        }
    }

    /// <summary>
    /// Gives every TextMesh under textRoot the masked text shader and the 3-GUI sorting layer at
    /// order 10, above the order 4 used for the info panel texts. Mesh renderers without a TextMesh
    /// are skipped.
    /// </summary>
    private void _InitializeTexts(Transform textRoot) {
        if(textRoot != null) {
            MeshRenderer[] newRend = textRoot.GetComponentsInChildren<MeshRenderer>();
            for(int i = 0; i < newRend.Length; i++) {
                TextMesh mesh = newRend[i].transform.GetComponent<TextMesh>();
                if(mesh != null) {
                    // The shader is loaded from Resources once for each text mesh found, using the
                    // path "Test/MaskedText".
                    newRend[i].material.shader = Resources.Load<Shader>("Test/MaskedText");
                    ResourceLib.ChangeSortingLayer(newRend[i].transform, "3-GUI", 10);
                }
            }
        }
    }

    /// <summary>
    /// Advances whichever sliders and containers are active. The requirement container only scrolls
    /// when it holds more than 2 tiles, which means more than 4 requirements.
    /// </summary>
    private void _UpdatePanel(float deltaTime) {
        if(m_slider != null && m_slider.gameObject.activeInHierarchy) {
            m_slider.UpdateSlider(deltaTime);
            _UpdateSliderButtons();
        }
        if(m_altSlider != null && m_altSlider.gameObject.activeInHierarchy) {
            m_altSlider.UpdateSlider(deltaTime);
            _UpdateAltSliderButtons();
        }
        if(m_panelContainer != null && m_panelContainer.gameObject.activeInHierarchy) {
            m_panelContainer.UpdateContainer(deltaTime);
        }
        if(m_altPanelContainer != null && m_altPanelContainer.gameObject.activeInHierarchy) {
            m_altPanelContainer.UpdateContainer(deltaTime);
        }
        // With 2 tiles or fewer, the requirement container is not updated, so it stays at its
        // initial layout.
        if(m_resPanelContainerEven != null && m_resPanelContainerEven.gameObject.activeInHierarchy && m_resPanelContainerEven.PanelCount > 2) {
            m_resPanelContainerEven.UpdateContainer(deltaTime);
        }
    }

    /// <summary>
    /// While the main slider is idle, a single touch that lands on either scroll arrow is handed to
    /// the slider by finger ID, and the background shows the idle sprite. While it is scrolling,
    /// the background shows the tapped sprite.
    /// </summary>
    private void _UpdateSliderButtons() {
        if(m_slider != null) {
            // The touch is only bound while not scrolling, so a second finger cannot take over a
            // scroll already in progress.
            if(!m_slider.IsScrolling) {
                // if not tapped already, then start tracking valid up or down taps
                if(TapHandler.TouchCount == 1 && UIManager.Instance != null) {
                    // The touch is converted to world space so it can be compared with the arrow
                    // colliders.
                    TapHandler.Touch newTouch = TapHandler.GetTouch(0);
                    Vector3 touchPos = UIManager.Instance.ScreentoWorldPos(newTouch.position);
                    // Both arrows are used here without null checks, so the main slider needs both
                    // scroll arrow transforms.
                    if(m_upButton.IsHit(touchPos) || m_downButton.IsHit(touchPos)) {
                        m_slider.SetTouchID(newTouch.fingerId);
                    }
                }
                // Restores the sprite cached in _InitializePanels.
                if(m_scrollBarRenderer != null) {
                    m_scrollBarRenderer.sprite = m_unTappedSprite;
                }
            } else {
                if(m_scrollBarRenderer != null) {
                    m_scrollBarRenderer.sprite = m_tappedSprite;
                }
            }
        }
    }

    /// <summary>
    /// Same as _UpdateSliderButtons for the on-going slider. Here each arrow is checked for null
    /// before it is hit-tested.
    /// </summary>
    private void _UpdateAltSliderButtons() {
        if(m_altSlider != null) {
            if(!m_altSlider.IsScrolling) {
                // if not tapped already, then start tracking valid up or down taps
                if(TapHandler.TouchCount == 1 && UIManager.Instance != null) {
                    TapHandler.Touch newTouch = TapHandler.GetTouch(0);
                    Vector3 touchPos = UIManager.Instance.ScreentoWorldPos(newTouch.position);
                    // Either arrow can start a scroll. A missing arrow simply never matches.
                    if((m_altUpButton != null && m_altUpButton.IsHit(touchPos)) || (m_altDownButton != null && m_altDownButton.IsHit(touchPos))) {
                        m_altSlider.SetTouchID(newTouch.fingerId);
                    }
                }
                if(m_altScrollBarRenderer != null) {
                    m_altScrollBarRenderer.sprite = m_altUnTappedSprite;
                }
            } else {
                if(m_altScrollBarRenderer != null) {
                    m_altScrollBarRenderer.sprite = m_altTappedSprite;
                }
            }
        }
    }

    /// <summary>
    /// Swaps the visible transforms for the current view, then refills the lists. The order
    /// matters: the on-going container must be active before _PopulateList, or its list is not
    /// rebuilt.
    /// </summary>
    private void _ChangeShownFolders() {
        // The craftable view shows the info screen, the slider and the on-going button. The
        // manufacturing view shows the on-going screen and the button that leads back to the list.
        if(m_view == View.Manufacturable) {
            m_props.OnGoingInfoScreenTransform.gameObject.SetActive(false);
            m_props.ManufactureListButtonTransform.gameObject.SetActive(false);

            m_props.PrimaryInfoScreen.gameObject.SetActive(true);
            m_props.SliderRootTransform.gameObject.SetActive(true);
            m_props.SliderBGTransform.gameObject.SetActive(true);
            m_props.OnGoingButtonTransform.gameObject.SetActive(true);
        } else { // currently manufacturing
            m_props.PrimaryInfoScreen.gameObject.SetActive(false);
            m_props.SliderRootTransform.gameObject.SetActive(false);
            m_props.SliderBGTransform.gameObject.SetActive(false);
            m_props.OnGoingButtonTransform.gameObject.SetActive(false);

            m_props.OnGoingInfoScreenTransform.gameObject.SetActive(true);
            m_props.ManufactureListButtonTransform.gameObject.SetActive(true);
        }

        // The refill also reselects the first craftable panel, which resets the quantity when a
        // panel was selected before.
        _PopulateList();
    }

    /// <summary>
    /// Adds a TapButton with type NONE. clickedSprite is the pressed sprite, and may be null for
    /// tabs. willUseAnim is used both as the animation check and as the start delegate, so a false
    /// result blocks both the press animation and, presumably, the end handler. It does nothing
    /// when the transform is null.
    /// </summary>
    private void _InitializeButton(Transform buttonTrans, Sprite clickedSprite, TapButton.TapDelegate tDeleg, TapButton.TapDelegate willUseAnim) {
        if(buttonTrans != null) {
            TapButton btnComp = buttonTrans.gameObject.AddComponent<TapButton>();
            btnComp.Initialize(UIButton.ButtonTypes.NONE);
            btnComp.UseSpriteChangeAnimation(clickedSprite);
            // A null check delegate, as passed for the create, on-going and list buttons, leaves
            // these buttons with no tappable gate.
            btnComp.SetAnimationCheckDelegate(willUseAnim);
            btnComp.SetStartDelegate(willUseAnim);
            btnComp.SetEndDelegate(tDeleg);
        }
    }
    #endregion

    #region Event Bindings
    /// <summary>
    /// Tutorial hooks. The cancel callback runs on every back exit, and the manufacture callback
    /// runs when a task passes its status check.
    /// </summary>
    public static void SetOnCancelTutorial(TutorialManager.TutorialDelegate tutDelegate) { s_onCancel = tutDelegate; }
    public static void ClearOnCancelTutorial() { s_onCancel = null; }
    public static void SetOnManufactureTutorial(TutorialManager.TutorialDelegate tutDelegate) { s_onManufacture = tutDelegate; }
    public static void ClearOnManufactureTutorial() { s_onManufacture = null; }
    #endregion

    #region Event Handlers
    /// <summary>
    /// Starts the exit. With the scale animation the exit happens when the scale-down ends, and
    /// without it the exit is immediate. The tutorial cancel callback runs right away in both
    /// cases, before the scene has left.
    /// </summary>
    private bool _OnBackButtonTap() {
        if(m_scaleAnim != null)
            m_scaleAnim.StartScaleDownAnimation(_ExitScene);
        else
            _ExitScene();

        // Returning true lets TapButton treat the tap as handled.
        if(s_onCancel != null) { s_onCancel(); }
        return true;
    }

    /// <summary>
    /// Asks the scene manager to leave the current scene, if there is one.
    /// </summary>
    private void _ExitScene() {
        if(SceneManager.Instance != null)
            SceneManager.Instance.ExitCurrentScene();
    }

    /// <summary>
    /// True when a task is selected and _CheckResources passes, which also requires a hero.
    /// </summary>
    private bool _IsManufactureTappable() {
        if(m_currentTask == null) { return false; }
        if(!_CheckResources()) { return false; }

        return true;
    }

    /// <summary>
    /// A tab is tappable only when it is not already selected and its count is above zero. The
    /// armor and tool checks follow the same rule.
    /// </summary>
    private bool _IsWeaponTabTappable() {
        if(m_tabSelected == TabType.Weapons) { return false; }
        if(m_weaponCount <= 0) { return false; }

        return true;
    }

    private bool _IsArmorTabTappable() {
        if(m_tabSelected == TabType.Armor) { return false; }
        if(m_armorCount <= 0) { return false; }

        return true;
    }

    private bool _IsToolTabTappable() {
        if(m_tabSelected == TabType.Tools) { return false; }
        if(m_toolCount <= 0) { return false; }

        return true;
    }

    /// <summary>
    /// The quantity cannot drop below 1. A missing task also blocks the tap.
    /// </summary>
    private bool _IsArrowDownTappable() {
        if(m_currentTask == null) { return false; }
        if(m_objectCount == 1) { return false; }

        return true;
    }

    /// <summary>
    /// The quantity can only rise while the resources for the current quantity are in stock and the
    /// count is below 999. The increase handler itself has no limit.
    /// </summary>
    private bool _IsArrowUpTappable() {
        if(m_currentTask == null) { return false; }
        if(!_CheckResources()) { return false; }
        // The exact value 999 is the limit that stops the increase.
        if(m_objectCount == 999) { return false; }

        return true;
    }

    /// <summary>
    /// Checks the hero and task status and either starts the handover or shows an error. It returns
    /// true in both cases.
    /// </summary>
    private bool _OnManufactureButtonTap() {
        _TryAssignTask();
        return true;
    }

    /// <summary>
    /// Selecting a tab redraws the tab sprites, then refills the list, which selects the first item
    /// of the new tab.
    /// </summary>
    private bool _OnWeaponTabTap() {
        m_tabSelected = TabType.Weapons;
        _ChangeTabSprites();
        _PopulateList();
        return true;        
    }

    private bool _OnArmorTabTap() {
        m_tabSelected = TabType.Armor;
        _ChangeTabSprites();
        _PopulateList();
        return true;
    }

    private bool _OnToolTabTap() {
        m_tabSelected = TabType.Tools;
        _ChangeTabSprites();
        _PopulateList();
        return true;
    }

    /// <summary>
    /// Adds one to the quantity, shows it, rebuilds the task at the new quantity, and refreshes the
    /// buttons and the requirement info. The 999 limit is enforced by _IsArrowUpTappable, not here.
    /// </summary>
    private bool _OnIncreaseTap() {
        // For example, going from 2 to 3 makes _UpdateTask ask TaskBuilder for a task of quantity
        // 3.
        m_objectCount++;

        m_props.AmountTransform.gameObject.GetComponent<TextMesh>().text = m_objectCount.ToString();

        _UpdateTask();
        _UpdateButtons();
        _UpdateInfoPanel();
        return true;
    }

    /// <summary>
    /// Same steps as the increase handler. At 1 it returns before changing anything.
    /// </summary>
    private bool _OnDecreaseTap() {
        if(m_objectCount <= 1) {
            return true;
        }

        m_objectCount--;

        m_props.AmountTransform.gameObject.GetComponent<TextMesh>().text = m_objectCount.ToString();

        _UpdateTask();
        _UpdateButtons();
        _UpdateInfoPanel();
        return true;
    }

    /// <summary>
    /// Switches to the on-going view, then shows and fills it through _ChangeShownFolders.
    /// </summary>
    private bool _OnOngoingManufactureButtonTap() {
        m_view = View.Manufacturing;
        _ChangeShownFolders();
        return true;
    }

    private bool _OnManufactureListButtonTap() {
        m_view = View.Manufacturable;
        _ChangeShownFolders();
        return true;
    }

    /// <summary>
    /// Replaces m_currentTask with a new task built by TaskBuilder for the first reward's ID and
    /// m_objectCount. If the first reward is none of the three types, the current task is kept
    /// unchanged.
    /// </summary>
    private void _UpdateTask() {
        if(m_currentTask == null) {
            return; 
        }

        // Only the first reward's type and ID carry over. The rest of the new task comes from
        // TaskBuilder.
        if(m_currentTask.Rewards.items[0] is Weapon) {
            m_currentTask = TaskBuilder.BuildManufactureWeaponTask(((Weapon)m_currentTask.Rewards.items[0]).ID, m_objectCount);
        } else if(m_currentTask.Rewards.items[0] is Armor) {
            m_currentTask = TaskBuilder.BuildManufactureArmorTask(((Armor)m_currentTask.Rewards.items[0]).ID, m_objectCount);
        } else if(m_currentTask.Rewards.items[0] is Tool) {
            m_currentTask = TaskBuilder.BuildManufactureToolTask(((Tool)m_currentTask.Rewards.items[0]).ID, m_objectCount);
        }
    }

    /// <summary>
    /// Does nothing without a task or a hero. If CheckStatus reports AllOkay, it ends the scene,
    /// after the scale-down animation when there is one, and calls the manufacture tutorial hook.
    /// Otherwise it shows an error for the status code.
    /// </summary>
    private void _TryAssignTask() {
        if(m_currentTask == null) {
                return; 
        }
        if(m_hero == null) {
            return;
        }

        // The status is taken once here, and the result drives both the success path and the error
        // choice.
        StatusData status = m_currentTask.CheckStatus(m_hero);
        if(status.AllOkay) {
            if(m_scaleAnim != null)
                m_scaleAnim.StartScaleDownAnimation(_EndScene);
            else
                _EndScene();

            if(s_onManufacture != null) { s_onManufacture(); }
        } else {
             // Missing stats and missing resources show the same requirements message, missing
             // fuel has its own message, and any other code shows nothing.
             switch(status.errCode) {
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
    /// Runs on exit after a successful check. It adds the task to the factory, assigns it to the
    /// hero, updates the idle heroes and the game UI, then leaves the scene. Nothing happens if no
    /// task is set.
    /// </summary>
    private void _EndScene() {
        if(m_currentTask != null) {
            // The building gets the task before the hero does, using the same instance that was
            // sized by _UpdateTask.
            _AddTaskToBuilding(m_currentTask);
            if(m_hero != null) {
                m_hero.AssignTask(m_currentTask, true);
            }

            // Idle heroes and the display are refreshed before the scene exits, so the new
            // assignment is shown on return.
            GameManager.Instance.UpdateIdleHeroes(GameManager.Instance.SelectedPlanetProperties);
            GameUIManager.Instance.UpdateDisplayInfo();

            // scene transition
            if(SceneManager.Instance != null)
                SceneManager.Instance.ExitCurrentScene();
        }
    }

    /// <summary>
    /// Adds the task to the first building named "Factory" on the Ship planet. If there is no such
    /// planet or building, it does nothing.
    /// </summary>
    private void _AddTaskToBuilding(NewManufacture newMan) {
        // The planet is fixed to PlanetID.Ship, not the selected planet used in _EndScene.
        NewPlanet curPlanet = PlanetBuilder.GetPlanet(PlanetID.Ship);
        if(curPlanet == null) {
                return; 
        }
        foreach(NewBuilding building in curPlanet.Buildings) {
            // Null buildings are skipped, and the loop stops at the first match, so only one
            // factory gets the task.
            if(building != null && building.Name == "Factory") {
                building.AddTask(newMan);
                return;
            }
        }
    }
    #endregion

    #region Helper Methods
    /// <summary>
    /// Sets the top label to the selected tab's enum name and gives that tab its selected sprite
    /// and the other two their unselected sprites. The sprites are skipped if any tab transform is
    /// missing, but the label is still set.
    /// </summary>
    private void _ChangeTabSprites() {
        TextMesh mesh;
        // change top label
        if(m_props.SelectLabelTransform != null) {
            mesh = m_props.SelectLabelTransform.gameObject.GetComponent<TextMesh>();
            if(mesh != null) {
                // The enum name is shown as it stands, for example "Weapons".
                mesh.text = m_tabSelected.ToString();
            }
        }

        // All three tabs must exist, because each renderer below is read without its own transform
        // check.
        if(m_props.WeaponTabTransform == null || 
           m_props.ArmorTabTransform == null ||
           m_props.ToolTabTransform == null) 
        {
            return;
        }

        // change tabs
        Sprite weaponSprite = null;
        Sprite armorSprite = null;
        Sprite toolSprite = null;
        // Every TabType value that can be selected has a case. Size would leave all three sprites
        // null.
        switch(m_tabSelected) {
            case TabType.Weapons: {
                    weaponSprite = ResourceLoader.GetResource(SpriteID.Man_WeaponSelected);
                    armorSprite = ResourceLoader.GetResource(SpriteID.Man_ArmorUnselected);
                    toolSprite = ResourceLoader.GetResource(SpriteID.Man_ToolUnselected);
                } break;
            case TabType.Armor: {
                    weaponSprite = ResourceLoader.GetResource(SpriteID.Man_WeaponUnselected);
                    armorSprite = ResourceLoader.GetResource(SpriteID.Man_ArmorSelected);
                    toolSprite = ResourceLoader.GetResource(SpriteID.Man_ToolUnselected);
                } break;
            case TabType.Tools: {
                    weaponSprite = ResourceLoader.GetResource(SpriteID.Man_WeaponUnselected);
                    armorSprite = ResourceLoader.GetResource(SpriteID.Man_ArmorUnselected);
                    toolSprite = ResourceLoader.GetResource(SpriteID.Man_ToolSelected);
                } break;
        }

        SpriteRenderer tabRend = null;
        tabRend = m_props.WeaponTabTransform.gameObject.GetComponent<SpriteRenderer>();
        if(tabRend != null) {
            tabRend.sprite = weaponSprite;
        }
        tabRend = m_props.ArmorTabTransform.gameObject.GetComponent<SpriteRenderer>();
        if(tabRend != null) {
            tabRend.sprite = armorSprite;
        }
        tabRend = m_props.ToolTabTransform.gameObject.GetComponent<SpriteRenderer>();
        if(tabRend != null) {
            tabRend.sprite = toolSprite;
        }
    }

    /// <summary>
    /// Creates the animation manager object under the name above, registers it with AddUnit so the
    /// base scene owns it, and then initializes it.
    /// </summary>
    private void _CreateAnimationManager() {
        m_animManager = (AnimationManager)ResourceLib.CreateManager<AnimationManager>(ref m_aniManagerObj, MANAGER_NAME_ANIM);
        // Registration comes before Initialize, so the manager is already tracked by the scene
        // when it starts.
        AddUnit(m_animManager);
        m_animManager.Initialize();
    }
    #endregion
}
