/*
 * Builds the title screen as a Scene. Initialize loads the title prefab, parents it under this
 * scene and attaches TapButton components to four named children. It also stretches two graphics
 * to the screen width, reveals ending illustrations recorded by DataManager, starts the title
 * music and positions the UI. Each button plays the yes sound when a tap starts; when the tap ends
 * it either replaces this scene with the save-slot scene or opens a settings, achievements or
 * encyclopedia scene as a child. Every step checks m_titleRoot; if the prefab fails to load,
 * nothing is built and HasInitialized reports false.
 */
using UnityEngine;

public class TitleScene : Scene
{
    /// <summary>
    /// Instance of the title prefab, null until _Initialize loads it and left null if loading
    /// fails, which turns pause, unpause, dispose and layout into no-ops.
    /// </summary>
    private GameObject m_titleRoot;

    public TitleScene() : base() { }

    /// <summary>
    /// The params are ignored, because the title scene takes no arguments.
    /// </summary>
    public override void Initialize(params object[] param)
    {
        _Initialize();
    }

    /// <summary>
    /// dt is unused, because the update only polls input.
    /// </summary>
    public override void UpdateManager(float dt)
    {
        _UpdateManager();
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
        base.DisposeManager();
    }

    public override bool HasInitialized()
    {
        return _HasInitialized();
    }

    /// <summary>
    /// Children are found by path, and a missing child just skips its block, so renaming a node in
    /// the prefab silently drops that button or illustration.
    /// </summary>
    private void _Initialize()
    {
        //load the title prefab
        m_titleRoot = ResourceLoader.GetResource(PrefabID.TitleScene);
        if(m_titleRoot != null)
        {
            // Parents the prefab under this scene's transform so it moves with the scene object.
            m_titleRoot.transform.parent = this.transform;

            //assign the buttons
            Transform button;

            button = m_titleRoot.transform.FindChild("Bottom Root/Start Button");
            if(button != null)
            {
                TapButton playButton = button.gameObject.AddComponent<TapButton>();
                // Start Button keeps its prefab look, while the other three buttons also get a
                // sprite-change animation.
                playButton.Initialize(UIButton.ButtonTypes.TRANSITION_IN_APP);

                playButton.SetStartDelegate(SoundManager.Instance.PlayYesButton);
                playButton.SetEndDelegate(_OnPlayButtonTapEnd);
            }

            button = m_titleRoot.transform.FindChild("Bottom Root/Options Button");
            if (button != null)
            {
                TapButton settingsButton = button.gameObject.AddComponent<TapButton>();
                settingsButton.Initialize(UIButton.ButtonTypes.TRANSITION_IN_APP);
                settingsButton.UseSpriteChangeAnimation(ResourceLoader.GetResource(SpriteID.ButtonTitleSettings));

                settingsButton.SetStartDelegate(SoundManager.Instance.PlayYesButton);
                settingsButton.SetEndDelegate(_OnSettingsButtonTapEnd);
            }

            button = m_titleRoot.transform.FindChild("Bottom Root/Achievements Button");
            if (button != null)
            {
                TapButton achivementButton = button.gameObject.AddComponent<TapButton>();
                achivementButton.Initialize(UIButton.ButtonTypes.TRANSITION_IN_APP);
                achivementButton.UseSpriteChangeAnimation(ResourceLoader.GetResource(SpriteID.ButtonTitleAchievements));

                achivementButton.SetStartDelegate(SoundManager.Instance.PlayYesButton);
                achivementButton.SetEndDelegate(_OnAchievementButtonTapEnd);
            }

            button = m_titleRoot.transform.FindChild("Bottom Root/Encyclopedia Button");
            if (button != null)
            {
                TapButton encyclopediaButton = button.gameObject.AddComponent<TapButton>();
                encyclopediaButton.Initialize(UIButton.ButtonTypes.TRANSITION_IN_APP);
                encyclopediaButton.UseSpriteChangeAnimation(ResourceLoader.GetResource(SpriteID.ButtonTitleEncyclopedia));

                encyclopediaButton.SetStartDelegate(SoundManager.Instance.PlayYesButton);
                encyclopediaButton.SetEndDelegate(_OnEncyclopediaButtonTapEnd);
            }

            //scale border lines
            Transform borderLines = m_titleRoot.transform.FindChild("Title Root/Title_placeholder/Border_lines");
            if (borderLines != null)
            {
                // The scale is set while the lines are unparented, so localScale equals world
                // scale, and reattaching keeps that world scale. The on-screen x-scale becomes
                // Screen.width / 1024 whatever the parents' scale, so 2048 pixels gives 2.0 and
                // 768 gives 0.75, while y and z keep their prefab values.
                Transform borderParent = borderLines.parent;
                borderLines.parent = null;

                Vector3 borderScale = borderLines.localScale;
                borderScale.x = Screen.width / 1024f;
                borderLines.localScale = borderScale;

                borderLines.parent = borderParent;
            }

            //ending illustrations
            Transform endingIllu = m_titleRoot.transform.FindChild("BG/Title Ilustration foreground");
            if(endingIllu != null && DataManager.Instance != null)
            {
                // The load runs before EndingsDone is read, so the array comes from the loaded
                // data.
                DataManager.Instance.Load(3);
                uint[] endings = DataManager.Instance.EndingsDone;

                // At least three entries are needed. Indexes 0, 1 and 2 each enable one
                // illustration child only when equal to 1, so any other value, such as 0 or 2,
                // leaves that child as the prefab set it.
                if(endings != null && endings.Length > 2)
                {
                    //combat
                    if (endings[0] == 1)
                    {
                        Transform end = endingIllu.FindChild("Combat");
                        if (end != null)
                        {
                            end.gameObject.SetActive(true);
                        }
                    }

                    //tech
                    if (endings[1] == 1)
                    {
                        Transform end = endingIllu.FindChild("Technology");
                        if (end != null)
                        {
                            end.gameObject.SetActive(true);
                        }
                    }

                    //explore
                    if (endings[2] == 1)
                    {
                        Transform end = endingIllu.FindChild("Exploration");
                        if (end != null)
                        {
                            end.gameObject.SetActive(true);
                        }
                    }
                }
            }

            //play background music from the start
            if (SoundManager.Instance != null)
            {
                // Stopping first means PlayBGM starts the title track fresh rather than leaving
                // earlier music running.
                SoundManager.Instance.StopBGM();
                SoundManager.Instance.PlayBGM(SoundManager.GameSoundName.BGTitle, 0.0f, true);
            }

            if(DataManager.Instance != null && SoundManager.Instance != null)
            {
                // The saved BGM and SFX switches are applied after the music starts, so they have
                // the final say on what is heard.
                SoundManager.Instance.ToggleBGMOnOff(DataManager.Instance.IsBGMPlaying);
                SoundManager.Instance.ToggleSFXOnOff(DataManager.Instance.IsSFXPlaying);
            }

            //position the UI and scale the background
            _PositionOnScreen();
            _ScaleBG();
        }
    }

