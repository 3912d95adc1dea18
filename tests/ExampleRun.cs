using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

/// <summary>Plays the example program in a process of its own, with a save file of its own.</summary>
public sealed class ExampleRun
{
    public readonly string SaveFile = Path.Combine(Path.GetTempPath(), "example-save-" + Guid.NewGuid() + ".txt");

    /// <summary>Feeds the commands, one a line, and returns all that the run printed.</summary>
    public string Play(string commands, string arguments = "")
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Example.dll") + "\" " + arguments)
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        start.Environment["SECURE_PLAYER_PREFS_FILE"] = SaveFile;
        using Process process = Process.Start(start);
        process.StandardInput.Write(commands.Replace("; ", "\n"));
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output;
    }

    /// <summary>What each `show` printed, in order.</summary>
    public static string[] Shows(string output) =>
        output.Split("> show\n").Skip(1).Select(s => s.Split("\n> ")[0]).ToArray();
}
