using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game in the player as a new process would (the game's statics new, a new or the same
/// save, the Splash scene) and drives it with the player's own commands.
/// </summary>
public static class Play
{
    public static readonly List<string> Output = new List<string>();
    static string save;

    public static Global Game
    {
        get { return Global.Singleton; }
    }

    /// <summary>
    /// A new player, or with restart the player of the last start coming back.
    /// </summary>
    public static void Start(bool restart = false)
    {
        Host.Reset();
        if (!restart || save == null)
        {
            save = Path.Combine(Path.GetTempPath(), "knife-test-" + Guid.NewGuid().ToString("N") + ".json");
        }
        PlayerPrefs.FilePath = save;
        lock (Output)
        {
            Output.Clear();
        }
        Host.Output = line =>
        {
            lock (Output)
            {
                Output.Add(line);
            }
        };
        const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static;
        typeof(TSingleton<Global>).GetField("s_Instance", flags).SetValue(null, null);
        typeof(EventManager).GetField("eventDictionary", flags).SetValue(null, typeof(EventManager).GetMethod("CreateEvents", flags).Invoke(null, null));
        ((System.Collections.IDictionary)typeof(AdjustTrackName).GetField("dic", flags).GetValue(null)).Clear();
        Score.Clear();
        Score.LvScoreClear();
        Scenes.Register();
        Host.LoadScene("Splash");
    }

    public static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Commands.Run(command);
        }
    }

    public static GameObject Find(string path)
    {
        return Host.FindPath(path);
    }

    public static bool Printed(string text)
    {
        lock (Output)
        {
            return Output.Exists(line => line.Contains(text));
        }
    }

    /// <summary>
    /// The lines `screen` prints now.
    /// </summary>
    public static string Screen()
    {
        int from;
        lock (Output)
        {
            from = Output.Count;
        }
        Run("screen");
        lock (Output)
        {
            return string.Join("\n", Output.GetRange(from, Output.Count - from));
        }
    }
}