    private void _ScaleBG()
    {
        if (m_titleRoot == null)
        {
            return;
        }

        // Uses the same detach, scale and reattach steps as the border lines, so the world x-scale
        // becomes Screen.width / 1024, and a 1024-pixel-wide screen leaves it at 1.
        Transform bg = m_titleRoot.transform.FindChild("BG/ToScale");
        if (bg != null)
        {
            Transform bgParent = bg.parent;
            bg.parent = null;

            Vector3 bgScale = bg.localScale;
            bgScale.x = Screen.width / 1024f;
            bg.localScale = bgScale;

            bg.parent = bgParent;
        }
    }

    private void _PositionOnScreen()
    {
        if(m_titleRoot != null)
        {
            Transform rootXForm = m_titleRoot.transform;

            // Anchors the title block to the upper centre and the buttons to the lower left; if
            // FindChild finds nothing, null is passed on to UIManager.
            UIManager.PositionOnScreen
            (
                rootXForm.FindChild("Title Root"),
                UIManager.ScreenPosition.UPPER_CENTER
            );

            UIManager.PositionOnScreen
            (
                rootXForm.FindChild("Bottom Root"),
                UIManager.ScreenPosition.LOWER_LEFT
            );
        }
    }

    private void _UpdateManager()
    {
        // Unity also reports the Android back key as Escape, so back on this screen exits the
        // application.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            _OnBackButtonTap();
        }
    }

    private void _PauseManager()
    {
        if (m_titleRoot != null)
        {
            // Pausing hides the prefab instead of destroying it, so unpausing shows the same
            // buttons again.
            m_titleRoot.SetActive(false);
        }
    }

    private void _UnpauseManager()
    {
        if (m_titleRoot != null)
        {
            m_titleRoot.SetActive(true);
        }
    }

    private void _DisposeManager()
    {
        base.DisposeManager();

        if (m_titleRoot != null)
        {
            // Destroying the root also destroys the TapButton components added to its children.
            Object.Destroy(m_titleRoot);
        }
    }

    private bool _HasInitialized()
    {
        // Initialization counts as done exactly when the prefab was loaded.
        if (m_titleRoot == null)
        {
            return false;
        }

        return true;
    }

    private bool _OnPlayButtonTapEnd()
    {
        //buttonname is "Start Button"
        if (SceneManager.Instance != null)
        {
            // The title scene is swapped out for the save-slot scene here, while the other three
            // buttons open a child scene of the current one.
            SceneManager.Instance.ReplaceCurrentScene<SaveslotScene>("Save Scene");
        }

        return true;
    }

    private bool _OnSettingsButtonTapEnd()
    {
        if(SceneManager.Instance != null)
        {
            SceneManager.Instance.SetCurrentSceneChild<SettingsScene>("Settings Scene");
        }

        return true;
    }

    private bool _OnAchievementButtonTapEnd()
    {
        if (SceneManager.Instance != null)
        {
            SceneManager.Instance.SetCurrentSceneChild<AchievementScene>("Achievement Scene");
        }

        return true;
    }

    private bool _OnEncyclopediaButtonTapEnd()
    {
        if (SceneManager.Instance != null)
        {
            SceneManager.Instance.SetCurrentSceneChild<EncyclopediaScene>("Encyclopedia Scene");
        }

        return true;
    }

    private void _OnBackButtonTap()
    {
        // Application.Quit has no effect when running inside the Unity editor.
        Application.Quit();
    }
}
