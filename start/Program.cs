using System;
using System.IO;
using UnityEngine;

/// <summary>Start &lt;map.json&gt; &lt;script.txt&gt; [--edit]: builds the scene, loads the map, plays the script, prints the result.</summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.Error.WriteLine("usage: Start <map.json> <script.txt> [--edit]");
            return 2;
        }
        bool edit = Array.IndexOf(args, "--edit") >= 0;
        SceneBuilder.Build(edit);
        SceneBuilder.LoadMap(File.ReadAllText(Path.GetFullPath(args[0])));
        InputScript.RunFile(Path.GetFullPath(args[1]));
        foreach (var line in SceneBuilder.Summary()) Console.WriteLine(line);
        return 0;
    }
}
