using System.Diagnostics;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests;

/// Runs the built game as a player would: a fresh process on a save folder, fed typed lines.
public static class GameRun
{
    /// The folders the running test made, which its GameTest deletes after it.
    public static readonly AsyncLocal<List<string>> Folders = new();

    /// A save folder, with prefs.json holding the given keys (anonymous objects or dictionaries) when any are given.
    public static string NewSave(object ints = null, object strings = null, object floats = null)
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Folders.Value.Add(dir);
        if (ints != null || strings != null || floats != null)
        {
            var prefs = new JsonObject { ["int"] = Merge(ints), ["float"] = Merge(floats), ["string"] = Merge(strings) };
            File.WriteAllText(Path.Combine(dir, "prefs.json"), prefs.ToJsonString());
        }
        return dir;
    }

    /// The keys of anonymous objects or dictionaries as one JSON object, later parts overriding earlier ones.
    public static JsonObject Merge(params object[] parts)
    {
        var merged = new JsonObject();
        foreach (object part in parts)
            if (part != null)
                foreach (var pair in JsonSerializer.SerializeToNode(part).AsObject()) merged[pair.Key] = pair.Value?.DeepClone();
        return merged;
    }

    /// A board save past the tutorial whose daily tasks were already shown today, with the given keys added.
    public static string BoardSave(object ints = null, object strings = null, object floats = null) =>
        NewSave(Merge(new { CurLevelKey = 2, GamePolicyAgreed = 1, CurTutorialStepKey = 5 }, ints),
            Merge(new { CurDialyTimeStrSaveKey = DateTime.Today.ToString(CultureInfo.InvariantCulture) }, strings), floats);

    public static JsonNode Prefs(string save) => JsonNode.Parse(File.ReadAllText(Path.Combine(save, "prefs.json")));

    public static int Int(string save, string key) => Prefs(save)["int"]?[key]?.GetValue<int>() ?? 0;

    public static string Str(string save, string key) => Prefs(save)["string"]?[key]?.GetValue<string>();

    public static (int Code, string Output) Run(string save, params string[] lines) => RunWith(save, null, lines);

    public static (int Code, string Output) RunWith(string save, IDictionary<string, string> env, params string[] lines) =>
        RunIn(AppContext.BaseDirectory, save, env, lines);

    /// Runs the game of the program folder `program` (RunWith: the one built with the tests).
    public static (int Code, string Output) RunIn(string program, string save, IDictionary<string, string> env, params string[] lines)
    {
        var info = new ProcessStartInfo("dotnet", Path.Combine(program, "Game.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = save,
        };
        info.Environment["GAME_SAVE_DIR"] = save;
        foreach (var pair in env ?? new Dictionary<string, string>()) info.Environment[pair.Key] = pair.Value;
        using var process = Process.Start(info);
        var error = process.StandardError.ReadToEndAsync();
        var output = process.StandardOutput.ReadToEndAsync();
        foreach (string line in lines) process.StandardInput.WriteLine(line);
        process.StandardInput.Close();
        if (!process.WaitForExit(120000)) { process.Kill(true); throw new TimeoutException(string.Join(" | ", lines)); }
        return (process.ExitCode, output.Result + error.Result);
    }

    /// The environment that seeds the game's random numbers.
    public static Dictionary<string, string> Seed(int seed) => new() { ["GAME_SEED"] = seed.ToString() };

    /// Every `show` block of a run's output, in order.
    public static string[] Shows(string output) => output.Split("--- frame").Skip(1).Select(show => "--- frame" + show).ToArray();

    /// The last `show` block of a run's output.
    public static string LastShow(string output) => output.Substring(output.LastIndexOf("--- frame", StringComparison.Ordinal));

    /// Every `show` of a run that must end cleanly, a last `show` taken at its end; seed 1 rolls bought hammers no bonus level.
    public static string[] SeededShows(string save, params string[] lines)
    {
        var (code, output) = RunWith(save, Seed(1), lines.Append("show").Append("quit").ToArray());
        Assert.Equal(0, code);
        Assert.DoesNotContain("Exception", output);
        return Shows(output);
    }

    /// The text shown by the first object whose path ends with `path`, or null when none is on screen.
    public static string TextOf(string screen, string path)
    {
        string line = screen.Split('\n').FirstOrDefault(l => l.Contains(path + " text=\"", StringComparison.Ordinal));
        if (line == null) return null;
        int start = line.IndexOf(" text=\"", StringComparison.Ordinal) + 7;
        return line.Substring(start, line.LastIndexOf('"') - start);
    }

    /// How many times `part` occurs in `text`.
    public static int Count(string text, string part) => text.Split(part).Length - 1;
}
