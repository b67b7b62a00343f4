/*
 * Checks the buildings where a hero is put to work: special sites, traders, the research lab, the
 * factory and the armory. Most tests drag Tone onto a building found in a planet's view, work the
 * scene that opens with Play.Do taps and confirm. They then end days through _NextDay to read the
 * events, inventory, stats and notices that follow. Refusals are checked through _AssertRefused,
 * which compares the HUD's error sprite, together with the scene left open and whether a task was
 * set. In these tests a task's requirements leave the inventory when it starts and its rewards
 * arrive on completion, so the inventory is checked at both points.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 11 (special task), 12 (trade), 13 (research), 14 (manufacture) and 15 (equip gear), from the player's own set-up.</summary>
public class WorkshopTests
{
    /// <summary>
    /// Taps an object at its screen position, sent as text. Each coordinate is written with the
    /// round-trip format under the invariant culture, so it keeps a dot as separator and parses
    /// back to the same float whatever the machine's culture.
    /// </summary>
    private static void _Tap(GameObject obj)
    {
        Vector2 point = GamePlayer.ScreenPoint(obj);
        Play.Do("tap " + point.x.ToString("R", CultureInfo.InvariantCulture) + " " + point.y.ToString("R", CultureInfo.InvariantCulture));
    }

    /// <summary>The planet tapped twice, into its view; its building of that name.</summary>
    private static GameObject _Building(PlanetID id, string name)
    {
        // Transform.Find returns null when no child has that name, so a wrong name ends the test
        // here with a NullReferenceException.
        return Play.EnterPlanet(id).transform.Find(name).gameObject;
    }

    /// <summary>The day ended with the HUD's Next button; its events gone through, what they showed.</summary>
    private static List<string> _NextDay()
    {
        Play.Do("tap NEXT-button");
        return Play.CloseEvents();
    }

    private static void _AssertRefused(HUDManager.ErrorMessageType error)
    {
        // The expected sprite is Error_Locked offset by the error's enum value, so this needs the
        // error sprites in SpriteID to follow ErrorMessageType's order. Assert.Same checks that
        // the HUD holds that very loaded sprite, not merely an equal one.
        Assert.Same(ResourceLoader.GetResource(SpriteID.Error_Locked + (int)error), HUDManager.Instance.GetErrorMsg.sprite);
    }

    [Fact]
    public void ASpecialTaskConfirmedGivesItsItemsWithAResultPaneAndANotice()
    {
        Play.PastTutorial("4,-1,0,-1,-1,-1,-1,40,30,30,1,", 14);
        NewHero tone = UnitBuilder.GetHero(HeroID.H000);

        // Dropping Tone on the special site opens its scene at once, showing a two-turn task with
        // Poofy Mail among its rewards in slot gatherableIconTransforms2.
        Play.DragHero(HeroID.H000, _Building(PlanetID.Prairie, "special"));
        Assert.IsType<SpecialScene>(SceneManager.Instance.CurrentScene);
        Assert.Equal("TURNS: 2", Play.Text("turnsTextTransform"));
        Assert.Equal("Poofy Mail", Play.Text("gatherableIconTransforms2/text"));
        // Confirming returns to the map with task 17 set on Tone.
        Play.Do("tap gatherButtonTransform");
        Play.Frames(60);
        Assert.IsType<GameScene>(SceneManager.Instance.CurrentScene);
        Assert.Equal(17, tone.CurrentTask.TaskID);

        // The first day's events are dropped; the second day completes the two-turn task.
        _NextDay();
        Assert.Contains("Items Acquired: Copper Coins 5 x; Items Acquired: Poofy Mail 1 x", _NextDay());
        Assert.Equal(5, GameManager.Instance.Inventory.Amount(ResourceID.Copper_Coins));
        Assert.Equal(1, GameManager.Instance.Inventory.Amount(ArmorID.Poofy_Mail));
        Assert.Equal(32, tone.KNOWLEDGE);
        Assert.Contains("Tone has finished the task SpecialAction on Planet Prairie", Play.Notices());
        // Done once, the site's building leaves Prairie and frees its slot.
        Assert.Equal(new[] { "Idle Area", "Gather", "Recruit" }, PlanetBuilder.GetPlanet(PlanetID.Prairie).Buildings.Select(b => b.Name));
        Assert.Equal(3, PlanetBuilder.GetPlanet(PlanetID.Prairie).RemainingBuildingSlots);
    }

    [Fact]
    public void ASpecialTaskWithoutItsItemsIsRefused()
    {
        // Tone on Feldgrau, whose beacon (task 25) asks for 2 copper coins that the crew lacks.
        Play.PastTutorial("6,-1,0,-1,-1,-1,-1,40,30,30,1,", 14, 17);

        // Without the coins, the gather button raises the requirements error, the special scene
        // stays open, and Tone gets no task.
        Play.DragHero(HeroID.H000, _Building(PlanetID.Feldgrau, "special"));
        Play.Do("tap gatherButtonTransform");
        Play.Frames(30);

        _AssertRefused(HUDManager.ErrorMessageType.INSUFFICIENT_REQUIREMENTS);
        Assert.IsType<SpecialScene>(SceneManager.Instance.CurrentScene);
        Assert.Null(UnitBuilder.GetHero(HeroID.H000).CurrentTask);
    }

    [Fact]
    public void ATradeOfSomeTimesItsUnitPaysAndGivesThatManyTimes()
    {
        Play.PastTutorial("5,-1,0,-1,-1,-1,-1,40,30,30,1,", 14);
        Inventory inventory = GameManager.Instance.Inventory;
        // Tone on Vale, with 10 copper coins to pay from.
        inventory.AddItem(ItemBuilder.CreateInstance(ResourceID.Copper_Coins, 10));

        Play.DragHero(HeroID.H000, _Building(PlanetID.Vale, "trade"));
        Assert.IsType<TradeListScene>(SceneManager.Instance.CurrentScene);
        // The first trade, 3 coins for 25 fuel, is picked; up three times and down once make it three.
        foreach (string button in new[] { "up_button", "up_button", "up_button", "down_button" })
        {
            // The quantity starts at 1, so three ups reach 4 and the down brings it back to 3.
            Play.Do("tap Trade - 20/root/selection/Toggle_border/" + button);
            Play.Frames(10);
        }
        // A tap on the picked trade again keeps its quantity.
        Play.Do("tap Trade - 20");
        Play.Frames(10);
        // count shows what is paid, 3 coins × 3 = 9, and receiveCount shows what is received, 25
        // fuel × 3 = 75. After starting the trade, 10 − 9 = 1 coin is left.
        Assert.Equal("9", Play.Text("Trade - 20/root/selection/Toggle_border/count"));
        Assert.Equal("75", Play.Text("Trade - 20/root/selection/getBorder/receiveCount"));
        Play.Do("tap tradeButtonTransform");
        Play.Frames(60);
        Assert.Equal(1, inventory.Amount(ResourceID.Copper_Coins));

        // A one-day trade: a single day brings the begin event, completion, the 75 fuel and
        // success together.
        Assert.Equal(new[] { "EventITaskBegin", "EventITaskNextTurn", "EventITaskComplete", "Items Acquired: Fuel 75 x", "EventITaskSuccess" }, _NextDay());
        Assert.Equal(75, inventory.Amount(ResourceID.Fuel));
        Assert.Contains("Tone has finished trading with Mungo the Trader on Planet Vale", Play.Notices());
    }

    [Fact]
    public void ATradeIsRefusedWhenItsRequirementTimesTheQuantityIsNotHeldAndStopsAt9999()
    {
        Play.PastTutorial("5,-1,0,-1,-1,-1,-1,40,30,30,1,", 14);
        GameManager.Instance.Inventory.AddItem(ItemBuilder.CreateInstance(ResourceID.Copper_Coins, 5));
        Play.DragHero(HeroID.H000, _Building(PlanetID.Vale, "trade"));

        // One up tap makes the quantity 2, which costs 6 coins against the 5 held, so the trade is
        // refused and no task is set.
        Play.Do("tap Trade - 20/root/selection/Toggle_border/up_button");
        Play.Frames(10);
        Play.Do("tap tradeButtonTransform");
        Play.Frames(30);
        _AssertRefused(HUDManager.ErrorMessageType.INSUFFICIENT_REQUIREMENTS);
        Assert.Null(UnitBuilder.GetHero(HeroID.H000).CurrentTask);

        // 25 fuel a unit: 399 units give 9975, and a 400th would pass 9999.
        for (int i = 0; i < 420; ++i)
        {
            Play.Do("tap Trade - 20/root/selection/Toggle_border/up_button");
            Play.Frames(8);
        }
        // From 2, 397 more taps reach 399, and the 23 taps left change nothing. The paid count is
        // 399 × 3 = 1197.
        Assert.Equal("9975", Play.Text("Trade - 20/root/selection/getBorder/receiveCount"));
        Assert.Equal("1197", Play.Text("Trade - 20/root/selection/Toggle_border/count"));

        // Once open, the list is left by the back key.
        Play.Do("escape");
        Play.Frames(60);
        Assert.IsType<GameScene>(SceneManager.Instance.CurrentScene);
    }

    [Fact]
    public void ResearchTakesItsItemsAndOnCompletionAddsABunkAndNewTasks()
    {
        Play.PastTutorial();
        Inventory inventory = GameManager.Instance.Inventory;
        // 5 Weird Wood, against the 3 that Comfortable Living 1 asks for.
        inventory.AddItem(ItemBuilder.CreateInstance(ResourceID.Weird_Wood, 5));
        NewHero tone = UnitBuilder.GetHero(HeroID.H000);

        Play.DragHero(HeroID.H000, _Building(PlanetID.Ship, "research"));
        Assert.IsType<ResearchScene>(SceneManager.Instance.CurrentScene);
        Assert.Equal("Comfortable Living 1", Play.Text("nameTransform"));
        Assert.Equal("3 Weird Wood", Play.Text("requirementTransform/Text"));
        // Starting task 222 takes the 3 wood at once, leaving 2.
        Play.Do("tap researchButtonTransform");
        Play.Frames(60);
        Assert.Equal(222, tone.CurrentTask.TaskID);
        Assert.Equal(2, inventory.Amount(ResourceID.Weird_Wood));

        // First of two days; its events are dropped.
        _NextDay();
        // The tech researched, then the techs it opens to research.
        Assert.Equal(new[] { "EventITaskNextTurn", "EventITaskComplete", "Comfortable Living 1; Comfortable Living 2 Tech Acquired:; Notes On Life Research Front Tech Acquired:",
            "A new bunk is ready. There is room for one more crew member.", "EventITaskSuccess" }, _NextDay());
        // The new bunk raises ShipSlots to 3. The lab then offers tasks 229 and 225 in that order,
        // and the factory can now make Rotproof Board.
        Assert.Equal(3, DatabaseManager.Instance.ShipSlots);
        Assert.Equal(new[] { 229, 225 }, PlanetBuilder.GetPlanet(PlanetID.Ship).Buildings.Single(b => b.Name == "Research Lab").Tasks.Select(t => t.TaskID));
        Assert.Contains(TaskBuilder.GetManufacturables(), task => task.Product.Name == "Rotproof__Board");
        Assert.Contains("Tone has finished researching Comfortable Living 1", Play.Notices());
    }

    [Fact]
    public void ASecondResearchWhileOneRunsIsRefused()
    {
        // Tone studies the notes on life (task 225); the bunk room (229) waits in the lab.
        Play.PastTutorial("0,225,0,-1,-1,-1,-1,40,30,30,1,", 14, 222);

        // Tone already holds task 225, so the drop is refused with TASK_ASSIGNED before any
        // research scene opens, and the map stays up.
        Play.DragHero(HeroID.H000, _Building(PlanetID.Ship, "research"));

        _AssertRefused(HUDManager.ErrorMessageType.TASK_ASSIGNED);
        Assert.IsType<GameScene>(SceneManager.Instance.CurrentScene);
    }

    [Fact]
    public void ResearchIntoTheNotesOnLifeRaisesEveryHerosStamina()
    {
        Play.PastTutorial("0,225,0,-1,-1,-1,-1,40,30,30,1,", 14, 222);

        // Task 225 is already set and one day ends it, so the begin event and completion come in
        // the same list.
        Assert.Equal(new[] { "EventITaskBegin", "EventITaskNextTurn", "EventITaskComplete",
            "Notes On Life Research Front; Items Acquired: Pouch of Salt Crystals 1 x", "EventITaskSuccess" }, _NextDay());

        // Stamina is checked on H002 as well as on Tone, the hero who held the task.
        Assert.Equal(42, UnitBuilder.GetHero(HeroID.H000).STAMINA);
        Assert.Equal(31, UnitBuilder.GetHero(HeroID.H002).STAMINA);
        Assert.Equal(1, GameManager.Instance.Inventory.Amount(SpecialID.Pouch_of__Salt_Crystals));
    }

    [Fact]
    public void TheFactoryMakesTheAmountAskedOfTheTabPicked()
    {
        // The bunks (task 222) are built, so the factory also knows the Rotproof Board.
        Play.PastTutorial(null, 14, 222);
        Inventory inventory = GameManager.Instance.Inventory;
        // 8 Weird Wood, all of which the two boards will use.
        inventory.AddItem(ItemBuilder.CreateInstance(ResourceID.Weird_Wood, 8));

        Play.DragHero(HeroID.H000, _Building(PlanetID.Ship, "manufacture"));
        Assert.IsType<ManufactureScene>(SceneManager.Instance.CurrentScene);
        Assert.Equal("Bronze Spork", Play.Text("nameTransform"));
        // Bronze Spork is the first product shown. The armor tab switches to Rotproof Board, and
        // from an amount of 1, two ups and a down give 2.
        foreach (string button in new[] { "armorTabTransform", "countUpTransform", "countUpTransform", "countDownTransform" })
        {
            Play.Do("tap " + button);
            Play.Frames(10);
        }
        Assert.Equal("Rotproof Board", Play.Text("nameTransform"));
        Assert.Equal("2", Play.Text("amountTransform"));
        Play.Do("tap createButtonTransform");
        Play.Frames(60);
        // The wood leaves when the work starts: all 8 for the 2 boards.
        Assert.Equal(0, inventory.Amount(ResourceID.Weird_Wood));

        // Two days: the first list is dropped and the second holds completion and the 2 boards.
        _NextDay();
        Assert.Equal(new[] { "EventITaskNextTurn", "EventITaskComplete", "Items Acquired: Rotproof Board 2 x", "EventITaskSuccess" }, _NextDay());
        Assert.Equal(2, inventory.Amount(ArmorID.Rotproof__Board));
        Assert.Contains("Tone has finished creating Rotproof Board", Play.Notices());
    }

    [Fact]
    public void TheFactoryRefusesWhatTheInventoryCannotPayAndASecondWorkWhileOneRuns()
    {
        Play.PastTutorial();
        GameObject factory = _Building(PlanetID.Ship, "manufacture");

        Play.DragHero(HeroID.H000, factory);
        // With an empty inventory, creating the default product is refused and the factory scene
        // stays open.
        Play.Do("tap createButtonTransform");
        Play.Frames(30);
        _AssertRefused(HUDManager.ErrorMessageType.INSUFFICIENT_REQUIREMENTS);
        Assert.IsType<ManufactureScene>(SceneManager.Instance.CurrentScene);
        // The refused work is not put into the ship's factory.
        Assert.Empty(PlanetBuilder.GetPlanet(PlanetID.Ship).Buildings.Single(b => b.Name == "Factory").Tasks);

        // Escape leaves the scene. With 4 copper coins added, the same drop and create now start a
        // NewManufacture.
        Play.Do("escape");
        Play.Frames(60);
        GameManager.Instance.Inventory.AddItem(ItemBuilder.CreateInstance(ResourceID.Copper_Coins, 4));
        Play.DragHero(HeroID.H000, factory);
        Play.Do("tap createButtonTransform");
        Play.Frames(60);
        Assert.IsType<NewManufacture>(UnitBuilder.GetHero(HeroID.H000).CurrentTask);

        // A drop while that work runs is refused with TASK_ASSIGNED, and no factory scene opens.
        Play.DragHero(HeroID.H000, factory);
        _AssertRefused(HUDManager.ErrorMessageType.TASK_ASSIGNED);
        Assert.IsType<GameScene>(SceneManager.Instance.CurrentScene);
    }

    [Fact]
    public void EquipAndRemoveMoveGearBetweenTheHeroAndTheInventory()
    {
        Play.PastTutorial();
        Inventory inventory = GameManager.Instance.Inventory;
        inventory.AddItem(ItemBuilder.CreateInstance(WeaponID.Bronze_Spork, 1));
        inventory.AddItem(ItemBuilder.CreateInstance(ArmorID.Rotproof__Board, 1));
        NewHero tone = UnitBuilder.GetHero(HeroID.H000);
        GameObject armory = _Building(PlanetID.Ship, "armory");

        Play.DragHero(HeroID.H000, armory);
        // The spork is picked without opening a tab first; the armor tab then lists the board.
        foreach (string tap in new[] { "Bronze_Spork", "armorTabTransform", "Rotproof__Board" })
        {
            Play.Do("tap " + tap);
            Play.Frames(20);
        }
        Assert.Equal("Rotproof Board", Play.Text("armorNameTransform"));
        Play.Do("tap equipButtonTransform");
        Play.Frames(60);
        Assert.IsType<GameScene>(SceneManager.Instance.CurrentScene);
        Assert.Equal(WeaponID.Bronze_Spork, tone.EquippedWeapon.ID);
        Assert.Equal(ArmorID.Rotproof__Board, tone.EquippedArmor.ID);
        // The spork's 5% on stamina (40) and the board's on knowledge (30).
        Assert.Equal(new[] { 42, 31 }, new[] { tone.STAMINA, tone.KNOWLEDGE });
        // Equipping sends the gear worn before, Bread Knife and Plain Clothes, to the inventory,
        // and takes the new pieces out of it.
        Assert.Equal(new[] { 0, 0, 1, 1 }, new[] { inventory.Amount(WeaponID.Bronze_Spork), inventory.Amount(ArmorID.Rotproof__Board), inventory.Amount(WeaponID.Bread_Knife), inventory.Amount(ArmorID.Plain_Clothes) });

        Play.DragHero(HeroID.H000, armory);
        // Remove empties both slots instead of putting the old gear back, and the stats return to
        // 40 and 30. All four pieces then sit in the inventory.
        Play.Do("tap removeButtonTransform");
        Play.Frames(10);
        Assert.Null(tone.EquippedWeapon);
        Assert.Null(tone.EquippedArmor);
        Assert.Equal(new[] { 40, 30 }, new[] { tone.STAMINA, tone.KNOWLEDGE });
        Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { inventory.Amount(WeaponID.Bronze_Spork), inventory.Amount(ArmorID.Rotproof__Board), inventory.Amount(WeaponID.Bread_Knife), inventory.Amount(ArmorID.Plain_Clothes) });
    }

    [Fact]
    public void GearTheHeroCannotUseIsNotPicked()
    {
        // Tone with 20 stamina; the spork asks for 30.
        Play.PastTutorial("0,-1,0,-1,-1,0,0,20,30,30,1,");
        GameManager.Instance.Inventory.AddItem(ItemBuilder.CreateInstance(WeaponID.Bronze_Spork, 1));

        Play.DragHero(HeroID.H000, _Building(PlanetID.Ship, "armory"));
        // The spork cannot be selected: the weapon name still reads Bread Knife, and equipping
        // keeps the knife and leaves the spork in the inventory.
        Play.Do("tap Bronze_Spork");
        Play.Frames(20);
        Assert.Equal("Bread Knife", Play.Text("weaponNameTransform"));
        Play.Do("tap equipButtonTransform");
        Play.Frames(60);

        Assert.Equal(WeaponID.Bread_Knife, UnitBuilder.GetHero(HeroID.H000).EquippedWeapon.ID);
        Assert.Equal(1, GameManager.Instance.Inventory.Amount(WeaponID.Bronze_Spork));
    }

    [Fact]
    public void ATapOnTheArmoryWithNoHeroBrowsesTheCrewAndTheGear()
    {
        Play.PastTutorial();
        GameManager.Instance.Inventory.AddItem(ItemBuilder.CreateInstance(WeaponID.Bronze_Spork, 1));

        // A plain tap, not a hero drop, opens the armory in browse mode, listing the crew under
        // Units with each hero's weapon and armor.
        _Tap(_Building(PlanetID.Ship, "armory"));
        Play.Frames(60);
        Assert.IsType<ArmoryScene>(SceneManager.Instance.CurrentScene);
        Assert.Equal("Units", Play.Text("selectLabelTransform"));
        Assert.Equal(new[] { "Tone", "Bread Knife", "Plain Clothes" }, new[] { "Name", "weaponName", "armorName" }.Select(part => Play.Text("Panel Mover/Tone/root/" + part)));

        Play.Do("tap weaponTabTransform");
        Play.Frames(20);
        Play.Do("tap Bronze_Spork");
        Play.Frames(20);
        Assert.Equal("Bronze Spork", Play.Text("itemNameTransform"));
        Assert.StartsWith("ATK: 18", Play.Text("specBoxTransform/Text"));
        // Equip in this mode changes nothing: the armory scene stays open and the spork remains in
        // the inventory.
        Play.Do("tap equipButtonTransform");
        Play.Frames(60);
        Assert.IsType<ArmoryScene>(SceneManager.Instance.CurrentScene);
        Assert.Equal(1, GameManager.Instance.Inventory.Amount(WeaponID.Bronze_Spork));
    }
}
