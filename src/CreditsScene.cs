/*
 * Plays a scrolling credits roll and leaves on completion or any input. Initialize loads the
 * credits prefab, builds the titled groups in order with one space between them, calls Finish,
 * then switches the UI camera to perspective and derives the roll's duration and end position from
 * the screen height. Each frame advances the CreditsCreator animation and moves the root along y
 * and z by linear interpolation; the scene exits when the creator reports done, the duration
 * passes, Escape is pressed or a first touch ends. Dispose restores the orthographic camera and a
 * far clip of 1000.
 */
using UnityEngine;
using System;

public class CreditsScene : Scene
{
    /// <summary>
    /// Start of the y and z slide; the end values come from the screen height in _Initialize.
    /// </summary>
    private const float START_Y_POS = -200.0f;
    private const float START_Z_POS = 750.0f; 
    private const float ANIMATION_TIME = 29.0f;
    
    private GameObject m_creditsRoot;
    
    private CreditsCreator m_creditsAnimation;
    
    /// <summary>
    /// Defaults used only when UIManager is missing; otherwise _Initialize replaces them.
    /// </summary>
    private float m_endYPos = 7750.0f;
    private float m_endZPos = 5950.0f;
    
    private float m_timePassed = 0.0f;
    
    /// <summary>
    /// Duration of the slide in seconds; it stays 0.0 when UIManager is missing.
    /// </summary>
    private float m_scaledTime = 0.0f;
    
    public CreditsScene() {}
    
    public override void Initialize(params object[] param)
    {
        base.Initialize( param );
        _Initialize();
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
    
    private void _Initialize()
    {
        // Guards against loading the prefab twice if Initialize runs again.
        if( m_creditsRoot == null )
        {
            m_creditsRoot = ResourceLoader.GetResource( PrefabID.CreditsScene );
            if( m_creditsRoot != null )
            {
                m_creditsAnimation = m_creditsRoot.GetComponent<CreditsCreator>();
                if(m_creditsAnimation != null)
                {
                    Debug.Log("lol");
                    // Each group gets members, then InitializeMembers, then AddGroup and a
                    // one-unit space; the first title group has no members and no
                    // InitializeMembers call, and the last group has no trailing space before
                    // Finish.
                    m_creditsAnimation.Initialize(CreditsCreator.CreditsAnimation.STAR_WARS);
                    CreditsCreator.Group group = new CreditsCreator.Group("Credits", m_creditsRoot.transform);
                    m_creditsAnimation.AddGroup(group);
                    m_creditsAnimation.AddSpace( 1 );
                    
                    group = new CreditsCreator.Group("Project Manager", m_creditsRoot.transform);
                    group.AddMember("Avery Stone");
                    group.InitializeMembers();
                    m_creditsAnimation.AddGroup(group);
                    m_creditsAnimation.AddSpace( 1 );
                    
                    group = new CreditsCreator.Group("Design and Animation", m_creditsRoot.transform);
                    group.AddMember("Blair Holt");
                    group.AddMember("Casey Moor");
                    group.InitializeMembers();
                    m_creditsAnimation.AddGroup(group);
                    m_creditsAnimation.AddSpace( 1 );
                    
                    group = new CreditsCreator.Group("Development", m_creditsRoot.transform);
                    group.AddMember("Avery Stone");
                    group.AddMember("Dana Pike");
                    group.AddMember("Ellis Ward");
                    group.AddMember("Finley Cole");
                    group.AddMember("Gray Lowe");
                    group.InitializeMembers();
                    m_creditsAnimation.AddGroup(group);
                    m_creditsAnimation.AddSpace( 1 );
                    
                    group = new CreditsCreator.Group("Marketing", m_creditsRoot.transform);
                    group.AddMember("Harper Vale");
                    group.InitializeMembers();
                    m_creditsAnimation.AddGroup(group);
                    m_creditsAnimation.AddSpace( 1 );

                    group = new CreditsCreator.Group("Sounds", m_creditsRoot.transform);
                    group.AddMember("Dana Pike");
                    group.InitializeMembers();
                    m_creditsAnimation.AddGroup(group);
                    m_creditsAnimation.AddSpace( 1 );

                    group = new CreditsCreator.Group("Writing and Level Design", m_creditsRoot.transform);
                    group.AddMember("Ellis Ward");
                    group.AddMember("Indy Marsh");
                    group.InitializeMembers();
                    m_creditsAnimation.AddGroup(group);
                    m_creditsAnimation.AddSpace( 1 );

                    group = new CreditsCreator.Group("QA", m_creditsRoot.transform);
                    group.AddMember("Jules Fenn");
                    group.AddMember("Gray Lowe");
                    group.AddMember("Ellis Ward");
                    group.AddMember("Kerry Dale");
                    group.AddMember("Logan Price");
					group.AddMember("Morgan Hale");
					group.AddMember("Noel Brook");
                    group.AddMember("Oakley Rhodes");
					group.AddMember("Parker Quinn");
					group.AddMember("Quincy Lane");
                    group.AddMember("Reese Carter");
                    group.InitializeMembers();
                    m_creditsAnimation.AddGroup(group);
                    m_creditsAnimation.AddSpace( 1 );
                    
                    group = new CreditsCreator.Group("Thank you for the support", m_creditsRoot.transform);
                    group.AddMember("Sage Bennett");
                    group.AddMember("Taylor Grant");
                    group.InitializeMembers();
                    m_creditsAnimation.AddGroup(group);
                    m_creditsAnimation.AddSpace( 1 );
                    
                    group = new CreditsCreator.Group("Special Thanks", m_creditsRoot.transform);
                    group.AddMember("Example Studio Labs");
                    group.AddMember("Sample Partner inc");
                    group.InitializeMembers();
                    m_creditsAnimation.AddGroup(group);
                    
                    m_creditsAnimation.Finish();
                }
                
                if(UIManager.Instance != null)
                {
                    // Perspective lets the z slide change apparent size; both camera settings are
                    // put back in _DisposeManager.
                    UIManager.Instance.UICamera.isOrthoGraphic = false;
                    UIManager.Instance.UICamera.farClipPlane = 4000.0f;
                    
                    m_creditsRoot.transform.localScale = Main.Instance.AspectScale;
                    // Values grow linearly with height above 320: at 640 pixels the duration is
                    // 0.0308 × 320 + 14.2 ≈ 24.06 s, end y 8.4375 × 320 + 3700 = 6400 and end z
                    // 5.5208 × 320 + 3300 ≈ 5066.7.
                    m_scaledTime = 0.0308f*(Screen.height-320.0f) + 14.2f;
                    m_endYPos = 8.4375f*(Screen.height-320.0f) + 3700; 
                    m_endZPos = 5.5208f*(Screen.height-320.0f) + 3300;
                }
                
            }
        }
    }

    private void _UpdateManager( float deltaTime )
    {

        if(m_creditsAnimation != null)
        {
            // UpdateAnimation returning true means the creator's own sequence finished.
            if(m_creditsAnimation.UpdateAnimation( deltaTime ))
            {
                _OnExit();
            }
        }
        
        if(m_creditsRoot != null)
        {
            _Animation(deltaTime);
        }
        
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            _OnExit();
        }

        // Only the first touch is checked; lifting it skips the credits.
        if( TapHandler.TouchCount != 0 )
        {
            if( TapHandler.GetTouch(0).phase == TouchPhase.Ended )
            {
                _OnExit();
            }
        }

    }
    
