// Stands in for the Unity player (scenes built in code): starts at Splash and runs typed commands until the input ends.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--save")
            {
                PlayerPrefs.FilePath = args[i + 1];
            }
        }
        Scenes.Register();
        Host.LoadScene("Splash");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
            {
                continue;
            }
            Host.Output("> " + line);
            try
            {
                Commands.Run(line);
            }
            catch (Exception e)
            {
                // As in Unity, an exception in a script is logged and the player goes on.
                Debug.LogException(e);
            }
        }
    }
}
