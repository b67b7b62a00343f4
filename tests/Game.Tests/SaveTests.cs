/*
 * Checks the save slots end to end. The first test runs DataManager's Save, Initialize and Load on
 * one slot's file directly. The other tests drive the title's and the settings' buttons through
 * Play to load, delete, save and leave a game, as the player does. Slot files sit in a SavedData
 * folder under Application.persistentDataPath. The tests compare a file's bytes before and after a
 * button, or check whether the file exists. The sound flags are read back from slot 3 after a
 * return to the title.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The save slots: the save file's round trip, jobs 3 (load, continue the autosave), 4 (delete),
/// 22 (save), 23 (sound settings) and 26 (return to title), from the player's own set-up.
/// </summary>
public class SaveTests
{
    private static string _SaveFile(int slot)
    {
        // The slot number comes first in the name: slot 1 gives SavedData/1SaveData.bin under the
        // persistent data path.
        return Path.Combine(Application.persistentDataPath, "SavedData", slot + "SaveData.bin");
    }

    /// <summary>The HUD's settings, then one of their buttons.</summary>
    private static void _Settings(string button)
    {
        // The 60 frames after each tap let the settings scene open, then let the button's action
        // finish.
        Play.Do("tap Settings_button");
        Play.Frames(60);
        Play.Do("tap " + button);
        Play.Frames(60);
    }

    /// <summary>Settings "Title Button" and its confirm, then "Start Button" and a slot on the title.</summary>
    private static void _ThroughTheTitleTo(string slotButton)
    {
        _Settings("Title Button");
        // OK confirms the return to the title. The slot tapped after Start then loads a game the
        // same way Play.PastTutorial does.
        Play.Do("tap OK_button");
        Play.Frames(120);
        Play.Do("tap Start Button");
        Play.Frames(60);
        Play.Do("tap " + slotButton);
        Play.Frames(120);
    }

    /// <summary>The music playing: the title's, or the loop of the game's view (space, a planet).</summary>
    private static AudioSource _Music()
    {
        // With no GameScene instance the title's clip bg000 is taken. In the game it is en002
        // while the planet view's music is current, and en003 otherwise. Its volume shows whether
        // music is on.
        string clip = GameScene.Instance == null ? "bg000" : SoundManager.Instance.CurBGM == SoundManager.GameSoundName.BGPlanetView ? "en002" : "en003";
        return GamePlayer.FindObject("SoundBase/" + clip + "(Clone)").GetComponent<AudioSource>();
    }

    [Fact]
    public void EveryFieldOfAFreshRecordIsSavedWholeAndComesBackAsWritten()
    {
        // As the return to the title does with no slot 3 yet: its hero and item names are still null.
        Play.Title();
        DataManager data = DataManager.Instance;
        data.Load(3);
        data.IsTutorialEnabled = false;
        data.IsSFXPlaying = false;
        data.IsBGMPlaying = false;
        data.SaveSlotFrom = 2u;
        data.CurrentTurn = 17u;
        data.TasksDone[0] = 5;
        data.TasksDone[276] = 9;
        data.TasksToRemove[3] = 4;
        data.ItemIDsOwned[0] = "ResourceID.Fuel";
        data.ItemIDsOwned[99] = "WeaponID.Frying_Pan";
        data.ItemAmounts[0] = 30;
        data.ItemAmounts[99] = 2;
        data.CameraWorldPos = new Vector3(1.5f, -2f, -40f);
        data.PlanetZoomed = 7;
        data.HeroData[0] = "0,-1,0,-1,-1,-1,-1,10,10,10,1,";
        data.HeroData[7] = "3,";
        data.PlanetShrouds[50] = 1u;
        data.CombatTaskIDs[43] = 12;
        data.CombatCounters[43] = 3;
        data.DialogsDone[788] = 6u;
        data.EndingsDone[4] = 1u;

        data.Save(3);
        // Initialize between Save and Load means the asserts below read what came back from the
        // file, not the values just set in memory.
        data.Initialize();
        data.Load(3);

        Assert.False(data.IsTutorialEnabled);
        Assert.False(data.IsSFXPlaying);
        Assert.False(data.IsBGMPlaying);
        Assert.Equal(2u, data.SaveSlotFrom);
        Assert.Equal(17u, data.CurrentTurn);
        Assert.Equal(new[] { 5, 9 }, new[] { data.TasksDone[0], data.TasksDone[276] });
        Assert.Equal(4, data.TasksToRemove[3]);
        // ItemIDsOwned[1] was null before the save and returns as "", so a null name comes back
        // empty; HeroData[1] below does the same.
        Assert.Equal(new[] { "ResourceID.Fuel", "", "WeaponID.Frying_Pan" }, new[] { data.ItemIDsOwned[0], data.ItemIDsOwned[1], data.ItemIDsOwned[99] });
        Assert.Equal(new[] { 30, 2 }, new[] { data.ItemAmounts[0], data.ItemAmounts[99] });
        Assert.Equal(new Vector3(1.5f, -2f, -40f), data.CameraWorldPos);
        Assert.Equal(7, data.PlanetZoomed);
        Assert.Equal(new[] { "0,-1,0,-1,-1,-1,-1,10,10,10,1,", "", "3," }, new[] { data.HeroData[0], data.HeroData[1], data.HeroData[7] });
        Assert.Equal(1u, data.PlanetShrouds[50]);
        Assert.Equal(new[] { 12, 3 }, new[] { data.CombatTaskIDs[43], data.CombatCounters[43] });
        Assert.Equal(6u, data.DialogsDone[788]);
        // The whole array is compared, so all five endings must come back, with only index 4 set.
        Assert.Equal(new uint[] { 0, 0, 0, 0, 1 }, data.EndingsDone);
    }

    [Fact]
    public void DeletingASlotRemovesItsFileOnlyWhenConfirmed()
    {
        Play.Title();
        // Saving the fresh data on the title makes slot 1 exist, so its button reads "Load" and it
        // gets a Delete1 button.
        DataManager.Instance.Save(1);
        Play.Do("tap Start Button");
        Play.Frames(60);
        Assert.Equal("Load", Play.Text("SaveSlot1 Button/Text"));

        Play.Do("tap Delete1 Button");
        Play.Frames(60);
        // Cancel must leave the file in place; only the OK of the second try removes it.
        Play.Do("tap Cancel_button");
        Play.Frames(60);
        Assert.True(File.Exists(_SaveFile(1)));

        Play.Do("tap Delete1 Button");
        Play.Frames(60);
        Play.Do("tap OK_button");
        Play.Frames(60);
        Assert.False(File.Exists(_SaveFile(1)));
        Assert.Equal("New game", Play.Text("SaveSlot1 Button/Text"));
        // Once the slot is empty its delete button is gone, and its button offers a new game
        // again.
        Assert.Null(GamePlayer.FindObject("Delete1 Button"));
    }

    [Fact]
    public void AGameSavedByTheGameLoadsBackAsItWasAndTheAutosaveGoesOnFromTheDayItEnded()
    {
        // Tone on Prairie with two days of the observatory (task 17) ahead, sector one's fuel, Feldgrau unseen.
        Play.PastTutorial("4,17,0,-1,-1,-1,-1,40,30,30,1,", 14);
        GameManager.Instance.Inventory.AddItem(ItemBuilder.CreateInstance(ResourceID.Fuel, 120));
        PlanetBuilder.GetPlanet(PlanetID.Feldgrau).IsShrouded = true;
        // NEXT ends the day: the day goes to 1, and task 17's two days fall to one before the
        // save.
        Play.Do("tap NEXT-button");
        Play.Frames(120);
        _Settings("Save Button");
        byte[] saved = File.ReadAllBytes(_SaveFile(1));

        _ThroughTheTitleTo("SaveSlot1 Button");

        NewHero tone = UnitBuilder.GetHero(HeroID.H000);
        Assert.Equal("1", Play.Text("Next Button/Day Text"));
        Assert.Equal(new object[] { PlanetID.Prairie, 17, 1 }, new object[] { tone.CurrentLocation.ID, tone.CurrentTask.TaskID, tone.CurrentTask.DaysRemaining });
        Assert.Equal(120, GameManager.Instance.Inventory.Amount(ResourceID.Fuel));
        Assert.True(PlanetBuilder.GetPlanet(PlanetID.Feldgrau).IsShrouded);
        Assert.False(PlanetBuilder.GetPlanet(PlanetID.Vale).IsShrouded);
        Assert.Equal(new Vector3(4500f, 700f, -40f), CameraManager.Instance.GameCamera.transform.position);
        _Settings("Save Button");
        // Saving right after loading writes the same bytes, so a save read back and written again
        // loses nothing.
        Assert.Equal(saved, File.ReadAllBytes(_SaveFile(1)));

        _Settings("Title Button");
        Play.Do("tap OK_button");
        Play.Frames(120);
        Play.Do("tap Start Button");
        Play.Frames(60);
        Assert.Equal("Load autosave - Slot 1", Play.Text("SaveSlotAuto Button/Text"));
        Play.Do("tap SaveSlotAuto Button");
        Play.Frames(120);
        // The autosave comes back at day 0 with two days still left on task 17. This is the state
        // from before NEXT, not the manual save's day 1.
        Assert.Equal("0", Play.Text("Next Button/Day Text"));
        Assert.Equal(2, UnitBuilder.GetHero(HeroID.H000).CurrentTask.DaysRemaining);
    }

    [Fact]
    public void SettingsSaveWritesTheSlotButNotDuringTheTutorial()
    {
        // A game still in the tutorial: the hyperdrive (task 14) not yet found, the flag on.
        Play.PastTutorial(null, -1);
        // PastTutorial with -1 leaves no task done. Setting the flag after the load puts the game
        // back in the tutorial without reloading.
        DataManager.Instance.IsTutorialEnabled = true;
        byte[] before = File.ReadAllBytes(_SaveFile(1));
        GameManager.Instance.Inventory.AddItem(ItemBuilder.CreateInstance(ResourceID.Fuel, 120));

        _Settings("Save Button");
        // During the tutorial the save button keeps the settings scene open and leaves the file's
        // bytes as they were, so the added fuel is not saved.
        Assert.IsType<SettingsScene>(SceneManager.Instance.CurrentScene);
        Assert.Equal(before, File.ReadAllBytes(_SaveFile(1)));

        Play.Do("tap Back Button");
        Play.Frames(60);
        DataManager.Instance.IsTutorialEnabled = false;
        _Settings("Save Button");
        Assert.IsType<GameScene>(SceneManager.Instance.CurrentScene);
        DataManager.Instance.Load(1);
        // Reading slot 1 back shows the 120 fuel in the first item place, so the second save did
        // write the inventory.
        Assert.Equal(new object[] { "ResourceID.Fuel", 120 }, new object[] { DataManager.Instance.ItemIDsOwned[0], DataManager.Instance.ItemAmounts[0] });
    }

    [Fact]
    public void TheSoundButtonsTurnMusicAndEffectsOffAndTheSavedGameComesBackSilent()
    {
        Play.PastTutorial();
        // 0.4 is the music's volume while music is on, as it is again at the end of this test.
        Assert.Equal(0.4f, _Music().volume);

        _Settings("BGM Button");
        Play.Do("tap Sound Button");
        Play.Frames(30);
        // BGM and Sound each turn one flag off; with music off the clip's volume reads 0.
        Assert.Equal(new object[] { false, false, 0f }, new object[] { SoundManager.Instance.ToggleBGM, SoundManager.Instance.ToggleSFX, _Music().volume });
        Play.Do("tap Save Button");
        Play.Frames(60);

        _ThroughTheTitleTo("SaveSlot1 Button");
        Assert.Equal(new object[] { false, false, 0f }, new object[] { DataManager.Instance.IsBGMPlaying, DataManager.Instance.IsSFXPlaying, _Music().volume });

        // Effects on again, music still off: the planet's music starts silent.
        _Settings("Sound Button");
        Play.Do("tap Back Button");
        Play.Frames(60);
        Play.EnterPlanet(PlanetID.Prairie);
        // Entering Prairie switches the music to the planet view's loop, which starts at volume 0
        // because music is still off.
        Assert.Equal(new object[] { SoundManager.GameSoundName.BGPlanetView, 0f }, new object[] { SoundManager.Instance.CurBGM, _Music().volume });

        _Settings("BGM Button");
        // Turning music back on sets the planet loop to 0.4 and has it playing.
        Assert.Equal(new object[] { 0.4f, true }, new object[] { _Music().volume, _Music().isPlaying });
    }

    [Fact]
    public void TheTitleButtonAndEscapeReturnToTheTitleTheSoundFlagsKeptInSlot3()
    {
        Play.PastTutorial();
        _Settings("BGM Button");
        Play.Do("tap Title Button");
        Play.Frames(60);
        Play.Do("tap OK_button");
        Play.Frames(120);
        Assert.IsType<TitleScene>(SceneManager.Instance.CurrentScene);
        Assert.NotNull(GamePlayer.FindObject("Start Button"));
        Assert.Equal(new object[] { false, 0f }, new object[] { SoundManager.Instance.ToggleBGM, _Music().volume });
        // Initialize then Load(3) reads the flags from slot 3's file rather than from memory:
        // music off, effects still on.
        DataManager.Instance.Initialize();
        DataManager.Instance.Load(3);
        Assert.Equal(new[] { false, true }, new[] { DataManager.Instance.IsBGMPlaying, DataManager.Instance.IsSFXPlaying });

        Play.Do("tap Start Button");
        Play.Frames(60);
        Play.Do("tap SaveSlot1 Button");
        Play.Frames(120);
        // Escape in the game asks for the same OK as the title button and leads to the same title
        // screen.
        Play.Do("escape");
        Play.Frames(30);
        Play.Do("tap OK_button");
        Play.Frames(120);
        Assert.IsType<TitleScene>(SceneManager.Instance.CurrentScene);
        Assert.NotNull(GamePlayer.FindObject("Start Button"));
    }

    [Fact]
    public void TheTutorialsEndLoadedFromTheTitleShowsItsMapAndHeroesAgainAndNoNoticeOfAnUnlock()
    {
        // Slot 1 as the tutorial's end saves it, with every task the tutorial does (the travels to
        // Smores (4) and Nepturn (9) among them) and Tone's stamina grown to 41.
        Play.PastTutorial("0,-1,0,-1,-1,0,0,41,32,31,1,", 2, 3, 4, 5, 6, 7, 9, 10, 12, 13, 11, 14);
        // The "screen" command's printed output is the text the regexes below search, one object
        // per line.
        string map = Play.Do("screen");
        Assert.Equal("41", Play.Text("Panel Mover/H000/staTransform"));

        // The map of sector one's start: the Ship, Prairie and Vale, and their three routes.
        Assert.Equal(new[] { "Ship", "Prairie", "Vale" }, Regex.Matches(map, "^GameScene/World/.*/Label/Name .* \"(.*)\"$", RegexOptions.Multiline).Select(name => name.Groups[1].Value));
        Assert.Equal(3, Regex.Matches(map, "/Lines/Line").Count);
        // Neither the map text nor the notification log may mention an unlock or a find, so
        // loading the tutorial's end does not show those notices again.
        Assert.DoesNotMatch("unlocked|found", map);
        Assert.Empty(Play.Notices());
    }
}