    private void _Animation(float deltaTime)
    {
        // Exit is requested once the duration passes, yet the position is still written this
        // frame; Mathf.Lerp clamps t to 1, so the root holds at the end values.
        if(m_timePassed > m_scaledTime)
        {
            _OnExit();
        }
        
        Vector3 pos = m_creditsRoot.transform.position;
        // At 640 pixels and halfway (about 12.03 s), y = Lerp(-200, 6400, 0.5) = 3100 and z =
        // Lerp(750, 5066.7, 0.5) ≈ 2908.3.
        pos.y = Mathf.Lerp( START_Y_POS ,m_endYPos, m_timePassed/m_scaledTime);
        pos.z = Mathf.Lerp( START_Z_POS, m_endZPos, m_timePassed/m_scaledTime);
        m_creditsRoot.transform.position = pos;
        
        // Time advances after positioning, so the first frame places the root exactly at the start
        // values.
        m_timePassed += deltaTime;
    }
    
    private void _UnpauseManager()
    {
    }
    
    private void _DisposeManager()
    {
        base.DisposeManager();
        
        if(UIManager.Instance != null)
        {
            // Restores the orthographic projection and the far clip of 1000 that _Initialize
            // changed.
            UIManager.Instance.UICamera.isOrthoGraphic = true;
            UIManager.Instance.UICamera.farClipPlane = 1000.0f;
        }
        
        if( m_creditsRoot != null )
        {
            UnityEngine.Object.Destroy( m_creditsRoot );
        }
    }
    
    private bool _HasInitialized()
    {
        // Reports initialized once the prefab has loaded, even if it lacked a CreditsCreator.
        if( m_creditsRoot == null )
        {
            return false;
        }
        
        return true;
    }
    
    private void _OnExit()
    {
        if(SceneManager.Instance != null)
        {
            SceneManager.Instance.ExitCurrentScene();
        }
    }
}
