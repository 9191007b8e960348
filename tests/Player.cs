using System.Diagnostics;

/// <summary>Starts the built example as its own process with a temporary GAME_PREFS and returns what it prints.</summary>
static class Player
{
    /// <summary>A returning player's PlayerPrefs: named, registered, every mode played once.</summary>
    public const string Returning = "i score=0\ni scoreStd=0\ni goldStones=0\ni currentBall=0\ni sound=1\ns selectedBalls=0:\ns username=bob\n"
        + "f halo=10\nf bridgeTime=10\nf scoreMultiplierTime=10\ni lifebox=4\ni tutorial=0\ni tutInsane=0\ni videoInterval=5000\ni powerupRange=0\n"
        + "i mode=2\ni firstTime=1\ni firstTimeInsane=1\ni firstTimeCross=1\ni serverRegistered=1\ni usernameResolved=1\ni reset=1\n";

    public static string Play(string commands, string prefs = null, params (string, string)[] env)
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, prefs ?? "");
        try { return PlayWith(file, commands, env); }
        finally { File.Delete(file); }
    }

    public static string PlayWith(string prefsFile, string commands, params (string, string)[] env)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "example.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        start.Environment["GAME_PREFS"] = prefsFile;
        start.Environment["GAME_SEED"] = "7";
        foreach ((string key, string value) in env)
            start.Environment[key] = value;
        using Process process = Process.Start(start);
        Task<string> output = process.StandardOutput.ReadToEndAsync();
        process.StandardInput.Write(commands.Replace("; ", "\n") + "\n");
        process.StandardInput.Close();
        Assert.True(process.WaitForExit(180000), "the example did not end");
        return output.Result;
    }

    /// <summary>What was printed after the last line that starts with marker.</summary>
    public static string After(this string output, string marker) { return output.Substring(output.LastIndexOf("\n" + marker) + 1); }

    /// <summary>The last printed line that starts (after its indent) with start.</summary>
    public static string Line(this string output, string start) { return output.Split('\n').Select(l => l.Trim()).LastOrDefault(l => l.StartsWith(start)); }
}
