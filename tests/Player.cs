using System.Diagnostics;

/// <summary>Starts the built example as its own process with a temporary GAME_PREFS and returns what it prints.</summary>
static class Player
{
    public static string Play(string commands, string prefs = null, params (string, string)[] env)
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, prefs ?? "");
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "example.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        start.Environment["GAME_PREFS"] = file;
        start.Environment["GAME_SEED"] = "7";
        foreach ((string key, string value) in env)
            start.Environment[key] = value;
        using Process process = Process.Start(start);
        Task<string> output = process.StandardOutput.ReadToEndAsync();
        process.StandardInput.Write(commands.Replace("; ", "\n") + "\n");
        process.StandardInput.Close();
        Assert.True(process.WaitForExit(120000), "the example did not end");
        File.Delete(file);
        return output.Result;
    }

    /// <summary>The lines printed by the last "show" (or whatever follows the marker line).</summary>
    public static string After(this string output, string marker) { return output.Substring(output.LastIndexOf(marker) + marker.Length); }

    public static string Line(this string output, string start) { return output.Split('\n').Select(l => l.Trim()).LastOrDefault(l => l.StartsWith(start)); }
}
