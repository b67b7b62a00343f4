/*
 * Builds and runs a settings overlay. It loads a prefab, parents it under this scene, wires each
 * named child button to a handler below and stretches the border pieces to the screen width. The
 * public overrides only forward to underscored private methods, so the flow is Initialize, then
 * repeated UpdateManager calls, optional Pause/Unpause, and finally DisposeManager. Back button,
 * Escape, a double tap away from UI and a successful save all close through _OnBackButtonTapEnd.
 * Audio toggles write straight to DataManager and SoundManager, and buttons are hidden when
 * SceneManager's current scene Boss is a TitleScene or the tutorial is on.
 */
using UnityEngine;
using Collections = System.Collections.Generic;

public class SettingsScene : WindowedScene
{
    // Gameobjects
    GameObject m_settingsRoot;
    /// <summary>
    /// Set in _Initialize only when the prefab has a "BGM Button" child; _OnBGMButtonTapEnd reads
    /// it without a null check.
    /// </summary>
    ToggleButton m_bgmButton;
    ToggleButton m_sfxButton;
    ToggleButton m_tutorialButton;
    /// <summary>
    /// Shown while paused and hidden again on unpause, alongside m_nonBGRoot.
    /// </summary>
    GameObject m_blackScreen;
    /// <summary>
    /// Holds the "Button Root" object, the part of the panel that pausing hides.
    /// </summary>
    GameObject m_nonBGRoot;

    // Other Instances
    ScaleAnimation m_scaleAnim = null;

    /// <summary>
    /// The base setup runs first, before the prefab is loaded.
    /// </summary>
    public override void Initialize(params object[] param)
    {
        base.Initialize(param);
        _Initialize();
    }
    
    public override void UpdateManager(float dt)
    {
        _UpdateManager(dt);   
    }

    public override void PauseManager()
    {
        _PauseManager();   
    }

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

