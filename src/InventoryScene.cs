/*
 * Builds and runs the inventory screen: it loads a prefab under this scene, lays out borders and
 * buttons against the screen edges, and fills a vertical scrolling container with panels of four
 * item slots taken from the game inventory. Category buttons set the content type and the sort
 * dropdown sets name or quantity order, and each change rebuilds the whole list through
 * _PopulateList. Each frame, once the opening scale animation finishes, the update drives the
 * dropdown's Y-scale animation, the slider and container, the list managers and the double-tap
 * check. Escape, a double tap off the UI and the back button all exit the same way.
 */
using UnityEngine;
using System.Collections.Generic;

public class InventoryScene : WindowedScene {
    /// <summary>
    /// Drives the dropdown's Y scale in _UpdateSortListAnimation. NONE holds only until
    /// _InitializeSortAnimation sets CLOSED, and _ToggleSortList ignores taps while the state is
    /// NONE.
    /// </summary>
    enum SortAnimState {
        OPENED,
        CLOSING,
        CLOSED,
        OPENING,
        NONE
    }

    enum SortBy {
        NAME,
        QUANTITY
    }

    /// <summary>
    /// Picks which inventory tabs _PopulateList reads. NONE stays only if no panel container was
    /// found, in which case the list gets no items.
    /// </summary>
    enum ContentType {
        EQUIPMENT,
        RESOURCE,
        TOOL,
        SPECIAL,
        NONE
    }

    // Static values
    private const float TARGET_Y_SCALE = 1f;
    /// <summary>
    /// Y-scale units per second for the dropdown. At a 0.016 s frame this adds 0.32 per frame, so
    /// opening from 0 takes four frames: 0.32, 0.64, 0.96, then 1.28 clamped to 1.
    /// </summary>
    private const float ANIMATION_SPEED = 20f;
    private const string MANAGER_NAME_ANIM = "Animation Manager";

    // Private stuff
    private GameObject m_inventoryRoot;
    private TextMesh m_progressText;

    private ScaleAnimation m_scaleAnim;

    /// <summary>
    /// Shown and hidden by scaling its Y between 0 and TARGET_Y_SCALE rather than by deactivating
    /// it.
    /// </summary>
    private Transform m_dropDown;
    /// <summary>
    /// Hidden as soon as the dropdown starts opening and shown again only when the closing
    /// animation reaches zero.
    /// </summary>
    private Transform m_nonSortButtons;
    private TextMesh m_sortText;
    private SortAnimState m_currentSortAnimState = SortAnimState.NONE;

    private SortBy m_sortBy;

    private ContentType m_currentContent = ContentType.NONE;

    private UISlider m_slider;
    private UIPanelContainer m_panelContainer;

    private UIElement m_upButton;
    private UIElement m_downButton;

    private SpriteRenderer m_upButtonRenderer;
    private SpriteRenderer m_downButtonRenderer;

    // MANAGER METHODS

    public override void Initialize(params object[] param) {
        base.Initialize(param);
        _Initialize();
    }

    public override void UpdateManager(float dt) {
        _UpdateManager(dt);
    }

    public override void PauseManager() {
    }

    public override void UnpauseManager() {
        _UnpauseManager();
    }

    public override void DisposeManager() {
        _DisposeManager();
    }

    public override bool HasInitialized() {
        return _HasInitialized();
    }

