using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Job 29 (the story: unlocks and endings), from the player's own set-up.</summary>
public class StoryTests
{
    /// <summary>"END TURN", then every dialogue and result pane of the turn tapped through, back to the galaxy.</summary>
    private static void _EndTurn()
    {
        Play.Do("tap NEXT-button");
        Play.Frames(60);
        for (int i = 0; i < 20 && SceneManager.Instance.CurrentScene is EventScene; ++i)
        {
            Play.Do(GamePlayer.FindObject("Results(Clone)/OK_button") != null ? "tap Results(Clone)/OK_button" : "tap 640 400");
            Play.Frames(40);
        }
    }

    /// <summary>The notices of the HUD's log ("Notifications_button"), those scrolled out of sight too.</summary>
    private static List<string> _Notices()
    {
        Play.Do("tap Notifications_button");
        Play.Frames(60);
        List<string> notices = new List<string>();
        foreach (TextMesh mesh in GamePlayer.FindObject("NotificationScene").GetComponentsInChildren<TextMesh>(true))
        {
            notices.Add(mesh.text.Replace("\n", " "));
        }
        return notices;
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
        List<string> notices = _Notices();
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

        Assert.IsType<NotificationScene>(SceneManager.Instance.CurrentScene);
        Assert.StartsWith("Congratulations! A new galaxy", GamePlayer.FindObject("Small(Clone)/Text/Text").GetComponent<TextMesh>().text.Replace("\n", " "));
        data.Load(3);
        Assert.Equal(new uint[] { 1, 0, 1, 0, 0 }, data.EndingsDone);

        Play.Do("tap OK_button");
        Play.Frames(60);

        Assert.IsType<TitleScene>(SceneManager.Instance.CurrentScene);
        Assert.NotNull(GamePlayer.FindObject("Title Ilustration foreground/Combat"));
        Assert.NotNull(GamePlayer.FindObject("Title Ilustration foreground/Exploration"));
        Assert.Null(GamePlayer.FindObject("Title Ilustration foreground/Technology"));
    }
}
