using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Job 1 (start) and job 30 (quit), from the player's own set-up.</summary>
public class StartTests
{
    [Fact]
    public void BootEndsOnTheTitleScreen()
    {
        Play.Start();
        Play.Frames(300);

        Assert.IsType<TitleScene>(SceneManager.Instance.CurrentScene);
        Assert.NotNull(GamePlayer.FindObject("Start Button"));
    }
}
