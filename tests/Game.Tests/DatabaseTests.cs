/*
 * Boots the game to the title through Play.Title, which first puts the game's static fields back
 * to their first values and gives the game a new save folder. It then checks that what the start
 * read from the database reached its readers: planets and a hero through the builders, a weapon's
 * attack, one of DatabaseManager's routes, and the items of one task's requirements and another
 * task's rewards.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The start copies test.db and reads it: the builders and the task look-ups hold the rows written.</summary>
public class DatabaseTests
{
    [Fact]
    public void TheStartFillsTheBuildersAndTheTaskLookUpsFromTheDatabase()
    {
        Play.Title();

        // Checked first, so a start that could not read the database fails on its logged error
        // rather than on a later look-up.
        Assert.DoesNotContain(Debug.Errors, e => e.Contains("Sqlite") || e.Contains("database"));
        Assert.Equal("Ship", PlanetBuilder.GetPlanet(PlanetID.Ship).Name);
        Assert.Equal("Erth", PlanetBuilder.GetPlanet((PlanetID)1).Name);
        Assert.Equal("Tone", UnitBuilder.GetHero((HeroID)0).Name);
        Assert.Single(UnitBuilder.GetUnlockedHeroList());
        Assert.Equal(10f, ItemBuilder.CreateInstance((WeaponID)0, 1).Attack);
        DatabaseManager.RouteDB route = DatabaseManager.Instance.GetPossibleRoutes().Single(r => r.routeID == 1);
        Assert.Equal((PlanetID)1, route.second);
        Assert.Equal(2, route.distance);

        Requirements requirements = DatabaseManager.Instance.GetTaskNonStatRequirements(12);
        Rewards rewards = DatabaseManager.Instance.GetTaskNonStatRewards(3);

        Assert.Equal(new[] { ResourceID.Stardust.ToString() + ":1" }, requirements.items.Select(i => ((Resource)i).ID + ":" + i.Amount));
        Assert.Equal(new[] { "Fuel:30", "Stardust:3" }, rewards.items.Select(i => ((Resource)i).ID + ":" + i.Amount));
    }
}
