using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the player does, in a fresh save folder of its own, and types its commands.</summary>
public static class Play
{
    public static string Start()
    {
        string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        GamePlayer.SetUpScene(folder);
        return folder;
    }

    /// <summary>Started and booted to the title screen.</summary>
    public static string Title()
    {
        string folder = Start();
        Frames(200);
        return folder;
    }

    /// <summary>Booted to the title, then a new game begun in the empty slot 1: "Start Button", "SaveSlot1 Button".</summary>
    public static string NewGame()
    {
        string folder = Title();
        Do("tap Start Button");
        Frames(60);
        Do("tap SaveSlot1 Button");
        Frames(120);
        return folder;
    }

    public static void Frames(int count)
    {
        GamePlayer.Wait(count);
    }

    /// <summary>A command as the player types it; what it prints is returned.</summary>
    public static string Do(string command)
    {
        StringWriter output = new StringWriter();
        GamePlayer.Do(command, output);
        return output.ToString();
    }
}
