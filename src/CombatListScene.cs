/*
 * Shows a scrollable list of the enemies in one combat task and lets a hero take that task.
 * Initialize picks a NewCombat and a NewHero out of its parameters, loads the panel prefab, wires
 * the back and combat buttons, builds the slider and vertical panel container, fills one panel per
 * enemy, anchors the frame pieces to the screen and starts a horizontal scale-up on the center.
 * Until that opening finishes, every update is skipped; after it, each frame drives the slider,
 * the container, Escape, child managers and double-tap. Back and combat both play the scale-down
 * before leaving, and combat leaves only when the task's status check passes.
 */
using UnityEngine;
using System;

public class CombatListScene : WindowedScene
{
    /// <summary>
    /// Object name given to ResourceLib.CreateManager when the scene's animation manager is
    /// created.
    /// </summary>
    private const string MANAGER_NAME_ANIM  = "Animation Manager";
    
    private GameObject m_combatRoot;
    
    private CombatPanelProperties m_props;
    
    private NewHero m_hero;
    
    private ScaleAnimation m_scaleAnim;
    /// <summary>
    /// Combat whose enemies fill the list; when null the list stays empty and the combat button
    /// does nothing.
    /// </summary>
    private NewCombat m_currentTask;
    
    private UISlider m_slider;
    private UIPanelContainer m_panelContainer;
    /// <summary>
    /// The up and down arrows are plain hit areas: a single touch on either only hands that finger
    /// to the slider.
    /// </summary>
    private UIElement m_upButton;
    private UIElement m_downButton;
    
    /// <summary>
    /// Swapped onto the scrollbar background while the slider is scrolling; the untapped sprite is
    /// whatever the prefab had.
    /// </summary>
    private Sprite m_tappedSprite;
    private Sprite m_unTappedSprite;
    private SpriteRenderer m_scrollBarRenderer;
    
    public CombatListScene() {}
    
    public override void Initialize(params object[] param)
    {
        base.Initialize( param );
        _Initialize( param );
    }
    
    public override void UpdateManager(float dt)
    {
        _UpdateManager( dt );
    }
    
    public override void PauseManager(){}
    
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
    
