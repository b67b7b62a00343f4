using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the player does, in a fresh save folder of its own.</summary>
public static class Play
{
    public static string Start()
    {
        string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        GamePlayer.SetUpScene(folder);
        return folder;
    }

    public static void Frames(int count)
    {
        GamePlayer.Wait(count);
    }
}
