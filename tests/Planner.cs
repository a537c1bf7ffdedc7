using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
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
    /// The lines of a `show` typed after the commands.
    /// </summary>
    public static string[] Show(string commands)
    {
        string output = Run(commands + "\nshow\n");
        return output.Substring(output.LastIndexOf("scenes: ")).Split('\n');
    }

    /// <summary>
    /// The line of the object at this path, or null when it isn't shown.
    /// </summary>
    public static string Line(string[] show, string path) => show.FirstOrDefault(line => line.StartsWith(path + " ["));
}