    void _Initialize()
    {
        // When the resource is null, nothing is built, so _HasInitialized keeps returning false
        // and every later field stays null.
        m_settingsRoot = ResourceLoader.GetResource(PrefabID.SettingsScene);
        if (m_settingsRoot != null)
        {
            // Initialize collider to block clicks onto canvas
            if (m_settingsRoot.transform.FindChild("Button Root").GetComponent<BoxCollider2D>() != null)
            {
                // Only a Button Root that already carries a BoxCollider2D gets this UIElement.
                UIElement blocker = m_settingsRoot.transform.FindChild("Button Root").gameObject.AddComponent<UIElement>();
                blocker.InitializeCollider();
            }

            // Initialize parent
            m_settingsRoot.transform.parent = this.transform;

            // Initialize objects
            m_blackScreen = m_settingsRoot.transform.FindChild("Black Screen").gameObject;

            // Set up Back Button
            Transform backButton = m_settingsRoot.transform.FindChild("Back Button");
            if (backButton != null)
            {
                TapButton back = backButton.gameObject.AddComponent<TapButton>();
                // Tapping plays the no-button sound at start if a SoundManager exists, then closes
                // through _OnBackButtonTapEnd at the end.
                back.Initialize(UIButton.ButtonTypes.TRANSITION_IN_APP);
                back.UseSpriteChangeAnimation(ResourceLoader.GetResource(SpriteID.ButtonBack));
                if (SoundManager.Instance != null)
                {
                    back.SetStartDelegate(SoundManager.Instance.PlayNoButton);
                }
                back.SetEndDelegate(_OnBackButtonTapEnd);
            }

            // Set up button container and interior objects
            Transform buttonRoot = m_settingsRoot.transform.FindChild("Button Root");
            if (buttonRoot != null)
            {
                m_nonBGRoot = buttonRoot.gameObject;

                Transform saveButton = buttonRoot.FindChild("Save Button");
                if (saveButton != null)
                {
                    TapButton save = saveButton.gameObject.AddComponent<TapButton>();
                    save.Initialize();
                    save.SetEndDelegate(_OnSaveButtonTapEnd);

                    // There is nothing to save on the title screen, so the button is hidden there
                    // while its handler stays attached.
                    if (SceneManager.Instance != null && SceneManager.Instance.CurrentScene.Boss is TitleScene)
                    {
                        saveButton.gameObject.SetActive(false);
                    }
                }

                Transform bgmButtonT = buttonRoot.FindChild("BGM Button");
                if (bgmButtonT != null)
                {
                    m_bgmButton = bgmButtonT.gameObject.AddComponent<ToggleButton>();
                    // The ToggleButton starts from the stored BGM flag, and the sprite pair gives
                    // its on and off looks.
                    m_bgmButton.Initialize(DataManager.Instance.IsBGMPlaying, ResourceLoader.GetResource(SpriteID.ButtonSettingsBGMOn), ResourceLoader.GetResource(SpriteID.ButtonSettingsBGMOff));
                    m_bgmButton.SetDelegate(_OnBGMButtonTapEnd);

                    // Ensure the saved bgm setting is updated
                    if ((!m_bgmButton.IsToggled && DataManager.Instance.IsBGMPlaying) || (m_bgmButton.IsToggled && !DataManager.Instance.IsBGMPlaying))
                    {
                        m_bgmButton.Toggle();
                    }
                }

                Transform soundButtonT = buttonRoot.FindChild("Sound Button");
                if (soundButtonT != null)
                {
                    m_sfxButton = soundButtonT.gameObject.AddComponent<ToggleButton>();
                    m_sfxButton.Initialize(DataManager.Instance.IsSFXPlaying, ResourceLoader.GetResource(SpriteID.ButtonSettingsSFXOn), ResourceLoader.GetResource(SpriteID.ButtonSettingsSFXOff));
                    m_sfxButton.SetDelegate(_OnSFXButtonTapEnd);
                }

                Transform creditsButtonT = buttonRoot.FindChild("Credits Button");
                if (creditsButtonT != null)
                {
                    TapButton creditsButton = creditsButtonT.gameObject.AddComponent<TapButton>();
                    creditsButton.Initialize(UIButton.ButtonTypes.TRANSITION_IN_APP);
                    creditsButton.SetEndDelegate(_OnCreditsButtonTapEnd);
                }

                Transform eulaButtonT = buttonRoot.FindChild("EULA Button");
                if (eulaButtonT != null)
                {
                    TapButton eulaButton = eulaButtonT.gameObject.AddComponent<TapButton>();
                    // EULA and privacy buttons are typed as leaving the app because their handlers
                    // open an external page.
                    eulaButton.Initialize(UIButton.ButtonTypes.TRANSITION_OUT_APP);
                    eulaButton.SetEndDelegate(_OnEULAButtonTapEnd);
                }

                Transform privacyButtonT = buttonRoot.FindChild("Privacy Policy Button");
                if (privacyButtonT != null)
                {
                    TapButton privacyButton = privacyButtonT.gameObject.AddComponent<TapButton>();
                    privacyButton.Initialize(UIButton.ButtonTypes.TRANSITION_OUT_APP);
                    privacyButton.SetEndDelegate(_OnPrivacyButtonTapEnd);
                }

                Transform titleButtonT = buttonRoot.FindChild("Title Button");
                if (titleButtonT != null)
                {
                    TapButton titleButton = titleButtonT.gameObject.AddComponent<TapButton>();
                    titleButton.Initialize(UIButton.ButtonTypes.TRANSITION_IN_APP);
                    titleButton.SetEndDelegate(_OnTitleTapEnd);

                    if (SceneManager.Instance != null)
                    {
                        // Check if we are in the title scene.
                        if (SceneManager.Instance.CurrentScene.Boss is TitleScene)
                        {
                            // The title button is hidden on the title screen, and the tutorial
                            // check below can also hide it elsewhere.
                            titleButtonT.gameObject.SetActive(false);
                        }

                        // Not in title scene, reposition the buttons a bit
                        else
                        {
                            Transform bRoot = m_settingsRoot.transform.FindChild("Button Root");
                            if (bRoot != null)
                            {
                                // Outside the title scene the button group moves up by 50 local
                                // units; _PositionObjects sets the same offset again after its own
                                // placement.
                                bRoot.localPosition = new Vector3(0, 50, 0);
                            }
                        }
                    }

                    // Get rid of the title button if in tutorial
                    if (DataManager.Instance != null && DataManager.Instance.IsTutorialEnabled)
                    {
                        titleButtonT.gameObject.SetActive(false);
                    }
                }
            }

            // Runs after every button is added, so layout works on the final children.
            _PositionObjects();

            // Attach confirmation scaling
            Transform btnRoot = m_settingsRoot.transform.FindChild("Button Root");
            if (btnRoot != null)
            {
                m_scaleAnim = btnRoot.gameObject.AddComponent<ScaleAnimation>();
                // Input in _UpdateManager stays ignored until this opening animation reports
                // IsOpeningDone.
                m_scaleAnim.StartScaleUpAnimation(ScaleAnimation.ScaleAxis.X);
            }
        }
    }

