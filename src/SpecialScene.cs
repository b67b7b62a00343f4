/*
 * Shows one special task in a windowed scene: what it requires, what it rewards and, when a hero
 * is given, that hero's stats and whether the hero can take it on. _Initialize reads the
 * NewSpecial and NewHero from the parameters and loads the SpecialScene prefab. It fills the
 * prefab's icons and text through GatherPanelProperties, builds the scrolling list of required
 * items, places the borders on screen and starts an opening scale animation. Each frame is ignored
 * until that opening finishes; after that the slider and panels update, and Escape or a double tap
 * acts as back. Back plays a closing scale-down and then exits. The gather button rechecks the
 * task status, then either assigns the task after the closing animation or shows an error message.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Uses m_listManagers, m_animManager, m_aniManagerObj, s_enabled and AddUnit, which this class
/// reads and fills but does not declare.
/// </summary>
public class SpecialScene : WindowedScene
{
    /// <summary>
    /// Object name given to the animation manager that _CreateAnimationManager makes.
    /// </summary>
    private const string MANAGER_NAME_ANIM = "Animation Manager";

    /// <summary>
    /// Root of the loaded SpecialScene prefab. It is re-parented under this scene, decides
    /// _HasInitialized, and is destroyed on dispose.
    /// </summary>
    GameObject m_gatherRoot;
    /// <summary>
    /// Component on the prefab root that holds the transforms for every display slot. If it is
    /// missing, _Initialize stops before filling anything.
    /// </summary>
    GatherPanelProperties m_props;

    /// <summary>
    /// Stays null when no NewHero was passed. In that case the hero box and the gather button are
    /// hidden, and the turns text is empty.
    /// </summary>
    NewHero m_hero;

    /// <summary>
    /// Added to the center panel. Until its IsOpeningDone is true, _UpdateManager skips all work.
    /// Its scale-down runs before the scene exits, whether by back or by assignment.
    /// </summary>
    ScaleAnimation m_scaleAnim;

    /// <summary>
    /// The task whose requirements and rewards fill the view. If several NewSpecial parameters are
    /// passed, the last one wins.
    /// </summary>
    NewSpecial m_currentTask = null;

    /// <summary>
    /// Created in _InitializePanels and shared with the requirements container, which receives it
    /// as its Slider. The rewards container does not get it.
    /// </summary>
    UISlider m_slider = null;
    UIPanelContainer m_reqPanelContainer = null;
    UIPanelContainer m_rewPanelContainer = null;

    /// <summary>
    /// Hit areas for the scroll arrows. A single touch on either one hands its finger id to the
    /// slider.
    /// </summary>
    UIElement m_upButton;
    UIElement m_downButton;

    /// <summary>
    /// The tapped sprite is shown on the scroll bar background while the slider scrolls, and the
    /// untapped sprite is restored when it stops.
    /// </summary>
    Sprite m_tappedSprite;
    Sprite m_unTappedSprite;

    /// <summary>
    /// Renderer of the slider's "BG" child, whose sprite _UpdateSliderButtons swaps.
    /// </summary>
    SpriteRenderer m_scrollBarRenderer;

    //---------------------------------------------------------

    public SpecialScene() : base()
    {
    }

    //---------------------------------------------------------

    // Use this for initialization
    public override void Initialize(params object[] param)
    {
        // Base setup runs before the scene-specific loading, so anything the base provides already
        // exists when the prefab is filled.
        base.Initialize(param);

        _Initialize(param);
    }

    //---------------------------------------------------------

    public override void UpdateManager(float dt)
    {
        // The base UpdateManager is not called here. Sub-managers in m_listManagers are updated
        // inside _UpdateManager instead, and only after the opening animation.
        _UpdateManager(dt);
    }

    //---------------------------------------------------------

    public override void PauseManager()
    {
    }

    //---------------------------------------------------------

    public override void UnpauseManager()
    {
        // _UnpauseManager is empty, so unpausing changes nothing in this scene.
        _UnpauseManager();
    }

    //---------------------------------------------------------

    public override void DisposeManager()
    {
        _DisposeManager();
    }

    //---------------------------------------------------------

    public override bool HasInitialized()
    {
        // Returns true once the prefab root has loaded, even if setup later stopped because
        // GatherPanelProperties was missing.
        return _HasInitialized();
    }

    //---------------------------------------------------------
    // Functions In charge of Scene
    //---------------------------------------------------------

    private void _Initialize(params object[] param)
    {
        // The animation manager is created before the parameters are read, so it is already
        // registered if the catch path exits the scene.
        _CreateAnimationManager();

        try
        {
            // Parameters are matched by runtime type, so their order does not matter. For example,
            // (hero, special) and (special, hero) give the same m_hero and m_currentTask.
            if (param.Length > 0)
            {
                for (int i = 0; i < param.Length; ++i)
                {
                    if (param[i] is NewSpecial)
                    {
                        m_currentTask = (NewSpecial)param[i];
                    }
                    if (param[i] is NewHero)
                    {
                        m_hero = (NewHero)param[i];
                    }
                }
            }
        }
        catch (System.Exception e)
        {
            // Any exception while reading the parameters is logged, the scene is asked to exit,
            // and the rest of the setup is skipped.
            Debug.LogError(e);
            if (SceneManager.Instance != null)
            {
                SceneManager.Instance.ExitCurrentScene();
            }
            return;
        }

        // The prefab properties are only looked up when a root came back. Without both, the method
        // returns with nothing displayed.
        m_gatherRoot = ResourceLoader.GetResource(PrefabID.SpecialScene);
        if (m_gatherRoot != null)
        {
            m_props = m_gatherRoot.GetComponent<GatherPanelProperties>();
        }

        //Initializaton
        if (m_gatherRoot == null)
        {
            return;
        }
        if (m_props == null)
        {
            return;
        }

        //Set the background
        if (m_gatherRoot != null)
        {
            // A UIElement with an initialized collider is added to "Center" only when that child
            // carries a BoxCollider2D.
            if(m_gatherRoot.transform.FindChild("Center").GetComponent<BoxCollider2D>() != null)
            {
                UIElement print = m_gatherRoot.transform.FindChild("Center").gameObject.AddComponent<UIElement>();
                print.InitializeCollider();
            }
            
            // Re-parenting ties the prefab to this scene's transform, so it moves and lives with
            // the scene.
            m_gatherRoot.transform.parent = transform;

            //Set the button
            Transform gatherButtonTrans = m_props.GatherButtonTransform;
            if (gatherButtonTrans != null)
            {
                if (m_hero != null)
                {
                    // The button's look depends on the status at opening. AllOkay uses the normal
                    // sprite with SpecialSelected when pressed; any other status uses the red
                    // sprite with the red selected sprite. Both versions call _OnSpecialButtonTap,
                    // so a tap on a red button still reaches _TryAssignTask, which shows the
                    // matching error.
                    StatusData status = m_currentTask.CheckStatus(m_hero);
                    if (status.AllOkay == true)
                    {
                        _InitializeButton(gatherButtonTrans, ResourceLoader.GetResource(SpriteID.SpecialSelected), _OnSpecialButtonTap, null);
                    }
                    else
                    {
                        // In the not-okay case the TapButton is added only when the button has a
                        // SpriteRenderer. Without one, the button gets no tap handler.
                        SpriteRenderer buttonRend = gatherButtonTrans.GetComponent<SpriteRenderer>();
                        if (buttonRend != null)
                        {
                            buttonRend.sprite = ResourceLoader.GetResource(SpriteID.ConfirmButtonRed);
                            _InitializeButton(gatherButtonTrans, ResourceLoader.GetResource(SpriteID.ConfirmButtonSelectedRed), _OnSpecialButtonTap, null);
                        }
                    }
                }
                else
                {
                    // Without a hero there is no one to assign the task to, so the gather button
                    // is hidden.
                    gatherButtonTrans.gameObject.SetActive(false);
                }
            }
        }

        if (m_hero != null)
        {
            //Initialize the hero icon
            Transform heroIconTrans = m_props.HeroIconTransform;
            if (heroIconTrans != null)
            {
                SpriteRenderer heroIconRend = heroIconTrans.GetComponent<SpriteRenderer>();
                if (heroIconRend != null)
                {
                    // The hero's Icon is a resource id, resolved to a sprite through
                    // ResourceLoader.
                    heroIconRend.sprite = ResourceLoader.GetResource(m_hero.Icon);
                }
            }

            //Initialize the hero name
            Transform heroNameTrans = m_props.HeroNameTransform;
            if (heroNameTrans != null)
            {
                TextMesh heroNameText = heroNameTrans.GetComponent<TextMesh>();
                if (heroNameText != null)
                {
                    heroNameText.text = m_hero.Name;
                }
            }

            //Initialize the hero stats
            Transform heroAblTrans = m_props.HeroABLTransform;
            if (heroAblTrans != null)
            {
                TextMesh heroAblText = heroAblTrans.GetComponent<TextMesh>();
                if (heroAblText != null)
                {
                    // The hero's three stats are shown as plain numbers, next to the requirement
                    // numbers filled in below.
                    heroAblText.text = m_hero.ABILITY.ToString();
                }
            }
            Transform heroStaTrans = m_props.HeroSTATransform;
            if (heroStaTrans != null)
            {
                TextMesh heroStaText = heroStaTrans.GetComponent<TextMesh>();
                if (heroStaText != null)
                {
                    heroStaText.text = m_hero.STAMINA.ToString();
                }
            }
            Transform heroKnwTrans = m_props.HeroKNWTransform;
            if (heroKnwTrans != null)
            {
                TextMesh heroKnwText = heroKnwTrans.GetComponent<TextMesh>();
                if (heroKnwText != null)
                {
                    heroKnwText.text = m_hero.KNOWLEDGE.ToString();
                }
            }
        }
        else
        {
            // Without a hero, the "Info/unitBox" child of the center panel, which holds the hero
            // slot, is hidden.
            Transform heroInfoBox = m_props.CenterTransform.FindChild("Info/unitBox");
            if (heroInfoBox != null
                && heroInfoBox.gameObject != null)
            {
                heroInfoBox.gameObject.SetActive(false);
            }
        }

        // Race icons are shown only when the race requirement does not allow every race. Otherwise
        // the icon slots keep their prefab state.
        if (m_currentTask.Requirements.races != null)
        {
            if (m_currentTask.Requirements.races.IsAllTrue() == false)
            {
                //Requirements Race List
                Transform[] raceTrans = m_props.RaceIconsTransforms;
                if (raceTrans != null)
                {
                    // At most four slots are filled, limited by both the slot count and the number
                    // of compatible races. For example, with 2 compatible races and 4 transforms,
                    // slots 0 and 1 are activated and given icons, while slots 2 and 3 are left
                    // untouched.
                    for (int i = 0; i < 4; i++)
                    {
                        if (i < raceTrans.Length)
                        {
                            if (i < m_currentTask.Requirements.races.GetCompatibleRaces().Length)
                            {
                                if (raceTrans[i].gameObject != null)
                                {
                                    raceTrans[i].gameObject.SetActive(true);
                                }
                                SpriteRenderer raceIconRend = raceTrans[i].GetComponent<SpriteRenderer>();
                                if (raceIconRend != null)
                                {
                                    // Each compatible race is turned into an icon sprite id and
                                    // then loaded as a sprite.
                                    raceIconRend.sprite = ResourceLoader.GetResource(ResourceLoader.GetIconSpriteID(m_currentTask.Requirements.races.GetCompatibleRaces()[i]));
                                }
                            }
                        }
                    }
                }
            }
        }

        //Display Info 
        //-------------hero
        Transform heroAblReqTrans = m_props.ReqABLTransform;
        if (heroAblReqTrans != null)
        {
            TextMesh heroAblReqText = heroAblReqTrans.GetComponent<TextMesh>();
            if (heroAblReqText != null)
            {
                // Requirement values are shown as plain numbers.
                heroAblReqText.text = m_currentTask.Requirements.stats.ability.ToString();
            }
        }
        Transform heroStaReqTrans = m_props.ReqSTATransform;
        if (heroStaReqTrans != null)
        {
            TextMesh heroStaReqText = heroStaReqTrans.GetComponent<TextMesh>();
            if (heroStaReqText != null)
            {
                heroStaReqText.text = m_currentTask.Requirements.stats.stamina.ToString();
            }
        }
        Transform heroKnwReqTrans = m_props.ReqKNWTransform;
        if (heroKnwReqTrans != null)
        {
            TextMesh heroKnwReqText = heroKnwReqTrans.GetComponent<TextMesh>();
            if (heroKnwReqText != null)
            {
                heroKnwReqText.text = m_currentTask.Requirements.stats.knowledge.ToString();
            }
        }
        Transform heroAblRewTrans = m_props.RewABLTransform;
        if (heroAblRewTrans != null)
        {
            TextMesh heroAblRewText = heroAblRewTrans.GetComponent<TextMesh>();
            if (heroAblRewText != null)
            {
                // Reward values get a leading "+". For example, an ability reward of 3 is shown as
                // "+3".
                heroAblRewText.text = "+" + m_currentTask.Rewards.stats.ability.ToString();
            }
        }
        Transform heroStaRewTrans = m_props.RewSTATransform;
        if (heroStaRewTrans != null)
        {
            TextMesh heroStaRewText = heroStaRewTrans.GetComponent<TextMesh>();
            if (heroStaRewText != null)
            {
                heroStaRewText.text = "+" + m_currentTask.Rewards.stats.stamina.ToString();
            }
        }
        Transform heroKnwRewTrans = m_props.RewKNWTransform;
        if (heroKnwRewTrans != null)
        {
            TextMesh heroKnwRewText = heroKnwRewTrans.GetComponent<TextMesh>();
            if (heroKnwRewText != null)
            {
                heroKnwRewText.text = "+" + m_currentTask.Rewards.stats.knowledge.ToString();
            }
        }

        //Turns
        Transform turnsTextTrans = m_props.TurnsTextTransform;
        if (turnsTextTrans != null)
        {
            TextMesh turnsText = turnsTextTrans.GetComponent<TextMesh>();
            if (turnsText != null)
            {
                if (m_hero != null)
                {
                    // CheckStatus is called again here just to read daysToFinish. For example, a
                    // value of 5 shows "TURNS: 5".
                    turnsText.text = "TURNS: " + m_currentTask.CheckStatus(m_hero).daysToFinish.ToString();
                }
                else
                {
                    turnsText.text = string.Empty;
                }
            }
        }

        //Back button
        Transform backTrans = m_props.BackButtonTransform;
        if (backTrans != null)
        {
            // The back button is a TRANSITION_IN_APP TapButton showing the ButtonBack sprite while
            // pressed. It ends in _OnBackButtonTap, the same handler used for Escape and double
            // tap.
            TapButton button = backTrans.gameObject.AddComponent<TapButton>();
            button.Initialize(UIButton.ButtonTypes.TRANSITION_IN_APP);
            button.UseSpriteChangeAnimation(ResourceLoader.GetResource(SpriteID.ButtonBack));
            button.SetEndDelegate(_OnBackButtonTap);
        }

        //Panel Movement
        _InitializePanels();
        // Positioning runs after the panels are built, so the transforms it moves already carry
        // their added components.
        _PositionObjects();

        //Opening/closing animations
        Transform centerTrns = m_props.CenterTransform;
        if (centerTrns != null)
        {
            // The opening scale runs along X. _UpdateManager ignores input and panel updates until
            // IsOpeningDone is true.
            m_scaleAnim = centerTrns.gameObject.AddComponent<ScaleAnimation>();
            m_scaleAnim.StartScaleUpAnimation(ScaleAnimation.ScaleAxis.X);
        }
    }

    //---------------------------------------------------------

    private void _UpdateManager(float deltaTime)
    {
        // Until the scale animation reports IsOpeningDone, this method returns right away, so no
        // panel, Escape, sub-manager or double-tap handling runs that frame.
        if (m_scaleAnim != null &&
             m_scaleAnim.IsOpeningDone == false)
        {
            return;
        }
        // Slider and panel scrolling update before the back inputs are checked.
        _UpdatePanel(deltaTime);

        // Escape acts like the back button, including its closing animation.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            _OnBackButtonTap();
        }

        // Sub-managers, including the animation manager added by _CreateAnimationManager if
        // AddUnit places it here, update after this scene's own input.
        for (int i = 0; i < m_listManagers.Count; i++)
        {
            m_listManagers[i].UpdateManager(deltaTime);
        }

        // Checked last, after the panels have processed the frame's touches.
        _CheckDoubleTap();
    }

    //---------------------------------------------------------

    public override void _CheckDoubleTap()
    {
        // When the static s_enabled is false, double taps are ignored entirely.
        if (s_enabled == false)
        {
            return;
        }

        if (InputManager.Instance.OnDoubleTapSuccess())
        {
            // A double tap that lands on a UI element is left to that element. Only a double tap
            // on empty space closes the scene.
            if (UIManager.Instance.WillHitUIElement(InputManager.Instance.TouchDownPos) == true)
            {
                return;
            }

            _OnBackButtonTap();
        }
    }

    //---------------------------------------------------------

    private void _UnpauseManager()
    {
    }

    //---------------------------------------------------------

    private void _DisposeManager()
    {
        // Base disposal runs first, then the prefab root is destroyed. Unity's Object.Destroy
        // takes effect at the end of the frame.
        base.DisposeManager();
        if (m_gatherRoot != null)
        {
            Object.Destroy(m_gatherRoot);
        }
        if (m_gatherRoot != null)
        {
            Object.Destroy(m_gatherRoot);
        }
    }

    //---------------------------------------------------------

    private bool _HasInitialized()
    {
        if (m_gatherRoot == null)
        {
            return false;
        }
        return true;
    }

    //---------------------------------------------------------
    // Button
    //---------------------------------------------------------

    private void _PositionObjects()
    {
        // Anchors each border and the center panel to its screen position, using the static
        // UIManager.PositionOnScreen once a UIManager instance exists.
        if (m_gatherRoot != null || m_gatherRoot != null)
        {
            if (UIManager.Instance != null)
            {
                //screen size configuration
                UIManager.PositionOnScreen(m_props.BackButtonTransform, UIManager.ScreenPosition.LOWER_LEFT);
                UIManager.PositionOnScreen(m_props.LeftBorderTransform, UIManager.ScreenPosition.UPPER_LEFT);
                UIManager.PositionOnScreen(m_props.RightBorderTransform, UIManager.ScreenPosition.UPPER_RIGHT);

                Transform topTrans = m_props.TopBorderTransform;
                if (topTrans != null)
                {
                    UIManager.PositionOnScreen(topTrans, UIManager.ScreenPosition.UPPER_CENTER);

                    //Compensate sprite size
                    Transform parent = topTrans.parent;
                    // Detaching makes localScale equal the world scale while it is set.
                    // Re-assigning Transform.parent keeps the world values, so the width survives
                    // re-attaching.
                    topTrans.parent = null;
                    Vector3 copy = topTrans.localScale;
                    // Worked example: with Screen.width 1024 and a parent lossyScale.x of 1, the
                    // result is (1024 - 724) / 300 = 1.0. A 1324-pixel-wide screen gives 2.0.
                    copy.x = (Screen.width - 724.0f * parent.lossyScale.x) / 300.0f;
                    topTrans.localScale = copy;
                    topTrans.parent = parent;
                }

                UIManager.PositionOnScreen(m_props.CenterTransform, UIManager.ScreenPosition.MIDDLE_CENTER);
            }
        }
    }

    //---------------------------------------------------------

    private void _InitializePanels()
    {
        if (m_gatherRoot != null)
        {
            //Initialize the slider
            Transform sliderTrans = m_props.SliderTransform;
            if (sliderTrans != null)
            {
                m_slider = sliderTrans.gameObject.AddComponent<UISlider>();
                // The slider is initialized with 0.825 and starts at 100 percent position.
                m_slider.Initialize(0.825f);
                m_slider.PositionPercentage = 1.0f;

                Transform sliderBG = sliderTrans.FindChild("BG");
                if (sliderBG != null)
                {
                    // The original background sprite is kept as the untapped look so it can be
                    // restored when scrolling stops.
                    m_scrollBarRenderer = sliderBG.GetComponent<SpriteRenderer>();
                    if (m_scrollBarRenderer != null)
                    {
                        m_unTappedSprite = m_scrollBarRenderer.sprite;
                    }
                    // The tapped sprite is loaded even if BG has no renderer. In that case no
                    // sprite swap ever happens.
                    m_tappedSprite = ResourceLoader.GetResource(SpriteID.SliderSelected);
                }
            }


            //Initialize the requirements/rewards panel stuff
            Transform reqPanelRoot = m_props.ReqPanelTransform;
            if (reqPanelRoot != null)
            {
                // The requirements container is vertical and driven by the shared slider. The
                // rewards container below is vertical but gets no slider.
                m_reqPanelContainer = reqPanelRoot.gameObject.AddComponent<UIPanelContainer>();
                m_reqPanelContainer.Initialize(UIPanelContainer.ContainerTypes.VERTICAL);
                m_reqPanelContainer.Slider = m_slider;
            }
            Transform rewPanelRoot = m_props.RewPanelTransform;
            if (rewPanelRoot != null)
            {
                m_rewPanelContainer = rewPanelRoot.gameObject.AddComponent<UIPanelContainer>();
                m_rewPanelContainer.Initialize(UIPanelContainer.ContainerTypes.VERTICAL);
            }

            //Initialize the Up/Down buttons
            Transform upButton = m_props.ScrollUpButtonTransform;
            if (upButton != null)
            {
                // _UpdateSliderButtons hit-tests both arrows every frame that the slider is idle
                // and exactly one touch is down.
                m_upButton = upButton.gameObject.AddComponent<UIElement>();
                m_upButton.InitializeCollider();
            }
            Transform downButton = m_props.ScrollDownButtonTransform;
            if (downButton != null)
            {
                m_downButton = downButton.gameObject.AddComponent<UIElement>();
                m_downButton.InitializeCollider();
            }
            // The list is filled after the slider and arrows exist, because _PopulateList shows or
            // hides them through _SliderSetActive.
            _PopulateList();
        }
    }

    //---------------------------------------------------------

    private void _PopulateList()
    {
        if (m_reqPanelContainer != null)
        {
            // Clearing first means repeated calls replace the panels instead of appending to them.
            m_reqPanelContainer.ClearContainer();

            if (m_currentTask != null)
            {
                if (m_currentTask.Requirements.items != null)
                {
                    // A null requirements item list adds no panels. The text setup, the slider
                    // toggle and the reward slots still run in that case.
                    for (int i = 0; i < m_currentTask.Requirements.items.Length; i++)
                    {
                        // _CreatePanel returns null for a null item or a failed prefab load, and
                        // that value is passed to AddPanel as is.
                        m_reqPanelContainer.AddPanel(_CreatePanel(m_currentTask.Requirements.items[i]));
                    }
                }
            }
            // Text in the requirement panels is given the masked text shader and GUI sorting layer
            // through _InitializeTexts.
            _InitializeTexts(m_reqPanelContainer.transform);
            // The slider and the arrows' parent are shown only when the container reports its
            // panels as scrollable.
            _SliderSetActive(m_reqPanelContainer.IsPanelScrollable);
        }

        //Rewards
        if (m_props == null)
        {
            return;
        }
        Transform[] gatherables = m_props.GatherableIconsTransforms;
        if (gatherables == null)
        {
            return;
        }
        // j counts tech rewards whose slot has a SpriteRenderer, and item rewards start at slot j.
        // For example, with 2 such techs and 4 slots, items fill slots 2 and 3, and the item loop
        // stops at i = 2 because i + j reaches 4.
        int j = 0;
        if (m_currentTask.Rewards.techs != null)
        {
            if (m_currentTask.Rewards.techs.Length > 0)
            {
                // Tech i always uses slot i. The loop stops at four, at the end of the slots, or
                // at the end of the techs, whichever comes first.
                for (int i = 0; i < 4; i++)
                {
                    if (i >= gatherables.Length || i >= m_currentTask.Rewards.techs.Length )
                    {
                        break;
                    }
                    if (gatherables[i] != null)
                    {
                        // Entries equal to TechID.Size are skipped: their slot is left untouched
                        // and j does not grow.
                        if (m_currentTask.Rewards.techs[i] != TechID.Size)
                        {
                            gatherables[i].gameObject.SetActive(true);
                            SpriteRenderer reward1RendTech = gatherables[i].GetComponent<SpriteRenderer>();
                            if (reward1RendTech != null)
                            {
                                // j grows only when the slot has a SpriteRenderer, so a slot
                                // without one is not counted as used.
                                ++j;
                                reward1RendTech.sprite = ResourceLoader.GetResource(ResourceLoader.GetTechIcon(m_currentTask.Rewards.techs[i]));
                            }

                            Transform border = gatherables[i].FindChild("border");
                            if (border != null)
                            {
                                SpriteRenderer reward1RendTechBorder = border.GetComponent<SpriteRenderer>();
                                if (reward1RendTechBorder != null)
                                {
                                    reward1RendTechBorder.sprite = ResourceLoader.GetResource(SpriteID.TechIconBorder);
                                }
                            }

                            Transform rewardTextTech = gatherables[i].FindChild("text");
                            if (rewardTextTech != null)
                            {
                                TextMesh rewardText = rewardTextTech.GetComponent<TextMesh>();
                                if (rewardText != null)
                                {
                                    // The enum name becomes the label. "__" must be replaced
                                    // before "_", otherwise it would turn into two spaces. For
                                    // example, "A__B_C" becomes "A" and "B C" on two lines.
                                    string s1 = m_currentTask.Rewards.techs[i].ToString();
                                    s1 = s1.Replace("__", "\n");
                                    s1 = s1.Replace("_", " ");
                                    rewardText.text = s1;
                                }
                            }
                        }
                    }
                }
            }
        }
        if (m_currentTask.Rewards.items != null)
        {
            for (int i = 0; i < 4; i++)
            {
                // Item i goes into slot i + j. The loop stops at four items, at the end of the
                // slots, or at the end of the items.
                if (i + j >= gatherables.Length || i >= m_currentTask.Rewards.items.Length )
                {
                    break;
                }
                if (gatherables[i + j] != null)
                {
                    if (m_currentTask.Rewards.items[i] != null)
                    {
                        gatherables[i + j].gameObject.SetActive(true);
                        SpriteRenderer reward1Rend = gatherables[i + j].GetComponent<SpriteRenderer>();
                        if (reward1Rend != null)
                        {
                            reward1Rend.sprite = m_currentTask.Rewards.items[i].Icon;
                        }

                        Transform border = gatherables[i + j].FindChild("border");
                        if (border != null)
                        {
                            SpriteRenderer reward1RendBorder = border.GetComponent<SpriteRenderer>();
                            if (reward1RendBorder != null)
                            {
                                // The border sprite depends on the item's concrete type. Any other
                                // type keeps the prefab's border.
                                if (m_currentTask.Rewards.items[i] is Weapon)
                                {
                                    reward1RendBorder.sprite = ResourceLoader.GetResource(SpriteID.WeaponIconBorder);
                                }
                                else if (m_currentTask.Rewards.items[i] is Armor)
                                {
                                    reward1RendBorder.sprite = ResourceLoader.GetResource(SpriteID.ArmorIconBorder);
                                }
                                else if (m_currentTask.Rewards.items[i] is Tool)
                                {
                                    reward1RendBorder.sprite = ResourceLoader.GetResource(SpriteID.ToolIconBorder);
                                }
                                else if (m_currentTask.Rewards.items[i] is Resource)
                                {
                                    reward1RendBorder.sprite = ResourceLoader.GetResource(SpriteID.ResourceIconBorder);
                                }
                                else if (m_currentTask.Rewards.items[i] is Special)
                                {
                                    reward1RendBorder.sprite = ResourceLoader.GetResource(SpriteID.SpecialIconBorder);
                                }
                            }
                        }

                        Transform rewardText = gatherables[i + j].FindChild("text");
                        if (rewardText != null)
                        {
                            TextMesh rewardTextt = rewardText.GetComponent<TextMesh>();
                            if (rewardTextt != null)
                            {
                                // Item names use the same rule as tech labels: "__" becomes a line
                                // break and "_" becomes a space.
                                string s1 = m_currentTask.Rewards.items[i].Name;
                                s1 = s1.Replace("__", "\n");
                                s1 = s1.Replace("_", " ");
                                rewardTextt.text = s1;
                            }
                        }
                    }
                }
            }
        }
    }

    //---------------------------------------------------------

    private void _SliderSetActive(bool isActive)
    {
        if (m_slider == null || m_slider.gameObject == null)
        {
            return;
        }
        // Deactivating the slider's object also stops UISlider from getting Unity callbacks, but
        // _UpdatePanel still calls UpdateSlider on it directly.
        m_slider.gameObject.SetActive(isActive);

        if (m_downButton == null || m_downButton.transform == null || m_downButton.transform.parent == null)
        {
            return;
        }
        // The down arrow's parent object is toggled, not the arrow itself, so everything under
        // that parent shows or hides with the slider.
        m_downButton.transform.parent.gameObject.SetActive(isActive);
    }

    //---------------------------------------------------------

    private UIPanel _CreatePanel(Item item)
    {
        if (item == null)
        {
            return null;
        }
        // Each required item gets its own SpecialPanel instance, named after the item.
        GameObject panelClone = ResourceLoader.GetResource(PrefabID.SpecialPanel);
        if (panelClone != null)
        {
            panelClone.name = item.Name;
            UIPanel panel = panelClone.AddComponent<UIPanel>();
            panel.Initialize();

            Transform iconTrans = panelClone.transform.FindChild("root/icon");
            if (iconTrans != null)
            {
                SpriteRenderer rendIcon = iconTrans.GetComponent<SpriteRenderer>();
                if (rendIcon != null)
                {
                    rendIcon.sprite = item.Icon;
                }
            }

            Transform nameTrans = panelClone.transform.FindChild("root/name");
            if (nameTrans != null)
            {
                TextMesh nameText = nameTrans.GetComponent<TextMesh>();
                if (nameText != null)
                {
                    string itemName = item.Name;
                    // In panel names, "__" becomes a space, unlike reward labels where it becomes
                    // a line break. For example, "A__B" shows as "A B".
                    itemName = itemName.Replace("__", " ");
                    itemName = itemName.Replace("_", " ");
                    nameText.text = itemName;
                }
            }

            Transform reqTrans = panelClone.transform.FindChild("root/req");
            if (reqTrans != null)
            {
                TextMesh reqText = reqTrans.GetComponent<TextMesh>();
                if (reqText != null)
                {
                    // For example, an Amount of 4 shows "Required: 4".
                    reqText.text = "Required: " + item.Amount.ToString();
                }
            }

            Transform invTrans = panelClone.transform.FindChild("root/inventory");
            if (invTrans != null)
            {
                TextMesh invText = invTrans.GetComponent<TextMesh>();
                if (invText != null)
                {
                    // The inventory count is looked up by ID through the item's concrete type, and
                    // the first match wins. An item of any other type leaves the prefab text in
                    // place.
                    Weapon weapon = item as Weapon;
                    Armor armor = item as Armor;
                    Tool tool = item as Tool;
                    Resource resource = item as Resource;
                    Special special = item as Special;

                    if(weapon != null)
                    {
                        invText.text = "You Have: " + GameManager.Instance.Inventory.Amount(weapon.ID);
                    }
                    else if(armor != null)
                    {
                        invText.text = "You Have: " + GameManager.Instance.Inventory.Amount(armor.ID);
                    }
                    else if (tool != null)
                    {
                        invText.text = "You Have: " + GameManager.Instance.Inventory.Amount(tool.ID);
                    }
                    else if (resource != null)
                    {
                        invText.text = "You Have: " + GameManager.Instance.Inventory.Amount(resource.ID);
                    }
                    else if (special != null)
                    {
                        invText.text = "You Have: " + GameManager.Instance.Inventory.Amount(special.ID);
                    }
                }
            }
            return panel;
        }
        return null;
    }

    //---------------------------------------------------------

    private void _ChangeText(Transform textTrans, string newText)
    {
        // Does nothing when either the transform or its TextMesh is missing.
        if (textTrans != null)
        {
            TextMesh textMesh = textTrans.GetComponent<TextMesh>();
            if (textMesh != null)
            {
                textMesh.text = newText;
            }
        }
    }

    private void _InitializeTexts(Transform textRoot)
    {
        if (textRoot != null)
        {
            // GetComponentsInChildren without includeInactive returns only active objects, so text
            // on inactive children is not changed.
            MeshRenderer[] dependencyRenderers1 = textRoot.GetComponentsInChildren<MeshRenderer>();
            for (int i = 0; i < dependencyRenderers1.Length; ++i)
            {
                TextMesh mesh = dependencyRenderers1[i].transform.GetComponent<TextMesh>();
                if (mesh != null)
                {
                    // Reading .material gives each renderer its own material instance, so the
                    // shader swap does not affect other users of the shared material. The shader
                    // is loaded from Resources once per text mesh.
                    dependencyRenderers1[i].material.shader = Resources.Load<Shader>("Test/MaskedText");
                    ResourceLib.ChangeSortingLayer(dependencyRenderers1[i].transform, "3-GUI", 10);
                }
            }
        }
    }

    //---------------------------------------------------------

    private void _UpdatePanel(float deltaTime)
    {
        if (m_slider != null)
        {
            // The slider updates first, so the arrow check sees its current IsScrolling state.
            m_slider.UpdateSlider(deltaTime);
            _UpdateSliderButtons();
        }
        if (m_reqPanelContainer != null)
        {
            // The container is updated only with more than three panels. With three or fewer, the
            // list stays still.
            if (m_reqPanelContainer.PanelCount > 3)
            {
                m_reqPanelContainer.UpdateContainer(deltaTime);
            }
        }
    }

    //---------------------------------------------------------

    private void _UpdateSliderButtons()
    {
        if (m_slider != null)
        {
            // While idle, a single touch on either arrow gives its finger id to the slider and the
            // bar shows the untapped sprite. While scrolling, the bar shows the tapped sprite.
            if (m_slider.IsScrolling == false)
            {
                if (TapHandler.TouchCount == 1 && UIManager.Instance != null)
                {
                    TapHandler.Touch touch = TapHandler.GetTouch(0);
                    // The touch is converted to world space because IsHit is tested against world
                    // positions of the arrow colliders.
                    Vector3 pos = UIManager.Instance.ScreentoWorldPos(touch.position);

                    if (m_upButton.IsHit(pos) ||
                        m_downButton.IsHit(pos))
                    {
                        m_slider.SetTouchID(touch.fingerId);
                    }
                }
                if (m_scrollBarRenderer != null)
                {
                    m_scrollBarRenderer.sprite = m_unTappedSprite;
                }
            }
            else if (m_scrollBarRenderer != null)
            {
                m_scrollBarRenderer.sprite = m_tappedSprite;
            }
        }
    }

    //---------------------------------------------------------

    private void _InitializeButton(Transform buttonTrans, Sprite clickedSprite, TapButton.TapDelegate tDeleg, TapButton.TapDelegate startDeleg)
    {
        if (buttonTrans != null)
        {
            TapButton button = buttonTrans.gameObject.AddComponent<TapButton>();
            // Gather-style buttons use ButtonTypes.NONE, while the back button uses
            // TRANSITION_IN_APP.
            button.Initialize(UIButton.ButtonTypes.NONE);
            button.UseSpriteChangeAnimation(clickedSprite);
            // Both callers in this class pass null here, so only the end delegate reacts.
            button.SetStartDelegate(startDeleg);
            button.SetEndDelegate(tDeleg);
        }
    }

    //---------------------------------------------------------

    public bool _OnBackButtonTap()
    {
        // Closing plays the scale-down and exits when it finishes. Without an animation, the scene
        // exits at once. Always returns true.
        if(m_scaleAnim != null)
        {
            m_scaleAnim.StartScaleDownAnimation(_ExitScene);
        }
        else
        {
            _ExitScene();
        }
        return true;
    }

    //---------------------------------------------------------

    private void _ExitScene()
    {
        if (SceneManager.Instance != null)
        {
            SceneManager.Instance.ExitCurrentScene();
        }
    }

    //---------------------------------------------------------

    private bool _OnSpecialButtonTap()
    {
        // Always returns true, whether or not the task was assigned.
        _TryAssignTask();
        return true;
    }

    //---------------------------------------------------------

    private void _TryAssignTask()
    {
        // With no task, the tap does nothing.
        if (!(m_currentTask != null)) 
		{
			return;
		}
        // Status is checked again at tap time rather than reused from opening, so changes since
        // then decide the outcome.
        StatusData e_status = m_currentTask.CheckStatus(m_hero);
        if (e_status.AllOkay == true)
        {
            if (m_scaleAnim != null)
            {
                // Assignment itself happens in _EndScene, once the closing animation has finished.
                m_scaleAnim.StartScaleDownAnimation(_EndScene);
            }
            else
            {
                _EndScene();
            }
        }
        else
        {
            // Stats and resource shortfalls share the INSUFFICIENT_REQUIREMENTS message, and fuel
            // has its own. Any other error code shows nothing.
            switch (e_status.errCode)
			{
			case StatusErrorCode.INSUFFICIENT_STATS:
				HUDManager.Instance.DisplayErrorMessage (HUDManager.ErrorMessageType.INSUFFICIENT_REQUIREMENTS);
				break;
			case StatusErrorCode.INSUFFICIENT_RESOURCES:
				HUDManager.Instance.DisplayErrorMessage (HUDManager.ErrorMessageType.INSUFFICIENT_REQUIREMENTS);
				break;
			case StatusErrorCode.INSUFFICIENT_FUEL:
				HUDManager.Instance.DisplayErrorMessage (HUDManager.ErrorMessageType.INSUFFICIENT_FUEL);
				break;
            }
        }
    }

    //---------------------------------------------------------
    // Called when the task has been assigned
    //---------------------------------------------------------

    private void _EndScene()
    {
        if (m_currentTask != null)
        {
            // The task is assigned before the idle-hero list and display info are refreshed, so
            // both refreshes see the hero's new task.
            m_hero.AssignTask(m_currentTask, true);
			GameManager.Instance.UpdateIdleHeroes(GameManager.Instance.SelectedPlanetProperties);
            GameUIManager.Instance.UpdateDisplayInfo();
            if (SceneManager.Instance != null)
            {
                SceneManager.Instance.ExitCurrentScene();
            }
        }
    }

    //---------------------------------------------------------

    private void _CreateAnimationManager()
    {
        // ResourceLib fills m_aniManagerObj by reference with the object named MANAGER_NAME_ANIM.
        // The manager is added as a unit before Initialize runs.
        m_animManager = (AnimationManager)ResourceLib.CreateManager<AnimationManager>(ref m_aniManagerObj, MANAGER_NAME_ANIM);
        AddUnit(m_animManager);
        m_animManager.Initialize();
    }
}
