using System;
using System.IO;
using UnityEngine;

/// <summary>Start &lt;map.json&gt; &lt;script.txt&gt; [--prefs FILE] [--edit]: builds the scene, loads the map, plays the script, prints the result.</summary>
public static class Program
{
    public static int Main(string[] args)
    {
        int prefs = Array.IndexOf(args, "--prefs");
        if (args.Length < 2 || prefs == args.Length - 1)
        {
            Console.Error.WriteLine("usage: Start <map.json> <script.txt> [--prefs FILE] [--edit]");
            return 2;
        }
        // The player prefs live in FILE from run to run; without it, in memory only.
        if (prefs >= 0) PlayerPrefs.Load(Path.GetFullPath(args[prefs + 1]));
        bool edit = Array.IndexOf(args, "--edit") >= 0;
        SceneBuilder.Build(edit);
        SceneBuilder.LoadMap(File.ReadAllText(Path.GetFullPath(args[0])));
        InputScript.RunFile(Path.GetFullPath(args[1]));
        PlayerPrefs.Save(); // as Unity does on quit
        foreach (var line in SceneBuilder.Summary()) Console.WriteLine(line);
        return 0;
    }
}
