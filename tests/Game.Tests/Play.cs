using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the player does, in a fresh save folder of its own, and types its commands.</summary>
public static class Play
{
    private static readonly Dictionary<FieldInfo, object> s_firstValues = new Dictionary<FieldInfo, object>();

    /// <summary>The game's static fields as a new start of the program has them, read before any test runs.</summary>
    [ModuleInitializer]
    internal static void ReadFirstValues()
    {
        foreach (Type type in typeof(global::Main).Assembly.GetTypes())
        {
            if (type.IsGenericTypeDefinition)
            {
                continue;
            }
            RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!field.IsLiteral && !field.IsInitOnly)
                {
                    s_firstValues[field] = _Copy(field.GetValue(null));
                }
            }
        }
    }

    private static object _Copy(object value)
    {
        if (value is Array)
        {
            return ((Array)value).Clone();
        }
        if (value is ICollection && value.GetType().IsGenericType)
        {
            return Activator.CreateInstance(value.GetType(), value);
        }
        return value;
    }

    /// <summary>As a new start of the program: the game's static fields back to their first values, then the player's set-up.</summary>
    public static string Start()
    {
        foreach (KeyValuePair<FieldInfo, object> first in s_firstValues)
        {
            first.Key.SetValue(null, _Copy(first.Value));
        }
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

    /// <summary>
    /// A game past the tutorial: slot 1 saved with the tutorial off and the given tasks done (14,
    /// the hyperdrive, ends the tutorial; none given means 14 alone), Tone's save data as given,
    /// then loaded from the title as the player does.
    /// </summary>
    public static void PastTutorial(string toneData = null, params int[] tasksDone)
    {
        if (tasksDone.Length == 0)
        {
            tasksDone = new[] { 14 };
        }
        Title();
        DataManager data = DataManager.Instance;
        data.Load(1);
        data.IsTutorialEnabled = false;
        for (int i = 0; i < data.TasksDone.Length; ++i)
        {
            data.TasksDone[i] = i < tasksDone.Length ? tasksDone[i] : -1;
        }
        data.HeroData[0] = toneData;
        data.CameraWorldPos = new Vector3(4500f, 700f, -40f);
        data.Save(1);

        Do("tap Start Button");
        Frames(60);
        Do("tap SaveSlot1 Button");
        Frames(120);
    }

    /// <summary>The world object of that planet.</summary>
    public static GameObject Planet(PlanetID id)
    {
        return GameManager.Instance.GetPlanetObj(PlanetBuilder.GetPlanet(id));
    }

    /// <summary>The planet tapped once to select it and again to enter its view, as the player does.</summary>
    public static GameObject EnterPlanet(PlanetID id)
    {
        GameObject planet = Planet(id);
        for (int i = 0; i < 2; ++i)
        {
            Vector2 point = GamePlayer.ScreenPoint(planet);
            Do("tap " + point.x.ToString("R", CultureInfo.InvariantCulture) + " " + point.y.ToString("R", CultureInfo.InvariantCulture));
            Frames(i == 0 ? 30 : 120);
        }
        return planet;
    }

    /// <summary>The text shown by the active object at that path, its runs of spaces and line breaks made one space.</summary>
    public static string Text(string path)
    {
        return _Plain(GamePlayer.FindObject(path).GetComponent<TextMesh>().text);
    }

    private static string _Plain(string text)
    {
        return Regex.Replace(text, @"\s+", " ").Trim();
    }

    /// <summary>The entries of the open list (of a result pane, "Results(Clone)/..."), hidden or shown: each one's texts.</summary>
    public static List<string[]> Entries(string list = "Slider Root/Panel/Panel Mover")
    {
        List<string[]> entries = new List<string[]>();
        foreach (Transform entry in GamePlayer.FindObject(list).transform)
        {
            entries.Add(entry.GetComponentsInChildren<TextMesh>(true).Select(mesh => _Plain(mesh.text)).ToArray());
        }
        return entries;
    }

    /// <summary>The notices of the HUD's notification log ("Notifications_button"), newest first; the log closed again.</summary>
    public static List<string> Notices()
    {
        Do("tap Notifications_button");
        Frames(60);
        List<string> notices = Entries().ConvertAll(entry => entry[1]);
        Do("tap Close_button");
        Frames(60);
        return notices;
    }

    /// <summary>
    /// The events shown until the game is back, gone through as the player does: OK on a result
    /// pane, a tap anywhere on a dialogue. What each showed is returned.
    /// </summary>
    public static List<string> CloseEvents()
    {
        List<string> shown = new List<string>();
        EventBase last = null;
        for (int round = 0; round < 40; ++round)
        {
            for (int frame = 0; frame < 20; ++frame)
            {
                Frames(1);
                EventBase current = GameManager.Instance.CurrentEvent;
                if (current != null && current != last)
                {
                    shown.Add(_Shown(current));
                }
                last = current;
            }
            if (last == null)
            {
                break;
            }
            Assert.IsType<EventScene>(SceneManager.Instance.CurrentScene);
            Do(GamePlayer.FindObject("OK_button") != null ? "tap OK_button" : "tap 640 400");
        }
        return shown;
    }

    /// <summary>A dialogue's first line, a result pane's entries (each its texts in a line, all in one), any other event's type.</summary>
    private static string _Shown(EventBase shown)
    {
        EventTDialogue dialogue = shown as EventTDialogue;
        if (dialogue == null)
        {
            return shown.GetType().Name;
        }
        if (!dialogue.IsResult())
        {
            return dialogue.GetMessages[0].text;
        }
        return string.Join("; ", Entries("Results(Clone)/Slider Root/Panel/Panel Mover").Select(entry => _Plain(string.Join(" ", entry))));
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

    /// <summary>
    /// A hero dragged out of the HUD's unit list onto a planet (galaxy view: travel) or a building
    /// (planet view: a task): the list opened by its unit tab if it is not showing the heroes, then
    /// a drag from the hero's panel to the target's screen point. As on the device, the hero leaves
    /// the list only past its right edge (403 from the left), so the target must show right of it.
    /// </summary>
    public static void DragHero(HeroID hero, GameObject target)
    {
        if (!HUDManager.Instance.IsUnitListOpen())
        {
            Do("tap unitButtonTransform");
            Frames(20);
        }
        Vector2 to = GamePlayer.ScreenPoint(target);
        Do("drag Panel Mover/" + hero + " " + to.x.ToString("R", CultureInfo.InvariantCulture) + " " + to.y.ToString("R", CultureInfo.InvariantCulture));
        Frames(30);
    }

    /// <summary>
    /// The frames pass until the fight's needle shows within that span of the screen's x (in four
    /// sweeps at most), then a tap anywhere strikes.
    /// </summary>
    public static void Strike(float from, float to)
    {
        GameObject needle = GamePlayer.FindObject("CombatGauge/Slider");
        for (int i = 0; i < 600 && (GamePlayer.ScreenPoint(needle).x < from || GamePlayer.ScreenPoint(needle).x > to); ++i)
        {
            Frames(1);
        }
        Assert.InRange(GamePlayer.ScreenPoint(needle).x, from, to);
        Do("tap 640 400");
        Frames(60);
    }

    /// <summary>The screen's x of the fight gauge's part of that name, the n-th where it has several (its slices).</summary>
    public static float GaugeX(string part, int n = 0)
    {
        return EngineLoop.Objects.Where(go => go.activeInHierarchy && GamePlayer.PathOf(go).EndsWith("CombatGauge/" + part)).Select(go => GamePlayer.ScreenPoint(go).x).ElementAt(n);
    }
}
