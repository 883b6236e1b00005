using System;
using UnityEngine;

/// <summary>
/// The engine host: registers the scene builders, loads "Menu", then runs the typed commands.
/// Options: --prefs FILE (the PlayerPrefs file; a new file is a new player), --seed N.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string prefs = "playerprefs.json";
        int seed = Environment.TickCount;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
            else if (args[i] == "--seed" && i + 1 < args.Length && int.TryParse(args[i + 1], out seed)) i++;
            else
            {
                Console.Error.WriteLine("usage: Example [--prefs FILE] [--seed N]");
                return 2;
            }
        }
        PlayerPrefs.Open(prefs);
        UnityEngine.Random.InitState(seed);
        var host = new Host();
        host.Start();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            host.Execute(line);
        }
        if (!Engine.QuitRequested) Application.Quit();
        return 0;
    }
}
