/*
 * Drives the game through its HUD from a save past the tutorial, and checks what ending a day, the
 * notification log, the inventory screen and the SOS button leave behind. Each test seeds the crew
 * with Play.PastTutorial or Play.NewGame. It then sends taps or drags through Play.Do and
 * Play.DragHero, and lets frames pass with Play.Frames before reading labels, scenes and the
 * GameManager, DataManager and SceneManager instances. Events raised at a day's end are dismissed
 * with Play.CloseEvents, which returns what they showed, so the assertions that follow see the map
 * again. The autosave is checked only for whether its file exists, and is read back through
 * DataManager.Load to compare the saved turn with the live one.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Jobs 17 (cancel a task), 18 (end the turn), 19 (notification log), 20 (inventory) and 21 (SOS refuel), from the player's own set-up.</summary>
public class TurnTests
{
    /// <summary>Tone on Prairie, exploring the old observatory (task 17, two days), not yet begun.</summary>
    private const string TONE_EXPLORING = "4,17,0,-1,-1,-1,-1,40,30,30,1,";

    /// <summary>
    /// Path where the day's autosave is expected: 0SaveData.bin under SavedData in Unity's
    /// persistent data folder. The checks that it is absent rely on no such file being there before
    /// the day ends.
    /// </summary>
    private static string _Autosave
    {
        get { return Path.Combine(Application.persistentDataPath, "SavedData", "0SaveData.bin"); }
    }

    [Fact]
    public void TheNextButtonSavesEndsTheDayAndShowsTheEventsDueInOrder()
    {
        Play.PastTutorial(TONE_EXPLORING, 14);
        NewHero tone = UnitBuilder.GetHero(HeroID.H000);
        NewTask observatory = tone.CurrentTask;
        // Two days remain at the start, and each Next tap takes one, so the task ends on the
        // second tap.
        Assert.Equal(2, observatory.DaysRemaining);

        // First tap: the task begins and runs its first day, the day label moves from 0 to 1, and
        // the autosave file appears.
        Play.Do("tap NEXT-button");
        Assert.Equal(new[] { "EventITaskBegin", "EventITaskNextTurn" }, Play.CloseEvents());
        Assert.Equal("1", Play.Text("Next Button/Day Text"));
        Assert.Equal(1, observatory.DaysRemaining);
        Assert.True(File.Exists(_Autosave));

        Play.Do("tap NEXT-button");
        // Second tap finishes the task and shows, in this order, completion, both item rewards
        // joined on one line, a story text, success, and then the Feldgrau notice.
        Assert.Equal(new[] { "EventITaskNextTurn", "EventITaskComplete", "Items Acquired: Copper Coins 5 x; Items Acquired: Poofy Mail 1 x",
            "Tucked among the star charts: a page of hyperdrive plans, marked Alpha!", "EventITaskSuccess",
            "A beacon is blinking on Feldgrau. Worth a look." }, Play.CloseEvents());
        Assert.IsType<GameScene>(SceneManager.Instance.CurrentScene);
        Assert.Equal("2", Play.Text("Next Button/Day Text"));
        // Completion unlinks Tone from the task, and the 5 copper coins it gave are in the shared
        // inventory.
        Assert.Null(tone.CurrentTask);
        Assert.Equal(5, GameManager.Instance.Inventory.Amount(ResourceID.Copper_Coins));

        // The autosave holds the day that was ended, as it stood when Next was tapped.
        DataManager.Instance.Load(0);
        // Turn 1, not 2, is read back from the file the second tap wrote, and Tone's record still
        // shows 1 in its third field, where the starting record had 0.
        Assert.Equal(1u, DataManager.Instance.CurrentTurn);
        Assert.StartsWith("4,17,1,", DataManager.Instance.HeroData[0]);
    }

    [Fact]
    public void AnIdleCrewEndsTheDayOnlyWithASecondTapWithinThreeSeconds()
    {
        Play.PastTutorial();

        // A first tap alone does not end the day for an idle crew.
        Play.Do("tap NEXT-pending");
        // With 190 frames between them, the second tap counts as a new first tap, so the turn
        // stays at 0.
        Play.Frames(190);
        Play.Do("tap NEXT-pending");
        Play.Frames(10);
        Assert.Equal(0u, GameManager.Instance.CurrentTurn);

        // This tap comes 10 frames after the previous one, so the pair ends the day and the turn
        // becomes 1.
        Play.Do("tap NEXT-pending");
        Play.Frames(10);
        Assert.Equal(1u, GameManager.Instance.CurrentTurn);
    }

    [Fact]
    public void AGatheringThatWaitsForItsTapHoldsTheDay()
    {
        // Tone's two days of picking cotton on Prairie (task 84) are done; the tap-tile game waits.
        Play.PastTutorial("4,84,2,-1,4,-1,-1,40,30,30,1,", 14);

        // While the tap-tile game is still owed, the Next button is found as NEXT-error. Tapping
        // it must end nothing: there is no new turn, no event and no autosave.
        Play.Do("tap NEXT-error");
        Play.Frames(30);

        Assert.Equal(0u, GameManager.Instance.CurrentTurn);
        Assert.Null(GameManager.Instance.CurrentEvent);
        Assert.False(File.Exists(_Autosave));
    }

    [Fact]
    public void TheTutorialsFirstDayEndsWithNoAutosave()
    {
        Play.NewGame();
        List<string> steps = new List<string>();
        // Tutorial script: 12 taps at screen point 640,400, then the unit panel and two more such
        // taps, then Tone dragged to Erth, three taps, travel and Next. 90 frames follow every
        // step.
        steps.AddRange(Enumerable.Repeat("tap 640 400", 12));
        steps.AddRange(new[] { "tap unitButtonTransform", "tap 640 400", "tap 640 400", "drag Tone to Erth" });
        steps.AddRange(Enumerable.Repeat("tap 640 400", 3));
        steps.AddRange(new[] { "tap travelButtonTransform", "tap NEXT-button" });
        foreach (string step in steps)
        {
            if (step == "drag Tone to Erth")
            {
                // The drag goes to Erth's planet object through Play.DragHero.
                Play.DragHero(HeroID.H000, GameManager.Instance.GetPlanetObj(PlanetBuilder.GetPlanet(PlanetID.Erth)));
            }
            else
            {
                // Every other step must return an empty string from Play.Do, so the test stops at
                // the first step that returns anything else.
                Assert.Equal("", Play.Do(step));
            }
            Play.Frames(90);
        }

        // The first day ends on turn 1 with the tutorial still enabled, and no autosave file is
        // written for it.
        Assert.True(DataManager.Instance.IsTutorialEnabled);
        Assert.Equal(1u, GameManager.Instance.CurrentTurn);
        Assert.False(File.Exists(_Autosave));
    }

    [Fact]
    public void TheNotificationLogListsTheNoticesNewestFirstWithTheirDays()
    {
        Play.PastTutorial(TONE_EXPLORING, 14);
        // Two days are ended as in the first test and their events cleared, so the log holds the
        // notices of that run.
        Play.Do("tap NEXT-button");
        Play.CloseEvents();
        Play.Do("tap NEXT-button");
        Play.CloseEvents();

        Play.Do("tap Notifications_button");
        Play.Frames(60);

        Assert.IsType<NotificationScene>(SceneManager.Instance.CurrentScene);
        List<string[]> entries = Play.Entries();
        // Newest first: the route unlock is at the top and Tone's task completion, the oldest, is
        // at the bottom, though all three carry Day: 2. Each entry is the day label followed by
        // the text.
        Assert.Equal(new[] { "Day: 2", "A route between Prairie and Feldgrau has been unlocked!" }, entries[0]);
        Assert.Contains(entries, entry => entry[0] == "Day: 2" && entry[1] == "Planet Feldgrau has been found!");
        Assert.Equal(new[] { "Day: 2", "Tone has finished the task SpecialAction on Planet Prairie" }, entries[entries.Count - 1]);

        Play.Do("tap Close_button");
        Play.Frames(60);
        Assert.IsType<GameScene>(SceneManager.Instance.CurrentScene);
    }

    [Fact]
    public void TheInventoryListsEachTabsItemsAndSortsThem()
    {
        Play.PastTutorial();
        Inventory inventory = GameManager.Instance.Inventory;
        // Nine items spread over four tabs: five resources, a weapon and an armor for Equipment,
        // one tool and one special item.
        inventory.AddItem(ItemBuilder.CreateInstance(ResourceID.Weird_Wood, 12));
        inventory.AddItem(ItemBuilder.CreateInstance(ResourceID.Fuel, 30));
        inventory.AddItem(ItemBuilder.CreateInstance(ResourceID.Copper_Coins, 5));
        inventory.AddItem(ItemBuilder.CreateInstance(ResourceID.Stardust, 7));
        inventory.AddItem(ItemBuilder.CreateInstance(ResourceID.Azurite, 1));
        inventory.AddItem(ItemBuilder.CreateInstance(WeaponID.Sticks_For__Chopping, 1));
        inventory.AddItem(ItemBuilder.CreateInstance(ArmorID.Poofy_Mail, 2));
        inventory.AddItem(ItemBuilder.CreateInstance(ToolID.Torch, 2));
        inventory.AddItem(ItemBuilder.CreateInstance(SpecialID.Dog_Skull, 1));

        Play.Do("tap Inventory_button");
        Play.Frames(60);
        Assert.IsType<InventoryScene>(SceneManager.Instance.CurrentScene);
        // Four items a row, by name.
        Assert.Equal(new[] { "Azurite", "1 pcs.", "Copper Coins", "5 pcs.", "Fuel", "30 pcs.", "Stardust", "7 pcs." }, Play.Entries()[0]);
        // Weird Wood, fifth by name, starts the second row.
        Assert.Equal(new[] { "Weird Wood", "12 pcs." }, Play.Entries()[1]);

        string[] tabs = { "Equipment_button", "Tools_button", "Special_button" };
        // tabs and rows are paired by index. The Special row holds only a name, so Dog Skull shows
        // no count.
        string[][] rows = { new[] { "Poofy Mail", "2 pcs.", "Sticks For Chopping", "1 pcs." }, new[] { "Torch", "2 pcs." }, new[] { "Dog Skull" } };
        for (int i = 0; i < tabs.Length; ++i)
        {
            Play.Do("tap " + tabs[i]);
            Play.Frames(20);
            Assert.Equal(rows[i], Play.Entries()[0]);
        }

        // Back to the resource tab, then the sort menu's Quantity option, which also changes the
        // button's label.
        Play.Do("tap Resource_button");
        Play.Do("tap Sort_button");
        Play.Frames(20);
        Play.Do("tap Quantity");
        Play.Frames(20);
        Assert.Equal("Qty.", Play.Text("Sort_button/Text"));
        // Ascending by amount, 1, 5, 7, 12 and then 30, which moves Fuel from third place into the
        // second row.
        Assert.Equal(new[] { "Azurite", "1 pcs.", "Copper Coins", "5 pcs.", "Stardust", "7 pcs.", "Weird Wood", "12 pcs." }, Play.Entries()[0]);
        Assert.Equal(new[] { "Fuel", "30 pcs." }, Play.Entries()[1]);

        Play.Do("tap Back Button");
        Play.Frames(60);
        Assert.IsType<GameScene>(SceneManager.Instance.CurrentScene);
    }

    [Fact]
    public void SosRationsForSomeDaysAndGivesThirtyFuelADay()
    {
        Play.PastTutorial();
        // The fuel label starts at 0.
        Assert.Equal("0", Play.Text("Fuel/Fuel Text"));

        Play.Do("tap SOS-Button");
        Play.Frames(60);

        // The number of days is read from the message rather than fixed. The pattern takes a
        // single digit, so more than 9 days would not match and the test would fail here.
        Match message = Regex.Match(Play.Text("Dialog(Clone)/Textbox/Text"), @"^After (\d) days of rationing, you have acquired (\d+) units of Fuel!$");
        Assert.True(message.Success);
        int days = int.Parse(message.Groups[1].Value);
        // 30 fuel a day: for example 3 days give 90, and the day label then reads 3, since the
        // game stood at day 0.
        Assert.Equal(days * 30, int.Parse(message.Groups[2].Value));
        Play.CloseEvents();
        Assert.Equal(days.ToString(), Play.Text("Next Button/Day Text"));
        Assert.Equal((days * 30).ToString(), Play.Text("Fuel/Fuel Text"));
        Assert.Equal(days * 30, GameManager.Instance.Inventory.Amount(ResourceID.Fuel));
    }

    [Fact]
    public void AHeroDroppedOnTheIdleAreaLeavesTheTaskAndItsRequirementsComeBack()
    {
        // Tone idle on Prairie, with the space cotton that Fizz asks for (task 18).
        Play.PastTutorial("4,-1,0,-1,-1,0,0,40,30,30,1,");
        Inventory inventory = GameManager.Instance.Inventory;
        inventory.AddItem(ItemBuilder.CreateInstance(ResourceID.Space__Cotton, 2));
        GameObject prairie = Play.EnterPlanet(PlanetID.Prairie);
        Play.DragHero(HeroID.H000, prairie.transform.Find("recruit").gameObject);
        // The drop on the recruit building and the recruit button take the 2 cotton at once,
        // before any day ends.
        Play.Do("tap recruitButtonTransform");
        Play.Frames(60);
        NewHero tone = UnitBuilder.GetHero(HeroID.H000);
        NewTask recruit = tone.CurrentTask;
        Assert.IsType<NewRecruit>(recruit);
        Assert.Equal(0, inventory.Amount(ResourceID.Space__Cotton));

        // Dropping Tone on the idle building cancels the task. Hero and task are unlinked both
        // ways, Tone stays on Prairie, and the 2 cotton come back.
        Play.DragHero(HeroID.H000, prairie.transform.Find("idle").gameObject);

        Assert.Null(tone.CurrentTask);
        Assert.Null(recruit.AssignedHero);
        Assert.Equal(PlanetID.Prairie, tone.CurrentLocation.ID);
        Assert.Equal(2, inventory.Amount(ResourceID.Space__Cotton));
    }

    [Fact]
    public void AHeroDraggedJustAfterAHudWindowClosedTravelsAndTheCameraStays()
    {
        Play.PastTutorial();
        // 100 fuel pays for the travel. The unit panel, then Settings and Back, leave the HUD just
        // after a window has closed.
        GameManager.Instance.Inventory.AddItem(ItemBuilder.CreateInstance(ResourceID.Fuel, 100));
        Play.Do("tap unitButtonTransform");
        Play.Frames(20);
        Play.Do("tap Settings_button");
        Play.Frames(60);
        Play.Do("tap Back Button");
        Play.Frames(60);

        // Dragged straight after, Tone must still reach Prairie and get a NewTravel task. The
        // camera must stand at the fixed position checked below, not one moved by the drag.
        Play.DragHero(HeroID.H000, Play.Planet(PlanetID.Prairie));
        Play.Do("tap travelButtonTransform");
        Play.Frames(60);

        Assert.IsType<NewTravel>(UnitBuilder.GetHero(HeroID.H000).CurrentTask);
        Assert.Equal(new Vector3(4500f, 700f, -40f), CameraManager.Instance.GameCamera.transform.position);
    }
}
