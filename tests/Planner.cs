using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program as its user does, each time in a fresh process, and types commands into it.
/// </summary>
public static class Planner
{
    public const string City = "ui Helsinki\nframes 10\n";

    /// <summary>
    /// What the start printed for these commands.
    /// </summary>
    public static string Run(string commands, string workingDirectory = null)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            WorkingDirectory = workingDirectory ?? AppContext.BaseDirectory,
        };
        using (Process process = Process.Start(start))
        {
            process.StandardInput.Write(commands);
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }
    }

    /// <summary>
    /// The lines of each `show` in the output.
    /// </summary>
    public static string[][] Shows(string output) =>
        output.Split("scenes: ").Skip(1).Select(show => ("scenes: " + show).Split('\n')).ToArray();

    /// <summary>
    /// The lines of a `show` typed after the commands.
    /// </summary>
    public static string[] Show(string commands) => Shows(Run(commands + "\nshow\n")).Last();

    public static string[] Lines(string[] show, string start) => show.Where(line => line.StartsWith(start)).ToArray();

    /// <summary>
    /// The line of the object at this path, or null when it isn't shown.
    /// </summary>
    public static string Line(string[] show, string path) => Lines(show, path + " [").FirstOrDefault();

    public static string Text(string[] show, string path) => Line(show, path).Split(" text=")[1];

    public static string Counter(string[] show, string name) => Text(show, "Canvas/Counter/" + name);

    public static Vector3 Position(string line)
    {
        float[] n = line.Substring(line.IndexOf("] (") + 3).Split(')')[0].Split(", ").Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
        return new Vector3(n[0], n[1], n[2]);
    }
}