    private void _Initialize(params object[] param)
    {
        // The animation manager is created before the parameters are read, so it exists even when
        // parsing fails and the scene asks to exit.
        _CreateAnimationManager();
        
        try {
            if (param.Length > 0)
            {
                // Parameters are matched by type, so their order does not matter: (hero, combat)
                // and (combat, hero) set both fields, a later value of the same type replaces an
                // earlier one, and other types are ignored.
                for(int i=0;i<param.Length;i++)
                {
                    if(param[i] is NewCombat)
                    {
                        m_currentTask = (NewCombat)param[i];
                    }
                    if( param[i] is NewHero )
                    {
                        m_hero = (NewHero)param[i];
                    }
                }
            }
        } catch(System.Exception e) {
            // A null parameter array throws on Length inside the try and lands here too; the early
            // return skips the prefab load, so m_combatRoot stays null and HasInitialized reports
            // false.
            Debug.LogError( e );
            if (SceneManager.Instance != null)
            {
                SceneManager.Instance.ExitCurrentScene();
            }
            return;
        }
        
        if( SoundManager.Instance != null )
        {
            SoundManager.Instance.PlayCombatSound();
        }
        // create all objects
        m_combatRoot = ResourceLoader.GetResource( PrefabID.CombatListScene );
        if(m_combatRoot != null)
        {
            m_props = m_combatRoot.GetComponent<CombatPanelProperties>();
        }
        
        // check if all objects were created
        if( m_combatRoot == null )
        {
            // Without the prefab nothing else is built and HasInitialized reports false.
            return;
        }
        
        // check object scripts if null
        if( m_props == null )
        {
            // Returning here leaves m_combatRoot set, so HasInitialized reports true although no
            // button, panel or animation was made and the root is not yet parented under this
            // scene.
            return;
        }
        
        
        // initialize objects
        if( m_combatRoot != null )
        {
            // The center child gets a collider-backed UIElement only when the prefab gave it a
            // BoxCollider2D.
            if(m_combatRoot.transform.FindChild("Center").GetComponent<BoxCollider2D>() != null)
            {
                UIElement coll = m_combatRoot.transform.FindChild("Center").gameObject.AddComponent<UIElement>();
                coll.InitializeCollider();
            }
            m_combatRoot.transform.parent = transform;
            Transform buttonTrans = m_props.CombatButtonTransform;
            if( buttonTrans != null )
            {
                // The combat button is made tappable only when a hero was passed, since _EndScene
                // calls AssignTask on that hero; otherwise it is hidden.
                if(m_hero != null)
                    _InitializeButton( buttonTrans, ResourceLoader.GetResource( SpriteID.CombatSelected ), _OnCombatButtonTap, null );
                else
                    buttonTrans.gameObject.SetActive(false);
            }
        }
        
        Transform bckButtonTrans = m_props.BackButtonTransform;
        if( bckButtonTrans != null )
        {
            // The back button's end delegate runs _OnBackButtonTap, the same exit path as Escape
            // and double-tap.
            TapButton tBut = bckButtonTrans.gameObject.AddComponent<TapButton>();
            tBut.Initialize( UIButton.ButtonTypes.TRANSITION_IN_APP );
            tBut.UseSpriteChangeAnimation( ResourceLoader.GetResource( SpriteID.ButtonBack ) );
            tBut.SetEndDelegate( _OnBackButtonTap );
        }
        
        // Panels are built and filled before the frame is positioned.
        _InitializePanels();
        _PositionObjects();
        
        Transform centerTrans = m_props.CenterTransform;
        if(centerTrans != null)
        {
            // Added last; its IsOpeningDone flag gates the whole update loop.
            m_scaleAnim = centerTrans.gameObject.AddComponent<ScaleAnimation>();
            m_scaleAnim.StartScaleUpAnimation(ScaleAnimation.ScaleAxis.X);
        }
    }
    
    /// <summary>
    /// Until the scale animation reports its opening as done, the whole update is skipped, so
    /// input, scrolling and child managers are all frozen for that time.
    /// </summary>
    private void _UpdateManager( float deltaTime )
    {
        if(m_scaleAnim != null && !m_scaleAnim.IsOpeningDone)
            return;
        
        // Slider and container update before input checks, so scrolling follows the current touch
        // in the same frame.
        _UpdatePanel(deltaTime);
        
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            _OnBackButtonTap();
        }

        for(int i=0;i<m_listManagers.Count;i++)
        {
            m_listManagers[i].UpdateManager( deltaTime );
        }

