using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Job 5 (the tutorial to its end) and job 29 (the story: unlocks and endings), from the player's own set-up.</summary>
public class StoryTests
{
    /// <summary>"END TURN" (twice while a hero idles), then every dialogue and result pane of the turn tapped through.</summary>
    private static void _EndTurn()
    {
        if (GamePlayer.FindObject("NEXT-pending") != null)
        {
            Play.Do("tap NEXT-pending");
            Play.Frames(10);
        }
        Play.Do(GamePlayer.FindObject("NEXT-pending") != null ? "tap NEXT-pending" : "tap NEXT-button");
        Play.Frames(60);
        Play.CloseEvents();
    }

    /// <summary>Taps on the screen, as on the tutorial's panes that a tap moves on.</summary>
    private static void _Tap(int taps)
    {
        for (int i = 0; i < taps; ++i)
        {
            Play.Do("tap 640 400");
            Play.Frames(90);
        }
    }

    /// <summary>Each command, then a second and a half.</summary>
    private static void _Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Assert.Equal("", Play.Do(command));
            Play.Frames(90);
        }
    }

    /// <summary>The planet entered from the galaxy (a double tap in space first, from a planet's view).</summary>
    private static void _Enter(PlanetID id, bool fromPlanet = true)
    {
        if (fromPlanet)
        {
            _Galaxy();
        }
        Play.Frames(60);
        Play.EnterPlanet(id);
    }

    private static void _Galaxy()
    {
        Play.Do("tap 1000 650");
        Play.Do("tap 1000 650");
        Play.Frames(90);
    }

    /// <summary>The hero dragged out of the unit list onto the planet, or onto its building of that name.</summary>
    private static void _Drag(HeroID hero, PlanetID id, string building = null)
    {
        Play.DragHero(hero, building == null ? Play.Planet(id) : Play.Planet(id).transform.Find(building).gameObject);
        Play.Frames(60);
    }

    [Fact]
    public void TheTutorialPlayedAsItsPointersAskEndsInSectorOneSavedAndReloadedWithItsLocksGone()
    {
        Play.NewGame();
        // Tone's welcome, the fuel, the side panel; the unit list opened by its tab.
        _Tap(12);
        _Do("tap unitButtonTransform");
        _Tap(2);
        // Travel to Erth, its confirmation explained; the day ends and Tone lands.
        _Drag(HeroID.H000, PlanetID.Erth);
        _Tap(3);
        _Do("tap travelButtonTransform");
        _EndTurn();
        _Tap(1);
        // Erth's view, its gather (task 3) explained and confirmed; a day, then Tone's icon opens the tap-tile game.
        _Enter(PlanetID.Erth, false);
        _Drag(HeroID.H000, PlanetID.Erth, "gather");
        _Tap(4);
        _Do("tap gatherButtonTransform");
        _EndTurn();
        _Do("tap 000_Earth(Clone)/Unit New(Clone)");
        _Tap(4);
        _Do("tap Tile1", "tap Tile2", "tap Tile3", "tap Tile4");
        Play.CloseEvents();
        _Tap(1);
        // Off to Smores: its recruit (task 5) refuses, the fight (6) is won, the second recruit (7) brings Relish.
        _Galaxy();
        _Drag(HeroID.H000, PlanetID.Smores);
        _Do("tap travelButtonTransform");
        _EndTurn();
        _Enter(PlanetID.Smores, false);
        _Drag(HeroID.H000, PlanetID.Smores, "recruit");
        _Do("tap recruitButtonTransform");
        _EndTurn();
        _Drag(HeroID.H000, PlanetID.Smores, "combat");
        _Do("tap combatButtonTransform");
        _EndTurn();
        _Do("tap " + GamePlayer.PathOf(Play.Planet(PlanetID.Smores)) + "/Unit New(Clone)");
        _Tap(4);
        for (int i = 0; i < 10 && GamePlayer.FindObject("Results(Clone)/OK_button") == null; ++i)
        {
            _Tap(1);
        }
        Play.CloseEvents();
        _Drag(HeroID.H000, PlanetID.Smores, "recruit");
        _Do("tap recruitButtonTransform");
        _EndTurn();
        _Tap(1);
        // Nepturn's wreck (task 10) gives the bomb's notes: Relish researches them (12) and makes the bomb (13) on the ship.
        _Galaxy();
        _Drag(HeroID.H000, PlanetID.Nepturn);
        _Do("tap travelButtonTransform");
        _EndTurn();
        _Enter(PlanetID.Nepturn, false);
        _Drag(HeroID.H000, PlanetID.Nepturn, "special");
        _Do("tap gatherButtonTransform");
        _EndTurn();
        // A look at Erth on the way leaves the step that sends the player to the ship as it is.
        _Enter(PlanetID.Erth);
        Assert.Contains("Head on over to the ship", Play.Text("TutorialBigTest(Clone)/Textbox/Text"));
        _Enter(PlanetID.Ship);
        _Drag(HeroID.H001, PlanetID.Ship, "research");
        _Tap(4);
        _Do("tap researchButtonTransform");
        _EndTurn();
        _Tap(1);
        _Drag(HeroID.H001, PlanetID.Ship, "manufacture");
        _Tap(3);
        _Do("tap createButtonTransform");
        _Tap(1);
        Assert.False(TutorialManager.Instance.IsTutSeqActive);
        _Tap(1);
        _EndTurn();
        // The last steps, as the tutorial's last pointer asks: the hatch blown open (11), the hyperdrive researched (14).
        _Enter(PlanetID.Nepturn);
        _Drag(HeroID.H000, PlanetID.Nepturn, "special");
        _Do("tap gatherButtonTransform");
        _EndTurn();
        _Enter(PlanetID.Ship);
        _Drag(HeroID.H001, PlanetID.Ship, "research");
        _Do("tap researchButtonTransform");
        Assert.True(DataManager.Instance.IsTutorialEnabled);
        _EndTurn();

        Assert.IsType<GameScene>(SceneManager.Instance.CurrentScene);
        Assert.Equal(1, DatabaseManager.Instance.SectorNumber);
        Assert.Equal(1u, GameManager.Instance.CurrentTurn);
        Assert.Equal(120, GameManager.Instance.Inventory.Amount(ResourceID.Fuel));
        Assert.Equal(SoundManager.GameSoundName.BGSpaceView, SoundManager.Instance.CurBGM);
        DataManager.Instance.Load(1);
        Assert.False(DataManager.Instance.IsTutorialEnabled);
        Assert.Contains(14, DataManager.Instance.TasksDone);
        // No pane nor pointer left, and the player goes on freely: to Prairie, which sector one opened.
        Assert.Null(GamePlayer.FindObject("TutorialBigTest(Clone)"));
        Assert.Null(GamePlayer.FindObject("TutorialPointer(Clone)"));
        _Drag(HeroID.H000, PlanetID.Prairie);
        Assert.IsType<TravelScene>(SceneManager.Instance.CurrentScene);
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void ExploringTheObservatoryFindsFeldgrauItsBeaconTheRouteThereAndAPlanPage()
    {
        // Tone is at the observatory on Prairie (task 17), which the hyperdrive (14) unlocked.
        Play.PastTutorial("4,17,0,-1,-1,-1,-1,40,30,30,1,", 14);
        NewPlanet feldgrau = PlanetBuilder.GetPlanet(PlanetID.Feldgrau);
        Assert.False(feldgrau.IsTravellable);

        _EndTurn();
        _EndTurn();

        Assert.True(feldgrau.IsTravellable);
        Assert.NotNull(GameManager.Instance.GetPlanetObj(feldgrau));
        Assert.Equal(2, PlanetBuilder.GetPlanet(PlanetID.Prairie).CheckRouteTo(feldgrau));
        Assert.Contains(feldgrau.Buildings, b => b.Tasks.Length > 0 && b.Tasks[0].TaskID == 25);
        // The observatory's Complete dialogue (744) is the first page of the hyperdrive plans.
        Assert.True(GameManager.Instance.Inventory.Contains(SpecialID.Hyperdrive__Plans_Alpha));
        List<string> notices = Play.Notices();
        Assert.Contains("Planet Feldgrau has been found!", notices);
        Assert.Contains("SpecialAction has been unlocked on Planet Feldgrau", notices);
        Assert.Contains("A route between Prairie and Feldgrau has been unlocked!", notices);
    }

    [Fact]
    public void TheLastPlanPageEndsTheGameKeepsTheEarlierEndingAndTheTitleShowsBoth()
    {
        // As Play.PastTutorial, with three pages of the plans in the inventory, Tone in Minato's
        // archive (task 27, the last page) and the pirates' ending already in slot 3's record.
        Play.Title();
        DataManager data = DataManager.Instance;
        data.Load(3);
        data.EndingsDone = new uint[] { 1, 0, 0, 0, 0 };
        data.Save(3);
        data.Load(1);
        data.IsTutorialEnabled = false;
        int[] tasksDone = { 14, 17, 19, 25 };
        for (int i = 0; i < data.TasksDone.Length; ++i)
        {
            data.TasksDone[i] = i < tasksDone.Length ? tasksDone[i] : -1;
        }
        data.HeroData[0] = "7,27,0,-1,-1,-1,-1,40,30,30,1,";
        string[] pages = { "Alpha", "Beta", "Gamma" };
        for (int i = 0; i < pages.Length; ++i)
        {
            data.ItemIDsOwned[i] = "SpecialID.Hyperdrive__Plans_" + pages[i];
            data.ItemAmounts[i] = 1;
        }
        data.CameraWorldPos = new Vector3(4500f, 700f, -40f);
        data.Save(1);
        Play.Do("tap Start Button");
        Play.Frames(60);
        Play.Do("tap SaveSlot1 Button");
        Play.Frames(120);

        _EndTurn();
        _EndTurn();

        _Ending("Congratulations! A new galaxy", new uint[] { 1, 0, 1, 0, 0 }, "Combat", "Exploration");
    }

    /// <summary>
    /// A save with the given tasks done, its travellable planets all visited, loaded in the sector
    /// before: the day's end (Next twice, a hero idle) starts that sector with its dialogue.
    /// </summary>
    private static void _DaysEndStartsSector(int sector, string ordinal, int travellable, params int[] tasksDone)
    {
        Play.PastTutorial(null, tasksDone);
        NewPlanet[] planets = PlanetBuilder.GetTravellablePlanets();
        Assert.Equal(travellable, planets.Length);
        Assert.All(planets, planet => Assert.False(planet.IsShrouded));
        // The map's names are the encyclopedia's.
        Assert.All(planets, planet => Assert.Equal(planet.ID.ToString().Replace("_", " "), planet.Name));
        Assert.Equal(sector - 1, DatabaseManager.Instance.SectorNumber);

        Play.Do("tap NEXT-pending");
        Play.Frames(10);
        Play.Do("tap NEXT-pending");
        Play.Frames(60);

        Assert.Equal(sector, DatabaseManager.Instance.SectorNumber);
        Assert.StartsWith("You have been granted access to the " + ordinal + " sector.", ((EventTDialogue)GameManager.Instance.CurrentEvent).GetMessages[0].text);
    }

    [Fact]
    public void WithTheArchivesTwelvePlanetsFoundAndAllSeventeenRevealedTheDaysEndStartsSectorTwo()
    {
        // Minato's archive (task 27) found Mush Mush to Canopy.
        _DaysEndStartsSector(2, "second", 17, 14, 17, 19, 27);
        Assert.True(PlanetBuilder.GetPlanet(PlanetID.Ire_Rock).IsTravellable);
    }

    [Fact]
    public void WithSectorTwosSeventeenPlanetsFoundAndAllThirtyFiveRevealedTheDaysEndStartsSectorThree()
    {
        // Sector two's key (275) found Rainforest to World End.
        _DaysEndStartsSector(3, "third", 35, 14, 17, 19, 27, 275);
        NewPlanet cedar = PlanetBuilder.GetPlanet(PlanetID.Cedar);
        Assert.True(cedar.IsTravellable);
        Assert.Equal(3, PlanetBuilder.GetPlanet(PlanetID.Minato).CheckRouteTo(cedar));
    }

    /// <summary>Sector three loaded with Tone on Cedar, a Dragon Gem in hand, sent to its building of that name; his knowledge and ability end either task in a day, the captain's 300 HP in one critical strike.</summary>
    private static void _OnCedar(string building, string button)
    {
        Play.PastTutorial("9,-1,0,-1,-1,-1,-1,40,2000,2000,1,", 14, 17, 19, 27, 275, 276);
        Assert.Equal(3, DatabaseManager.Instance.SectorNumber);
        GameManager.Instance.Inventory.AddItem(ItemBuilder.CreateInstance(ResourceID.Dragon_Gem, 1));
        _Enter(PlanetID.Cedar, false);
        _Drag(HeroID.H000, PlanetID.Cedar, building);
        _Do("tap " + button);
        _EndTurn();
    }

    /// <summary>The ending's screen shows that text, with no error logged on its way, and slot 3 records the endings; its OK leaves for the title, which shows those endings' art alone.</summary>
    private static void _Ending(string text, uint[] endings, params string[] arts)
    {
        Assert.IsType<NotificationScene>(SceneManager.Instance.CurrentScene);
        Assert.Empty(Debug.Errors);
        Assert.StartsWith(text, Play.Text("Small(Clone)/Text/Text"));
        DataManager.Instance.Load(3);
        Assert.Equal(endings, DataManager.Instance.EndingsDone);

        Play.Do("tap OK_button");
        Play.Frames(60);

        Assert.IsType<TitleScene>(SceneManager.Instance.CurrentScene);
        foreach (string ending in new[] { "Combat", "Technology", "Exploration" })
        {
            Assert.Equal(System.Array.IndexOf(arts, ending) >= 0, GamePlayer.FindObject("Title Ilustration foreground/" + ending) != null);
        }
    }

    [Fact]
    public void ThePirateFlagshipBoardedAndItsCaptainBeatenEndsTheGameWithThePirateEnding()
    {
        _OnCedar("combat", "combatButtonTransform");
        Play.Do("tap " + GamePlayer.PathOf(Play.Planet(PlanetID.Cedar)) + "/Unit New(Clone)");
        Play.Frames(10);
        // The captain's gauge is critical from 0.35 to 0.45, two slices: the needle shown between
        // their middles.
        Play.Strike(Play.GaugeX("CritBar(Clone)"), Play.GaugeX("CritBar(Clone)", 1));
        Play.CloseEvents();

        _Ending("Congratulations! You have successfully eliminated the threat of Pirates", new uint[] { 1, 0, 0, 0, 0 }, "Combat");
    }

    [Fact]
    public void TheStarEngineAssembledWithADragonGemEndsTheGameWithTheTechnologyEnding()
    {
        _OnCedar("special", "gatherButtonTransform");
        _Ending("Congratulations! Your service to science", new uint[] { 0, 1, 0, 0, 0 }, "Technology");
    }
}