    void _PositionObjects()
    {
        if (m_settingsRoot != null)
        {
            Transform borderRoot = m_settingsRoot.transform.FindChild("Border Root");
            if (borderRoot != null)
            {
                // Left Border
                UIManager.PositionOnScreen(borderRoot.FindChild("Left border"), UIManager.ScreenPosition.UPPER_LEFT);

                // Top Border
                Transform topBorder = borderRoot.FindChild("Top border");
                if (topBorder != null)
                {
                    UIManager.PositionOnScreen(topBorder, UIManager.ScreenPosition.UPPER_CENTER);

                    Transform topAnchor = topBorder.parent;
                    topBorder.parent = null;
                    Vector3 scale = topBorder.localScale;
                    // The border is detached before scaling, so localScale acts as world scale,
                    // and reparenting then keeps that world size. For example, a screen width of
                    // 1024 with a parent lossyScale.x of 1 gives (1024 - 724) / 300 = 1.0.
                    scale.x = (Screen.width - (768.0f - 44.0f) * topAnchor.lossyScale.x) / 300.0f;
                    topBorder.localScale = scale;
                    topBorder.parent = topAnchor;
                }

                // Back button blank bar
                Transform backBlankBar = m_settingsRoot.transform.FindChild("Back Button/Blank_bar");
                if (backBlankBar != null)
                {
                    Transform backBlankAnchor = backBlankBar.parent;
                    backBlankBar.parent = null;
                    Vector3 blank = backBlankBar.localScale;
                    // Same detach-scale-reattach pattern as the top border. For example, a width
                    // of 1024 and a scale of 1 give (1024 - 165) / 859 = 1.0.
                    blank.x = (Screen.width - (192.0f - 27.0f) * backBlankAnchor.lossyScale.x) / 859.0f;
                    backBlankBar.localScale = blank;
                    backBlankBar.parent = backBlankAnchor;
                }

                // Right Border
                UIManager.PositionOnScreen(borderRoot.FindChild("Right border"), UIManager.ScreenPosition.UPPER_RIGHT);
            }

            // Position button roots
            UIManager.PositionOnScreen(m_settingsRoot.transform.FindChild("Button Root"), UIManager.ScreenPosition.MIDDLE_CENTER);
            // This offset comes after the MIDDLE_CENTER placement so it is the last position set
            // on Button Root outside the title scene.
            if (SceneManager.Instance != null && !(SceneManager.Instance.CurrentScene.Boss is TitleScene))
            {
                    Transform bRoot = m_settingsRoot.transform.FindChild("Button Root");
                    if (bRoot != null)
                    {
                        bRoot.localPosition = new Vector3(0, 50, 0);
                    }
            }

            // Back button
            UIManager.PositionOnScreen(m_settingsRoot.transform.FindChild("Back Button"), UIManager.ScreenPosition.LOWER_LEFT);
        }
    }

