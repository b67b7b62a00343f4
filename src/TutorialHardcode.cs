/*
 * Spawns one tutorial panel at a time and places it beside a scene object chosen by a running step
 * counter. MakePanel replaces any existing panel, finds its target by hierarchy path in the game
 * or planet scene, and advances the counter only once a target is found, so calls must follow
 * tutorial order. Panels over GUI-layer targets are placed once, while others get a UIChaser that
 * follows the target. DestroyPanel removes the panel and can step the counter back so the next
 * MakePanel repeats that step.
 */
using UnityEngine;

public class TutorialHardcode : Manager {
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so Instance is null outside the component's lifetime.
	/// </summary>
	private static TutorialHardcode s_instance;
    
    private GameObject m_ins;

    private Transform m_gameSceneTransform;
    private Transform m_planetSceneTransform;

    /// <summary>
    /// Step number starting at 1; it selects the case in MakePanel.
    /// </summary>
    private int m_currPanel = 1;

    static TutorialHardcode()
    {
    }

    public static TutorialHardcode Instance {
        get { return s_instance; }
    }

    private void Awake() {
        s_instance = this;
    }

    private void OnDestroy() {
        s_instance = null;
    }

    public override bool HasInitialized()
    {
        return true;
    }

    /// <summary>
    /// Check if panel has been destroyed
    /// </summary>
    /// <returns>returns wether panel is destroyed or not</returns>
    public bool IsPanelDestroyed() {
        return m_ins == null;
    }

    /// <summary>
    /// Destroy current tutorial panel
    /// </summary>
    public void DestroyPanel() {
        ResourceLib.SafeDestroy(m_ins);
    }

    /// <summary>
    /// Destroy current tutorial panel and decrement the panel counter if expected.
    /// Note: Some destroys call this and expect the m_currPanel to be decremented.
    /// </summary>
    /// <param name="decrementPanelInt">if set to <c>true</c> [decrement panel int].</param>
    public void DestroyPanel(bool decrementPanelInt) {
        if (decrementPanelInt) {
            // Nothing stops this going below 1; such a step matches no case, so MakePanel finds no
            // target and destroys its panel.
            m_currPanel--;
        }
        ResourceLib.SafeDestroy(m_ins);
    }

    /// <summary>
    /// Create instance of a tutorial panel based on current state
    /// </summary>
    public void MakePanel() {
        // Removing the previous panel first keeps at most one instance alive.
        ResourceLib.SafeDestroy(m_ins);
        m_ins = ResourceLoader.GetResource(PrefabID.TutorialPanel);
        SpriteRenderer sr = m_ins.transform.FindChild("sprite").GetComponent<SpriteRenderer>();
        if (sr == null) {
            ResourceLib.SafeDestroy(m_ins);
            return;
        }
        sr.sprite = ResourceLoader.GetResource(_Conv());

        // Lookup key scenes for finding transforms.
        if (SceneManager.Instance == null) {
            // Returning here leaves the new panel spawned but unpositioned, with the counter
            // unchanged.
            return;
        }
        // Each scene's transform is cached the first time that scene is current, so later steps
        // can still resolve paths in it.
        if (SceneManager.Instance.CurrentScene is GameScene && m_gameSceneTransform == null) {
            m_gameSceneTransform = SceneManager.Instance.CurrentScene.transform;
        }
        if (SceneManager.Instance.CurrentScene is PlanetScene && m_planetSceneTransform == null) {
            m_planetSceneTransform = SceneManager.Instance.CurrentScene.transform;
        }

        //transform attribute to track (can be null)
        Transform trackTransform = null;

        //alternate attribute to track (defaults to trackTransform)
        GameObject trackObj = null;
        
        //offset to keep the tutorial panel from its tracked object
        Vector3 offset = Vector3.zero;
        Color color = sr.color;

        // Steps with no case, such as 3 to 7, leave trackTransform null, so the panel is destroyed
        // below and the counter stays.
        switch (m_currPanel) {
            case 1:
                trackTransform = m_gameSceneTransform.FindChild("World/Ship in SPAAAACE/Planet UI(Clone)/1/Unit New(Clone)");
                offset = new Vector3(-134.5f, 97.5f, 0);
                break;
            case 2:
                trackTransform = m_gameSceneTransform;
                break;
            case 8:
            case 12:
                trackTransform = m_gameSceneTransform.FindChild("HUD Manager/HUD Root(Clone)/Non-universe view/Next Button");
                offset = new Vector3(-390, 120, 0);
                break;
            case 9:
                trackTransform = m_gameSceneTransform.FindChild("HUD Manager/HUD Root(Clone)/Non-universe view/Side Buttons/Notifications_button");
                offset = new Vector3(-335, -70, 0);
                break;
            case 10:
                trackTransform = m_gameSceneTransform.FindChild("World/Tile Root/Tile 0,10,0");
                offset = new Vector3(292, 0, 0);
                break;
            case 11:
                trackTransform = m_planetSceneTransform.GetComponentInChildren<PlanetProperties>().transform;
                color.a = 0.6f;
                sr.color = color;
                offset = new Vector3(20, -45, 0);
                break;
            case 13:
                // The target is chosen by the name of the current scene's parent object; if
                // neither name matches, no target is found and the panel is destroyed.
                if (SceneManager.Instance.CurrentScene.transform.parent.name == "GameScene") {
                    trackTransform = m_gameSceneTransform.FindChild("World/Tile Root/Tile 0,10,1/Planet UI(Clone)/1");
                    offset = new Vector3(-336, -78, 0);
                } else if (SceneManager.Instance.CurrentScene.transform.parent.name == "PlanetScene") {
                    trackTransform = m_planetSceneTransform.FindChild("Earth(Clone)/gather/Planet UI(Clone)/1");
                    offset = new Vector3(-342, -85, 0);
                }

                color.a = 0.6f;
                sr.color = color;

                break;
            case 14:
                Debug.LogWarning(m_currPanel);
                // This step advances the counter without positioning, leaving the new panel where
                // it was spawned.
                m_currPanel++;
                return;
            case 15:
                trackTransform = SceneManager.Instance.CurrentScene.transform.FindChild("Root(Clone)/Rewards/RewardTile");
                offset = new Vector3(15, 109);
                break;
        }

        Debug.LogWarning(m_currPanel);

        if (trackTransform != null) {
            trackObj = trackTransform.gameObject;
        }

        // With no target the panel is removed and the counter is unchanged, so the next call
        // retries the same step.
        if (trackObj == null) {
            ResourceLib.SafeDestroy(m_ins);
            return;
        }

        m_ins.transform.parent = null;

        // For example, (-390, 120, 0) with an aspect scale x of 0.5 becomes (-195, 60, 0).
        offset *= Main.Instance.AspectScale.x;

        m_currPanel++;

        // GUI-layer targets share the panel's space, so one assignment suffices; other targets
        // need UIChaser to map them through the game camera every frame.
        if (LayerMask.LayerToName(trackObj.layer) == "GUI") {
            m_ins.transform.position = trackObj.transform.position + offset;
        } else {
            UIChaser chaser = m_ins.AddComponent<UIChaser>();
            chaser.TrackObj(trackObj, offset);
        }
	}

    public int CurrPanel
    {
        get { return m_currPanel; }
    }

    private SpriteID _Conv() {
        return SpriteID.None;
    }
}