    /// <summary>
    /// The order matters: _PositionObjects also sets up the sort dropdown, _InitializeButtons
    /// stores m_nonSortButtons for the toggle, and _InitializePanel fills the list. The scale
    /// animation starts last, and _UpdateManager waits for it.
    /// </summary>
    private void _Initialize() {
        _CreateAnimationManager();

        m_inventoryRoot = ResourceLoader.GetResource(PrefabID.InventoryMainScene);

        if (m_inventoryRoot != null) {
            // Parents the loaded prefab under this scene, so _DisposeManager can destroy it as one
            // object.
            m_inventoryRoot.transform.parent = transform;

            Transform backButton = m_inventoryRoot.transform.FindChild("Back Button");
            if (backButton != null) {
                TapButton button = backButton.gameObject.AddComponent<TapButton>();
                button.Initialize(UIButton.ButtonTypes.TRANSITION_IN_APP);
                // The press sound plays when the touch starts, but the exit runs only when the tap
                // ends.
                button.UseSpriteChangeAnimation((Sprite) Resources.Load("UI/Inventory_Back_Btn_pressed", typeof(Sprite)));

                if(SoundManager.Instance != null) {
                    button.SetStartDelegate(SoundManager.Instance.PlayNoButton);
                }

                button.SetEndDelegate(_OnBackButtonTapEnd);
            }

            Transform progress = m_inventoryRoot.transform.FindChild("Border Root/Right border/Progress Root/Progress_rate/Text");
            if (progress != null) {
                m_progressText = progress.gameObject.GetComponent<TextMesh>();
                ResourceLib.ChangeSortingLayer(progress, "3-GUI", 3);

                if (m_progressText != null) {
                    m_progressText.text = "0%";
                }
            }

            _PositionObjects();
            _InitializeButtons();
            _InitializePanel();

            Transform center = m_inventoryRoot.transform.FindChild("Center");
            if(center != null) {
                m_scaleAnim = center.gameObject.AddComponent<ScaleAnimation>();
                // Opens the center along X. Its IsOpeningDone flag gates all per-frame work in
                // _UpdateManager.
                m_scaleAnim.StartScaleUpAnimation(ScaleAnimation.ScaleAxis.X);
            }

        }

    }

    /// <summary>
    /// Anchors the border, button and back-button groups to screen corners or the centre, and
    /// stretches the top border and back bar to the screen width.
    /// </summary>
    private void _PositionObjects() {
        if (m_inventoryRoot != null) {
            Transform borderRoot = m_inventoryRoot.transform.FindChild("Border Root");
            if (borderRoot != null) {
                Transform leftBorder = borderRoot.FindChild("Left border");
                // The left and right border lookups are not null-checked here, unlike the top
                // border and the back bar.
                UIManager.PositionOnScreen(leftBorder, UIManager.ScreenPosition.UPPER_LEFT);

                Transform topBorder = borderRoot.FindChild("Top border");
                if (topBorder != null) {
                    UIManager.PositionOnScreen(topBorder, UIManager.ScreenPosition.UPPER_CENTER);

                    Transform parent = topBorder.parent;
                    // Detaching from the parent means localScale is set in world terms. Unity's
                    // parent setter keeps the world scale when the bar is reattached, so the
                    // parent's scale is not applied a second time.
                    topBorder.parent = null;
                    Vector3 localScale = topBorder.localScale;

                    // Worked example: a screen 1024 wide with parent lossyScale.x of 1 gives (1024
                    // - 724) / 300 = 1, so the bar keeps its prefab width. A wider screen gives a
                    // scale above 1.
                    localScale.x = (Screen.width - 724f * parent.lossyScale.x) / 300f;
                    topBorder.localScale = localScale;

                    topBorder.parent = parent;
                }

                Transform backButton = m_inventoryRoot.transform.FindChild("Back Button/Blank_bar");
                if (backButton != null) {
                    Transform parent = backButton.parent;
                    backButton.parent = null;
                    Vector3 localScale = backButton.localScale;

                    // The same detach-and-reattach approach as the top border. For a screen 1024
                    // wide at parent scale 1: (1024 - 165) / 859 = 1.
                    localScale.x = (Screen.width - 165f * parent.lossyScale.x) / 859f;
                    backButton.localScale = localScale;

                    backButton.parent = parent;
                }

                Transform rightBorder = borderRoot.FindChild("Right border");
                UIManager.PositionOnScreen(rightBorder, UIManager.ScreenPosition.UPPER_RIGHT);

            }

            Transform buttonRoot = m_inventoryRoot.transform.FindChild("Button Root");
            UIManager.PositionOnScreen(buttonRoot, UIManager.ScreenPosition.MIDDLE_CENTER);

            Transform backButtonRoot = m_inventoryRoot.transform.FindChild("Back Button");
            UIManager.PositionOnScreen(backButtonRoot, UIManager.ScreenPosition.LOWER_LEFT);

            // Runs here because it needs m_inventoryRoot, which is only known to be non-null
            // inside this block.
            _InitializeSortAnimation();
        }

    }

