/*
 * Builds one on-screen pane at a time from prefabs: speaker dialogs, tutorial boxes, and a
 * scrollable results list of finished tasks. Each Create method except
 * CreateDialogPane(DialogAsset) first calls ClosePane, so m_currentDialog refers to at most one
 * live pane, and closing it runs any tap delegate that has not yet fired. Dialog text is prepared
 * by _CreatePanel, which stores the wrapped text and empties the mesh; Update then reveals it one
 * character per tick through _UpdateAnimation until the string ends or FinishAnimation skips
 * ahead. Results panes build a UISlider and a UIPanelContainer that _UpdatePanel drives every
 * frame, and their OK button goes through _OnOkButtonTap to the stored delegate before closing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DialogBuilder : MonoBehaviour 
{
    /// <summary>
    /// Records which Create method ran last. Only DIALOG matters to IsAnimationFinished and
    /// FinishAnimation, and ClosePane restores NONE.
    /// </summary>
    private enum PaneType { DIALOG, TABBED, OBTAINED, UNLOCKED, NONE }
    /// <summary>
    /// Minimum seconds between revealed characters. _UpdateAnimation adds at most one character per
    /// Update, so at 60 frames per second (about 0.0167 s a frame) every frame passes the check; a
    /// 120-character line then takes about two seconds.
    /// </summary>
    private const float ANIMATION_INTERVAL = 0.01f;

    /// <summary>
    /// Assigned in Awake with no duplicate check, so if two builders wake, the later one becomes
    /// Instance. It stays null until some builder has woken.
    /// </summary>
    private static DialogBuilder s_dialogBuilder = null;
    public static DialogBuilder Instance { get { return s_dialogBuilder; } }

    /// <summary>
    /// The single live pane object, replaced by each Create call after ClosePane destroys the
    /// previous one. CreateTabbedPane and CreateResourceObtainedPane instantiate nothing and leave
    /// it as ClosePane left it.
    /// </summary>
    private GameObject m_currentDialog = null;
    private PaneType m_currentType = PaneType.NONE;

    /// <summary>
    /// Multicast callback run once when the pane ends, either from the OK button or from ClosePane.
    /// AddToTapDelegate and RemoveFromTapDelegate edit it in place.
    /// </summary>
    private OnOkTapDelegate m_tapDeleg = null;
    /// <summary>
    /// Set when _OnOkButtonTap has already run m_tapDeleg, so the ClosePane that follows does not
    /// run it a second time. It is reset to false whenever a new delegate is installed.
    /// </summary>
    private bool m_hasCalledDeleg = false;

    /// <summary>
    /// Typing-animation state: the mesh being filled, the next prefix length to show, the complete
    /// text, and the time since the last step. The animation is idle when m_animatingText is null
    /// or m_fullText is empty, which is what _ClearAnimation restores.
    /// </summary>
    private TextMesh m_animatingText = null;
    private int m_charCounter = 1;
    private string m_fullText = string.Empty;
    private float m_animTimer = 0f;

    /// <summary>
    /// Scroll widgets of the results pane. Only _InitializeUnlockedPane creates them, and
    /// _UpdatePanel updates them every frame while they are non-null.
    /// </summary>
    private UISlider m_slider = null;
    private UIPanelContainer m_panelContainer = null;
    private UIElement m_upButton = null;
    private UIElement m_downButton = null;
    private SpriteRenderer m_upButtonRenderer = null;
    private SpriteRenderer m_downButtonRenderer = null;

    // Use this for initialization
    void Awake()
    {
        // Store the singleton instance
        s_dialogBuilder = this;
    }
	
	// Update is called once per frame
	void Update () 
    {
        // Both steps run every frame, even with no pane open; each one guards itself with its own
        // null or empty checks.
        _UpdateAnimation(Time.deltaTime);
        _UpdatePanel(Time.deltaTime);
	}

    /// <summary>
    /// False only while a DIALOG pane's mesh still shows less than m_fullText. Once _ClearAnimation
    /// nulls the mesh reference, or for any other pane type, it reports true.
    /// </summary>
    public bool IsAnimationFinished
    {
        get
        {
            if(m_currentType == PaneType.DIALOG && m_animatingText != null
                && m_animatingText.text != m_fullText)
               return false;
            return true;
        }
    }

    /// <summary>
    /// Turns a DialogAsset into a speaker dialog by casting speakerId to a hero or enemy ID and
    /// looking the unit up. Any other speaker type creates nothing and leaves the current pane
    /// open.
    /// </summary>
    public void CreateDialogPane(DialogAsset asset)
    {
        switch (asset.speakerType)
        {
            case DialogAsset.Speaker.Hero:
                CreateDialogPane(UnitBuilder.GetHero((HeroID)asset.speakerId), asset.text);
            break;
            case DialogAsset.Speaker.Enemy:
                CreateDialogPane(UnitBuilder.GetEnemy((EnemyID)asset.speakerId), asset.text);
            break;
        }
    }

    public void CreateDialogPane(Unit speaking, string dialogue, OnOkTapDelegate tapDeleg)
    {
        // Call the others
        m_hasCalledDeleg = false;
        // The inner call runs ClosePane, which fires and then nulls m_tapDeleg. Storing the new
        // delegate only after that call keeps it from firing on the old pane's close and from
        // being discarded.
        CreateDialogPane(speaking, dialogue);
   
        // NOW set the temp tap delegate so it's not lost
        m_tapDeleg = tapDeleg;
    }

    /// <summary>
    /// Builds the large tutorial box at the bottom or top edge of the screen, with an optional
    /// speaker plate showing the unit's face and the given name. The text appears whole at once
    /// instead of being typed out.
    /// </summary>
    public void CreateBigTutorialPane(Unit unit, string dialogue, bool isBottom, string name)
    {
        ClosePane();

        // ClosePane has already run, so without a UIManager the old pane is gone and nothing
        // replaces it.
        if (UIManager.Instance == null) { return; }
        m_currentDialog = ResourceLoader.GetResource(PrefabID.TutorialBig);
        // Uses characterSize 26 and fontSize 15 on layer 3-GUI, order 10, through the
        // three-argument overload.
        _CreatePanel(dialogue, 26, 15);

        if (m_currentDialog != null)
        {
            Vector3 dialogPos = Vector3.zero;

            if (isBottom)
            {
                // The bottom centre of the screen converted to world space; the box's transform is
                // placed on this point.
                dialogPos = UIManager.Instance.ScreentoWorldPos(new Vector2(Screen.width * 0.5f, 0));
            }
            else
            {
                // The top centre of the screen, lowered by 88.5 world units scaled by the vertical
                // aspect factor. For example, with AspectScale.y = 1.2 the box sits 106.2 units
                // below the top edge.
                dialogPos = UIManager.Instance.ScreentoWorldPos(new Vector2(Screen.width * 0.5f, Screen.height));
                dialogPos.y = dialogPos.y - 88.5f * Main.Instance.AspectScale.y;

                Transform dialogBG = m_currentDialog.transform.FindChild("BG");
                if (dialogBG != null)
                {                   
                    // A 180-degree turn about X mirrors the background top to bottom for the
                    // top-edge placement.
                    dialogBG.Rotate(180, 0, 0);
                }

                Transform textBox = m_currentDialog.transform.FindChild("Textbox");
                if (textBox != null)
                {
                    Vector3 newTextPos = textBox.localPosition; // this tutorial box isn't automatically aligned.
                    textBox.localPosition = newTextPos;
                }
            }

            if (unit != null)
            {
                Transform unitPlate = m_currentDialog.transform.FindChild("Unit");
                Transform tutUnitPlate = unitPlate.FindChild("unitplate");

                if (unitPlate != null)
                {
                    unitPlate.gameObject.SetActive(true);
                    SpriteRenderer iconRenderer = tutUnitPlate.FindChild("UnitIcon").GetComponent<SpriteRenderer>();
                    if (iconRenderer != null)
                    {
                        // Units that are not a NewHero are treated as a NewEnemy; each resolves
                        // its face sprite through its own ID type.
                        if (unit is NewHero)
                        {
                            iconRenderer.sprite = ResourceLoader.GetResource(ResourceLoader.GetFaceSpriteID((unit as NewHero).ID));
                        }
                        else
                        {
                            iconRenderer.sprite = ResourceLoader.GetResource(ResourceLoader.GetFaceSpriteID((unit as NewEnemy).ID));
                        }
                    }

                    TextMesh nameText = tutUnitPlate.FindChild("name").GetComponent<TextMesh>();
                    if (nameText != null)
                    {
                        // Uses the caller's name rather than unit.Name, so the overloads decide
                        // what label appears.
                        nameText.text = name;
                    }

                    if (!isBottom)
                    {
                        // Both turns are needed. The outer flip moves the plate to the mirrored
                        // side along with the background, and the inner flip, applied inside the
                        // already flipped parent, brings the icon and name back upright (180 + 180
                        // = 360 degrees).
                        unitPlate.Rotate(180, 0, 0);
                        tutUnitPlate.Rotate(180, 0, 0);
                    }
                }
            }
            
            // Position is set before the reparent below. Assigning Transform.parent keeps world
            // position, so this placement survives it.
            m_currentDialog.transform.position = dialogPos;
        }

        m_currentDialog.transform.parent = TutorialManager.Instance.transform;
        m_currentType = PaneType.DIALOG;
        // _CreatePanel left m_charCounter at 0, so for any non-empty text FinishAnimation writes
        // the full string and clears the animation state, skipping the typing effect.
        this.FinishAnimation();
    }

    /// <summary>
    /// Uses the unit's own Name as the plate label, or an empty label and no plate when unit is
    /// null.
    /// </summary>
    public void CreateBigTutorialPane(Unit unit, string dialogue, bool isBottom)
    {
        if (unit != null)
        {
            CreateBigTutorialPane(unit, dialogue, isBottom, unit.Name);
        }
        else
        {
            CreateBigTutorialPane(null, dialogue, isBottom, string.Empty);
        }
    }

    public void CreateBigTutorialPane(string dialogue, bool isBottom)
    {
        // Text-only tutorial box with no speaker plate.
        CreateBigTutorialPane(null, dialogue, isBottom);
    }

    /// <summary>
    /// Small tutorial bubble placed at a world position on the 4-Popup sorting layer, order 2, with
    /// characterSize 18 and fontSize 15. Like the big box, it shows its text at once.
    /// </summary>
    public void CreateSmallTutorialPane(string dialogue, Vector3 worldPos)
    {
        ClosePane();
        m_currentDialog = ResourceLoader.GetResource(PrefabID.TutorialSmall);
        // The text gets the same five-space prefix as speaker dialogs.
        _CreatePanel("     " + dialogue, 18, 15, "4-Popup", 2);

        if (m_currentDialog != null)
        {
            m_currentDialog.transform.position = worldPos;
        }

        m_currentDialog.transform.parent = TutorialManager.Instance.transform;
        m_currentType = PaneType.DIALOG;
        FinishAnimation();
    }

    /// <summary>
    /// Standard speaker dialog: hides the HUD, parents the dialog prefab to the current scene and
    /// types its text out. A null speaker gets no icon and an empty name, which switches
    /// _InitializeDialogPane to its no-name layout.
    /// </summary>
    public void CreateDialogPane(Unit speaking, string dialogue)
    {
        // Close any open panes
        ClosePane();

        if (HUDManager.Instance != null)
        {
            HUDManager.Instance.HideHUD();
        }

        // Create the correct pane type
        m_currentDialog = ResourceLoader.GetResource(PrefabID.NotificationDialog);
        if(speaking != null)
            _InitializeDialogPane(ResourceLoader.GetResource(speaking.Icon), speaking.Name, speaking);
        else
            _InitializeDialogPane(null, string.Empty, null); // Null speaker
        // The defaults resolve to fontSize 15, characterSize 22, layer 3-GUI, order 10. Unlike the
        // tutorial panes, FinishAnimation is not called here, so the typing effect plays until it
        // ends or is skipped.
        _CreatePanel("     " + dialogue);

        m_currentType = PaneType.DIALOG;
    }

    /// <summary>
    /// Only closes the current pane, hides the HUD and marks the type TABBED. No prefab is
    /// instantiated here.
    /// </summary>
    public void CreateTabbedPane()
    {
        // Close any open panes
        ClosePane();

        if (HUDManager.Instance != null)
        {
            HUDManager.Instance.HideHUD();
        }

        m_currentType = PaneType.TABBED;
    }

    /// <summary>
    /// Checks that every resource has a matching count and records the OBTAINED type; no prefab is
    /// instantiated. On a length mismatch it logs an error, and with a null list it does nothing
    /// further; in both cases m_currentType keeps whatever value ClosePane left.
    /// </summary>
    public void CreateResourceObtainedPane(List<Resource> rList, List<int> rCounts)
    {
        // Close any open panes
        ClosePane();

        if (HUDManager.Instance != null)
        {
            HUDManager.Instance.HideHUD();
        }

        // Make sure stats exist
        if (rList != null && rCounts != null)
        {
            if (rList.Count == rCounts.Count)
            {
                m_currentType = PaneType.OBTAINED;
            }
            else
            {
                Debug.LogError("Resource count and integer list count are not equal");
            }
        }
    }

    /// <summary>
    /// Results pane reparented under tParent after creation; Unity keeps its world position when
    /// the parent changes. If the results prefab did not load, nothing is reparented.
    /// </summary>
    public void CreateUnlockedPane(List<NewTask> taskDoneList, OnOkTapDelegate tapDeleg, Transform tParent)
    {
        // Call other constructor with tap delegate
        CreateUnlockedPane(taskDoneList, tapDeleg);

        // Set the parent to the given transform
        if (m_currentDialog != null)
        {
            m_currentDialog.transform.parent = tParent;
        }
    }

    /// <summary>
    /// Results pane listing what each finished task produced, in a scrollable vertical list with an
    /// OK button. tapDeleg runs when OK is tapped or when the pane is closed some other way.
    /// </summary>
    public void CreateUnlockedPane(List<NewTask> taskDoneList, OnOkTapDelegate tapDeleg)
    {
        // Close any open panes
        ClosePane();

        if (HUDManager.Instance != null)
        {
            HUDManager.Instance.HideHUD();
        }

        // _InitializeUnlockedPane looks up this prefab's children by exact name, such as Slider
        // Root, OK_button and the Up and Down arrows under BG/Scroll_area.
        m_currentDialog = ResourceLoader.GetResource(PrefabID.NotificationResults);

        // Store new task done list var
        // Give the tap delegate a function to add the new unlocked stuff
        m_hasCalledDeleg = false;
        // The delegate and the flag are set before the panels are built; the OK button reads
        // m_tapDeleg only at tap time.
        m_tapDeleg = tapDeleg;
        _InitializeUnlockedPane(taskDoneList);

        m_currentType = PaneType.UNLOCKED;
    }

    /// <summary>
    /// Skips the typing effect by writing m_fullText at once and resetting the animation state. It
    /// acts only on a DIALOG pane whose text is still partly hidden. For example, with a
    /// 40-character m_fullText and m_charCounter at 12, it shows all 40 characters; at a counter of
    /// 40 or more it does nothing, and Update finishes the last step.
    /// </summary>
    public void FinishAnimation()
    {
        if (m_currentDialog != null && m_currentType == PaneType.DIALOG
            && m_charCounter < m_fullText.Length && m_animatingText != null)
        {
            m_animatingText.text = m_fullText;
            _ClearAnimation();
        }
    }

    /// <summary>
    /// Ends the current pane: runs the tap delegate unless the OK button already did, drops the
    /// delegate, destroys the pane object and resets the type to NONE. With no pane open it does
    /// nothing and leaves any stored delegate in place. Unity destroys the object at the end of the
    /// current frame.
    /// </summary>
    public void ClosePane()
    {
        if (m_currentDialog != null)
        {
            // Call important pane tap delegates
            if (m_tapDeleg != null && m_hasCalledDeleg == false)
            {
                // Runs before Destroy, while m_currentDialog still refers to the closing pane.
                m_tapDeleg();
            }

            // Actually close the pane
            m_tapDeleg = null;
            Destroy(m_currentDialog);
            m_currentType = PaneType.NONE;
        }
    }

    private void _DoNextTutorialPanel()
    {
        if (TutorialHardcode.Instance == null) { return; }

        int curr = TutorialHardcode.Instance.CurrPanel;

        if (curr == 9)
        {
            // The battle tutorial ends at panel 9; make the panel that starts the menu tutorial.
            TutorialHardcode.Instance.MakePanel();
            return;
        }     
    }

    /// <summary>
    /// Advances the typing effect by at most one character per call. Trace for m_fullText "Hi"
    /// after _CreatePanel (counter 0, timer already at the interval): the first call shows "" and
    /// the counter becomes 1. Later calls, each once 0.01 s has built up, show "H" and then "Hi"
    /// (counter 3). The next call finds that length 2 is less than 3 and clears the state.
    /// </summary>
    private void _UpdateAnimation(float deltaTime)
    {
        // An empty m_fullText, as left by _ClearAnimation, counts as nothing to animate.
        if(m_animatingText != null && m_fullText != string.Empty)
        {
            m_animTimer += deltaTime;
            if(m_animTimer >= ANIMATION_INTERVAL)
            {
                // Done animating; clear
                if (m_fullText.Length < m_charCounter)
                {
                    // Clearing happens on the step after the full text appears, because the
                    // counter passes Length only after the last Substring.
                    _ClearAnimation();
                    return;
                }

                // Animate
                m_animatingText.text = m_fullText.Substring(0, m_charCounter);
                // The timer resets to zero rather than subtracting the interval, so even a long
                // frame yields only one character.
                m_animTimer = 0f;
                ++m_charCounter;
            }
        }
    }

    /// <summary>
    /// Returns every animation field to its idle value. m_charCounter goes back to 1, though
    /// _CreatePanel sets it to 0 before the next run.
    /// </summary>
    private void _ClearAnimation() 
    { 
        m_animatingText = null; 
        m_charCounter = 1; 
        m_fullText = string.Empty;
        m_animTimer = 0f;
    }

    /// <summary>
    /// Lays out the dialog prefab for the speaker: scene parent, portrait, name, sorting layers,
    /// and mirrored placement for enemy speakers. Heroes and null speakers keep the prefab's
    /// default layout.
    /// </summary>
    private void _InitializeDialogPane(Sprite newSprite, string name, Unit speaking)
    {
        if (m_currentDialog != null)
        {
            if (SceneManager.Instance != null)
            {
                // Set the parent to the current scene
                m_currentDialog.transform.parent = SceneManager.Instance.CurrentScene.transform;
            }

            // Check Enemy (flip) first
            SpriteRenderer bgRenderer = m_currentDialog.transform.FindChild("BG").GetComponent<SpriteRenderer>();
            if(bgRenderer != null && speaking is NewEnemy)
            {
                // Turning 180 degrees about Y mirrors the background horizontally for an enemy
                // speaker.
                bgRenderer.transform.Rotate(0, 180, 0);
            }

            Transform unitTrans = m_currentDialog.transform.FindChild("Unit");
            if (unitTrans != null)
            {
                // Set the icon and render left/right accordingly (by default it's left)
                SpriteRenderer unitRenderer = unitTrans.GetComponent<SpriteRenderer>();
                if(unitRenderer != null)
                {
                    // newSprite may be null, which blanks the portrait and triggers the no-name
                    // layout below.
                    unitRenderer.sprite = newSprite;
                    if (speaking is NewEnemy)
                    {
                        unitRenderer.transform.Rotate(0, 180, 0);
                    }
                }
                // A null sprite switches to the DialogNoName background and shifts the text box 30
                // units sideways, negative for an enemy and positive otherwise.
                if (newSprite == null)
                {
                    // Change the dialog BG if no image (speaker name is empty or missing)
                    if (bgRenderer != null)
                    {
                        bgRenderer.sprite = ResourceLoader.GetResource(SpriteID.DialogNoName);
                        if (speaking is NewEnemy)
                        {
                            bgRenderer.transform.Rotate(0, 180, 0);
                        }
                    }

                    // Adjust positions to speaker side
                    Transform textBox = m_currentDialog.transform.FindChild("Textbox");
                    if (textBox != null)
                    {
                        if (speaking is NewEnemy)
                        {
                            textBox.localPosition = new Vector3(-30, 0, 0);
                        }
                        else
                        {
                            textBox.localPosition = new Vector3(30, 0, 0);
                        }
                    }
                }
                    
                Transform nameTrans = m_currentDialog.transform.FindChild("Name");
                if (nameTrans != null)
                {
                    TextMesh nameText = nameTrans.GetComponent<TextMesh>();
                    if (nameText != null && name != null)
                    {
                        nameText.text = name;
                    }

                    // The name label moves to layer 3-GUI, order 4, even when the name is empty or
                    // null.
                    ResourceLib.ChangeSortingLayer(nameTrans, "3-GUI", 4);
                }
                Transform tapTrans = m_currentDialog.transform.FindChild("Tap");
                if (tapTrans != null)
                {
                    ResourceLib.ChangeSortingLayer(tapTrans, "3-GUI", 4);
                }

                // Another Enemy (flip) sweep
                if (speaking is NewEnemy && nameTrans != null && tapTrans != null)
                {
                    // Flip the icon over the vertical... y-axis
                    Vector3 pos = Vector3.zero;
                    // Negating local x mirrors the portrait, name and text box across the pane's
                    // centre; for example, a portrait at x = -120 moves to x = 120. This sweep
                    // runs only when both the Name and Tap children exist.
                    pos = unitTrans.localPosition;
                    pos.x = -pos.x;
                    unitTrans.localPosition = pos;

                    // Name too of course
                    pos = nameTrans.transform.localPosition;
                    pos.x = -pos.x;
                    nameTrans.transform.localPosition = pos;

                    // Flip the textbox as well
                    Transform textBox = m_currentDialog.transform.FindChild("Textbox");
                    if (textBox != null)
                    {
                        pos = textBox.localPosition;
                        pos.x = -pos.x;
                        textBox.localPosition = pos;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Overload that fixes characterSize at 22.
    /// </summary>
    private void _CreatePanel(string text, int fontSize, string layerName, int orderNum)
    {
        _CreatePanel(text, 22, fontSize, layerName, orderNum);
    }

    /// <summary>
    /// Core text setup. It attaches a UIPanel to the Textbox child, applies the Titillium font and
    /// material, and lets the panel wrap the text. It then stores the wrapped result in m_fullText
    /// and empties the mesh so _UpdateAnimation can type it out.
    /// </summary>
    private void _CreatePanel(string text, int characterSize, int fontSize, string layerName, int orderNum)
    {
        // A '^' in source strings becomes a comma; for example, "Wait^ listen" shows as "Wait,
        // listen".
        text = text.Replace('^', ',');
        if (m_currentDialog != null)
        {
            Transform textTrans = m_currentDialog.transform.FindChild("Textbox");
            if (textTrans != null)
            {
                // UIPanel is a component of the textbox root
                UIPanel uiPanel = textTrans.gameObject.AddComponent<UIPanel>();
                uiPanel.Initialize(text, fontSize, TextAlignment.Left, TextAnchor.UpperLeft, layerName, orderNum);

                // Get the animating text and start again
                Transform textChild = textTrans.FindChild("Text");
                if(textChild != null)
                {
                    MeshRenderer textRender = textChild.gameObject.GetComponent<MeshRenderer>();
                    if(textRender != null)
                    {
                        // Loaded by path from a Resources folder; the same asset path is loaded
                        // once as a Material and once as a Font.
                        textRender.material = Resources.Load("Fonts/Titillium-Regular", typeof(Material)) as Material;
                    }
                    m_animatingText = textChild.GetComponent<TextMesh>();
                    // Set to zero rather than 1, so the first animation step shows an empty prefix
                    // and a FinishAnimation call right after creation still sees unfinished text.
                    m_charCounter = 0;

                    if (m_animatingText != null)
                    {
                        m_animatingText.font = Resources.Load("Fonts/Titillium-Regular", typeof(Font)) as Font;
                        m_animatingText.characterSize = characterSize;
                    }
                    
                    // m_fullText is read back after TextWrap, so the animation reveals whatever
                    // line breaks the wrapping left in the mesh rather than the raw text.
                    uiPanel.TextWrap();

                    m_fullText = m_animatingText.text;
                }

                // Clear the animating text
                m_animatingText.text = string.Empty;
                // Starting the timer at the interval makes the first animation step run on the
                // very next Update.
                m_animTimer = ANIMATION_INTERVAL;
            }
        }
    }

     /// <summary>
     /// Takes a fontSize; characterSize is 22, layer 3-GUI, order 10.
     /// </summary>
     private void _CreatePanel(string text, int fontSize)
    {
        _CreatePanel(text, fontSize, "3-GUI", 10);
    }

     /// <summary>
     /// Takes both sizes; layer 3-GUI, order 10.
     /// </summary>
     private void _CreatePanel(string text, int characterSize, int fontSize)
    {
        _CreatePanel(text, characterSize, fontSize, "3-GUI", 10);
    }
     /// <summary>
     /// All defaults: fontSize 15, characterSize 22, layer 3-GUI, order 10.
     /// </summary>
     private void _CreatePanel(string text)
     {
         _CreatePanel(text, 15, "3-GUI", 10);
     }

    /// <summary>
    /// Wires the results prefab: slider, vertical panel container, up and down arrows, and the OK
    /// button. It then fills the container with panels for each finished task and shows the scroll
    /// controls only when the list overflows.
    /// </summary>
    private void _InitializeUnlockedPane(List<NewTask> taskDoneList)
    {
        if(m_currentDialog == null) { return; }

        if (SceneManager.Instance != null)
        {
            // Set the parent to the current scene
            m_currentDialog.transform.parent = SceneManager.Instance.CurrentScene.transform;
        }

        // Initialize the UIpanel container
        Transform sliderRoot = m_currentDialog.transform.FindChild("Slider Root");
        if(sliderRoot != null)
        {
            Transform sliderButton = sliderRoot.FindChild("Slider");
            if (sliderButton != null)
            {
                m_slider = sliderButton.gameObject.AddComponent<UISlider>();
                m_slider.Initialize(0.475f); // This is the height of the containing panel.
                m_slider.PositionPercentage = 1f;
            }

            Transform panelRoot = sliderRoot.FindChild("Panel");
            if (panelRoot != null)
            {
                m_panelContainer = panelRoot.gameObject.AddComponent<UIPanelContainer>();
                m_panelContainer.Initialize(UIPanelContainer.ContainerTypes.VERTICAL);
                // The container shares the slider built just above, so the slider must be created
                // first for this link to be non-null.
                m_panelContainer.Slider = m_slider;
            }

            Transform scrollArea = sliderRoot.FindChild("BG/Scroll_area");
            if (scrollArea != null)
            {
                Transform upButton = scrollArea.FindChild("Up");
                if (upButton != null)
                {
                    // Each arrow gets a UIElement collider so _UpdateSliderButtons can hit-test
                    // touches against it.
                    m_upButton = upButton.gameObject.AddComponent<UIElement>();
                    m_upButton.InitializeCollider();
                    m_upButtonRenderer = upButton.GetComponent<SpriteRenderer>();
                }

                Transform downButton = scrollArea.FindChild("Down");
                if (downButton != null)
                {
                    m_downButton = downButton.gameObject.AddComponent<UIElement>();
                    m_downButton.InitializeCollider();
                    m_downButtonRenderer = downButton.GetComponent<SpriteRenderer>();
                }
            }
        }

        Transform okButton = m_currentDialog.transform.FindChild("OK_button");
        if (okButton != null)
        {
            TapButton button = okButton.gameObject.AddComponent<TapButton>();
            button.Initialize(UIButton.ButtonTypes.NONE);
            // Add the delegate to call and sprite change animation
            button.UseSpriteChangeAnimation(ResourceLoader.GetResource(SpriteID.ButtonNotificationsOK));
            // Tapping OK ends in _OnOkButtonTap, which runs the stored delegate once and closes
            // this pane.
            button.SetEndDelegate(_OnOkButtonTap);
        }

        if(taskDoneList != null)
        {
            // Populate panels with the appropriate results
            for (int i = 0; i < taskDoneList.Count; ++i)
            {
                // Per task, in order: a summary panel only for NewRecruit and NewResearch, then
                // one panel per tech reward, one per item reward, and one per enemy for NewCombat.
                // Gather, manufacture, special and trade summaries from _CreatePanel(NewTask) are
                // not added here.
                NewTask task = taskDoneList[i];

                // Do these special checks first
                if (task is NewRecruit || task is NewResearch)
                {
                    // Recruited hero or new tech panel
                    m_panelContainer.AddPanel(_CreatePanel(task));
                }

                // Create panels for each tech unlocked
                if (task.Rewards.techs != null)
                {
                    for (int t = 0; t < task.Rewards.techs.Length; ++t)
                    {
                        m_panelContainer.AddPanel(_CreateTechPanel(task.Rewards.techs[t]));
                    }
                }

                // Create panels for each item unlocked
                if (task.Rewards.items != null)
                {
                    for (int itemIndex = 0; itemIndex < task.Rewards.items.Length; ++itemIndex)
                    {
                        m_panelContainer.AddPanel(_CreateItemPanel(task.Rewards.items[itemIndex]));
                    }
                }

                if (task is NewCombat)
                {
                    // Each enemy of a combat task gets its own panel.
                    for (int eIndex = 0; eIndex < (task as NewCombat).Enemies.Length; ++eIndex)
                    {
                        m_panelContainer.AddPanel(_CreateCombatPanel((task as NewCombat).Enemies[eIndex]));
                    }
                }

                // No panels were added
                if (m_panelContainer.PanelCount <= 0)
                {
                    // PanelCount accumulates across the loop, so the None panel appears only while
                    // the list is still empty. For tasks [a gather with no rewards, a recruit], it
                    // is added after the first task and stays above the recruit panel; a null or
                    // empty task list adds no None panel.
                    m_panelContainer.AddPanel(_CreateNonePanel());
                }
            }
        }

        // Initialize the slider button visibility (if necessary)
        _SliderSetActive(m_panelContainer.IsPanelScrollable);
    }

    /// <summary>
    /// Shows or hides the slider handle together with the arrow area. The Down button's parent is
    /// the Scroll_area object that also holds Up, so one call toggles both arrows.
    /// </summary>
    private void _SliderSetActive(bool isActive)
    {
        if (m_slider == null || m_slider.gameObject == null) { return; }

        // Enable the slider button
        m_slider.gameObject.SetActive(isActive);

        // Enable the scroll bar ends
        if (m_downButton != null && m_downButton.transform != null && m_downButton.transform.parent != null)
        {
            m_downButton.transform.parent.gameObject.SetActive(isActive);
        }
    }

    /// <summary>
    /// Builds the summary panel for one finished task from the shared result prefab. It fills and
    /// activates the child root that matches the task type: Gather, Research, Manufacture, Recruit,
    /// Special, or Gather again for trades. A task of any other type gets the prefab with only its
    /// default content, and uiPanel.Initialize runs last in every case.
    /// </summary>
    private UIPanel _CreatePanel(NewTask taskDone)
    {
        UIPanel uiPanel = null;
        GameObject panel = ResourceLoader.GetResource(PrefabID.NotificationResultPanel);
        if (panel != null)
        {
            uiPanel = panel.AddComponent<UIPanel>();
        }

        // Base on the task type
        if (taskDone is NewGather)
        {
            NewGather gather = taskDone as NewGather;

            // Set the gather background sprite
            SpriteRenderer bgRenderer = panel.GetComponent<SpriteRenderer>();
            if(bgRenderer != null)
            {
                bgRenderer.sprite = ResourceLoader.GetResource(SpriteID.NotificationsResource);
            }

            // Get the gathered resources by their icon exclusively
            List<Item> gathered = new List<Item>();
            if (gather.Rewards.items != null)
            {
                for (int i = 0; i < gather.Rewards.items.Length; ++i)
                {
                    Item item = gather.Rewards.items[i];
                    if (item is Resource)
                    {
                        gathered.Add(item);
                    }
                }
            }

            // Activate the gather root and intialize each of the tiles
            _InitializeTileList(gathered, panel.transform.FindChild("Gather"));
        }
        else if (taskDone is NewResearch)
        {
            NewResearch research = taskDone as NewResearch;

            // MAKE THE COLLIDERS BIGGER
            BoxCollider2D b2d = uiPanel.GetComponent<BoxCollider2D>();
            if(b2d != null)
            {
                // Keeps the collider's width and sets its height to 100.
                b2d.size = new Vector2(b2d.size.x, 100f);
            }

            SpriteRenderer bgRenderer = panel.GetComponent<SpriteRenderer>();
            if (bgRenderer != null)
            {
                bgRenderer.sprite = ResourceLoader.GetResource(SpriteID.NotificationsResearch);
            }

            // Activate the research root and change its texts accordingly
            Transform researchRoot = panel.transform.FindChild("Research");
            if(researchRoot != null)
            {
                researchRoot.gameObject.SetActive(true);

                // Change the text (getting the full tech name)
                string label = research.ID.ToString();
                // The label comes from the enum member name; a member named A_B shows as "A B".
                label = label.Replace('_', ' '); // Replace underscore (_) to space ( )
                _ChangeText(researchRoot.FindChild("Text"), label);

                Transform techTrans = researchRoot.FindChild("tech");
                if (techTrans != null)
                {
                    SpriteRenderer techRender = techTrans.GetComponent<SpriteRenderer>();
                    // No icon is looked up for TechID.Size.
                    if (techRender != null && research.ID != TechID.Size)
                    {
                        techRender.sprite = ResourceLoader.GetResource(ResourceLoader.GetTechIcon(research.ID));
                    }
                }
            }          
        }
        else if (taskDone is NewManufacture)
        {
            NewManufacture making = taskDone as NewManufacture;

            // Set the manufacture background sprite
            SpriteRenderer bgRenderer = panel.GetComponent<SpriteRenderer>();
            if (bgRenderer != null)
            {
                bgRenderer.sprite = ResourceLoader.GetResource(SpriteID.NotificationsBlank);
            }

            // Activate the manufacture root and change its texts accordingly
            Transform researchRoot = panel.transform.FindChild("Manufacture");
            if (researchRoot != null)
            {
                researchRoot.gameObject.SetActive(true);

                // Change the text 
                _ChangeText(researchRoot.FindChild("Text"), "Manufactured: ");

                // Change the reward name
                string label = making.Rewards.items[0].Name;
                // Only the first reward item is named, counted and shown. Replacing "__" first
                // turns a double underscore into one space, so "Steel__Sword" becomes "Steel
                // Sword", where two single-underscore passes would give two spaces.
                label = label.Replace("__", " "); // Replace underscore (_) to space ( )
                label = label.Replace("_", " ");
                // The count is written as Amount followed by the char 'x', for example "3x".
                _ChangeText(researchRoot.FindChild("Name"), label);

                // Change the manufactured number
                _ChangeText(researchRoot.FindChild("number"), making.Rewards.items[0].Amount.ToString() + 'x');
                SpriteRenderer icon = researchRoot.FindChild("icon").GetComponent<SpriteRenderer>();
                if (icon != null)
                {
                    icon.sprite = making.Rewards.items[0].Icon;
                }
                    
            }
        }
        else if (taskDone is NewRecruit)
        {
            NewRecruit recruit = taskDone as NewRecruit;

            // Set the recruit background sprite
            SpriteRenderer bgRenderer = panel.GetComponent<SpriteRenderer>();
            if (bgRenderer != null)
            {
                bgRenderer.sprite = ResourceLoader.GetResource(SpriteID.NotificationsRecruit);
            }

            Transform recruitRoot = panel.transform.FindChild("Recruit");
            if (recruitRoot != null)
            {
                // The recruit root is activated only when the hero ID resolves; otherwise it stays
                // inactive.
                NewHero hero = UnitBuilder.GetHero(recruit.ID);
                if (hero != null)
                {
                    recruitRoot.gameObject.SetActive(true);

                    // Change the hero name
                    string heroName = hero.Name;
                    heroName = heroName.Replace("__", " "); // Replace underscore (_) to space ( )
                    heroName = heroName.Replace("_", " ");
                    _ChangeText(recruitRoot.FindChild("Name"), heroName);

                    // Change the hero faceSprite
                    SpriteRenderer icon = recruitRoot.FindChild("icon").GetComponent<SpriteRenderer>();
                    if (icon != null)
                    {
                        icon.sprite = ResourceLoader.GetResource(ResourceLoader.GetFaceSpriteID(recruit.ID));
                    }
                }
            }
        }
        else if (taskDone is NewSpecial)
        {
            NewSpecial special = taskDone as NewSpecial;

            // Set the background sprite
            SpriteRenderer bgRenderer = panel.GetComponent<SpriteRenderer>();
            if (bgRenderer != null)
            {
                bgRenderer.sprite = ResourceLoader.GetResource(SpriteID.NotificationsBlank);
            }

            // Activate the special root and change its texts accordingly
            Transform specialRoot = panel.transform.FindChild("Special");
            if (specialRoot != null)
            {
                // Needs at least one reward item, and only the first is shown. Its icon lookup
                // depends on the item's subtype; any other subtype keeps the prefab's icon.
                if (special.Rewards.items != null && special.Rewards.items.Length > 0)
                {
                    specialRoot.gameObject.SetActive(true);

                    // Change the reward name
                    string label = special.Rewards.items[0].Name;
                    label = label.Replace("__", " "); // Replace underscore (_) to space ( )
                    label = label.Replace("_", " ");
                    _ChangeText(specialRoot.FindChild("Name"), label);

                    SpriteRenderer icon = specialRoot.FindChild("icon").GetComponent<SpriteRenderer>();
                    if (icon != null)
                    {
                        if (special.Rewards.items[0] is Special)
                        {
                            icon.sprite = ResourceLoader.GetResource(ResourceLoader.GetSpecialIcon(((Special)special.Rewards.items[0]).ID));
                        }
                        else if(special.Rewards.items[0] is Resource)
                        {
                            icon.sprite = ResourceLoader.GetResource(ResourceLoader.GetResourceIcon(((Resource)special.Rewards.items[0]).ID));
                        }
                        else if (special.Rewards.items[0] is Weapon)
                        {
                            icon.sprite = ResourceLoader.GetResource(ResourceLoader.GetWeaponIcon(((Weapon)special.Rewards.items[0]).ID));
                        }
                        else if (special.Rewards.items[0] is Armor)
                        {
                            icon.sprite = ResourceLoader.GetResource(ResourceLoader.GetArmorIcon(((Armor)special.Rewards.items[0]).ID));
                        }
                        else if (special.Rewards.items[0] is Tool)
                        {
                            icon.sprite = ResourceLoader.GetResource(ResourceLoader.GetToolIcon(((Tool)special.Rewards.items[0]).ID));
                        }
                    }
                }
            }
        }
        else if (taskDone is NewTrade)
        {
            // Set the trade background sprite
            SpriteRenderer bgRenderer = panel.GetComponent<SpriteRenderer>();
            if (bgRenderer != null)
            {
                bgRenderer.sprite = ResourceLoader.GetResource(SpriteID.NotificationsTrade);
            }

            // Passing null activates the Gather root but fills no tiles.
            List<Item> gathered = null;

            // No items displayed
            _InitializeTileList(gathered, panel.transform.FindChild("Gather"));
        }
        
        // Initialize the panel at the end
        // Note: UI Element initializes the sprite renderer if it has one
        uiPanel.Initialize();
        return uiPanel;
    }

    private UIPanel _CreateRewardsPanel(NewTask task)
    {
        UIPanel uiPanel = null;

        // Don't create a rewards panel for an empty reward list
        if (task.Rewards.items != null && task.Rewards.items.Length <= 0)
        {
            return null;
        }

        GameObject panel = ResourceLoader.GetResource(PrefabID.NotificationResultPanel);
        if (panel != null)
        {
            uiPanel = panel.AddComponent<UIPanel>();
        }

        // Set the gather background / item list sprite
        SpriteRenderer bgRenderer = panel.GetComponent<SpriteRenderer>();
        if (bgRenderer != null)
        {
            bgRenderer.sprite = ResourceLoader.GetResource(SpriteID.NotificationsResource);
        }

        // Get the rewarded items by their icon exclusively
        List<Item> rewarded = new List<Item>();
        if (task.Rewards.items != null)
        {
            for (int i = 0; i < task.Rewards.items.Length; ++i)
            {
                Item item = task.Rewards.items[i];
                if (item != null)
                {
                    rewarded.Add(item);
                }
            }
        }

        // Activate the gather root and intialize each of the tiles
        _InitializeTileList(rewarded, panel.transform.FindChild("Gather"));

        // Initialize the panel at the end
        // Note: UI Element initializes the sprite renderer if it has one
        uiPanel.Initialize();

        return uiPanel;
    }

    /// <summary>
    /// Placeholder panel reading "Items Acquired: None" with no count or icon, built on the
    /// Manufacture root.
    /// </summary>
    private UIPanel _CreateNonePanel()
    {
        UIPanel uiPanel = null;
        GameObject panel = ResourceLoader.GetResource(PrefabID.NotificationResultPanel);
        if (panel != null)
        {
            uiPanel = panel.AddComponent<UIPanel>();
        }

        // Set the manufacture background sprite
        SpriteRenderer bgRenderer = panel.GetComponent<SpriteRenderer>();
        if (bgRenderer != null)
        {
            bgRenderer.sprite = ResourceLoader.GetResource(SpriteID.NotificationsBlank);
        }

        // Activate the manufacture root and change its texts accordingly
        Transform itemRoot = panel.transform.FindChild("Manufacture");
        if (itemRoot != null)
        {
            itemRoot.gameObject.SetActive(true);

            // Change the text 
            _ChangeText(itemRoot.FindChild("Text"), "Items Acquired: ");

            // Change the reward name
            string label = "None";
            _ChangeText(itemRoot.FindChild("Name"), label);

            // Change the item amount/number
            _ChangeText(itemRoot.FindChild("number"), string.Empty);
            SpriteRenderer icon = itemRoot.FindChild("icon").GetComponent<SpriteRenderer>();
            if (icon != null)
            {
                icon.sprite = null;
            }
        }

        // Initialize the panel at the end
        // Note: UI Element initializes the sprite renderer if it has one
        uiPanel.Initialize();
        return uiPanel;
    }

    /// <summary>
    /// One panel per rewarded item, built on the Manufacture root: the label "Items Acquired: ",
    /// the cleaned name, a count such as "5 x", and an icon chosen by subtype (Special, Resource,
    /// Weapon, Armor or Tool). A null item leaves the root inactive.
    /// </summary>
    private UIPanel _CreateItemPanel(Item item)
    {
        UIPanel uiPanel = null;
        GameObject panel = ResourceLoader.GetResource(PrefabID.NotificationResultPanel);
        if (panel != null)
        {
            uiPanel = panel.AddComponent<UIPanel>();
        }

        // Set the manufacture background sprite
        SpriteRenderer bgRenderer = panel.GetComponent<SpriteRenderer>();
        if (bgRenderer != null)
        {
            bgRenderer.sprite = ResourceLoader.GetResource(SpriteID.NotificationsBlank);
        }

        // Activate the manufacture root and change its texts accordingly
        Transform itemRoot = panel.transform.FindChild("Manufacture");
        if (itemRoot != null && item != null)
        {
            itemRoot.gameObject.SetActive(true);

            // Change the text 
            _ChangeText(itemRoot.FindChild("Text"), "Items Acquired: ");

            // Change the reward name
            string label = item.Name;
            label = label.Replace("__", " "); // Replace underscore (_) to space ( )
            label = label.Replace("_", " ");
            _ChangeText(itemRoot.FindChild("Name"), label);

            // Change the item number
            _ChangeText(itemRoot.FindChild("number"), item.Amount.ToString() + " x");
            SpriteRenderer icon = itemRoot.FindChild("icon").GetComponent<SpriteRenderer>();
            if (icon != null)
            {
                if (item is Special)
                {
                    icon.sprite = ResourceLoader.GetResource(ResourceLoader.GetSpecialIcon(((Special)item).ID));
                }
                else if (item is Resource)
                {
                    icon.sprite = ResourceLoader.GetResource(ResourceLoader.GetResourceIcon(((Resource)item).ID));
                }
                else if (item is Weapon)
                {
                    icon.sprite = ResourceLoader.GetResource(ResourceLoader.GetWeaponIcon(((Weapon)item).ID));
                }
                else if (item is Armor)
                {
                    icon.sprite = ResourceLoader.GetResource(ResourceLoader.GetArmorIcon(((Armor)item).ID));
                }
                else if (item is Tool)
                {
                    icon.sprite = ResourceLoader.GetResource(ResourceLoader.GetToolIcon(((Tool)item).ID));
                }
            }
        }

        // Initialize the panel at the end
        // Note: UI Element initializes the sprite renderer if it has one
        uiPanel.Initialize();
        return uiPanel;
    }

    /// <summary>
    /// Tech reward panel built on the Special root, labelled "Tech Acquired: " with the cleaned
    /// enum name and the tech icon. TechID.Size leaves the root inactive.
    /// </summary>
    private UIPanel _CreateTechPanel(TechID tech)
    {
        UIPanel uiPanel = null;
        GameObject panel = ResourceLoader.GetResource(PrefabID.NotificationResultPanel);
        if (panel != null)
        {
            uiPanel = panel.AddComponent<UIPanel>();
        }

        // Set the background sprite
        SpriteRenderer bgRenderer = panel.GetComponent<SpriteRenderer>();
        if (bgRenderer != null)
        {
            bgRenderer.sprite = ResourceLoader.GetResource(SpriteID.NotificationsBlank);
        }

        // Activate the special root and change its texts accordingly
        Transform specialRoot = panel.transform.FindChild("Special");
        if (specialRoot != null && tech != TechID.Size)
        {
            specialRoot.gameObject.SetActive(true);

            // Change the reward name (getting the full tech name)
            string label = tech.ToString();
            label = label.Replace("__", " "); // Replace underscore (_) to space ( )
            label = label.Replace("_", " ");
            _ChangeText(specialRoot.FindChild("Name"), label);
            _ChangeText(specialRoot.FindChild("Text"), "Tech Acquired: ");
            
            SpriteRenderer icon = specialRoot.FindChild("icon").GetComponent<SpriteRenderer>();
            if (icon != null && tech != TechID.Size)
            {
                icon.sprite = ResourceLoader.GetResource(ResourceLoader.GetTechIcon(tech));
            }
        }

        // Initialize the panel at the end
        // Note: UI Element initializes the sprite renderer if it has one
        uiPanel.Initialize();
        return uiPanel;
    }

    /// <summary>
    /// Enemy panel built on the Combat root with the enemy's name and icon; it returns null when
    /// enemy is null.
    /// </summary>
    private UIPanel _CreateCombatPanel(NewEnemy enemy)
    {
        UIPanel uiPanel = null;
        GameObject panel = ResourceLoader.GetResource(PrefabID.NotificationResultPanel);
        if (panel != null)
        {
            uiPanel = panel.AddComponent<UIPanel>();
        }

        if (enemy == null) { return null; }

        // Base on whether or not the combat was won or lost
        bool playerWon = true;
        
        // Set the background sprite
        SpriteRenderer bgRenderer = panel.GetComponent<SpriteRenderer>();
        if (bgRenderer != null)
        {
            bgRenderer.sprite = ResourceLoader.GetResource(SpriteID.NotificationsBlank);
        }

        // Activate the combat root and change the sprites/texts accordingly
        Transform combatRoot = panel.transform.FindChild("Combat");
        if (combatRoot != null)
        {
            combatRoot.gameObject.SetActive(true);

            // Change the win/lose label
            Transform text = combatRoot.FindChild("Text");
            ResourceLib.ChangeSortingLayer(text, "3-GUI", 9);
            if (!playerWon)
            {
                _ChangeText(text, "Combat lost");
            }

            // Change the enemy name
            Transform name = combatRoot.FindChild("Name");
            _ChangeText(name, enemy.Name);

            // Set the enemy icon
            Transform icon = combatRoot.FindChild("Enemy");
            if (icon != null)
            {
                SpriteRenderer iconRenderer = icon.GetComponent<SpriteRenderer>();
                if (iconRenderer != null)
                {
                    iconRenderer.sprite = ResourceLoader.GetResource(enemy.Icon);
                }
            }
        }

        // Initialize the panel at the end
        // Note: UI Element initializes the sprite renderer if it has one
        uiPanel.Initialize();
        return uiPanel;
    }

    /// <summary>
    /// Fills numbered tile children "1", "2", ... under listRoot, one per item in order; for
    /// example, the third item goes into child "3". Items without a matching child are skipped, and
    /// tiles past the list count keep their prefab active state.
    /// </summary>
    private void _InitializeTileList(List<Item> obtained, Transform listRoot)
    {
        if (listRoot != null)
        {
            // Activate the listRoot
            listRoot.gameObject.SetActive(true);

            // Go through the obtained and set the gather tile that is active and the correct text
            if (obtained != null)
            {
                for (int i = 0; i < obtained.Count; ++i)
                {
                    Transform indexRoot = listRoot.FindChild((i + 1).ToString());
                    if (indexRoot != null)
                    {
                        indexRoot.gameObject.SetActive(true);

                       // Change the icon
                        Transform icon = indexRoot.FindChild("Item");
                        if (icon != null)
                        {
                            SpriteRenderer renderer = icon.GetComponent<SpriteRenderer>();
                            if (renderer != null)
                            {
                                renderer.sprite = obtained[i].Icon;
                            }
                        }
                        
                        // Change the "full" texts
                        string name = obtained[i].Name;
                        // Here a double underscore becomes a line break rather than a space, so
                        // "Iron__Ore" shows "Iron" above "Ore". The count reads like "4 pcs.".
                        name = name.Replace("__", "\n"); // Replace double underscore with a line break
                        name = name.Replace("_", " ");
                        _ChangeText(indexRoot.FindChild("Text"), name);
                        _ChangeText(indexRoot.FindChild("Number"), obtained[i].Amount + " pcs.");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Moves textRoot to layer 3-GUI, order 9, then sets its TextMesh text if it has one. textRoot
    /// must not be null, because GetComponent is called on it directly.
    /// </summary>
    private void _ChangeText(Transform textRoot, string newText)
    {
        ResourceLib.ChangeSortingLayer(textRoot, "3-GUI", 9);
        TextMesh text = textRoot.GetComponent<TextMesh>();
        if (text != null)
        {
            text.text = newText;
        }
    }

    /// <summary>
    /// Hands a single touch to the idle slider when it lands on either arrow. Then it shows the up
    /// arrow while the scroll direction is NONE and the down arrow while it is DOWN; any other
    /// direction hides both.
    /// </summary>
    private void _UpdateSliderButtons()
    {
        if (m_slider != null)
        {
            // Check for valid and not continue whatever it's already doing
            if (m_slider.IsScrolling == false)
            {
                // Check for given a touch and make it relating to whether or not we touched buttons
                if (TapHandler.TouchCount == 1 && UIManager.Instance != null)
                {
                    TapHandler.Touch touch = TapHandler.GetTouch(0);
                    // The touch is converted to world space because IsHit is given world
                    // coordinates.
                    Vector3 worldPos = UIManager.Instance.ScreentoWorldPos(touch.position);

                    if (m_upButton.IsHit(worldPos) || m_downButton.IsHit(worldPos))
                    {
                        m_slider.SetTouchID(touch.fingerId);
                    }
                }
            }

            // Update the button renderers changing visibility of arrows
            if (m_upButtonRenderer != null && m_downButtonRenderer != null)
            {
                m_upButtonRenderer.enabled = false;
                m_downButtonRenderer.enabled = false;
                if (m_slider.ScrollDirection == UISlider.ScrollingState.NONE)
                {
                    m_upButtonRenderer.enabled = true;
                }
                else if (m_slider.ScrollDirection == UISlider.ScrollingState.DOWN)
                {
                    m_downButtonRenderer.enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Per-frame driver for the results list: the slider first, then arrow handling, then the
    /// container, which holds the same slider.
    /// </summary>
    private void _UpdatePanel(float deltaTime)
    {
        // Update the UISlider/panel/buttons
        if (m_slider != null)
        {
            m_slider.UpdateSlider(deltaTime);

            // Update slider buttons too
            _UpdateSliderButtons();
        }
        if (m_panelContainer != null)
        {
            m_panelContainer.UpdateContainer(deltaTime);
        }
    }

    /// <summary>
    /// OK button handler. It marks the delegate as called before running it, so a ClosePane
    /// triggered from inside the callback does not run it again.
    /// </summary>
    private bool _OnOkButtonTap()
    {
        // Captured before the callback, which may open a new pane and so replace m_currentDialog.
        GameObject tappedDialog = m_currentDialog;
        if (m_tapDeleg != null && m_hasCalledDeleg == false)
        {
            m_hasCalledDeleg = true;
            m_tapDeleg();
        }


        // Close only the pane that was tapped, not a pane the delegate opened in its place
        if (m_currentDialog == tappedDialog)
        {
            ClosePane();
        }
        return true;
    }

    /// <summary>
    /// Combines with the current callback; on a null delegate, += simply stores the new one, and
    /// the combined list runs in the order added.
    /// </summary>
    public void AddToTapDelegate(OnOkTapDelegate onOkTapDelegate)
    {
        m_tapDeleg += onOkTapDelegate;
    }

    /// <summary>
    /// Removes the last matching entry; removing the only entry leaves m_tapDeleg null.
    /// </summary>
    public void RemoveFromTapDelegate(OnOkTapDelegate onOkTapDelegate)
    {
        m_tapDeleg -= onOkTapDelegate;
    }
    /// <summary>
    /// Parameterless callback fired when a pane is dismissed.
    /// </summary>
    public delegate void OnOkTapDelegate();
}