    /// <summary>
    /// dt is unused; each frame only checks Escape and a double tap, and both lead to the same
    /// close path as the back button.
    /// </summary>
    void _UpdateManager(float dt)
    {
        // Do not accept inputs while opening/closing
        if (m_scaleAnim != null && !m_scaleAnim.IsOpeningDone)
        {
            return;
        }

        // Keyboard input
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            _OnBackButtonTapEnd();
        }

        _CheckDoubleTap();
    }

    /// <summary>
    /// A double tap closes the overlay only when the touch-down point does not land on a UI
    /// element, so double taps on buttons do nothing here.
    /// </summary>
    public override void _CheckDoubleTap()
    {
        if(!s_enabled)
        {
            return;
        }

        if (InputManager.Instance.OnDoubleTapSuccess())
        {
            if (UIManager.Instance.WillHitUIElement(InputManager.Instance.TouchDownPos))
            {
                return;
            }

            _OnBackButtonTapEnd();
        }
    }

    /// <summary>
    /// Besides the base pause, this swaps the visible panel for the black screen until
    /// _UnpauseManager reverses it.
    /// </summary>
    void _PauseManager()
    {
        base.PauseManager();

        // Turn on black screen
        if (m_blackScreen != null)
        {
            m_blackScreen.SetActive(true);
        }

        // Turn off button root
        if (m_nonBGRoot != null)
        {
            m_nonBGRoot.SetActive(false);
        }
    }

    void _UnpauseManager()
    {
        base.UnpauseManager();

        // Turn off black screen
        if (m_blackScreen != null)
        {
            m_blackScreen.SetActive(false);
        }

        // Turn on button root
        if (m_nonBGRoot != null)
        {
            m_nonBGRoot.SetActive(true);
        }
    }

    /// <summary>
    /// The base dispose runs first, then the prefab instance loaded in _Initialize is destroyed.
    /// </summary>
    void _DisposeManager()
    {
        base.DisposeManager();

        if (m_settingsRoot != null)
        {
            Destroy(m_settingsRoot);
        }
    }

    /// <summary>
    /// True once the settings prefab has loaded, even if some of its children were missing.
    /// </summary>
    bool _HasInitialized()
    {
        if (m_settingsRoot == null)
        {
            return false;
        }

        return true;
    }
    
    /*************************************************
     * ALL DELEGATES RETURN A BOOLEAN
     * * *** FALSE IF NOT HANDLED ***
     *************************************************/
    bool _OnBackButtonTapEnd()
    {
        if (m_scaleAnim != null)
        {
            m_scaleAnim.StartScaleDownAnimation(_ExitScene);
        }
        else
        {
            _ExitScene();
        }

        return true;
    }

    bool _OnTitleTapEnd()
    {
        if (SceneManager.Instance != null)
        {
            // The return to title waits for confirmation: _ReturnToTitle runs only as the
            // notification's tap delegate.
            SceneManager.Instance.SetCurrentSceneChild<NotificationScene>(NotificationScene.NotificationType.SINGLE, "CONFIRM", "Are you sure you want to return to the title screen?\n\n(All unsaved changes will be lost)", new TapButton.TapDelegate(_ReturnToTitle));
        }

        return true;
    }

    /// <summary>
    /// Reloads save slot 3 and discards unsaved progress, but first keeps the current audio flags
    /// and writes them back, so the sound settings survive. The two ExitCurrentScene calls pop this
    /// overlay and then the scene under it before TitleScene replaces what is left. It returns
    /// false when either manager is missing, and in that case the load and save have already run.
    /// </summary>
    bool _ReturnToTitle()
    {
        bool sfx = DataManager.Instance.IsSFXPlaying;
        bool bgm = DataManager.Instance.IsBGMPlaying;
        DataManager.Instance.Load(3);

        DataManager.Instance.IsSFXPlaying = sfx;
        DataManager.Instance.IsBGMPlaying = bgm;
        DataManager.Instance.Save(3);

        if (GameManager.Instance != null && SceneManager.Instance != null)
        {
            GameManager.Instance.ResetAllVariables();
            SceneManager.Instance.ExitCurrentScene(); // Settings scene
            SceneManager.Instance.ExitCurrentScene(); // Game scene
            SceneManager.Instance.ReplaceCurrentScene<TitleScene>();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Pops only the top scene, which is this overlay.
    /// </summary>
    void _ExitScene()
    {
        if (SceneManager.Instance != null)
        {
            SceneManager.Instance.ExitCurrentScene();
        }
    }

    /// <summary>
    /// Returns false, meaning not handled, while the tutorial is on, so nothing is saved then.
    /// </summary>
    bool _OnSaveButtonTapEnd()
    {
        if (DataManager.Instance != null && DataManager.Instance.IsTutorialEnabled)
        {
            return false;
        }

        if (GameManager.Instance != null)
        {
            GameManager.Instance.SaveSession();
          
            // Starts the close before the success message is shown.
            _OnBackButtonTapEnd();

            if (HUDManager.Instance != null)
            {
                HUDManager.Instance.DisplayErrorMessage(HUDManager.ErrorMessageType.SAVE_SUCCESS);
            }
        }

        return true;
    }

    bool _OnEULAButtonTapEnd()
    {
        Application.OpenURL("http://studio.example/legal/eula.php");

        return true;
    }

    bool _OnPrivacyButtonTapEnd()
    {
        Application.OpenURL("http://www.studio.example/legal/mobile_privacy_policy.php");

        return true;
    }

    /// <summary>
    /// The button look and the stored flag are each flipped on their own, so they stay in step only
    /// if they matched before, which _Initialize ensures for BGM. SoundManager gets the new value,
    /// and a live GameScene refreshes its music.
    /// </summary>
    bool _OnBGMButtonTapEnd()
    {
        // Set the button toggle
        m_bgmButton.Toggle();

        // Define the volume (0 or 1)
        DataManager.Instance.IsBGMPlaying = !DataManager.Instance.IsBGMPlaying;

       if (SoundManager.Instance != null)
        {
            SoundManager.Instance.ToggleBGMOnOff(DataManager.Instance.IsBGMPlaying);
        }

        if (GameScene.Instance != null)
        {
            GameScene.Instance.SetBGM();
        }
        
        return true;
    }

    /// <summary>
    /// Same flow as the BGM handler without the GameScene refresh; the button's starting state
    /// comes only from Initialize.
    /// </summary>
    bool _OnSFXButtonTapEnd()
    {
        // Set the button toggle
        m_sfxButton.Toggle();

        // Define the volume (0 or 1)
        DataManager.Instance.IsSFXPlaying = !DataManager.Instance.IsSFXPlaying;

       if (SoundManager.Instance != null)
        {
            SoundManager.Instance.ToggleSFXOnOff(DataManager.Instance.IsSFXPlaying);
        }

        return true;
    }

    /// <summary>
    /// Flips the tutorial flag, which later decides whether saving is refused and whether the title
    /// button is shown.
    /// </summary>
    bool _OnTutorialTapEnd()
    {
        // Set the button toggle
        m_tutorialButton.Toggle();

        DataManager.Instance.IsTutorialEnabled = !DataManager.Instance.IsTutorialEnabled;

        return true;
    }

    /// <summary>
    /// Opens credits as a child of the current scene rather than replacing it, so this overlay
    /// stays underneath.
    /// </summary>
    bool _OnCreditsButtonTapEnd()
    {
        if (SceneManager.Instance != null)
        {
            SceneManager.Instance.SetCurrentSceneChild<CreditsScene>("Credits Scene");
        }

        return true;
    }
    
}