    private void _UpdateManager(float deltaTime) {
        // Until the scale animation reports opening done, the whole update returns here, so
        // escape, sort animation, panels, list managers and double tap are all skipped until that
        // flag is set.
        if (m_scaleAnim != null && !m_scaleAnim.IsOpeningDone) {
            return;
        }

        // Escape exits the same way as the back button.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            _OnBackButtonTapEnd();
        }

        _UpdateSortListAnimation(deltaTime);
        _UpdatePanel(deltaTime);

        // m_listManagers is updated after the panel, so the slider and container have already
        // moved this frame.
        for (int i = 0; i < m_listManagers.Count; i++) {
            m_listManagers[i].UpdateManager(deltaTime);
        }

        _CheckDoubleTap();
    }

    /// <summary>
    /// A successful double tap exits the scene unless the touch-down point lies on a UI element.
    /// This keeps a double tap on a slot or button from closing the inventory.
    /// </summary>
    public override void _CheckDoubleTap() {
        if (!s_enabled) {
            return;
        }


        if (InputManager.Instance.OnDoubleTapSuccess()) {
            if (UIManager.Instance.WillHitUIElement(InputManager.Instance.TouchDownPos)) {
                return;
            }

            _OnBackButtonTapEnd();
        }
    }
    
    private void _UnpauseManager() {
        // Do nothing yet
    }

    private void _DisposeManager() {
        // Base cleanup runs first, then the prefab root and every component added to its children
        // are destroyed together.
        base.DisposeManager();

        if (m_inventoryRoot != null) {
            Destroy(m_inventoryRoot);
        }
    }

    /// <summary>
    /// Reports initialized once the prefab root has loaded, even if child objects were missing.
    /// </summary>
    private bool _HasInitialized() {
        if (m_inventoryRoot == null) {
            return false;
        }

        return true;
    }


    // HELPER METHODS

    private void _ToggleSortList() {
        if (m_currentSortAnimState == SortAnimState.OPENING || m_currentSortAnimState == SortAnimState.OPENED) {
            m_currentSortAnimState = SortAnimState.CLOSING;
        }
        else if (m_currentSortAnimState == SortAnimState.CLOSING || m_currentSortAnimState == SortAnimState.CLOSED) {
            m_currentSortAnimState = SortAnimState.OPENING;

            if (m_nonSortButtons != null) {
                // The category buttons are hidden before the dropdown begins to grow, so they
                // can't be tapped through the open list.
                m_nonSortButtons.gameObject.SetActive(false);
            }
        }
    }

    private void _InitializeSortAnimation() {
        m_currentSortAnimState = SortAnimState.CLOSED;
        m_sortBy = SortBy.NAME;


        // The dropdown's parent is the sort button itself. It gets the toggle tap and the text
        // showing the current order.
        m_dropDown = m_inventoryRoot.transform.FindChild("Center/Buttons/Sort_button/Sorting_dropdown");

        if (m_dropDown != null) {

            Transform parent = m_dropDown.parent;
            if (parent != null) {
                TapButton button = parent.gameObject.AddComponent<TapButton>();
                button.Initialize(UIButton.ButtonTypes.NONE);

                // Uses the start delegate, so the toggle fires on touch-down, unlike the category
                // buttons, which act on tap end.
                button.SetStartDelegate(_OnSortButtonTap);
            }

            _InitializeTexts(m_dropDown.parent);
            Transform text = m_dropDown.parent.FindChild("Text");

            if (text != null) {
                m_sortText = text.GetComponent<TextMesh>();
            }
			
            // No pressed sprite is passed, so these entries get no sprite change.
            _InitializeButton(m_dropDown.FindChild("A-Z"), null, _OnSortByNameTap);
            _InitializeButton(m_dropDown.FindChild("Quantity"), null, _OnSortByQuantityTap);

            // Starts collapsed: Y is 0 to match the CLOSED state, while X and Z reuse
            // TARGET_Y_SCALE as 1.
            m_dropDown.transform.localScale = new Vector3(TARGET_Y_SCALE, 0, TARGET_Y_SCALE);

        }
    }

    /// <summary>
    /// Switches every text mesh under the root to the masked text shader and a higher GUI sorting
    /// order, so the text stays drawn above the sprites.
    /// </summary>
    private void _InitializeTexts(Transform textRoot) {
        if (textRoot != null) {
            MeshRenderer[] meshRenderers = textRoot.GetComponentsInChildren<MeshRenderer>();

            for (int i = 0; i < meshRenderers.Length; i++) {
                // Resources.Load runs once per renderer, and each access to .material gives that
                // renderer its own material instance.
                meshRenderers[i].material.shader = Resources.Load("Test/MaskedText", typeof(Shader)) as Shader;
                ResourceLib.ChangeSortingLayer(meshRenderers[i].transform, "3-GUI", 10);
            }
        }
    }

    private void _UpdateSortListAnimation(float deltaTime) {
        if (m_dropDown == null) {
            return;
        }

        if (m_currentSortAnimState == SortAnimState.OPENING) {
            float differenceY = deltaTime * ANIMATION_SPEED;
            Vector3 newScale = m_dropDown.transform.localScale;
            newScale.y += differenceY;

            // Clamps the overshoot from a large deltaTime so the scale never goes past the target.
            if (newScale.y >= TARGET_Y_SCALE) {
                newScale.y = TARGET_Y_SCALE;
                m_currentSortAnimState = SortAnimState.OPENED;
            }

            m_dropDown.transform.localScale = newScale;
        }
        else if (m_currentSortAnimState == SortAnimState.CLOSING) {
            float differenceY = deltaTime * ANIMATION_SPEED;
            Vector3 newScale = m_dropDown.transform.localScale;
            newScale.y -= differenceY;

            // The category buttons come back only at full close, so a close that is reversed into
            // opening leaves them hidden.
            if (newScale.y <= 0) {
                newScale.y = 0;
                m_currentSortAnimState = SortAnimState.CLOSED;

                if (m_nonSortButtons != null) {
                    m_nonSortButtons.gameObject.SetActive(true);
                }

            }

            m_dropDown.transform.localScale = newScale;
        }
    }

    /// <summary>
    /// Null items sort first. Non-null items compare by Name with string.Compare, which uses the
    /// current culture's ordering.
    /// </summary>
    private static int _ByAlphabetical(Item first, Item second) {



        if (first == null) {
            if (second == null) {
                return 0;
            }
            else {
                return -1;
            }
        }

        if (second == null) {
            return 1;
        }

        return string.Compare(first.Name, second.Name);
    }

    /// <summary>
    /// Orders by ascending Amount, with nulls first. List.Sort is not stable, so items with equal
    /// amounts may change places between rebuilds.
    /// </summary>
    private static int _ByNumber(Item first, Item second) {
        if (first == null) {
            if (second == null) {
                return 0;
            }
            else {
                return -1;
            }
        }

        if (second == null) {
            return 1;
        }
        else {
            if (first.Amount < second.Amount) {
                return -1;
            }
            else if (first.Amount == second.Amount) {
                return 0;
            }
        }

        return 1;
    }

    /// <summary>
    /// Sorts the list passed in, in place, and returns that same reference; no copy is made.
    /// </summary>
    private List<Item> _Sort(List<Item> itemList) {

        List<Item> retList = itemList;


        if (m_sortBy == SortBy.NAME) {
            retList.Sort(_ByAlphabetical);
        }
        else if (m_sortBy == SortBy.QUANTITY) {
            retList.Sort(_ByNumber);
        }

        return retList;
    }

    /// <summary>
    /// Rebuilds the visible list from scratch. It clears the container, resets the slider position,
    /// gathers the current category's items, sorts them and packs them four per panel.
    /// </summary>
    private void _PopulateList() {
        if (m_panelContainer != null) {
            m_panelContainer.ClearContainer();
            // Resets the scroll position on every rebuild, so switching category or sort order
            // returns to the same place as at startup.
            m_slider.PositionPercentage = 1;

            List<string> itemNames = new List<string>();
            List<int> itemNumber = new List<int>();
            List<Sprite> itemIcons = new List<Sprite>();

            Inventory inventory = null;

            if (GameManager.Instance != null) {
                inventory = GameManager.Instance.Inventory;
            }

            // Returns after the container is cleared, so the list stays empty and the slider's
            // visibility is left as it was.
            if (inventory == null) {
                return;
            }


            List<Item> itemList = new List<Item>();

            if (m_currentContent == ContentType.RESOURCE) {
                for (int i = 0; i < inventory.ResourcesTab.Count; i++) {
                    itemList.Add(inventory.ResourcesTab[i]);
                }
            }
            else if (m_currentContent == ContentType.EQUIPMENT) {
                // EQUIPMENT combines two tabs: armor is added before weapons, and the sort that
                // follows mixes them.
                for (int i = 0; i < inventory.ArmorsTab.Count; i++) {
                    itemList.Add(inventory.ArmorsTab[i]);
                }

                for (int i = 0; i < inventory.WeaponsTab.Count; i++) {
                    itemList.Add(inventory.WeaponsTab[i]);
                }
            }
            else if (m_currentContent == ContentType.TOOL) {
                for (int i = 0; i < inventory.ToolsTab.Count; i++) {
                    itemList.Add(inventory.ToolsTab[i]);
                }

            }
            else if (m_currentContent == ContentType.SPECIAL) {
                for (int i = 0; i < inventory.SpecialsTab.Count; i++) {
                    itemList.Add(inventory.SpecialsTab[i]);
                }
            }


            itemList = _Sort(itemList);

            for (int i = 0; i < itemList.Count; i++) {
                itemNames.Add(itemList[i].Name);
                itemNumber.Add(itemList[i].Amount);
                itemIcons.Add(itemList[i].Icon);
            }

            // Only indexes that are multiples of 4 start a panel. With 6 items, i=0 builds a full
            // panel from 0..3. At i=4, i+2 equals 6, so items 4 and 5 go in a panel with two empty
            // slots and the loop stops. With exactly 4 or 8 items no tail case matches, and only
            // full panels are made.
            for (int i = 0; i < itemNames.Count; i++) {
                if (i % 4 == 0) {

                    if ((i + 3) == itemNames.Count) {
                        m_panelContainer.AddPanel(_CreatePanel(itemNames[i], itemNumber[i], itemIcons[i],
                                                              itemNames[i + 1], itemNumber[i + 1], itemIcons[i + 1],
                                                              itemNames[i + 2], itemNumber[i + 2], itemIcons[i + 2],
                                                              string.Empty, 0, null));
                        // The break ends the loop after a partial panel, which is always the last
                        // one.
                        break;
                    }
                    else if ((i + 2) == itemNames.Count) {
                        m_panelContainer.AddPanel(_CreatePanel(itemNames[i], itemNumber[i], itemIcons[i],
                                                              itemNames[i + 1], itemNumber[i + 1], itemIcons[i + 1],
                                                              string.Empty, 0, null,
                                                              string.Empty, 0, null));
                        break;
                    }
                    else if ((i + 1) == itemNames.Count) {
                        m_panelContainer.AddPanel(_CreatePanel(itemNames[i], itemNumber[i], itemIcons[i],
                                                              string.Empty, 0, null,
                                                              string.Empty, 0, null,
                                                              string.Empty, 0, null));
                        break;
                    }


                    // Reached only when at least four items remain from i, so i+3 is always in
                    // range.
                    m_panelContainer.AddPanel(_CreatePanel(itemNames[i], itemNumber[i], itemIcons[i],
                                                          itemNames[i + 1], itemNumber[i + 1], itemIcons[i + 1],
                                                          itemNames[i + 2], itemNumber[i + 2], itemIcons[i + 2],
                                                          itemNames[i + 3], itemNumber[i + 3], itemIcons[i + 3]));


                }
            }
        }

        if (m_panelContainer != null) {
            // The slider and scroll arrows show only when the container reports more content than
            // fits.
            _SliderSetActive(m_panelContainer.IsPanelScrollable);
        }
    }

    private void _SliderSetActive(bool isActive) {
        if (m_slider == null || m_slider.gameObject == null) {
            return;
        }

        m_slider.gameObject.SetActive(isActive);

        if (m_downButton == null || m_downButton.transform == null || m_downButton.transform.parent == null) {
            return;
        }

        // Hides the down arrow's parent, the scroll area that also holds the up arrow, together
        // with the slider.
        m_downButton.transform.parent.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// Creates one panel prefab and fills slots "1" to "4". A slot whose name is string.Empty is
    /// left as the prefab made it, so an item with an empty Name is not shown.
    /// </summary>
    private UIPanel _CreatePanel(string item1, int item1count, Sprite item1sprite,
                                string item2, int item2count, Sprite item2sprite,
                                string item3, int item3count, Sprite item3sprite,
                                string item4, int item4count, Sprite item4sprite) {

        GameObject Panel = ResourceLoader.GetResource(PrefabID.InventoryScenePanel);

        if (Panel != null) {

            UIPanel Component = Panel.AddComponent<UIPanel>();
            Component.Initialize();

            if (item1 != string.Empty) {
                // FindChild is called on the panel's transform, so slot lookups are relative to
                // the panel prefab root.
                _InitializeItem(Component.transform.FindChild("1"), item1, item1count, item1sprite);
            }
            if (item2 != string.Empty) {
                _InitializeItem(Component.transform.FindChild("2"), item2, item2count, item2sprite);
            }
            if (item3 != string.Empty) {
                _InitializeItem(Component.transform.FindChild("3"), item3, item3count, item3sprite);
            }
            if (item4 != string.Empty) {
                _InitializeItem(Component.transform.FindChild("4"), item4, item4count, item4sprite);
            }

            return Component;
        }

        return null;
    }

    /// <summary>
    /// Each slot becomes a tappable UIPanel named after the item, with its label, count and icon
    /// filled in.
    /// </summary>
    private void _InitializeItem(Transform itemRoot, string name, int number, Sprite newSprite) {
        if (itemRoot != null) {
            itemRoot.gameObject.SetActive(true);

            UIPanel panel = itemRoot.gameObject.AddComponent<UIPanel>();
            // Setting name on a component renames its GameObject, so the slot object carries the
            // raw item name.
            panel.name = name;

            panel.Initialize();
            panel.SetDelegate(_OnPanelTap);
            panel.UseSpriteChangeAnimation(ResourceLoader.GetResource(SpriteID.PanelInventorySelected), true);


            Transform itemName = itemRoot.FindChild("Text");
            if (itemName != null) {
                TextMesh textMesh = itemName.GetComponent<TextMesh>();

                if (textMesh != null) {
                    string newText = name;
                    // "__" must be replaced before "_": "Iron__Sword_Hilt" becomes "Iron" and a
                    // new line with "Sword Hilt". In the other order, "__" would become two
                    // spaces.
                    newText = newText.Replace("__", "\n");
                    newText = newText.Replace("_", " ");

                    textMesh.text = newText;
                }

                ResourceLib.ChangeSortingLayer(itemName, "3-GUI", 10);
                MeshRenderer textMaterial = itemName.gameObject.GetComponent<MeshRenderer>();
                textMaterial.material.shader = Resources.Load("Test/MaskedText", typeof(Shader)) as Shader;
            }

            Transform itemNumber = itemRoot.FindChild("Number");



            if (itemNumber != null) {
                // SPECIAL items hide their count; every other category shows it as, for example,
                // "5 pcs.".
                if (m_currentContent == ContentType.SPECIAL) {
                    itemNumber.gameObject.SetActive(false);
                }
                else {
                    TextMesh textMesh = itemNumber.GetComponent<TextMesh>();

                    if (textMesh != null) {
                        textMesh.text = number.ToString() + " pcs.";
                    }

                    ResourceLib.ChangeSortingLayer(itemNumber, "3-GUI", 10);
                    MeshRenderer textMaterial = itemNumber.gameObject.GetComponent<MeshRenderer>();
                    textMaterial.material.shader = Resources.Load("Test/MaskedText", typeof(Shader)) as Shader;
                }
            }


            Transform itemSprite = itemRoot.FindChild("Item");
            if (itemSprite != null) {
                SpriteRenderer itemRenderer = itemSprite.GetComponent<SpriteRenderer>();
                if (itemRenderer != null) {
                    // A null icon keeps whatever sprite the prefab slot already had.
                    if (newSprite != null) {
                        itemRenderer.sprite = newSprite;
                    }
                }
            }

        }
    }

    private void _OnPanelTap(GameObject callerObj, string text) {

    }

    private void _InitializePanel() {
        if (m_inventoryRoot != null) {
            Transform sliderRoot = m_inventoryRoot.transform.FindChild("Center/Slider Root");
            if (sliderRoot != null) {

                Transform slider = sliderRoot.FindChild("Slider");
                if (slider != null) {
                    m_slider = slider.gameObject.AddComponent<UISlider>();
                    // Slider position 1 is also what _PopulateList resets to on each rebuild.
                    m_slider.Initialize(0.475f);
                    m_slider.PositionPercentage = 1;
                }

                Transform container = sliderRoot.FindChild("Panel");
                if (container != null) {
                    m_panelContainer = container.gameObject.AddComponent<UIPanelContainer>();
                    m_panelContainer.Initialize(UIPanelContainer.ContainerTypes.VERTICAL);
                    m_panelContainer.Slider = m_slider;

                    // The default category is set only when the container exists; otherwise it
                    // stays NONE and _PopulateList adds no items.
                    m_currentContent = ContentType.RESOURCE;
                }

                Transform scrollArea = sliderRoot.FindChild("BG/Scroll_area");
                if (scrollArea != null) {
                    Transform upButton = scrollArea.FindChild("Up");
                    if (upButton != null) {
                        m_upButton = upButton.gameObject.AddComponent<UIElement>();
                        // The arrows get colliders only for hit tests in _UpdateSliderButtons, not
                        // as tap buttons.
                        m_upButton.InitializeCollider();

                        m_upButtonRenderer = upButton.GetComponent<SpriteRenderer>();
                    }

                    Transform downButton = scrollArea.FindChild("Down");
                    if (downButton != null) {
                        m_downButton = downButton.gameObject.AddComponent<UIElement>();
                        m_downButton.InitializeCollider();

                        m_downButtonRenderer = downButton.GetComponent<SpriteRenderer>();
                    }
                }

                // The first fill runs here, after the slider, container and arrows exist, because
                // _PopulateList needs the slider and the down arrow.
                _PopulateList();
            }
        }
    }

    private void _UpdatePanel(float deltaTime) {
        if (m_slider != null) {
            m_slider.UpdateSlider(deltaTime);
            _UpdateSliderButtons();
        }

        if (m_panelContainer != null) {
            m_panelContainer.UpdateContainer(deltaTime);
        }


    }

    /// <summary>
    /// When the slider is idle and exactly one finger touches either arrow, that finger is handed
    /// to the slider to scroll. Then only the arrow matching the current scroll direction is shown.
    /// </summary>
    private void _UpdateSliderButtons() {
        if (m_slider != null) {


            if (!m_slider.IsScrolling) {
                if (TapHandler.TouchCount == 1) {
                    if (UIManager.Instance != null) {
                        TapHandler.Touch touch = TapHandler.GetTouch(0);
                        Vector3 pos = UIManager.Instance.ScreentoWorldPos(touch.position);

                        if (m_upButton.IsHit(pos) || m_downButton.IsHit(pos)) {
                            m_slider.SetTouchID(touch.fingerId);
                        }
                    }
                }
            }


            if (m_upButtonRenderer != null && m_downButtonRenderer != null) {
                // Both arrows are hidden first, so when the direction is neither UP nor DOWN,
                // neither arrow shows.
                m_upButtonRenderer.enabled = false;
                m_downButtonRenderer.enabled = false;

                if (m_slider.ScrollDirection == UISlider.ScrollingState.UP) {


                    m_upButtonRenderer.enabled = true;

                }
                else if (m_slider.ScrollDirection == UISlider.ScrollingState.DOWN) {


                    m_downButtonRenderer.enabled = true;

                }
            }
        }
    }

    private void _InitializeButtons() {
        if (m_inventoryRoot != null) {

            m_nonSortButtons = m_inventoryRoot.transform.FindChild("Center/Buttons/Non-sort");
            if (m_nonSortButtons != null) {

                // Each category button swaps to its own pressed sprite and switches content on tap
                // end.
                _InitializeButton(m_nonSortButtons.FindChild("Equipment_button"), ResourceLoader.GetResource(SpriteID.ButtonInventoryEquipment), _OnEquipmentTap);
                _InitializeButton(m_nonSortButtons.FindChild("Resource_button"), ResourceLoader.GetResource(SpriteID.ButtonInventoryResource), _OnResourceTap);
                _InitializeButton(m_nonSortButtons.FindChild("Tools_button"), ResourceLoader.GetResource(SpriteID.ButtonInventoryTools), _OnToolsTap);
                _InitializeButton(m_nonSortButtons.FindChild("Special_button"), ResourceLoader.GetResource(SpriteID.ButtonInventorySpecial), _OnSpecialTap);
            }

        }
    }

    /// <summary>
    /// The delegate runs on tap end. A null clickedSprite is passed straight to
    /// UseSpriteChangeAnimation.
    /// </summary>
    private void _InitializeButton(Transform buttonTrans, Sprite clickedSprite, TapButton.TapDelegate tDeleg) {
        if (buttonTrans != null) {
            TapButton button = buttonTrans.gameObject.AddComponent<TapButton>();
            button.Initialize();
            button.UseSpriteChangeAnimation(clickedSprite);
            button.SetEndDelegate(tDeleg);
        }
    }

    /// <summary>
    /// Repopulates on every toggle, open or close, so the list always reflects the current
    /// m_sortBy.
    /// </summary>
    private bool _OnSortButtonTap() {
        _ToggleSortList();
        _PopulateList();
        return true;
    }

    private bool _OnSortByNameTap() {
        m_sortBy = SortBy.NAME;
        // The label changes before the toggle, so the dropdown closes and the list rebuilds in the
        // new order.
        m_sortText.text = "A-Z";
        _OnSortButtonTap();
        return true;
    }

    private bool _OnSortByQuantityTap() {
        m_sortBy = SortBy.QUANTITY;
        m_sortText.text = "Qty.";
        _OnSortButtonTap();
        return true;
    }

    private bool _OnEquipmentTap() {

        m_currentContent = ContentType.EQUIPMENT;
        _PopulateList();

        return true;
    }

    private bool _OnResourceTap() {

        m_currentContent = ContentType.RESOURCE;
        _PopulateList();
        return true;
    }

    private bool _OnToolsTap() {

        m_currentContent = ContentType.TOOL;
        _PopulateList();
        return true;
    }

    private bool _OnSpecialTap() {

        m_currentContent = ContentType.SPECIAL;
        _PopulateList();
        
        return true;
    }

    /// <summary>
    /// With a scale animation, the exit runs as its completion callback after the center shrinks.
    /// Without one, the scene exits at once.
    /// </summary>
    private bool _OnBackButtonTapEnd() {
        if (m_scaleAnim != null) {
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

    private void _CreateAnimationManager() {
        // The manager object is created through the ref field, then registered with AddUnit before
        // Initialize, so it is part of this scene's units.
        m_animManager = ResourceLib.CreateManager<AnimationManager>(ref m_aniManagerObj, MANAGER_NAME_ANIM);
        AddUnit(m_animManager);
        m_animManager.Initialize();
    }
}