        _CheckDoubleTap();
    }

    public override void _CheckDoubleTap()
    {
        // Double-tap handling is switched off whenever the shared static WindowedScene flag is
        // cleared.
        if(!WindowedScene.s_enabled) return;

        if (InputManager.Instance.OnDoubleTapSuccess())
        {
            // cancel dbl tap if tapped anywhere on HUD
            if (UIManager.Instance.WillHitUIElement(InputManager.Instance.TouchDownPos))
            {
                return;
            }
            _OnBackButtonTap();
        }
    }
    
    private void _UnpauseManager()
    {
    }
    
    private void _DisposeManager()
    {
        // The base class is disposed first, then the prefab instance is destroyed.
        base.DisposeManager();
        if(m_combatRoot != null)
        {
            UnityEngine.Object.Destroy( m_combatRoot );
        }
        if(m_combatRoot != null)
        {
            UnityEngine.Object.Destroy( m_combatRoot );
        }
    }
    
    private bool _HasInitialized()
    {
        // m_combatRoot is the initialized flag: it is set as soon as the prefab loads, whatever
        // setup follows.
        if( m_combatRoot == null )
        {
            return false;
        }
        
        return true;
    }
    
    private void _PositionObjects()
    {
        if(m_combatRoot != null || m_combatRoot != null)
        {
            if(UIManager.Instance != null)
            {
                // Each frame piece is anchored to a screen corner or edge by UIManager.
                UIManager.PositionOnScreen(m_props.BackButtonTransform, UIManager.ScreenPosition.LOWER_LEFT);
                UIManager.PositionOnScreen(m_props.LeftBorderTransform, UIManager.ScreenPosition.UPPER_LEFT);
                UIManager.PositionOnScreen(m_props.RightBorderTransform, UIManager.ScreenPosition.UPPER_RIGHT);
                Transform top = m_props.TopBorderTransform;
                if(top != null)
                {
                    UIManager.PositionOnScreen(top, UIManager.ScreenPosition.UPPER_CENTER);
                    // The border is briefly unparented so localScale is its world scale; the width
                    // is then set in screen terms, e.g. Screen.width 1024 with parent lossyScale.x
                    // 1 gives (1024 - 724) / 300 = 1.0. Setting parent again keeps that world
                    // scale.
                    Transform parent = top.parent;
                    top.parent = null;
                    Vector3 scale = top.localScale;
                    scale.x = (Screen.width - 724f*parent.lossyScale.x)/300f;
                    top.localScale = scale;
                    top.parent = parent;
                }
                // The center is anchored last, after the borders.
                UIManager.PositionOnScreen(m_props.CenterTransform, UIManager.ScreenPosition.MIDDLE_CENTER);
            }
        }
    }
    
    private void _InitializePanels()
    {
        if(m_combatRoot != null || m_combatRoot != null)
        {
            Transform sliderRoot = m_props.SliderTransform;
            if(sliderRoot != null)
            {
                Transform sliderTrans = m_props.SliderTransform;
                if(sliderTrans != null)
                {
                    m_slider = sliderTrans.gameObject.AddComponent<UISlider>();
                    m_slider.Initialize( .825f );
                    // The slider starts at percentage 1.0; _PopulateList sets it again after
                    // refilling.
                    m_slider.PositionPercentage = 1.0f;
                    
                    Transform bgTrans = sliderTrans.FindChild("BG");
                    if(bgTrans != null)
                    {
                        m_scrollBarRenderer = bgTrans.GetComponent<SpriteRenderer>();
                        if(m_scrollBarRenderer != null)
                        {
                            // The prefab's own sprite is remembered so _UpdateSliderButtons can
                            // switch back to it once scrolling stops.
                            m_unTappedSprite = m_scrollBarRenderer.sprite;
                        }
                        
                        m_tappedSprite = ResourceLoader.GetResource( SpriteID.SliderSelected );
                    }
                }
                
                Transform panelTrans = m_props.PanelTransform;
                if(panelTrans != null)
                {
                    m_panelContainer = panelTrans.gameObject.AddComponent<UIPanelContainer>();
                    m_panelContainer.Initialize(UIPanelContainer.ContainerTypes.VERTICAL);
                    // The container is given the slider, which it drives.
                    m_panelContainer.Slider = m_slider;
                }
                
                // The arrows are set up only inside the slider branch, so they exist only when the
                // prefab has a slider.
                Transform upButtonTrans = m_props.ScrollUpButtonTransform;
                if(upButtonTrans != null)
                {
                    m_upButton = upButtonTrans.gameObject.AddComponent<UIElement>();
                    m_upButton.InitializeCollider();
                }
                
                Transform downButtonTrans = m_props.ScrollDownButtonTransform;
                if(downButtonTrans != null)
                {
                    m_downButton = downButtonTrans.gameObject.AddComponent<UIElement>();
                    m_downButton.InitializeCollider();
                }
            }
            
            // Runs even without a slider; then the container is null and _PopulateList does
            // nothing.
            _PopulateList();
        }
    }
    
    private void _PopulateList()
    {
        if(m_panelContainer != null)
        {
            // The container is cleared before filling, so repeated calls do not duplicate panels.
            // The slider is used unchecked here; it is always present when the container is,
            // because both are built under the same SliderTransform check.
            m_panelContainer.ClearContainer();
            
            m_slider.PositionPercentage = 1.0f;
            
            if(m_currentTask != null)
            {
                
                for(int i=0;i<m_currentTask.Enemies.Length;i++)
                {
                    // One panel per enemy, in array order; _CreatePanel returns null when the
                    // panel prefab fails to load.
                    m_panelContainer.AddPanel( _CreatePanel(m_currentTask.Enemies[i]) );
                }
            }
            
            // Runs after the panels are added so their text meshes get the masked shader and GUI
            // sorting layer too.
            _InitializeTexts(m_panelContainer.transform);
            
            // When the panels fit without scrolling, the slider and the arrow group are hidden.
            _SliderSetActive(m_panelContainer.IsPanelScrollable);
        }
    }
    
    private void _SliderSetActive( bool isActive )
    {
        if(m_slider == null || m_slider.gameObject == null)
            return;
        
        m_slider.gameObject.SetActive( isActive );
        
        // The down button's parent is toggled rather than the button itself; the up button is not
        // touched here.
        if(m_downButton == null || m_downButton.transform == null || m_downButton.transform.parent == null)
            return;
        
        m_downButton.transform.parent.gameObject.SetActive(isActive);
    }
    
    private UIPanel _CreatePanel(NewEnemy enemy)
    {
        GameObject panel = ResourceLoader.GetResource(PrefabID.CombatListPanel);
        if(panel != null)
        {
            // The panel object is named after the enemy.
            panel.name = enemy.Name;
            UIPanel uiPanel = panel.AddComponent<UIPanel>();
            uiPanel.Initialize();
            
            Transform iconTrans = panel.transform.FindChild("root/icon");
            if(iconTrans != null)
            {
                SpriteRenderer iconRend = iconTrans.GetComponent<SpriteRenderer>();
                if(iconRend != null)
                {
                    // Falls back to a face sprite looked up by enemy ID when the enemy's own icon
                    // resource does not load.
                    iconRend.sprite = ResourceLoader.GetResource( enemy.Icon );
                    if(iconRend.sprite == null)
                    {
                        iconRend.sprite = ResourceLoader.GetResource( ResourceLoader.GetFaceSpriteID(enemy.ID) );
                    }
                }
            }
            
            Transform nameTrans = panel.transform.FindChild("root/name");
            if(nameTrans != null)
            {
                TextMesh tMesh = nameTrans.GetComponent<TextMesh>();
                if(tMesh != null)
                {
                    tMesh.text = enemy.Name;
                }
            }
                        
            Transform typeTrans = panel.transform.FindChild("root/type");
            if(typeTrans != null)
            {
                TextMesh tMesh = typeTrans.GetComponent<TextMesh>();
                if(tMesh != null)
                {
                    // Underscores in the Race enum name become spaces, e.g. a value named X_Y is
                    // shown as "X Y".
                    string typeString = enemy.Race.ToString();
                    typeString = typeString.Replace("_", " ");
                    tMesh.text = typeString;
                }
            }
            
            Transform ablTrans = panel.transform.FindChild("root/abl");
            if(ablTrans != null)
            {
                TextMesh tMesh = ablTrans.GetComponent<TextMesh>();
                if(tMesh != null)
                {
                    tMesh.text = enemy.ABILITY.ToString();
                }
            }
            
            Transform staTrans = panel.transform.FindChild("root/sta");
            if(staTrans != null)
            {
                TextMesh tMesh = staTrans.GetComponent<TextMesh>();
                if(tMesh != null)
                {
                    tMesh.text = enemy.STAMINA.ToString();
                }
            }
            
            Transform knwTrans = panel.transform.FindChild("root/knw");
            if(knwTrans != null)
            {
                TextMesh tMesh = knwTrans.GetComponent<TextMesh>();
                if(tMesh != null)
                {
                    tMesh.text = enemy.KNOWLEDGE.ToString();
                }
            }
            
            Transform attackElementTrans = panel.transform.FindChild("root/attackElements");
            // Three element rows share one helper; a missing row transform is skipped there.
            _SetElements( attackElementTrans, enemy.AttackElements );
            
            Transform weakElementTrans = panel.transform.FindChild("root/weakElements");
            _SetElements( weakElementTrans, enemy.WeakElements );
            
            Transform resistElementTrans = panel.transform.FindChild("root/resistElements");
            _SetElements( resistElementTrans, enemy.DefendElements );
            
            return uiPanel;
        }
        
        return null;
    }
    
    private void _SetElements( Transform elementRoot, Affinity[] affs )
    {
        if(elementRoot != null)
        {         
            Transform ele_fire = elementRoot.FindChild("element_fire");
            Transform ele_ice = elementRoot.FindChild("element_ice");
            Transform ele_poison = elementRoot.FindChild("element_poison");
            Transform ele_none = elementRoot.FindChild("element_none");
            
            // Listed affinities tint their icon opaque white; icons not listed keep the prefab's
            // color. An empty array changes nothing, repeats just set the same color again, and
            // Affinity values outside these four cases are ignored.
            Color col = new Color(1.0f,1.0f,1.0f,1.0f);
            
             foreach (var item in affs)
             {
                 switch(item)
                 {               
                     case Affinity.Fire:
                         if(ele_fire != null)
                         {
                             SpriteRenderer sprend = ele_fire.GetComponent<SpriteRenderer>();
                             sprend.color = col;
                         }
                         break;
                     case Affinity.Ice:
                         if(ele_ice != null)
                         {
                             SpriteRenderer sprend = ele_ice.GetComponent<SpriteRenderer>();
                             sprend.color = col;
                         }
                         break;
                     case Affinity.Poison:
                         if(ele_poison != null)
                         {
                             SpriteRenderer sprend = ele_poison.GetComponent<SpriteRenderer>();
                             sprend.color = col;
                         }
                         break;
                     case Affinity.Normal:
                         if(ele_none != null)
                         {
                             SpriteRenderer sprend = ele_none.GetComponent<SpriteRenderer>();
                             sprend.color = col;
                         }
                         break;
                 }
             }
        }
    }
    
    /// <summary>
    /// Sets the text only when the transform and its TextMesh both exist; otherwise it does
    /// nothing.
    /// </summary>
    private void _ChangeText( Transform textTrans, string newText )
    {
        if( textTrans != null)
        {
            TextMesh tMesh = textTrans.GetComponent<TextMesh>();
            if( tMesh != null ) tMesh.text = newText;
        }
    }
    
    private void _InitializeTexts( Transform textRoot )
    {
        if( textRoot != null )
        {
            // Every MeshRenderer under the root is visited, but only those carrying a TextMesh get
            // the shader and sorting change. Reading .material gives each renderer its own
            // material instance, so the shader change affects that text alone.
            MeshRenderer[] texts = textRoot.GetComponentsInChildren<MeshRenderer>();
            for ( int i = 0; i < texts.Length; i++ )
            {
                TextMesh tMesh = texts[i].transform.GetComponent<TextMesh>();
                if( tMesh != null )
                {
                    texts[i].material.shader = Resources.Load<Shader>("Test/MaskedText");
                    // Text goes to the "3-GUI" sorting layer with order 10.
                    ResourceLib.ChangeSortingLayer( texts[i].transform, "3-GUI", 10 );
                }
            }
        }
    }

    private void _UpdatePanel( float deltaTime )
    {
        if(m_slider != null)
        {
            // The slider updates before the arrow check so IsScrolling reflects this frame.
            m_slider.UpdateSlider( deltaTime );
            _UpdateSliderButtons();
        }
        
        if(m_panelContainer != null)
        {
            m_panelContainer.UpdateContainer( deltaTime );
        }
    }
    
    private void _UpdateSliderButtons()
    {
        if(m_slider != null)
        {
            //if slider isnt busy
            if(!m_slider.IsScrolling)
            {
                // Multi-touch is ignored so the slider follows one finger only.
                if( TapHandler.TouchCount == 1 )
                {
                    if(UIManager.Instance != null)
                    {
                        TapHandler.Touch touch = TapHandler.GetTouch(0);
                        Vector3 worldInput = UIManager.Instance.ScreentoWorldPos( touch.position );
                        if(m_upButton.IsHit( worldInput ) || m_downButton.IsHit( worldInput ))
                            m_slider.SetTouchID( touch.fingerId );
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
    
    private void _InitializeButton( Transform buttonTrans, Sprite clickedSprite, TapButton.TapDelegate tDeleg, TapButton.TapDelegate startDeleg)
    {
        if( buttonTrans != null )
        {
            TapButton tBut = buttonTrans.gameObject.AddComponent<TapButton>();
            // Start delegate may be null; the combat button passes null and reacts only on the
            // tap's end.
            tBut.Initialize( UIButton.ButtonTypes.NONE );
            tBut.UseSpriteChangeAnimation( clickedSprite );
            tBut.SetStartDelegate( startDeleg);
            tBut.SetEndDelegate( tDeleg );
        }
    }
    
	/// <summary>
	/// Always returns true. With a scale animation the exit waits for the scale-down; without one
	/// the scene exits at once.
	/// </summary>
	public bool _OnBackButtonTap()
    {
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
    
    private void _ExitScene()
    {
        if(SceneManager.Instance != null)
        {
            SceneManager.Instance.ExitCurrentScene();
        }
    }
    
    private bool _OnCombatButtonTap()
    {
        // Assignment is attempted on every tap; failures show a HUD message and keep the scene
        // open.
        _TryAssignTask();
        return true;
    }
    
    private void _TryAssignTask()
    {
        if(m_currentTask == null)
            return;
        
        // Stats and resource shortfalls both show the same requirements message; fuel has its own,
        // and any other error code shows nothing.
        StatusData data = m_currentTask.CheckStatus( m_hero );
        if( data.AllOkay )
        {
            if(m_scaleAnim != null)
            {
                // The task is assigned only after the closing animation ends, inside _EndScene.
                m_scaleAnim.StartScaleDownAnimation(_EndScene);
            }
            else
            {
                _EndScene();
            }
        }
        else
        {
            switch(data.errCode)
            {
                case StatusErrorCode.INSUFFICIENT_STATS:
                    HUDManager.Instance.DisplayErrorMessage( HUDManager.ErrorMessageType.INSUFFICIENT_REQUIREMENTS );
                    break;
                case StatusErrorCode.INSUFFICIENT_RESOURCES:
                    HUDManager.Instance.DisplayErrorMessage( HUDManager.ErrorMessageType.INSUFFICIENT_REQUIREMENTS );
                    break;
                case StatusErrorCode.INSUFFICIENT_FUEL:
                    HUDManager.Instance.DisplayErrorMessage( HUDManager.ErrorMessageType.INSUFFICIENT_FUEL );
                    break;
            }
        }
    }
    
    private void _EndScene()
    {
        if(m_currentTask != null)
        {
            // The hero is assigned before idle heroes on the selected planet and the display info
            // are refreshed, then the scene exits.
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
        // The manager object is created through the ref field, registered with AddUnit, then
        // initialized, in that order.
        m_animManager = ResourceLib.CreateManager<AnimationManager>( ref m_aniManagerObj, MANAGER_NAME_ANIM );
        AddUnit( m_animManager );
        m_animManager.Initialize();
    }
}
