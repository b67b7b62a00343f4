/*
 * Runs a tap-the-tile gathering minigame for a gather task. On commence, _Initialize builds the
 * scene once, gives each active object beneath Tiles/Tappable a hidden sprite and a TapButton
 * wired to _OnTileTap, reads the NewGather task from the params and sets the tap budget from the
 * assigned hero's stamina. Each tap uses a turn and asks the task for a hit; on a hit,
 * _OnSuccessTap adds the amount to parallel ID and count lists that the reward pouch displays.
 * Each frame _UpdateManager checks for spent turns or 25 hits, hands the totals to the task and
 * opens a results pane whose callback, _FinishEvent, marks the event finished, queues a
 * task-success event, destroys the scene and calls the shared static finish delegate.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventTTapTile : EventTap
{
    /// <summary>
    /// Taps every hero gets before the stamina bonus; _CountTaps adds one per STAMINA_PER_TAP and
    /// caps the total at 8.
    /// </summary>
    private const int BASE_TAPS = 4;
    private const int STAMINA_PER_TAP = 64;    // The amount of stamina needed to add +1 tap to the event.

    // Delegate Methods ==========================================================
    public delegate void FinishEventDelegate();

    // MEMBER VARIABLES ==========================================================
    private object[] m_params;

    // Static Vars =====================================================
    private static FinishEventDelegate s_onFinishEvent;
    /// <summary>
    /// Set once the results pane is requested, so _UpdateManager, which keeps running each frame
    /// until the pane calls back, does not build rewards or open a pane again.
    /// </summary>
    private bool m_results = false;                 // Shows whether or not the panel showing the rewards is already shown.
    /// <summary>
    /// Set only by _FinishEvent; _Skip and _Finish both return it.
    /// </summary>
    private bool m_eventFinished = false;           // Checks if the event has already been finished.
    private NewGather m_task;                       // Task coming from the event.
    private GameObject m_tapTileRoot;               // Root object parent of the symbols and icons that will be placed in the scene.
    private SpriteRenderer m_backGround;            // Image that will be shown in the back.

    // Icons =============================================================================
    private Sprite m_foundTile;
    private Sprite m_hiddenTile;
    private Sprite m_foundReward;
    private Sprite m_hiddenReward;

    // Hero Stats =======================================================================
    private NewHero m_hero;                         // The hero that will do the gather task.

    // Event ==========================================================================
    private List<ResourceID> m_resourceIDs = new List<ResourceID>();       // The ResourceIDs from obtainable items.
    /// <summary>
    /// Indexed in step with m_resourceIDs, so slot i holds the total for m_resourceIDs[i]; sized to
    /// the task's gatherable count in _Initialize.
    /// </summary>
    private int[] m_resourceCount;                  // The count of the Obtainable item with a specific ResourceID.
    /// <summary>
    /// Set by _CountTaps, reduced by each accepted tap; the event ends at zero.
    /// </summary>
    private int m_turns;                            // The tapping turns.
    /// <summary>
    /// Counts hits that yielded a real resource; reaching 25 ends the event even with taps left.
    /// </summary>
    private int m_successes;                        // The successful items tapped in the event.

    // UI =================================
    private GameObject[] m_rewardTiles;             // The Items which will show successfully tapped tile rewards.
    private TextMesh m_tapCounterText;              // The Tap Counter in the scene.

    /// <summary>
    /// The arguments are only stored here and parsed when _Commence runs; only a NewGather among
    /// them is used.
    /// </summary>
    public EventTTapTile(params object[] param)
    {
        m_params = param;
    }

    private static bool s_isCancellable = true;

    /// <summary>
    /// Integer division drops partial steps: stamina 200 gives 4 + 3 = 7 taps, 300 gives 8, and 500
    /// would give 11 but is capped at 8.
    /// </summary>
    private int _CountTaps(NewHero hero)
    {
        int numTaps = BASE_TAPS + hero.STAMINA / STAMINA_PER_TAP;

        if (numTaps > 8)
            return 8;

        return numTaps;
    }

    protected override void _Commence()
    {
        _Initialize(m_params);
    }

    private bool _DoNexTutsPanel()
    {
        if (TutorialHardcode.Instance == null)
            return false;

        switch (TutorialHardcode.Instance.CurrPanel)
        {
            // REST
            case 8:
                TutorialHardcode.Instance.MakePanel();
                return true;

            // TAP
            case 9:
                TutorialHardcode.Instance.MakePanel();
                break;

            // POUCH
            case 10:
                TutorialHardcode.Instance.DestroyPanel();
                break;
        }
        return false;
    }

    /// <summary>
    /// Always returns false; the per-frame work is in _UpdateManager, and the finished state is
    /// exposed by _Skip and _Finish.
    /// </summary>
    protected override bool _Update(float dt)
    {
        _UpdateManager(dt);
        return false;
    }

    protected override void _Dispose()
    {
        _DisposeEvent();
    }
    protected override bool _Skip()
    {
        return m_eventFinished;
    }

    protected override bool _Finish()
    {
        return m_eventFinished;
    }

    /// <summary>
    /// If called again on the same instance, the scene is not rebuilt because m_tapTileRoot is
    /// already set, but the params are parsed again.
    /// </summary>
    private void _Initialize(params object[] param)
    {
        // Disable HUD
        if (HUDManager.Instance != null)
        {
            HUDManager.Instance.HideHUD();
        }

        m_foundTile = ResourceLoader.GetResource(SpriteID.FoundTile_00);
        m_hiddenTile = ResourceLoader.GetResource(SpriteID.HiddenTile_00);
        m_foundReward = ResourceLoader.GetResource(SpriteID.FoundReward);
        m_hiddenReward = ResourceLoader.GetResource(SpriteID.HiddenReward);
        
        if (m_tapTileRoot == null)
        {
            // Root of the event.
            m_tapTileRoot = ResourceLoader.GetResource(PrefabID.TapTileScene);
            m_tapTileRoot.transform.parent = SceneManager.Instance.CurrentScene.gameObject.transform;
            
            m_backGround = m_tapTileRoot.transform.FindChild("BG/BG").GetComponent<SpriteRenderer>();
            m_backGround.sprite = ResourceLoader.GetResource(SpriteID.MiniGameMap_Soil);

            Transform tappableRoot = m_tapTileRoot.transform.Find("Tiles/Tappable");
            // GetComponentsInChildren returns every active descendant plus tappableRoot itself,
            // which the loop skips so only the tiles get a TapButton.
            Transform[] tiles = tappableRoot.GetComponentsInChildren<Transform>();
            foreach (Transform tile in tiles)
            {
                // Default Values.
                if (tile == tappableRoot || tile == null)
                    continue;

                // Adding Tap Buttons to Tile Objects.
                if (tile.GetComponent<SpriteRenderer>() != null)
                {
                    tile.GetComponent<SpriteRenderer>().sprite = m_hiddenTile;
                }
                TapButton tapButton = tile.gameObject.AddComponent<TapButton>();
                tapButton.Initialize(UIButton.ButtonTypes.NONE);
                tapButton.SetParamDelegate(_OnTileTap);
            }
            _InitializeUI();
        }
        
        // Params Parsing.
        for (int i = 0; i < param.Length; i++)
        {
            if(param[i] is NewGather)
            {
                m_task = (NewGather)param[i];
                // Both arrays get one slot per kind of resource the task can yield.
                m_resourceCount = new int[m_task.GetGatherables().Length];
                m_rewardTiles = new GameObject[m_task.GetGatherables().Length];

                int index = 0;
                Transform rewardRoot = m_tapTileRoot.transform.Find("Rewards");
                // Iterating a Transform visits only its direct children in hierarchy order; the
                // first N named RewardTile, N being the gatherable count, become pouch slots,
                // while any others get the hidden sprite but are neither stored nor activated.
                foreach(Transform tile in rewardRoot)
                {
                    if (tile == null)
                        continue;

                    if (tile.name == "RewardTile")
                    {
                        if (tile.GetComponent<SpriteRenderer>() != null)
                        {
                            tile.GetComponent<SpriteRenderer>().sprite = m_hiddenReward;
                        }
                        if (index < m_resourceCount.Length)
                        {
                            m_rewardTiles[index] = tile.gameObject;
                            m_rewardTiles[index].SetActive(true);
                            ResourceLib.ChangeSortingLayer(m_rewardTiles[index].transform.Find("text"), "2-Game", 5);
                            index++;
                        }
                    }
                }

                m_hero = m_task.AssignedHero;

                // Without an assigned hero there is no stamina to count taps from, so the scene is
                // exited and parsing stops, leaving m_turns at 0.
                if (m_hero == null)
                {
                    // Close the Event.
                    SceneManager.Instance.ExitCurrentScene();
                    return;
                }

                m_turns = _CountTaps(m_hero);

                Transform counter = m_tapTileRoot.transform.Find("BG/border_UPL/counter");
                if(counter != null)
                {
                    ResourceLib.ChangeSortingLayer(counter.FindChild("text"), "2-Game", 5);
                    m_tapCounterText = counter.FindChild("text").gameObject.GetComponent<TextMesh>();
                    // _OnTileTap rewrites this text in the same format after each tap.
                    m_tapCounterText.text = "TAPS LEFT :" + m_turns.ToString();
                }
            }
        }
    }
    public static void SetOnFinishEvent(FinishEventDelegate onFinishEvent)
    {
        s_onFinishEvent = onFinishEvent;
    }

    public static void ClearOnFinishEvent()
    {
        s_onFinishEvent = null;
    }

    private void _FinishEvent()
    {
        m_eventFinished = true;

        // Insert the task success event.
        Insert(new EventITaskSuccess(m_task));

        if (m_tapTileRoot != null)
        {
            // _DisposeEvent repeats the same guarded destroy when the event is disposed.
            ResourceLib.SafeDestroy(m_tapTileRoot);
        }

        if (s_onFinishEvent != null)
        {
            // The delegate is static, so every instance shares it until ClearOnFinishEvent or
            // another SetOnFinishEvent replaces it.
            s_onFinishEvent();
        }
    }

    private void _UpdateManager(float dt)
    {
        // If any touch began this frame the rest of the update is skipped, so the end check and
        // the Escape check wait for a frame with no new touch.
        for (int i = 0; i < TapHandler.TouchCount; i++)
        {
            if (TapHandler.GetTouch(i).phase == TouchPhase.Began)
            {
                return;
            }
        }

        // The same condition makes _OnTileTap reject taps, so once it holds the counts can no
        // longer change.
        if (m_turns <= 0 || m_successes >= 25)
        {
            if (!m_eventFinished && !m_results)
            {
                // Giving the rewards.
                Rewards rewards = new Rewards();
                // Only kinds actually hit are in m_resourceIDs, so there is one item per kind
                // found: hits of 2 and 3 on one kind and 1 on another give two items, counts 5 and
                // 1.
                rewards.items = new Item[m_resourceIDs.Count];
                for (int i = 0; i < m_resourceIDs.Count; i++)
                {
                    rewards.items[i] = ItemBuilder.CreateInstance(m_resourceIDs[i], m_resourceCount[i]);
                }

                m_task.AddRewards(rewards);

                List<NewTask> taskList = new List<NewTask>();
                taskList.Add(m_task);
                // _FinishEvent runs only when the pane calls back; until then the event stays open
                // and m_results blocks a second pane.
                DialogBuilder.Instance.CreateUnlockedPane(taskList, _FinishEvent);

                m_results = true;
            }
        }

        // Unity also reports the Android back button as Escape; this exits the scene without going
        // through _FinishEvent.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            _OnBackButtonTap();
        }
    }

    /// <summary>
    /// Called from _Dispose; destroys the root if the reference is still set, covering exits that
    /// never reach _FinishEvent.
    /// </summary>
    private void _DisposeEvent()
    {
        if (m_tapTileRoot != null)
        {
            ResourceLib.SafeDestroy(m_tapTileRoot);
        }
    }

    private void FoundReward(GameObject obj)
    {
        if (obj != null && obj.GetComponent<SpriteRenderer>() != null)
        {
            obj.GetComponent<SpriteRenderer>().sprite = m_foundReward;
        }
    }

    private void _OnTileTap(GameObject obj)
    {
        // While a tutorial is running, taps are ignored until its panel index reaches 9, and
        // ignored taps cost no turn.
        if(TutorialHardcode.Instance != null && TutorialHardcode.Instance.CurrPanel < 9)
        {
            return;
        }

        // Taps after the budget or the 25-hit limit is reached are dropped, so this handler never
        // takes m_turns below 0.
        if (m_turns <= 0 || m_successes >= 25)
        {
            return;
        }

        if (obj != null)
        {
            if (obj.GetComponent<SpriteRenderer>() != null)
            {
                obj.GetComponent<SpriteRenderer>().sprite = m_foundTile;
            }
            if (obj.GetComponent<TapButton>() != null)
            {
                // Removing the TapButton stops this tile from calling back again, so each tile
                // uses at most one turn.
                GameObject.Destroy(obj.GetComponent<TapButton>());
            }
            // The task decides the yield; null or ResourceID.None is a miss that still uses the
            // turn below.
            Resource resourceTap = m_task.HitNode();

            if (resourceTap != null && resourceTap.ID != ResourceID.None)
            {
                _OnSuccessTap(obj, resourceTap.ID, resourceTap.Amount, resourceTap.Icon);
            }
        }

        m_turns--;
        m_tapCounterText.text = "TAPS LEFT :" + m_turns.ToString();
    }

    private void _OnSuccessTap(GameObject obj, ResourceID id, int amount, Sprite spriteIcon)
    {
        // Adding the items to rewards.
        if (!m_resourceIDs.Contains(id))
        {
            m_resourceIDs.Add(id);
        }
        // Slots follow first appearance: the first kind hit uses slot 0 in m_resourceCount and
        // m_rewardTiles, the next new kind slot 1, and repeat hits reuse their slot.
        int index = m_resourceIDs.IndexOf(id);

        // Showing the icon in the scene.
        GameObject resourceIcon = ResourceLoader.GetResource(PrefabID.TapTileResourceIcon);
        resourceIcon.GetComponentInChildren<SpriteRenderer>().sprite = spriteIcon;
        resourceIcon.transform.position = obj.transform.position;
        // Parenting the icon to the tapped tile keeps it under the scene root, so it is destroyed
        // with the scene.
        resourceIcon.transform.parent = obj.transform;       

        // Increasing the value of the item in the rewards list.
        m_resourceCount[index] += amount;

        // Change the sprite of the tile in the reward pouch.
        m_rewardTiles[index].GetComponent<SpriteRenderer>().sprite = m_foundReward;

        // Setting Icon Image and Count.
        m_rewardTiles[index].transform.FindChild("Root").gameObject.GetComponent<SpriteRenderer>().sprite = spriteIcon;
        // The label shows the running total, for example 2 after a first hit of 2 and 5 after a
        // later hit of 3 on the same kind.
        m_rewardTiles[index].transform.Find("text").gameObject.GetComponent<TextMesh>().text = m_resourceCount[index].ToString();
        // Only hits count toward the 25-success limit checked in _UpdateManager and _OnTileTap.
        m_successes++;
    }

    public static bool IsCancellable()
    {
        return s_isCancellable;
    }
    public static void SetCancellable(bool isCancellable)
    {
        s_isCancellable = isCancellable;
    }

    public void _OnBackButtonTap()
    {
        if (SceneManager.Instance != null)
        {
            SceneManager.Instance.ExitCurrentScene();
        }
    }

    private void _InitializeUI()
    {
        if (m_tapTileRoot != null)
        {
            Transform BG = m_tapTileRoot.transform.FindChild("BG");
            Transform origBG = BG.FindChild("BG");

            // Detaching before scaling makes localScale act as a world scale, and assigning the
            // parent again keeps that world scale, so the background fills the screen whatever
            // BG's scale is; at 2048x1536 it becomes 2 by 2.
            origBG.parent = null;
            Vector3 current = origBG.localScale;
            current.x = Screen.width / 1024f;
            current.y = Screen.height / 768f;
            origBG.localScale = current;
            origBG.parent = BG;

            if (BG != null)
            {
                UIManager.PositionOnScreen(BG, UIManager.ScreenPosition.MIDDLE_CENTER);

                UIManager.PositionOnScreen(BG.FindChild("border_LOL"), UIManager.ScreenPosition.LOWER_LEFT);
                UIManager.PositionOnScreen(BG.FindChild("border_LOR"), UIManager.ScreenPosition.LOWER_RIGHT);
                UIManager.PositionOnScreen(BG.FindChild("border_UPL"), UIManager.ScreenPosition.UPPER_LEFT);
                UIManager.PositionOnScreen(BG.FindChild("border_UPR"), UIManager.ScreenPosition.UPPER_RIGHT);

                Transform LOLfiller = BG.FindChild("border_LOL/Lfiller");
                Transform UPRfiller = BG.FindChild("border_UPR/Rfiller");
                Transform borderParent = LOLfiller.parent;
                float diff;
                Vector3 v;
                if (LOLfiller != null)
                {
                    // The filler height is a third of the vertical space the 768-unit layout
                    // leaves unused: 1080 high with a border scale of 1 gives (1080 - 768) / 3 =
                    // 104, and 768 or less hides the filler.
                    diff = Screen.height - 768 * LOLfiller.parent.lossyScale.y;
                    diff /= 3f;
                    if (diff <= 0)
                        LOLfiller.gameObject.SetActive(false);
                    else
                    {
                        v = LOLfiller.localScale;
                        v.y = diff;
                        // Both fillers are detached so y is set in world terms, reattached under
                        // borderParent, and then only x is reset to 1 in local terms.
                        LOLfiller.parent = null;
                        UPRfiller.parent = null;
                        LOLfiller.localScale = v;
                        UPRfiller.localScale = v;
                        LOLfiller.parent = borderParent;
                        UPRfiller.parent = borderParent;

                        v = LOLfiller.localScale;
                        v.x = 1;
                        LOLfiller.localScale = v;
                        UPRfiller.localScale = v;
                    }
                }
                Transform ULfiller = BG.FindChild("border_UPL/Ufiller");
                Transform LRfiller = BG.FindChild("border_LOR/Bfiller");
                float diffX;
                Vector3 vecX;
                if (ULfiller != null)
                {
                    // Same rule across the width: 1920 wide at a border scale of 1 gives (1920 -
                    // 1024) / 3 = 298.67 as the fillers' x, with y then reset to 1.
                    diffX = Screen.width - 1024 * ULfiller.parent.lossyScale.x;
                    diffX /= 3f;
                    if (diffX <= 0)
                        ULfiller.gameObject.SetActive(false);
                    else
                    {
                        vecX = ULfiller.localScale;
                        vecX.x = diffX;
                        ULfiller.parent = null;
                        LRfiller.parent = null;
                        ULfiller.localScale = vecX;
                        LRfiller.localScale = vecX;
                        ULfiller.parent = borderParent;
                        LRfiller.parent = borderParent;

                        vecX = ULfiller.localScale;
                        vecX.y = 1;
                        ULfiller.localScale = vecX;
                        LRfiller.localScale = vecX;
                    }
                }
            }
            UIManager.PositionOnScreen(m_tapTileRoot.transform.FindChild("tap_tile_gather_bar"), UIManager.ScreenPosition.LOWER_CENTER);
        }
    }
}
