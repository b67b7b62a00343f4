using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The rules of the classes the first commit lacked, through the game's own callers.</summary>
public class RulesTests
{
    [Fact]
    public void APlanetsBuildingSlotsFillAndRefusePastCapacity()
    {
        NewPlanet planet = new NewPlanet(PlanetID.Ship, "Ship");
        List<NewBuilding> added = new List<NewBuilding>();
        while (planet.RemainingBuildingSlots > 0)
        {
            NewBuilding building = new NewBuilding("b" + added.Count);
            Assert.True(planet.AddBuilding(building));
            added.Add(building);
        }

        Assert.False(planet.AddBuilding(new NewBuilding("one too many")));
        Assert.False(planet.AddBuilding(added[0]));
        Assert.True(planet.RemoveBuilding(added[0]));
        Assert.Equal(1, planet.RemainingBuildingSlots);
        Assert.Equal(planet.TotalBuildingSlots - 1, planet.Buildings.Length);
    }

    [Fact]
    public void RaceTablesAdmitOnlyTheirRaces()
    {
        NewHero tofu = new NewHero((HeroID)0, "T", RaceID.Tofu, 10, 10, 10, true);
        Weapon plain = new Weapon((WeaponID)0, "w", 1, 1, 1, Stats.zero, null, 1, Affinity.None, null, 1);
        Weapon hotdogBane = new Weapon((WeaponID)0, "w", 1, 1, 1, Stats.zero, null, 1, Affinity.None, new RaceTable(new[] { RaceID.Hotdog }), 1);

        Assert.True(plain.IsEquippableBy(tofu));
        Assert.False(plain.IsStrongAgainst(RaceID.Hotdog));
        Assert.True(hotdogBane.IsStrongAgainst(RaceID.Hotdog));
        Assert.False(hotdogBane.IsStrongAgainst(RaceID.Tofu));
        Assert.True(new RaceTable().IsAllTrue());
        Assert.Equal(new[] { RaceID.Hotdog }, new RaceTable(new[] { RaceID.Hotdog }).GetCompatibleRaces());
    }

    [Fact]
    public void TheInventoryCountsAmountsAndRemovesNoMoreThanItHolds()
    {
        Inventory inventory = new Inventory();
        inventory.AddItem(new Resource(ResourceID.Fuel, 30));
        inventory.AddItem(new Resource(ResourceID.Fuel, 5));

        Resource removed = inventory.RemoveItem(ResourceID.Fuel, 50);

        Assert.Equal(35, removed.Amount);
        Assert.Equal(0, inventory.Amount(ResourceID.Fuel));
        Assert.False(inventory.Contains(ResourceID.Fuel));
    }

    [Fact]
    public void TheSliderClampsItsPositionAndPlacesItsThumb()
    {
        EngineLoop.Reset();
        UISlider slider = new GameObject("thumb").AddComponent<UISlider>();
        slider.Initialize(100f);

        slider.PositionPercentage = 1.5f;
        float top = slider.transform.localPosition.y;
        slider.PositionPercentage = -1f;

        Assert.Equal(0f, slider.PositionPercentage);
        Assert.Equal(top - 100f, slider.transform.localPosition.y, 3);
    }

    private class Step : EventInstant
    {
        private readonly List<string> m_log;
        private readonly string m_name;
        private readonly EventBase[] m_inserts;

        public Step(List<string> log, string name, params EventBase[] inserts)
        {
            m_log = log;
            m_name = name;
            m_inserts = inserts;
        }

        protected override void _Commence()
        {
            m_log.Add(m_name);
            foreach (EventBase inserted in m_inserts)
            {
                Insert(inserted);
            }
        }
    }

    [Fact]
    public void InsertedEventsFollowInTheOrderInserted()
    {
        List<string> log = new List<string>();
        Step d = new Step(log, "d");
        EventBase chain = new Step(log, "a", new Step(log, "b", d), null, new Step(log, "c"));

        for (EventBase ev = chain; ev != null; ev = ev.Next)
        {
            ev.Begin();
            ev.Update(Time.deltaTime);
            Assert.True(ev.IsFinished);
        }

        Assert.Equal(new[] { "a", "b", "c", "d" }, log);
    }
}
