/*
 * Drives the title screen's secondary screens, each test starting from Play.Title. Text commands
 * go through Play.Do, and Play.Frames advances the game so that each screen change completes. Each
 * test then checks SceneManager's current scene and objects found by hierarchy path. The credits,
 * legal links, encyclopedia tabs and scrolling, and achievements tabs are covered, and each test
 * checks that it returns to the screen it came from. The legal-links test replaces Console.Out
 * with a StringWriter, so its check relies on link opening being written to the console.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Jobs 24 (credits), 25 (EULA, privacy), 27 (encyclopedia) and 28 (achievements), from the title screen.</summary>
public class ScreensTests
{
    [Fact]
    public void CreditsScrollAndATapLeavesThem()
    {
        Play.Title();
        Play.Do("tap Options Button");
        Play.Frames(60);

        Play.Do("tap Credits Button");
        Play.Frames(30);

        Assert.IsType<CreditsScene>(SceneManager.Instance.CurrentScene);
        Assert.Equal("Avery Stone", GamePlayer.FindObject("Project Manager/Avery Stone").GetComponent<TextMesh>().text);
        // The credits root's height is sampled, then sampled again 60 frames later: the assert
        // requires the scroll to move it upward over time.
        Transform credits = GamePlayer.FindObject("CreditsScene/Root(Clone)").transform;
        float y = credits.position.y;
        Play.Frames(60);
        Assert.True(credits.position.y > y);

        // The tap goes to a bare screen point rather than a named button, so it checks that a tap
        // anywhere leaves the credits and returns to the settings screen.
        Play.Do("tap 640 400");
        Play.Frames(10);

        Assert.IsType<SettingsScene>(SceneManager.Instance.CurrentScene);
        // Leaving the credits must also remove their objects, not merely switch the current scene.
        Assert.Null(GamePlayer.FindObject("Project Manager/Avery Stone"));
    }

    [Fact]
    public void EulaAndPrivacyHandTheirAddressesToTheDevice()
    {
        Play.Title();
        Play.Do("tap Options Button");
        Play.Frames(60);
        // The real writer is kept so that finally can restore it even if a tap throws; otherwise
        // later tests would keep writing into this StringWriter.
        TextWriter console = Console.Out;
        StringWriter device = new StringWriter();
        Console.SetOut(device);
        try
        {
            Play.Do("tap EULA Button");
            Play.Frames(70);
            Play.Do("tap Privacy Policy Button");
            Play.Frames(10);
        }
        finally
        {
            Console.SetOut(console);
        }

        // Both links must reach the console, and the settings screen stays current because opening
        // a link does not change scene.
        Assert.Contains("OpenURL http://studio.example/legal/eula.php", device.ToString());
        Assert.Contains("OpenURL http://www.studio.example/legal/mobile_privacy_policy.php", device.ToString());
        Assert.IsType<SettingsScene>(SceneManager.Instance.CurrentScene);
    }

    [Fact]
    public void EncyclopediaTabsListTheirEntriesAndScroll()
    {
        Play.Title();
        Play.Do("tap Encyclopedia Button");
        Play.Frames(60);
        Assert.IsType<EncyclopediaScene>(SceneManager.Instance.CurrentScene);

        // These arrays are parallel: firstTitles[i] is the title expected first after tapping
        // tabs[i], so the two must keep the same length and order.
        string[] tabs = { "Planets_button", "Resource_button", "Tech_button", "Tools_button", "Armor_button", "Weapons_button", "Races_button", "Specials_button" };
        string[] firstTitles = { "Ship", "Fuel", "Stardust Bomb", "Torch", "Plain Clothes", "Bread Knife", "Tofu", "Dog Skull" };
        for (int i = 0; i < tabs.Length; ++i)
        {
            Play.Do("tap " + tabs[i]);
            Play.Frames(20);
            // As these asserts use it, each entry is a string array holding the title at index 0
            // and the description at index 1.
            List<string[]> entries = Play.Entries();
            Assert.Equal(firstTitles[i], entries[0][0]);
            Assert.All(entries, entry => Assert.False(string.IsNullOrEmpty(entry[1])));
        }
        // The loop ends with the last tab selected, so this checks that tab's first description
        // and, on the next line, the first panel's sprite.
        Assert.Equal("A different kind of dog.", Play.Entries()[0][1]);
        Assert.Equal("special_0000-dog-skull", GamePlayer.FindObject("Panel Mover").transform.GetChild(0).FindChild("Sprite").GetComponent<SpriteRenderer>().sprite.name);

        Play.Do("tap Planets_button");
        Play.Frames(20);
        Transform mover = GamePlayer.FindObject("Panel Mover").transform;
        float y = mover.position.y;
        // No frames pass between the drag and the assert, so the list must move within the drag
        // command itself.
        Play.Do("drag Scroll_area/Down 640 0");
        Assert.True(mover.position.y > y);

        Play.Do("escape");
        Play.Frames(30);
        Assert.IsType<TitleScene>(SceneManager.Instance.CurrentScene);
    }

    [Fact]
    public void AnEncyclopediaListDraggedUpMovesAsFarAsTheFinger()
    {
        Play.Title();
        Play.Do("tap Encyclopedia Button");
        Play.Frames(60);
        Play.Do("tap Planets_button");
        Play.Frames(20);

        Transform mover = GamePlayer.FindObject("Panel Mover").transform;
        // The drag starts at the list panel's screen position; Invariant keeps a '.' decimal
        // separator whatever the culture, so the command's numbers parse.
        Vector2 from = GamePlayer.ScreenPoint(mover.parent.gameObject);
        float y = mover.position.y;
        Play.Do(FormattableString.Invariant($"drag Slider Root/Panel {from.x} {from.y + 60f}"));
        Play.Frames(30);

        // The assert requires a 60-unit screen drag to move the list 60 world units, compared to
        // two decimal places.
        Assert.Equal(y + 60f, mover.position.y, 2);
    }

    [Fact]
    public void TheHudsEncyclopediaLeavesBackToTheGame()
    {
        Play.PastTutorial();

        Play.Do("tap Encyclopedia_button");
        Play.Frames(60);
        Assert.IsType<EncyclopediaScene>(SceneManager.Instance.CurrentScene);

        Play.Do("escape");
        Play.Frames(60);
        Assert.IsType<GameScene>(SceneManager.Instance.CurrentScene);
    }

    [Fact]
    public void AchievementsTabsListTheirPanels()
    {
        Play.Title();
        Play.Do("tap Achievements Button");
        Play.Frames(60);
        Assert.IsType<AchievementScene>(SceneManager.Instance.CurrentScene);
        Assert.Equal(8, Play.Entries().Count);
        Assert.Equal("Achievement 1", Play.Entries()[0][0]);

        Play.Do("tap Endings_button");
        Play.Frames(20);
        // ConvertAll keeps only the titles, so the endings tab must list exactly these seven in
        // this order.
        Assert.Equal(new[] { "Technology", "Exploration", "Domination", "Wealth", "Peace", "Mediocrity", "Defeat" }, Play.Entries().ConvertAll(entry => entry[0]));

        Play.Do("tap Other_button");
        Play.Frames(20);
        Assert.Equal("Mary had a..", Play.Entries()[0][0]);

        Play.Do("tap Back Button");
        Play.Frames(30);
        Assert.IsType<TitleScene>(SceneManager.Instance.CurrentScene);
    }
}
