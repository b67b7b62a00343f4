/*
 * Plays the four hero tasks through the HUD. A hero is dragged with Play.DragHero onto a planet,
 * or onto one of its named building children. The confirming window's button is then tapped and
 * days are advanced with the NEXT button. Hero, inventory, notices, on-screen text and the HUD's
 * error sprite are checked. _Tap is the shared step: it requires Play.Do to return an empty
 * string, then waits. _Days repeats the NEXT tap through it, and _Fight builds on both to bring a
 * fight on Vale to its opening event. Save strings passed to Play.PastTutorial set the hero's
 * starting data for each test.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 7 (travel), 8 (gather), 9 (combat) and 10 (recruit) from the player's set-up, each begun by
/// dragging a hero out of the HUD's unit list, and the rules they rest on.
/// </summary>
public class TaskTests
{
    /// <summary>
    /// Sixty frames by default; callers pass fewer where the tap only opens an event or marks a
    /// tile.
    /// </summary>
    private static void _Tap(string path, int frames = 60)
    {
        Assert.Equal("", Play.Do("tap " + path));
        Play.Frames(frames);
    }

    /// <summary>
    /// Each day is a NEXT-button tap through _Tap, so each also asserts that the command succeeded
    /// and waits 60 frames.
    /// </summary>
    private static void _Days(int days)
    {
        for (int i = 0; i < days; ++i)
        {
            _Tap("NEXT-button");
        }
    }

    /// <summary>
    /// This reads the error sprite the HUD currently shows; tests compare it with ResourceLoader's
    /// sprites to tell which refusal happened.
    /// </summary>
    private static Sprite _Error()
    {
        return HUDManager.Instance.GetErrorMsg.sprite;
    }

    /// <summary>
    /// The hero is looked up on every access rather than cached in a field.
    /// </summary>
    private static NewHero Tone
    {
        get { return UnitBuilder.GetHero(HeroID.H000); }
    }

    /// <summary>Tone, with the given save data, sent to the Pirate Scout on Vale; the days pass and a tap on him starts the fight.</summary>
    private static void _Fight(string toneData, int days)
    {
        // The save data is loaded first, then Vale's view is entered so its combat building can be
        // found as a child of the planet.
        Play.PastTutorial(toneData);
        Play.EnterPlanet(PlanetID.Vale);
        Play.DragHero(HeroID.H000, Play.Planet(PlanetID.Vale).transform.Find("combat").gameObject);
        Assert.IsType<CombatListScene>(SceneManager.Instance.CurrentScene);
        _Tap("combatButtonTransform");
        Assert.IsType<NewCombat>(Tone.CurrentTask);
        _Days(days);
        // After the days pass, the hero's icon is tapped with only 10 frames, and the fight must
        // open as a combat event against the Pirate Scout.
        _Tap("000_Earth(Clone)/Unit New(Clone)", 10);
        Assert.IsType<EventTCombat>(GameManager.Instance.CurrentEvent);
        Assert.Equal("Pirate Scout", Play.Text("CombatInfo/Enemy/name"));
    }

    [Fact]
    public void AHeroDraggedOntoAPlanetTravelsThereForTenFuelADotAndUnshroudsIt()
    {
        Play.PastTutorial();
        GameManager.Instance.Inventory.AddItem(ItemBuilder.CreateInstance(ResourceID.Fuel, 100));
        PlanetBuilder.GetPlanet(PlanetID.Prairie).IsShrouded = true;

        Play.DragHero(HeroID.H000, Play.Planet(PlanetID.Prairie));
        Assert.IsType<TravelScene>(SceneManager.Instance.CurrentScene);
        Assert.Equal("Travel to Prairie?", Play.Text("labelTransform"));
        Assert.Equal("20", Play.Text("reqAmountTransfrom"));

        _Tap("travelButtonTransform");
        Assert.Equal(80, GameManager.Instance.Inventory.Amount(ResourceID.Fuel));
        Assert.IsType<NewTravel>(Tone.CurrentTask);
        // The trip lasts one day, so a single _Days(1) must bring the hero to Prairie and clear
        // his task.
        Assert.Equal(1, Tone.CurrentTask.DaysRemaining);

        _Days(1);
        Assert.Equal(PlanetID.Prairie, Tone.CurrentLocation.ID);
        Assert.Null(Tone.CurrentTask);
        Assert.False(PlanetBuilder.GetPlanet(PlanetID.Prairie).IsShrouded);
        Assert.Contains("Tone arrived on Planet Prairie", Play.Notices());
    }

    [Fact]
    public void TravelIsRefusedWithoutTheFuelAndItsFuelComesBackWhenTheHeroIsDroppedHome()
    {
        Play.PastTutorial();
        Play.DragHero(HeroID.H000, Play.Planet(PlanetID.Prairie));
        // No fuel was added, so confirming is refused with the fuel error, the window stays open
        // and no task starts.
        _Tap("travelButtonTransform");
        Assert.Equal(ResourceLoader.GetResource(SpriteID.Error_InsufficientFuel), _Error());
        Assert.IsType<TravelScene>(SceneManager.Instance.CurrentScene);
        Assert.Null(Tone.CurrentTask);

        _Tap("cancelButtonTransform");
        // With 30 fuel the 20-fuel trip is allowed and leaves 10.
        GameManager.Instance.Inventory.AddItem(ItemBuilder.CreateInstance(ResourceID.Fuel, 30));
        Play.DragHero(HeroID.H000, Play.Planet(PlanetID.Prairie));
        _Tap("travelButtonTransform");
        Assert.Equal(10, GameManager.Instance.Inventory.Amount(ResourceID.Fuel));

        // Dropping the hero back on the Ship calls the trip off and refunds its cost: 10 + 20 =
        // 30, shown as "+ 20".
        Play.DragHero(HeroID.H000, Play.Planet(PlanetID.Ship));
        Assert.Equal(30, GameManager.Instance.Inventory.Amount(ResourceID.Fuel));
        Assert.Null(Tone.CurrentTask);
        Assert.Equal("+ 20", Play.Text("FloatyText(Clone)/normText"));
    }

    [Fact]
    public void AGatherRunsItsDaysThenTheTapTileGameFillsThePouchAndTheInventory()
    {
        Play.PastTutorial("4,-1,0,-1,-1,0,0,40,30,30,1,");
        Play.EnterPlanet(PlanetID.Prairie);
        Play.DragHero(HeroID.H000, Play.Planet(PlanetID.Prairie).transform.Find("gather").gameObject);
        Assert.IsType<GatherScene>(SceneManager.Instance.CurrentScene);
        // The window shows two turns: one day leaves 1, and the second makes the hero READY with a
        // notice.
        Assert.Equal("TURNS: 2", Play.Text("turnsTextTransform"));

        _Tap("gatherButtonTransform");
        Assert.IsType<NewGather>(Tone.CurrentTask);
        _Days(1);
        Assert.Equal(1, Tone.CurrentTask.DaysRemaining);
        _Days(1);
        Assert.Equal(NewHero.HeroState.READY, Tone.CurrentState);
        Assert.Contains("Tone has finished gathering resources on Planet Prairie", Play.Notices());

        _Tap("000_Earth(Clone)/Unit New(Clone)");
        Assert.IsType<EventTTapTile>(GameManager.Instance.CurrentEvent);
        // Four taps, and one more for every 64 stamina; a fifth tap is refused.
        Assert.Equal("TAPS LEFT :4", Play.Text("counter/text"));
        // Five tiles are tapped while the counter allows fewer, so the counter must read 0
        // afterwards rather than go negative.
        for (int i = 1; i <= 5; ++i)
        {
            _Tap("Tile" + i, 10);
        }
        Assert.Equal("TAPS LEFT :0", Play.Text("counter/text"));
        // The pouch maps each reward tile's sprite name to its shown amount; tiles with empty text
        // are skipped.
        Dictionary<string, int> pouch = new Dictionary<string, int>();
        foreach (Transform tile in GamePlayer.FindObject("Root(Clone)/Rewards").transform)
        {
            if (tile.Find("text").GetComponent<TextMesh>().text != "")
            {
                pouch[tile.Find("Root").GetComponent<SpriteRenderer>().sprite.name] = int.Parse(tile.Find("text").GetComponent<TextMesh>().text);
            }
        }
        Assert.NotEmpty(pouch);

        // The pouch, and the task's own rewards the first time (5 Weird Wood, 2 Space Cotton).
        _Tap("OK_button");
        // Each inventory resource must equal its pouch amount, matched by icon sprite name, plus
        // the task reward matched by resource name. For example, 3 Weird Wood from the pouch must
        // give 3 + 5 = 8.
        Dictionary<string, int> rewards = new Dictionary<string, int> { { "Weird_Wood", 5 }, { "Space__Cotton", 2 } };
        int found = 0;
        foreach (Resource resource in GameManager.Instance.Inventory.ResourcesTab)
        {
            int fromPouch = pouch.ContainsKey(resource.Icon.name) ? pouch[resource.Icon.name] : 0;
            found += fromPouch;
            Assert.Equal(fromPouch + (rewards.ContainsKey(resource.Name) ? rewards[resource.Name] : 0), resource.Amount);
        }
        // found sums only pouch amounts that matched a resource, so equality with the pouch total
        // means every pouch item reached the inventory.
        Assert.Equal(pouch.Values.Sum(), found);
        // Tone's stamina after the gather must match the "+ 2 STA" floating text.
        Assert.Equal(42, Tone.STAMINA);
        Assert.Equal("+ 2 STA", Play.Text("FloatyText(Clone)/normText"));
    }

    [Fact]
    public void AStrikeOnTheGaugesCriticalSliceWinsTheFightAndItsRewards()
    {
        // Ability 500 gives Tone 170 damage: one strike ends the scout's 100 HP.
        _Fight("5,-1,0,-1,-1,0,0,40,30,500,1,", 1);
        // The scout's gauge is critical from 0.30 to 0.45, three slices of a twentieth: the needle
        // shown over the middle one.
        float slice = (Play.GaugeX("BarEnd") - Play.GaugeX("BarStart")) / 20f;
        // Index 1 selects the second critical marker; striking from half a slice before it to half
        // a slice after gives a window one slice wide around it. For example, a gauge 200 wide has
        // slices of 10, so a marker at 75 gives a strike from 70 to 80.
        float crit = Play.GaugeX("CritBar(Clone)", 1);
        Play.Strike(crit - slice / 2f, crit + slice / 2f);
        // A critical strike: 170 times 1.4.
        Assert.Equal("238", Play.Text("Enemy/damage"));
        Assert.NotNull(GamePlayer.FindObject("Results(Clone)/OK_button"));
        Play.CloseEvents();
        Assert.IsType<GameScene>(SceneManager.Instance.CurrentScene);

        Assert.Contains("Tone has won against Pirate Scouts on Planet Vale", Play.Notices());
        // A win raises ability from 500 to 502.
        Assert.Equal(502, Tone.ABILITY);
        // Three coins, and two to four more that the scout always drops.
        Assert.InRange(GameManager.Instance.Inventory.Amount(ResourceID.Copper_Coins), 5, 7);
        Assert.Null(Tone.CurrentTask);
    }

    [Fact]
    public void AStrikeThatMissesLetsTheEnemyHitBackAndLosesTheFight()
    {
        // One stamina gives Tone 5 HP, less than the scout's 16 damage; his fight takes two days.
        _Fight("5,-1,0,-1,-1,0,0,1,30,30,1,", 2);
        // The gauge misses from 0.85 to 1: the needle shown over its last tenth.
        Play.Strike(Play.GaugeX("BarEnd") - (Play.GaugeX("BarEnd") - Play.GaugeX("BarStart")) / 10f, Play.GaugeX("BarEnd"));

        Assert.IsType<GameScene>(SceneManager.Instance.CurrentScene);
        Assert.Contains("Tone has lost against Pirate Scout on Planet Vale", Play.Notices());
        // A loss gives neither an ability gain nor coins, and the hero's task is still cleared.
        Assert.Equal(30, Tone.ABILITY);
        Assert.Equal(0, GameManager.Instance.Inventory.Amount(ResourceID.Copper_Coins));
        Assert.Null(Tone.CurrentTask);
    }

    [Fact]
    public void ARecruitPaysItsCottonAndAfterItsDaysTheNewHeroJoinsWithAnIcon()
    {
        Play.PastTutorial("4,-1,0,-1,-1,0,0,40,30,30,1,");
        // Three cotton are given and the recruit leaves 1, so it costs 2.
        GameManager.Instance.Inventory.AddItem(ItemBuilder.CreateInstance(ResourceID.Space__Cotton, 3));
        Play.EnterPlanet(PlanetID.Prairie);
        Play.DragHero(HeroID.H000, Play.Planet(PlanetID.Prairie).transform.Find("recruit").gameObject);
        Assert.IsType<RecruitScene>(SceneManager.Instance.CurrentScene);
        Assert.Equal("Recruit Fizz?", Play.Text("labelTransform"));

        _Tap("recruitButtonTransform");
        Assert.Equal(1, GameManager.Instance.Inventory.Amount(ResourceID.Space__Cotton));
        // After two days the recruit completes; CloseEvents taps through its dialogues before the
        // scene is checked.
        _Days(2);
        Play.CloseEvents();
        Assert.IsType<GameScene>(SceneManager.Instance.CurrentScene);

        NewHero fizz = UnitBuilder.GetHero(HeroID.H002);
        Assert.Contains(fizz, UnitBuilder.GetUnlockedHeroList());
        Assert.Equal(PlanetID.Ship, fizz.CurrentLocation.ID);
        Assert.NotNull(GameUIManager.Instance.GrabIcon(HeroID.H002));
        Assert.Contains("Fizz has joined the party!!! You can find Fizz at the Ship", Play.Notices());
    }

    [Fact]
    public void ARecruitIsRefusedWithoutItsCottonAndWhenTheShipsBunksAreFull()
    {
        Play.PastTutorial("4,-1,0,-1,-1,0,0,40,30,30,1,");
        Play.EnterPlanet(PlanetID.Prairie);
        Play.DragHero(HeroID.H000, Play.Planet(PlanetID.Prairie).transform.Find("recruit").gameObject);
        // With no cotton in the inventory, confirming is refused with the requirements error.
        _Tap("recruitButtonTransform");
        Assert.Equal(ResourceLoader.GetResource(SpriteID.Error_InsufficientRequirements), _Error());

        // Relish, who joins in the tutorial, takes the ship's second and last bunk.
        GameManager.Instance.Inventory.AddItem(ItemBuilder.CreateInstance(ResourceID.Space__Cotton, 2));
        // Unlocking this second hero fills the ship, so even with cotton the recruit is refused
        // for the unit limit, and the cotton stays unspent.
        UnitBuilder.GetHero(HeroID.H001).UnlockHero();
        _Tap("recruitButtonTransform");
        Assert.Equal(ResourceLoader.GetResource(SpriteID.Error_MaxUnits), _Error());
        Assert.IsType<RecruitScene>(SceneManager.Instance.CurrentScene);
        Assert.Null(Tone.CurrentTask);
        Assert.Equal(2, GameManager.Instance.Inventory.Amount(ResourceID.Space__Cotton));
    }

    [Fact]
    public void TheGatherAndCombatWindowsRefuseAHeroShortOfTheStatsTheTaskAsks()
    {
        // Prairie's gather asks 20 stamina, Vale's fight 25 ability; Tone has 10 of each.
        foreach (string[] task in new[] { new[] { "4", "gather" }, new[] { "5", "combat" } })
        {
            // task[0] is both the first field of the save string and, through the cast, the planet
            // entered, so each value must be that planet's PlanetID number.
            Play.PastTutorial(task[0] + ",-1,0,-1,-1,0,0,10,30,10,1,");
            PlanetID planet = (PlanetID)int.Parse(task[0]);
            Play.EnterPlanet(planet);
            Play.DragHero(HeroID.H000, Play.Planet(planet).transform.Find(task[1]).gameObject);
            _Tap(task[1] + "ButtonTransform");
            Assert.Equal(ResourceLoader.GetResource(SpriteID.Error_InsufficientRequirements), _Error());
            Assert.Null(Tone.CurrentTask);
        }
    }

    [Fact]
    public void ATripsGhostMarksItsPlanetUntilTheHeroArrivesOrTheTripIsCalledOff()
    {
        Play.PastTutorial();
        GameManager.Instance.Inventory.AddItem(ItemBuilder.CreateInstance(ResourceID.Fuel, 100));
        Play.DragHero(HeroID.H000, Play.Planet(PlanetID.Prairie));
        _Tap("travelButtonTransform");
        // While the trip runs, Tone's ghost is a child of the destination planet; arrival removes
        // it.
        Assert.Equal(Play.Planet(PlanetID.Prairie).transform, GamePlayer.FindObject("Ghost of Tone").transform.parent);
        _Days(1);
        Assert.Equal(PlanetID.Prairie, Tone.CurrentLocation.ID);
        Assert.Null(GamePlayer.FindObject("Ghost of Tone"));

        // On to Vale, called off by dropping him back on Prairie before the day ends.
        Play.DragHero(HeroID.H000, Play.Planet(PlanetID.Vale));
        _Tap("travelButtonTransform");
        Assert.Equal(Play.Planet(PlanetID.Vale).transform, GamePlayer.FindObject("Ghost of Tone").transform.parent);
        // Dropping the hero on the planet he is still on calls off the trip to Vale, clearing both
        // his task and the ghost.
        Play.DragHero(HeroID.H000, Play.Planet(PlanetID.Prairie));
        Assert.Null(Tone.CurrentTask);
        Assert.Null(GamePlayer.FindObject("Ghost of Tone"));
    }
}
