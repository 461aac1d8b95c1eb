using System.Diagnostics;
using System.Text.Json;
using System.Text.Json.Nodes;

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

    /// A board save past the tutorial whose daily tasks were already shown today.
    public static string BoardSave(object ints = null) =>
        NewSave(Merge(new { CurLevelKey = 2, GamePolicyAgreed = 1, CurTutorialStepKey = 10 }, ints), new { CurDialyTimeStrSaveKey = DateTime.Today.ToString() });

    public static JsonNode Prefs(string save) => JsonNode.Parse(File.ReadAllText(Path.Combine(save, "prefs.json")));

    public static int Int(string save, string key) => Prefs(save)["int"]?[key]?.GetValue<int>() ?? 0;

    public static string Str(string save, string key) => Prefs(save)["string"]?[key]?.GetValue<string>();

    public static (int Code, string Output) Run(string save, params string[] lines) => RunWith(save, null, lines);

    public static (int Code, string Output) RunWith(string save, IDictionary<string, string> env, params string[] lines)
    {
        var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Game.dll"))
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

    /// The last `show` block of a run's output.
    public static string LastShow(string output) => output.Substring(output.LastIndexOf("--- frame", StringComparison.Ordinal));
}
