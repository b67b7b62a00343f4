/*
 * Checks start-up and quitting: Play.Title must leave the title scene current with its four main
 * buttons present and a test.db under Application.persistentDataPath. Escape on the title must set
 * EngineLoop.QuitRequested.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Job 1 (start) and job 30 (quit), from the player's own set-up.</summary>
public class StartTests
{
    [Fact]
    public void BootEndsOnTheTitleScreen()
    {
        Play.Title();

        Assert.IsType<TitleScene>(SceneManager.Instance.CurrentScene);
        foreach (string button in new[] { "Start Button", "Options Button", "Achievements Button", "Encyclopedia Button" })
        {
            Assert.NotNull(GamePlayer.FindObject(button));
        }
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "test.db")));
    }

    [Fact]
    public void EscapeOnTheTitleQuits()
    {
        Play.Title();

        Play.Do("escape");

        Assert.True(EngineLoop.QuitRequested);
    }
}
