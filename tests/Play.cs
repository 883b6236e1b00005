using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Runs the start (the example host) as a user does: commands are typed on its standard input and
/// what it prints comes back. A session answers each command with the lines it printed.
/// </summary>
public sealed class Play : IDisposable
{
    const string Sync = "wait 0.000";
    readonly Process process;
    bool done;
    public readonly StringBuilder Log = new StringBuilder();

    public Play(string prefs = null, int seed = 7)
    {
        Prefs = prefs ?? NewPlayer();
        var info = new ProcessStartInfo("dotnet", "Example.dll --seed " + seed + " --prefs \"" + Prefs + "\"")
        {
            WorkingDirectory = AppContext.BaseDirectory,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        process = Process.Start(info);
    }

    public string Prefs { get; private set; }

    /// <summary>A PlayerPrefs file path that does not exist yet: a new player.</summary>
    public static string NewPlayer()
    {
        return Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
    }

    /// <summary>Types the commands and returns what they printed.</summary>
    public string Do(params string[] commands)
    {
        var text = new StringBuilder();
        foreach (var command in commands)
        {
            try
            {
                process.StandardInput.WriteLine(command);
                process.StandardInput.WriteLine(Sync);
                process.StandardInput.Flush();
            }
            catch (IOException)
            {
                break; // the game has quit
            }
            string line;
            while ((line = process.StandardOutput.ReadLine()) != null && line != "> " + Sync) text.AppendLine(line);
        }
        Log.Append(text);
        return text.ToString();
    }

    /// <summary>The text after "name: " on the last such line of `show`, else null.</summary>
    public static string Value(string output, string name)
    {
        return output.Split('\n').Select(l => l.Trim()).LastOrDefault(l => l.StartsWith(name + ": "))?.Substring(name.Length + 2).Trim();
    }

    /// <summary>The numbers on the last line of `show` that starts with these words.</summary>
    public static float[] Numbers(string output, string start)
    {
        var line = output.Split('\n').Select(l => l.Trim()).Last(l => l.StartsWith(start));
        return Regex.Matches(line, @"-?\d+(\.\d+)?").Select(m => float.Parse(m.Value, CultureInfo.InvariantCulture)).ToArray();
    }

    /// <summary>Turns with the stick towards a point and swims there (forward speed about 25 a second).</summary>
    public void SwimTo(float x, float z, float stopShort = 0)
    {
        var p = Numbers(Do("show"), "Player at");
        float yaw = (float)(Math.Atan2(x - p[0], z - p[2]) * 180 / Math.PI);
        float turn = ((yaw - p[3]) % 360 + 540) % 360 - 180;
        float distance = (float)Math.Sqrt((x - p[0]) * (x - p[0]) + (z - p[2]) * (z - p[2])) - stopShort;
        Do("stick " + Math.Sign(turn) + " 0", "wait " + F(Math.Abs(turn) / 60.25f), "stick 0 1", "wait " + F(Math.Max(0, distance) / 25.75f), "stick 0 0");
    }

    static string F(float v) { return v.ToString("0.###", CultureInfo.InvariantCulture); }

    /// <summary>Clicks through the first-run tutorial.</summary>
    public void Tutorial()
    {
        Do(Enumerable.Repeat("click", 9).Concat(new[] { "tap Avatar", "click", "click", "tap Upgrades", "click", "tap CloseMenu" }).ToArray());
    }

    /// <summary>Ends the run as end of input does (quit and save) and returns the whole log.</summary>
    public void Dispose()
    {
        if (done) return;
        done = true;
        try
        {
            process.StandardInput.Close();
        }
        catch (IOException)
        {
        }
        Log.Append(process.StandardOutput.ReadToEnd());
        process.WaitForExit(60000);
        process.Dispose();
    }

    /// <summary>Runs the commands in one session of a new or given player and returns the whole log.</summary>
    public static string Run(string prefs, params string[] commands)
    {
        var play = new Play(prefs);
        play.Do(commands);
        play.Dispose();
        return play.Log.ToString();
    }

    /// <summary>The output that follows the last time this command was typed.</summary>
    public static string After(string output, string command)
    {
        var at = output.LastIndexOf("> " + command + Environment.NewLine, StringComparison.Ordinal);
        return at < 0 ? "" : output.Substring(at);
    }
}
