/*
 * Runs a windowed trade screen. It reads a list of trades and an optional hero from the
 * initialization parameters, loads a prefab, and fills a vertical, slider-scrolled panel container
 * with one panel per trade. Panels are tied back to their trades through a GameObject-to-trade
 * dictionary. Every panel part is tinted red or green by whether the inventory holds enough of the
 * trade's first required item. With a hero, tapping a panel selects it, resets the quantity
 * multiplier to 1, shows the trade button, and the up/down toggles push the multiplier into the
 * trade via SetAmount; a successful trade check plays the closing scale animation, then assigns
 * the task and exits. Back, Escape or a double tap close without assigning, and all per-frame work
 * waits for the opening animation to finish.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TradeListScene : WindowedScene 
{
    //
    // ###################--Constants--####################
    //

    private const string MANAGER_NAME_ANIM = "Animation Manager";

    //
    // ###################--Private Members--################
    //


    private GameObject m_tradeRoot = null;
    /// <summary>
    /// Component on the prefab root that holds the transforms of the back button, borders, center,
    /// slider, panel area, scroll buttons and trade button; _Initialize stops early when it is
    /// missing.
    /// </summary>
    private TradePanelProperties m_props = null;
    /// <summary>
    /// Optional. When set, the screen is interactive: panels are selectable, the trade button is
    /// wired, and leaving through back unassigns the hero's task. When null, every panel shows its
    /// details as it is created.
    /// </summary>
    private NewHero m_hero = null;
    
    /// <summary>
    /// Added to the center transform. It holds back per-frame updates until the opening finishes,
    /// and it runs the closing animation before both exit and trade.
    /// </summary>
    private ScaleAnimation m_scaleAnim = null;

    /// <summary>
    /// Trade of the panel last shown or selected; its amount follows m_count through _UpdateTask.
    /// </summary>
    private NewTrade m_currentTask = null;
    private List<NewTrade> m_tradesList = null;

    /// <summary>
    /// Per-unit amounts copied from the current trade's first requirement and first reward;
    /// displayed counts are these times m_count. Example: requirement 5, reward 2 and m_count 3
    /// show 15 given and 6 received.
    /// </summary>
    private int m_baseRequirement = 0;
    /// <summary>
    /// Tech trades force this to 1, whatever their reward list holds.
    /// </summary>
    private int m_baseResult = 0;

    // UI Data 
    Dictionary<GameObject, NewTrade> m_objToTradeDict = null;
    /// <summary>
    /// Scroll slider created on the properties' slider transform and handed to the panel container.
    /// </summary>
    private UISlider m_slider = null;
    /// <summary>
    /// Vertical container holding one panel per trade; null if the properties give no slider or
    /// panel transform, in which case no panels are built.
    /// </summary>
    private UIPanelContainer m_panelContainer = null;

    /// <summary>
    /// UIElements over the scroll up/down buttons, used only for hit tests that hand a touch to the
    /// slider.
    /// </summary>
    private UIElement m_upButton = null;
    private UIElement m_downButton = null;

    /// <summary>
    /// Scroll bar background sprites swapped by _UpdateSliderButtons: the tapped sprite while the
    /// slider scrolls, the original one otherwise.
    /// </summary>
    private Sprite   m_tappedSprite = null;
    private Sprite   m_unTappedSprite = null;
    private SpriteRenderer m_scrollBarRenderer = null;

    /// <summary>
    /// Count text meshes of the selected panel, rebound whenever a panel is shown or tapped. Every
    /// count refresh writes to these, not to whichever panel is being refreshed.
    /// </summary>
    private TextMesh m_reqTextMesh = null;
    private TextMesh m_resTextMesh = null;

    /// <summary>
    /// Quantity multiplier, kept at 1 or more. Up taps stop where either product would pass 9999,
    /// down taps stop at 1, and selecting another panel resets it to 1.
    /// </summary>
    private int m_count = 1;
    /// <summary>
    /// Panel currently selected; it is also the panel re-tinted after up/down taps.
    /// </summary>
    private GameObject m_prevObjTapped = null;


    //
    // ###################--Public Methods--#####################
    //


    public TradeListScene ()
    {
    }

    /// <summary>
    /// Base setup runs first, then this scene's own setup.
    /// </summary>
    public override void Initialize (params object[] param)
    {
        base.Initialize (param);
        _Initialize (param);
    }

    public override void UpdateManager (float dt)
    {
        _UpdateManager (dt);
    }

    public override void PauseManager ()
    {

    }

    public override void UnpauseManager ()
    {
        _UnpauseManager ();
    }

    public override void DisposeManager ()
    {
        _DisposeManager ();
    }

    /// <summary>
    /// True once the prefab has loaded, even if later setup returned early.
    /// </summary>
    public override bool HasInitialized ()
    {
        return _HasInitialized (); 
    }
    

    //
    // ###################--Private Methods--################
    //


    private void _Initialize (params object[] param)
    {
        // Created before the parameters are read, so the animation manager exists even when
        // reading fails and the scene exits.
        _CreateAnimationManager ();
        try
        {
            if (param.Length > 0)
            {
                // Parameters are matched by type in any order. A later trade list replaces an
                // earlier one, and each list has its trades' amounts reset to 1 as it is read.
                for (int i = 0; i < param.Length; ++i)
                {
                    if (param[i] is List<NewTrade>)
                    {
                        m_tradesList = (List<NewTrade>)param[i];
                        _ResetTasks ();
                    }
                    else if (param[i] is NewHero)
                    {
                        m_hero = (NewHero)param[i];
                    }
                }
            }
        }
        catch (Exception e)
        {
            // Any exception while reading parameters is logged and the scene is left before the
            // prefab loads, so HasInitialized stays false.
            Debug.LogError (e);
            if (SceneManager.Instance != null)
            {
                SceneManager.Instance.ExitCurrentScene ();
            }
            return;
        }
       
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlayTradeSound ();
        }
        
        m_tradeRoot = ResourceLoader.GetResource (PrefabID.TradeListScene);
        if (m_tradeRoot != null)
        {
            m_props = m_tradeRoot.GetComponent<TradePanelProperties> ();
        }
        // Without the prefab or its properties component, setup stops here with only the trade
        // sound played.
        if (m_tradeRoot == null) {
            return;
        }
        if (m_props == null) {
            return;
        }

        if (m_tradeRoot != null)
        {
            // A Center child that has a BoxCollider2D gets a UIElement initialized over that
            // collider.
            if (m_tradeRoot.transform.FindChild ("Center").GetComponent<BoxCollider2D> () != null)
            {
                UIElement elem = m_tradeRoot.transform.FindChild ("Center").gameObject.AddComponent<UIElement> ();
                elem.InitializeCollider ();
            }
            
            // Parenting under the scene ties the prefab to this scene's transform; disposal
            // destroys it explicitly.
            m_tradeRoot.transform.parent = this.transform;
            
            Transform buttonTransform = m_props.TradeButtonTransform;
            if (buttonTransform != null)
            {
                // The trade button gets a TapButton only when a hero is present. Either way it
                // stays hidden until _OnPanelItemTap shows it for a selection.
                if (m_hero != null)
                {
                    _InitializeButton (buttonTransform, ResourceLoader.GetResource (SpriteID.TradeSelected), new TapButton.TapDelegate (_OnTradeButtonTap), null);
                }
                buttonTransform.gameObject.SetActive (false);
            }
        }
        
        Transform backButtonTransform = m_props.BackButtonTransform;
        if (backButtonTransform != null)
        {
            TapButton tb = backButtonTransform.gameObject.AddComponent<TapButton> ();
            // The back button uses the in-app transition type and ends in _OnBackButtonTap, the
            // same path Escape and double tap take.
            tb.Initialize (UIButton.ButtonTypes.TRANSITION_IN_APP);
            tb.UseSpriteChangeAnimation (ResourceLoader.GetResource (SpriteID.ButtonBack));
            tb.SetEndDelegate (_OnBackButtonTap);
        }

        // Panels are built after the parameter loop because _CreatePanel and _PopulateList branch
        // on m_hero and read m_tradesList.
        _InitializePanels ();
        _PositionObjects ();

        
        Transform centerTransform = m_props.CenterTransform;
        if (centerTransform != null)
        {
            // The same component later runs the scale-down that precedes both exit paths.
            m_scaleAnim = centerTransform.gameObject.AddComponent<ScaleAnimation> ();
            // Opening animation along X. Per-frame updates check it and skip the panel update,
            // escape and double-tap handling until IsOpeningDone is true.
            m_scaleAnim.StartScaleUpAnimation (ScaleAnimation.ScaleAxis.X);
        }

    }

    private void _UpdateManager (float deltaTime)
    {
        // Until the opening animation reports done, the whole frame is skipped: no slider update,
        // escape key handling, sub-manager update or double-tap check.
        if (m_scaleAnim != null && !m_scaleAnim.IsOpeningDone)
        {
            return;
        }
        _UpdatePanel (deltaTime);

        // Escape behaves like the back button.
        if (Input.GetKeyDown (KeyCode.Escape)) {
            _OnBackButtonTap ();
        }

        // Each manager in the inherited list is stepped with the same delta, and only after the
        // opening finishes.
        for (int i = 0; i < m_listManagers.Count; ++i)
        {
            m_listManagers[i].UpdateManager (deltaTime);
        }
        _CheckDoubleTap ();
    }

    /// <summary>
    /// check if double tap and go back to last scene
    /// </summary>
    public override void _CheckDoubleTap ()
    {
        // While the shared static WindowedScene.s_enabled flag is false, double taps are ignored.
        if (!WindowedScene.s_enabled)
        {
            return;
        }
        if (InputManager.Instance.OnDoubleTapSuccess ())
        {
            // A double tap that lands on a UI element is left to that element instead of closing
            // the screen.
            if (UIManager.Instance.WillHitUIElement (InputManager.Instance.TouchDownPos)) {
                return;
            }
            _OnBackButtonTap ();
        }
    }

    private void _UnpauseManager ()
    {

    }

    private void _DisposeManager ()
    {
        // Base disposal runs before the prefab root is destroyed.
        base.DisposeManager();

        if (m_tradeRoot != null)
        {
            GameObject.Destroy (m_tradeRoot);
        }
        if (m_tradeRoot != null)
        {
            GameObject.Destroy (m_tradeRoot);
        }
    }

    private bool _HasInitialized ()
    {
        if (m_tradeRoot == null)
        {
            return false;
        }
        return true;
    }

    private void _PositionObjects ()
    {
        // Anchoring runs only when the prefab, the UI manager and the properties are all present.
        if (m_tradeRoot != null && UIManager.Instance != null && m_props != null) {
            UIManager.PositionOnScreen (m_props.BackButtonTransform, UIManager.ScreenPosition.LOWER_LEFT);
            UIManager.PositionOnScreen (m_props.LeftBorderTransform, UIManager.ScreenPosition.UPPER_LEFT);
            UIManager.PositionOnScreen (m_props.RightBorderTransform, UIManager.ScreenPosition.UPPER_RIGHT);
            Transform topBorder = m_props.TopBorderTransform;
            if (topBorder != null)
            {
                UIManager.PositionOnScreen (topBorder, UIManager.ScreenPosition.UPPER_CENTER);
                Transform parentTransform = topBorder.parent;
                // The top border is detached while its scale is set, so localScale acts as world
                // scale. The Transform.parent setter then keeps that world scale on reattach, so
                // the computed width survives.
                topBorder.parent = null;
                Vector3 localScale = topBorder.localScale;
                // Example: screen width 1024 and a former parent with lossy scale 1 give (1024 -
                // 724) / 300 = 1.0.
                localScale.x = (Screen.width - 724.0f * parentTransform.lossyScale.x)/300.0f;
                topBorder.localScale = localScale;
                topBorder.parent = parentTransform;
            }

            UIManager.PositionOnScreen (m_props.CenterTransform, UIManager.ScreenPosition.MIDDLE_CENTER);
        }
    }

    private void _InitializePanels ()
    {
        if (m_tradeRoot != null)
        {
            // Everything in this block, including the scroll buttons and panel container, is built
            // only when the properties give a slider transform.
            Transform panelRoot = m_props.SliderTransform;
            if (panelRoot != null)
            {
                Transform sliderTransform = m_props.SliderTransform;
                if (sliderTransform != null)
                {
                    m_slider = sliderTransform.gameObject.AddComponent<UISlider> ();
                    m_slider.Initialize (0.825f);
                    // The slider starts at PositionPercentage 1.0, the same value _PopulateList
                    // restores after clearing the container.
                    m_slider.PositionPercentage = 1.0f;
                }

                Transform bgTransform;
                if (sliderTransform != null)
                {
                    bgTransform = sliderTransform.FindChild ("BG");
                    if (bgTransform != null)
                    {
                        m_scrollBarRenderer = bgTransform.GetComponent<SpriteRenderer> ();
                        if (m_scrollBarRenderer != null)
                        {
                            // The scroll bar's original sprite is kept as the untapped state
                            // before the tapped sprite is loaded.
                            m_unTappedSprite = m_scrollBarRenderer.sprite;
                        }
                        m_tappedSprite = ResourceLoader.GetResource (SpriteID.SliderSelected);
                    }
                }


                Transform panelTrans = m_props.PanelTransform;
                if (panelTrans != null)
                {
                    
                    m_panelContainer = panelTrans.gameObject.AddComponent<UIPanelContainer> ();
                    m_panelContainer.Initialize (UIPanelContainer.ContainerTypes.VERTICAL);
                    // The container is handed the slider it scrolls with.
                    m_panelContainer.Slider = m_slider;
                }

                Transform upButtonTransform = m_props.ScrollUpButtonTransform;
                if (upButtonTransform != null)
                {
                    // These UIElements serve only the hit tests in _UpdateSliderButtons.
                    m_upButton = upButtonTransform.gameObject.AddComponent<UIElement> ();
                    m_upButton.InitializeCollider ();
                }

                Transform downButtonTransform = m_props.ScrollDownButtonTransform;
                if (downButtonTransform != null)
                {
                    m_downButton = downButtonTransform.gameObject.AddComponent<UIElement> ();
                    m_downButton.InitializeCollider ();
                }
            }
            // This runs even when no slider transform was found; _PopulateList then does nothing
            // because the container was never created.
            _PopulateList ();
        }
    }

    private void _PopulateList ()
    {
        if (m_panelContainer != null)
        {
            // Rebuilding clears old panels, resets the slider to 1.0 and starts a fresh
            // panel-to-trade map, so old GameObjects no longer resolve to trades.
            m_panelContainer.ClearContainer ();
            m_slider.PositionPercentage = 1.0f;

            m_objToTradeDict = new Dictionary<GameObject, NewTrade> ();
            if (m_tradesList != null)
            {
                NewTrade tempTrade = null;
                for (int i = 0; i < m_tradesList.Count; ++i)
                {
                    tempTrade = m_tradesList [i];
                    m_panelContainer.AddPanel (_CreatePanel (tempTrade));
                }
            }

            // With a hero, the first panel is selected automatically, which also reveals the trade
            // button. Without one, _CreatePanel has already shown every panel's details.
            if (m_hero != null && m_panelContainer.PanelCount > 0)
            {
                _OnPanelItemTap (m_panelContainer.GetPanels()[0].gameObject, null);
            }
            // Text shaders are set after all panels exist, so every panel's text is covered.
            _InitializeTexts (m_panelContainer.transform);

            // The slider and scroll controls show only when the container reports its panels as
            // scrollable.
            _SliderSetActive (m_panelContainer.IsPanelScrollable);
        }

    }

    private void _SliderSetActive (bool isActive)
    {
        if (m_slider == null || m_slider.gameObject == null)
        {
            return;
        }

        m_slider.gameObject.SetActive (isActive);
        // The down button's parent object is toggled together with the slider; a missing piece
        // ends the toggle at that point.
        if (m_downButton == null || m_downButton.transform == null || m_downButton.transform.parent == null) {
            return;
        }

        m_downButton.transform.parent.gameObject.SetActive (isActive);
    }

    private UIPanel _CreatePanel (NewTrade trade)
    {
        // A null trade or a prefab that fails to load yields a null panel.
        if (trade == null)
        {
            return null;
        }

        
        GameObject panelObject = ResourceLoader.GetResource(PrefabID.TradeListPanel);
        if (panelObject != null)
        {
            panelObject.name = trade.Name;
            UIPanel panel = panelObject.AddComponent<UIPanel>();
            panel.Initialize();
            if (m_hero != null)
            {
                // Tap handling is registered only with a hero; without one the panels are display
                // only.
                panel.SetDelegate (_OnPanelItemTap);
            }

            Transform tempObject = null;

            SpriteRenderer tempRenderer = null;

            tempObject = panelObject.transform.FindChild ("root/theirsIcon");
            if (tempObject != null)
            {
                tempRenderer = tempObject.GetComponent<SpriteRenderer> ();
                if (tempRenderer != null)
                {
                    // A ContainedTech other than TechID.Size is shown with its tech icon.
                    // TechID.Size falls back to the first reward item's icon, and an empty reward
                    // list leaves the prefab's sprite.
                    if (trade.ContainedTech != TechID.Size)
                    {
                        tempRenderer.sprite = ResourceLoader.GetResource (ResourceLoader.GetTechIcon (trade.ContainedTech));
                    }
                    else if (trade.Rewards.items != null && trade.Rewards.items.Length > 0)
                    {
                        tempRenderer.sprite = trade.Rewards.items [0].Icon;
                    }

                }
            }
            tempObject = panelObject.transform.FindChild("root/yoursIcon");
            if (tempObject != null)
            {
                tempRenderer = tempObject.GetComponent<SpriteRenderer > ();
                if (tempRenderer != null)
                {
                    // The "yours" side always shows the first requirement item; an empty list
                    // keeps the prefab sprite.
                    if (trade.Requirements.items != null && trade.Requirements.items.Length > 0)
                    {
                        tempRenderer.sprite = trade.Requirements.items [0].Icon;
                    }
                }
            }
            Transform nameObj = null;
            TextMesh tempMesh =null;

            nameObj = panelObject.transform.FindChild ("root/yoursName");
            if (nameObj != null)
            {
                tempMesh = nameObj.GetComponent<TextMesh> ();
                if (tempMesh != null)
                {
                    if (trade.Requirements.items != null && trade.Requirements.items.Length > 0)
                    {
                        string tempString = trade.Requirements.items [0].Name;
                        // Double underscores are replaced before single ones so each becomes one
                        // space. Example: "Iron__Ore" gives "Iron Ore"; the reverse order would
                        // give two spaces.
                        tempString = tempString.Replace ("__", " ");

                        tempString = tempString.Replace ("_", " ");
                        tempMesh.text = tempString;
                    }
                }
            }

            nameObj = panelObject.transform.FindChild ("root/theirsName");
            if (nameObj != null)
            {
                tempMesh = nameObj.GetComponent<TextMesh> ();
                if (tempMesh != null)
                {
                    if (trade.ContainedTech != TechID.Size)
                    {
                        // Tech names come from the enum member's name with the same underscore
                        // replacement, so a member A_B shows as "A B".
                        string tempString = trade.ContainedTech.ToString();
                        tempString = tempString.Replace ("__", " ");

                        tempString = tempString.Replace ("_", " ");
                        tempMesh.text = tempString;
                    }
                    else if (trade.Rewards.items != null && trade.Rewards.items.Length > 0)
                    {
                        string tempString = trade.Rewards.items [0].Name;
                        tempString = tempString.Replace ("__", " ");

                        tempString = tempString.Replace ("_", " ");
                        tempMesh.text = tempString;
                    }
                }
            }


            tempObject = panelObject.transform.FindChild ("root/selection/Toggle_border/up_button");
            if (tempObject != null)
            {
                // The up button's start delegate, _IsUpButtonTappable, gates the press at the 9999
                // cap. The down button has no gate because _OnDownButtonTap floors m_count at 1.
                _InitializeButton (tempObject, null, new TapButton.TapDelegate (_OnUpButtonTap), new TapButton.TapDelegate (_IsUpButtonTappable));
            }
            tempObject = panelObject.transform.FindChild ("root/selection/Toggle_border/down_button");
            if (tempObject != null)
            {
                _InitializeButton (tempObject, null, new TapButton.TapDelegate (_OnDownButtonTap), null);
            }
           
            // The panel must be in the map before _UpdatePanel, which looks up its trade by
            // GameObject to choose red or green.
            m_objToTradeDict.Add (panelObject, trade);
            _UpdatePanel (panelObject);
            if (m_hero == null)
            {
                // Details are shown at creation, so m_currentTask, the base amounts and the count
                // meshes end up pointing at the last panel built.
                _ShowDetails (panelObject, string.Empty);
            }

            return panel;
        }

        return null;
    }

    /// <summary>
    /// Read-only form of selection used when there is no hero. It loads the trade's base amounts,
    /// writes counts with the current m_count, reveals the selection area, hides the up/down
    /// toggles and the selected overlay, and tints the bar and the give and get borders by
    /// affordability.
    /// </summary>
    private void _ShowDetails (GameObject objTapped, string text)
    {
        if (objTapped == null)
        {
            return;
        }

        NewTrade trade = null;
        m_objToTradeDict.TryGetValue (objTapped, out trade);
        if (trade != null)
        {
            m_currentTask = trade;
            if (m_currentTask.ContainedTech == TechID.Size)
            {
                // Item-reward trades take the first reward's amount as the per-unit result; an
                // empty reward list keeps the previous m_baseResult.
                if (m_currentTask.Rewards.items != null  && m_currentTask.Rewards.items.Length > 0  )
                {
                    m_baseResult = m_currentTask.Rewards.items [0].Amount;
                }
            }
            else
            {
                m_baseResult = 1;
            }

            if (m_currentTask.Requirements.items!= null && m_currentTask.Requirements.items.Length > 0  )
            {
                // An empty requirement list likewise keeps the previous m_baseRequirement.
                m_baseRequirement = m_currentTask.Requirements.items [0].Amount;
            }
        }

        //GETTING TEXT MESH OBJECTS
        Transform tempTransform = null;

        tempTransform = objTapped.transform.FindChild ("root/selection/Toggle_border/count");
        if (tempTransform != null)
        {
            m_reqTextMesh = tempTransform.GetComponent<TextMesh> ();
        }

        tempTransform = objTapped.transform.FindChild ("root/selection/getBorder/receiveCount");
        if (tempTransform != null)
        {
            m_resTextMesh = tempTransform.GetComponent<TextMesh > ();
        }

        // Counts are written and pushed into the trade before the selection area is revealed.
        _UpdateCounts ();
        _UpdateTask ();

        Transform selectionTransform = objTapped.transform.FindChild ("root/selection");
        GameObject toggleObj = null;
        if (selectionTransform != null)
        {
            toggleObj = selectionTransform.gameObject;
        }
        if (toggleObj != null && toggleObj.activeSelf == false)
        {
            toggleObj.SetActive(true);
        }

        // A panel without a selection child stops here, after its counts were written.
        if (toggleObj == null)
        {
            return;
        }
        
        Transform rootTransform = objTapped.transform.FindChild ("root");
        if (rootTransform != null)
        {
            SpriteRenderer rootRenderer = rootTransform.GetComponent<SpriteRenderer  > ();
            if (rootRenderer != null)
            {
                // The no-argument check uses m_currentTask, which was set from this panel above.
                if (_IsInventorySufficient () == false)
                {
                    rootRenderer.sprite = ResourceLoader.GetResource(SpriteID.TradeBarRed);
                }
                else
                {
                    rootRenderer.sprite = ResourceLoader.GetResource(SpriteID.TradeBarGreen);
                }
            }

            Transform upTransform = toggleObj.transform.FindChild("Toggle_border/up_button");
            if (upTransform != null  && upTransform.gameObject  != null)
            {
                upTransform.gameObject.SetActive (false);
            }
            Transform downTransform = toggleObj.transform.FindChild("Toggle_border/down_button");
            if (downTransform != null  && downTransform.gameObject != null)
            {
                downTransform.gameObject.SetActive (false);
            }

            Transform overlayTransform = toggleObj.transform.FindChild("selected_overlay");
            if (overlayTransform != null && overlayTransform.gameObject != null)
            {
                overlayTransform.gameObject.SetActive (false);
            }

            Transform resTransform = objTapped.transform.FindChild ("root/selection/Toggle_border");
            if (resTransform != null)
            {
                SpriteRenderer resRenderer = resTransform.GetComponent<SpriteRenderer  > ();
                if (resRenderer != null)
                {
                    if (_IsInventorySufficient () == false)
                    {
                        resRenderer.sprite = ResourceLoader.GetResource (SpriteID.TradeGiveValueRed);
                    }
                    else
                    {
                        resRenderer.sprite = ResourceLoader.GetResource (SpriteID.TradeGiveValueGreen);
                    }
                }
            }
            if (m_reqTextMesh != null)
            {
                m_reqTextMesh.text = ((m_count)*m_baseRequirement).ToString  ();
            }

            Transform getRootQTransform = objTapped.transform.FindChild ("root/selection/getBorder");
            if (getRootQTransform != null)
            {
                SpriteRenderer getRootQRenderer = getRootQTransform.GetComponent<SpriteRenderer  > ();
                if (getRootQRenderer != null)
                {
                    if (_IsInventorySufficient () == false)
                    {
                        getRootQRenderer.sprite = ResourceLoader.GetResource (SpriteID.TradeGetValueRed);
                    }
                    else
                    {
                        getRootQRenderer.sprite = ResourceLoader.GetResource (SpriteID.TradeGetValueGreen);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Selection handler. It resets the trade amount to 1 when another panel is picked, moves the
    /// selection highlight from the previous panel to this one, and tints the panel and the trade
    /// button by affordability.
    /// </summary>
    private void _OnPanelItemTap (GameObject objTapped, string text)
    {
        if (objTapped == null)
        {
            return;
        }

        NewTrade trade = null;
        m_objToTradeDict.TryGetValue (objTapped, out trade);
        if (trade != null)
        {
            m_currentTask = trade;

            // Each new selection starts from a quantity of 1, so an amount left over from an
            // earlier selection is cleared.
            if (m_prevObjTapped != objTapped)
            {
                m_currentTask.SetAmount (1);
            }
            if (m_currentTask.ContainedTech == TechID.Size)
            {
                if (m_currentTask.Rewards.items != null  && m_currentTask.Rewards.items.Length > 0  )
                {
                    m_baseResult = m_currentTask.Rewards.items [0].Amount;
                }
            }
            else
            {
                m_baseResult = 1;
            }

            if (m_currentTask.Requirements.items!= null && m_currentTask.Requirements.items.Length > 0  )
            {
                m_baseRequirement = m_currentTask.Requirements.items [0].Amount;
            }
        }

        //GETTING TEXT MESH OBJECTS
        Transform tempTransform = null;

        // Count meshes are rebound to the tapped panel before the previous panel is refreshed, so
        // _UpdatePanel(m_prevObjTapped) below writes its count text to the new panel.
        tempTransform = objTapped.transform.FindChild ("root/selection/Toggle_border/count");
        if (tempTransform != null)
        {
            m_reqTextMesh = tempTransform.GetComponent<TextMesh > ();
        }

        tempTransform = objTapped.transform.FindChild ("root/selection/getBorder/receiveCount");
        if (tempTransform != null)
        {
            m_resTextMesh = tempTransform.GetComponent<TextMesh > ();
        }

        // First selection only records the panel. A different panel resets m_count, hides the old
        // selection area and re-tints the old panel. Tapping the selected panel again returns
        // here, with only the mesh rebinding done.
        if (m_prevObjTapped != null)
        {
            if (m_prevObjTapped != objTapped)
            {
                m_count = 1;
                Transform selectTransform = m_prevObjTapped.transform.FindChild ("root/selection");
                if (selectTransform != null)
                {
                    GameObject toggleBordObj = selectTransform.gameObject;
                    if (toggleBordObj != null)
                    {
                        if (toggleBordObj.activeSelf)
                        {
                            toggleBordObj.SetActive (false);
                        }
                    }
                }
                _UpdatePanel (m_prevObjTapped);
                m_prevObjTapped = objTapped;
                m_count = 1;
            }
            else
            {
                return;
            }
        }
        else
        {
            m_prevObjTapped = objTapped;
        }

        _UpdateCounts ();
        _UpdateTask ();
        Transform selectionTransform = objTapped.transform.FindChild ("root/selection");
        GameObject toggleObj = null;
        if (selectionTransform != null)
        {
            toggleObj = selectionTransform.gameObject;
        }
        if (toggleObj != null && toggleObj.activeSelf == false)
        {
            toggleObj.SetActive(true);
        }

        if (toggleObj == null)
        {
            return;
        }
        // Both the trade button's normal sprite and its pressed sprite are switched to the red or
        // green pair; its TapButton exists because this handler is registered only when a hero is
        // present.
        if (m_props.TradeButtonTransform.gameObject  != null)
        {
            m_props.TradeButtonTransform.gameObject.SetActive (true);

            SpriteRenderer renderer = m_props.TradeButtonTransform.GetComponent<SpriteRenderer> ();
            if (renderer != null)
            {
                if (_IsInventorySufficient () == false)
                {
                    renderer.sprite = ResourceLoader.GetResource(SpriteID.TradeButtonRed);
                    m_props.TradeButtonTransform.GetComponent<TapButton> ().UseSpriteChangeAnimation (ResourceLoader.GetResource(SpriteID.TradeButtonSelectedRed));
                }
                else
                {
                    renderer.sprite = ResourceLoader.GetResource(SpriteID.TradeButton);
                    m_props.TradeButtonTransform.GetComponent<TapButton> ().UseSpriteChangeAnimation (ResourceLoader.GetResource(SpriteID.TradeSelected));
                }
            }
        }

        Transform rootTransform = objTapped.transform.FindChild ("root");
        if (rootTransform != null)
        {
            SpriteRenderer rootRenderer = rootTransform.GetComponent<SpriteRenderer  > ();
            if (rootRenderer != null)
            {
                if (_IsInventorySufficient () == false)
                {
                    rootRenderer.sprite = ResourceLoader.GetResource(SpriteID.TradeBarRed);
                }
                else
                {
                    rootRenderer.sprite = ResourceLoader.GetResource(SpriteID.TradeBarGreen);
                }
            }

            SpriteRenderer toggleRenderer = null;
            
            Transform upTransform = toggleObj.transform.FindChild("Toggle_border/up_button");
            if (upTransform != null)
            {
                toggleRenderer = upTransform.GetComponent<SpriteRenderer  > ();
                if (toggleRenderer != null)
                {
                    if(_IsInventorySufficient() == false)
                    {
                        toggleRenderer.sprite = ResourceLoader.GetResource (SpriteID.TradeToggleUpButtonRed);
                    }
                    else
                    {
                        toggleRenderer.sprite = ResourceLoader.GetResource (SpriteID.TradeToggleUpButtonGreen);
                    }
                }
            }
            Transform downTransform = toggleObj.transform.FindChild("Toggle_border/down_button");
            if (downTransform != null)
            {
                toggleRenderer = downTransform.GetComponent<SpriteRenderer  > ();
                if (toggleRenderer != null)
                {
                    if(_IsInventorySufficient() == false)
                    {
                        toggleRenderer.sprite = ResourceLoader.GetResource (SpriteID.TradeToggleDownButtonRed);
                    }
                    else
                    {
                        toggleRenderer.sprite = ResourceLoader.GetResource (SpriteID.TradeToggleDownButtonGreen);
                    }
                }

            }
            // Tech trades hide the up/down toggles, so their quantity stays at the 1 set on
            // selection.
            if (m_currentTask != null   &&   m_currentTask.ContainedTech != TechID.Size)
            {
                if (upTransform != null)
                {
                    upTransform.gameObject.SetActive (false);
                }
                if (downTransform != null)
                {
                    downTransform.gameObject.SetActive (false);
                }
            }

            Transform resTransform = objTapped.transform.FindChild ("root/selection/Toggle_border");
            if (resTransform != null)
            {
                SpriteRenderer resRenderer = resTransform.GetComponent<SpriteRenderer  > ();
                if (resRenderer != null)
                {
                    if (_IsInventorySufficient () == false)
                    {
                        resRenderer.sprite = ResourceLoader.GetResource (SpriteID.TradeGiveValueRed);
                    }
                    else
                    {
                        resRenderer.sprite = ResourceLoader.GetResource (SpriteID.TradeGiveValueGreen);
                    }
                }
            }
            if (m_reqTextMesh != null)
            {
                // With m_count just reset, this shows one unit of the requirement.
                m_reqTextMesh.text = ((m_count)*m_baseRequirement).ToString  ();
            }

            Transform getRootQTransform = objTapped.transform.FindChild ("root/selection/getBorder");
            if (getRootQTransform != null)
            {
                SpriteRenderer getRootQRenderer = getRootQTransform.GetComponent<SpriteRenderer> ();
                if (getRootQRenderer != null)
                {
                    if (_IsInventorySufficient () == false)
                    {
                        getRootQRenderer.sprite = ResourceLoader.GetResource (SpriteID.TradeGetValueRed);
                    }
                    else
                    {
                        getRootQRenderer.sprite = ResourceLoader.GetResource (SpriteID.TradeGetValueGreen);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Affordability of a given trade. The first requirement item's own Amount is compared with the
    /// inventory count for its ID, looked up by the item's subtype. A null trade, a null or empty
    /// requirement list, or a subtype other than Weapon, Armor, Tool or Resource counts as
    /// unaffordable. Example: 5 required with 5 in stock is affordable; with 4 it is not.
    /// </summary>
    private bool _IsInventorySufficient (NewTrade trade)
    {
        if (trade != null)
        {
            if (trade.Requirements.items != null && trade.Requirements.items.Length > 0  && trade.Requirements.items [0] != null)
            {

                Item reqItem = trade.Requirements.items [0];
                int reqAmount = reqItem.Amount;

                if (reqItem is Weapon)
                {
                    if (reqAmount <= GameManager.Instance.Inventory.Amount (((Weapon)reqItem).ID))
                    {
                        return true;
                    }
                }   
                else if (reqItem is Armor)
                {
                    if (reqAmount <= GameManager.Instance.Inventory.Amount (((Armor)reqItem).ID))
                    {
                        return true;
                    }
                }   
                else if (reqItem is Tool)
                {
                    if (reqAmount <= GameManager.Instance.Inventory.Amount (((Tool)reqItem).ID))
                    {
                        return true;
                    }
                }   
                else if (reqItem is Resource)
                {
                    if (reqAmount <= GameManager.Instance.Inventory.Amount (((Resource)reqItem).ID))
                    {
                        return true;
                    }
                }
                return false;
            }
            else 
            {
                return false;
            }
        }
        return false;
    }
    /// <summary>
    /// Same test for the current trade, but against m_baseRequirement, the per-unit amount, so the
    /// tint does not follow m_count. With base 5, stock 8 and m_count 3 it still reports
    /// affordable.
    /// </summary>
    private bool _IsInventorySufficient ()
    {
        if (m_currentTask != null)
        {
            if (m_currentTask.Requirements.items != null && m_currentTask.Requirements.items.Length > 0  && m_currentTask.Requirements.items [0] != null)
            {

                Item reqItem = m_currentTask.Requirements.items [0];
                int reqAmount = m_baseRequirement;

                if (reqItem is Weapon)
                {
                    if (reqAmount <= GameManager.Instance.Inventory.Amount (((Weapon)reqItem).ID))
                    {
                        return true;
                    }
                }   
                else if (reqItem is Armor)
                {
                    if (reqAmount <= GameManager.Instance.Inventory.Amount (((Armor)reqItem).ID))
                    {
                        return true;
                    }
                }   
                else if (reqItem is Tool)
                {
                    if (reqAmount <= GameManager.Instance.Inventory.Amount (((Tool)reqItem).ID))
                    {
                        return true;
                    }
                }   
                else if (reqItem is Resource)
                {
                    if (reqAmount <= GameManager.Instance.Inventory.Amount (((Resource)reqItem).ID))
                    {
                        return true;
                    }
                }
                return false;
            }
            else 
            {
                return false;
            }
        }
        return false;
    }


    /// <summary>
    /// Re-tints one panel (bar, up/down toggles, give and get borders) by its own trade's
    /// affordability. It is used for new panels, for the previously selected panel and for the
    /// selected panel after quantity changes.
    /// </summary>
    private void _UpdatePanel (GameObject obj)
    {
        NewTrade trade = null;
        // A panel missing from the map gives a null trade, which counts as unaffordable, so the
        // panel turns red.
        m_objToTradeDict.TryGetValue (obj, out trade);

        Transform selectionTransform = obj.transform.FindChild ("root/selection");
        GameObject toggleObj = null;
        if (selectionTransform != null)
        {
            toggleObj = selectionTransform.gameObject;
        }


        Transform rootTransform = obj.transform.FindChild ("root");
        if (rootTransform != null)
        {
            SpriteRenderer rootRenderer = rootTransform.GetComponent<SpriteRenderer  > ();
            if (rootRenderer != null)
            {
                if (_IsInventorySufficient (trade) == false)
                {
                    rootRenderer.sprite = ResourceLoader.GetResource(SpriteID.TradeBarRed);
                }
                else
                {
                    rootRenderer.sprite = ResourceLoader.GetResource(SpriteID.TradeBarGreen);
                }
            }

            SpriteRenderer toggleRenderer = null;

            Transform upTransform = toggleObj.transform.FindChild("Toggle_border/up_button");
            if (upTransform != null)
            {
                toggleRenderer = upTransform.GetComponent<SpriteRenderer  > ();
                if (toggleRenderer != null)
                {
                    if(_IsInventorySufficient(trade) == false)
                    {
                        toggleRenderer.sprite = ResourceLoader.GetResource (SpriteID.TradeToggleUpButtonRed);
                    }
                    else
                    {
                        toggleRenderer.sprite = ResourceLoader.GetResource (SpriteID.TradeToggleUpButtonGreen);
                    }
                }

            }
            Transform downTransform = toggleObj.transform.FindChild("Toggle_border/down_button");
            if (downTransform != null)
            {
                toggleRenderer = downTransform.GetComponent<SpriteRenderer  > ();
                if (toggleRenderer != null)
                {
                    if(_IsInventorySufficient(trade) == false)
                    {
                        toggleRenderer.sprite = ResourceLoader.GetResource (SpriteID.TradeToggleDownButtonRed);
                    }
                    else
                    {
                        toggleRenderer.sprite = ResourceLoader.GetResource (SpriteID.TradeToggleDownButtonGreen);
                    }
                }

            }

            Transform resTransform = obj.transform.FindChild ("root/selection/Toggle_border");
            if (resTransform != null)
            {
                SpriteRenderer resRenderer = resTransform.GetComponent<SpriteRenderer  > ();
                if (resRenderer != null)
                {
                    if (_IsInventorySufficient (trade) == false)
                    {
                        resRenderer.sprite = ResourceLoader.GetResource (SpriteID.TradeGiveValueRed);
                    }
                    else
                    {
                        resRenderer.sprite = ResourceLoader.GetResource (SpriteID.TradeGiveValueGreen);
                    }
                }
            }
            // This writes to the selected panel's count mesh, which may not belong to obj.
            if (m_reqTextMesh != null)
            {
                m_reqTextMesh.text = (m_count*m_baseRequirement).ToString  ();
            }

            Transform getRootQTransform = obj.transform.FindChild ("root/selection/getBorder");
            if (getRootQTransform != null)
            {
                SpriteRenderer getRootQRenderer = getRootQTransform.GetComponent<SpriteRenderer  > ();
                if (getRootQRenderer != null)
                {
                    if (_IsInventorySufficient (trade) == false)
                    {
                        getRootQRenderer.sprite = ResourceLoader.GetResource (SpriteID.TradeGetValueRed);
                    }
                    else
                    {
                        getRootQRenderer.sprite = ResourceLoader.GetResource (SpriteID.TradeGetValueGreen);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets the text only when the transform exists and carries a TextMesh; otherwise it does
    /// nothing.
    /// </summary>
    private void _ChangeText (Transform textTrans, string newText )
    {
        if (textTrans != null)
        {
            TextMesh textMesh = textTrans.GetComponent<TextMesh> ();
            if (textMesh != null)
            {
                textMesh.text = newText;
            }
        }
    }

    private void _InitializeTexts (Transform textRoot)
    {
        if (textRoot != null)
        {
            // MeshRenderers are filtered down to those carrying a TextMesh. Each one gets the
            // masked text shader loaded from Resources and the 3-GUI sorting layer at order 10.
            MeshRenderer[] renderers = textRoot.GetComponentsInChildren<MeshRenderer> ();

            for (int i = 0; i < renderers.Length; ++i)
            {
                TextMesh tMesh = renderers [i].transform.GetComponent<TextMesh> ();
                if (tMesh != null)
                {
                    // In Unity, reading renderer.material makes a per-renderer material instance,
                    // so the shader change does not touch the shared material.
                    renderers [i].material.shader = Resources.Load<Shader> ("Test/MaskedText");
                    ResourceLib.ChangeSortingLayer (renderers [i].transform, "3-GUI", 10);
                }
            }
        }
    }

    /// <summary>
    /// Per-frame step: the slider and its button hand-off first, then the container.
    /// </summary>
    private void _UpdatePanel (float deltaTime)
    {
        if (m_slider != null)
        {
            m_slider.UpdateSlider (deltaTime);
            _UpdateSliderButtons ();
        }

        if (m_panelContainer != null)
        {
            m_panelContainer.UpdateContainer (deltaTime);
        }

    }

    private void _UpdateSliderButtons ()
    {

        if (m_slider != null)
        {
            // While the slider is idle, a single touch that lands on either scroll button is
            // handed to the slider by its finger ID.
            if (m_slider.IsScrolling == false)
            {
                if (TapHandler.TouchCount == 1)
                {
                    if (UIManager.Instance != null)
                    {
                        TapHandler.Touch touch = TapHandler.GetTouch (0);
                        Vector3 touchPos = UIManager.Instance.ScreentoWorldPos (touch.position);

                        if (m_upButton.IsHit (touchPos) || m_downButton.IsHit (touchPos))
                        {
                            m_slider.SetTouchID (touch.fingerId);
                        }
                    }
                }
                if (m_scrollBarRenderer != null)
                {
                    m_scrollBarRenderer.sprite = m_unTappedSprite;
                }
            }
            else
            {
                if (m_scrollBarRenderer != null)
                {
                    m_scrollBarRenderer.sprite = m_tappedSprite;
                }
            }
        }

    }

    /// <summary>
    /// Initializes the button.
    /// </summary>
    /// <param name="buttonTrans">Button trans.</param>
    /// <param name="clickedSprite">Clicked sprite. if null, no sprite change </param>
    /// <param name="tDeleg">T deleg.</param>
    private void _InitializeButton (Transform buttonTrans, Sprite clickedSprite, TapButton.TapDelegate tDeleg, TapButton.TapDelegate startDeleg)
    {
        // Adds a TapButton of type NONE and sets its start and end delegates; a null transform
        // does nothing.
        if (buttonTrans != null)
        {
            TapButton tappedButton = buttonTrans.gameObject.AddComponent<TapButton> ();
            tappedButton.Initialize (UIButton.ButtonTypes.NONE);
            tappedButton.UseSpriteChangeAnimation (clickedSprite);
            tappedButton.SetStartDelegate (startDeleg);
            tappedButton.SetEndDelegate (tDeleg);
        }
    }

    /// <summary>
    /// Shared exit path for the back button, Escape and double tap. It closes with the scale-down
    /// animation when one exists and calls _ExitScene directly otherwise. It always returns true.
    /// </summary>
    public bool _OnBackButtonTap ()
    {
        if (m_scaleAnim != null)
        {
            m_scaleAnim.StartScaleDownAnimation (_ExitScene);
        }
        else
        {
            _ExitScene ();
        }
        return true;
    }

    private void _ExitScene ()
    {
        // Leaving without trading unassigns the hero's task.
        if(m_hero!= null)
        {
            m_hero.UnassignTask();
        }
        if (SceneManager.Instance != null)
        {
            SceneManager.Instance.ExitCurrentScene ();
        }
    }

    private bool _IsUpButtonTappable ()
    {
        // The next step must keep both products at or below 9999. Example: base requirement 250
        // allows going from 38 to 39 (9750) but blocks going from 39 to 40 (10000).
        if ((m_count + 1) * m_baseResult > 9999 || (m_count + 1) * m_baseRequirement > 9999)
        {
            return false;
        }
        return true;
    }

    private bool _OnUpButtonTap ()
    {
        // The same cap is checked again on the tap itself; a blocked tap returns false and changes
        // nothing.
        if ((m_count + 1) * m_baseResult > 9999)
        {
            return false;
        }
        if ((m_count + 1) * m_baseRequirement > 9999)
        {
            return false;
        }
        // After a change, the count texts are rewritten, the trade's amount is set and the
        // selected panel is re-tinted, in that order.
        m_count++;
        _UpdateCounts ();
        _UpdateTask ();
        _UpdatePanel (m_prevObjTapped);
        return true;
    }

    private bool _OnDownButtonTap ()
    {
        // Floor of 1; at 1 the refresh still runs but nothing changes.
        if (m_count > 1)
        {
            m_count--;
        }
        _UpdateCounts ();
        _UpdateTask ();
        _UpdatePanel (m_prevObjTapped);
        return true;
    }

    private bool _OnTradeButtonTap ()
    {
        _TryAssignTask ();
        return true;
    }

    private void _ResetTasks ()
    {
        if (m_tradesList != null)
        {
            for (int i = 0; i < m_tradesList.Count; ++i)
            {
                if (m_tradesList [i] != null)
                {
                    // Every trade starts at amount 1, matching m_count's initial value.
                    m_tradesList [i].SetAmount (1);
                }
            }
        }
    }

    private void _UpdateTask ()
    {
        if (m_currentTask != null)
        {
            if(m_count > 0  || m_count <= 999)
            {
                // Pushes m_count into the current trade as its amount, which is what the hero
                // receives when the trade is assigned.
                m_currentTask.SetAmount (m_count);
            }
        }
    }

    private void _UpdateCounts ()
    {
        if (m_reqTextMesh != null)
        {
            // Both texts are products of m_count and the per-unit bases; null meshes are skipped.
            m_reqTextMesh.text =((m_count) * m_baseRequirement).ToString  ();
        }

        if (m_resTextMesh != null)
        {
            m_resTextMesh.text = (m_count * m_baseResult).ToString ();
        }
    }

    private void _TryAssignTask ()
    {
        if (m_currentTask == null)
        {
            return;
        }
        
        // CheckStatus judges the trade against the hero; only an AllOkay result closes the screen.
        StatusData rData = m_currentTask.CheckStatus (m_hero);
        if (rData.AllOkay)
        {
            if (m_scaleAnim != null)
            {
                m_scaleAnim.StartScaleDownAnimation (_EndScene);
            }
            else
            {
                _EndScene ();
            }
        }
        else
        {
            // Stat and resource shortfalls show the same requirements message and fuel has its
            // own; any other error code shows nothing and keeps the screen open.
            switch (rData.errCode)
            {
            case StatusErrorCode.INSUFFICIENT_STATS:
                {
                    HUDManager.Instance.DisplayErrorMessage (HUDManager.ErrorMessageType.INSUFFICIENT_REQUIREMENTS);
                }
                break;
            case StatusErrorCode.INSUFFICIENT_RESOURCES:
                {
                    HUDManager.Instance.DisplayErrorMessage (HUDManager.ErrorMessageType.INSUFFICIENT_REQUIREMENTS);
                }
                break;
            case StatusErrorCode.INSUFFICIENT_FUEL:
                {
                    HUDManager.Instance.DisplayErrorMessage (HUDManager.ErrorMessageType.INSUFFICIENT_FUEL);
                }
                break;
            }
        }
    }

    private void _EndScene ()
    {
        if (m_currentTask != null)
        {
            // Assignment happens only after the closing animation ends, or at once without one.
            // m_hero is set on this path, since it starts at the trade button, which is wired only
            // with a hero.
            m_hero.AssignTask (m_currentTask, true);
            if (SceneManager.Instance != null)
            {
                //sending back updated task
                SceneManager.Instance.ExitCurrentScene ();
            }
        }
    }


    //
    // #################--Managers--#################
    //

    private void _CreateAnimationManager ()
    {
        // The manager and its GameObject come from ResourceLib under MANAGER_NAME_ANIM, and the
        // manager is registered with AddUnit before it is initialized.
        m_animManager = ResourceLib.CreateManager<AnimationManager> (ref m_aniManagerObj, MANAGER_NAME_ANIM);
        AddUnit (m_animManager);
        m_animManager.Initialize ();
    }

}
