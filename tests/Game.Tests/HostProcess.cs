using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// Runs the host as its own process (a fresh engine and fresh singletons), as the README's commands do:
/// the scripts in order (host/new-user.txt, host/jobs/*.txt, copied beside the tests), fast, with a frame
/// limit, with the environment settings given (the stand-in server's, for one), and returns everything it
/// printed. Without a server port of the test's own, the host starts its own stand-in server; with one, it
/// plays against that server (--no-server), as a second player does.
/// </summary>
static class HostProcess
{
    public static string Run(string[] scripts, int port = 0, string data = null, bool fresh = true, long frames = 40000,
                             IDictionary<string, string> environment = null)
    {
        bool ownServer = port == 0;
        if (ownServer) port = GameLoop.FreePort();
        bool tempData = data == null;
        data ??= Path.Combine(Path.GetTempPath(), "game-tests-host-" + Guid.NewGuid().ToString("N"));
        var info = new ProcessStartInfo("dotnet")
        {
            RedirectStandardOutput = true, RedirectStandardError = true, RedirectStandardInput = true, UseShellExecute = false,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
        foreach (string a in new[] { "--fast", "--port", port.ToString(), "--data", data, "--frames", frames.ToString() })
            info.ArgumentList.Add(a);
        if (fresh) info.ArgumentList.Add("--fresh");
        foreach (var setting in environment ?? new Dictionary<string, string>()) info.Environment[setting.Key] = setting.Value;
        if (!ownServer) info.ArgumentList.Add("--no-server");
        foreach (string script in scripts)
        {
            info.ArgumentList.Add("--script");
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, script));
        }
        try
        {
            using Process host = Process.Start(info);
            host.StandardInput.Close();
            var output = host.StandardOutput.ReadToEndAsync();
            var errors = host.StandardError.ReadToEndAsync();
            Assert.True(host.WaitForExit(300_000), "the host did not end in 5 minutes");
            return output.Result + errors.Result;
        }
        finally
        {
            if (tempData && Directory.Exists(data)) Directory.Delete(data, true);
        }
    }

    /// <summary> The line numbers of the texts in the log, each found after the one before; fails at the first one missing. </summary>
    public static int[] InOrder(string log, params string[] texts)
    {
        string[] lines = log.Split('\n');
        var found = new int[texts.Length];
        int from = 0;
        for (int t = 0; t < texts.Length; t++)
        {
            int i = Array.FindIndex(lines, from, l => l.Contains(texts[t]));
            Assert.True(i >= 0, "not in the log after line " + from + ": " + texts[t] + "\n" + Tail(lines, from));
            found[t] = i;
            from = i + 1;
        }
        return found;
    }

    /// <summary> The game quits on any logged exception (ExceptionHandler): a job's log must not say so. </summary>
    public static void NoQuit(string log) => Assert.DoesNotContain("the game quit", log);

    static string Tail(string[] lines, int from) => string.Join("\n", lines.Skip(Math.Max(0, from - 5)).Take(60));
}
