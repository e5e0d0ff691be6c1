using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

/// <summary>
/// Runs the host as its own process (a fresh engine and fresh singletons), as the README's commands do:
/// the scripts in order (host/new-user.txt, host/jobs/*.txt, copied beside the tests), fast, with a frame
/// limit, and returns everything it printed; a run whose screens read a text that table 92 lacks fails.
/// Without a server port of the test's own, the host starts its own stand-in server, with the environment
/// given (its settings, e.g. GAME_START_ITEMS); with one, it plays against that server (--no-server), as a
/// second player does.
/// </summary>
static class HostProcess
{
    public static string Run(string[] scripts, int port = 0, string data = null, bool fresh = true, long frames = 40000, int minutes = 5,
                             string language = null, params (string Name, string Value)[] environment)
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
        if (language != null) { info.ArgumentList.Add("--language"); info.ArgumentList.Add(language); } // the device's language
        foreach (var (name, value) in environment) info.Environment[name] = value; // settings of the host's own server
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
            if (!host.WaitForExit(minutes * 60_000))
            {
                host.Kill(true);
                Assert.Fail("the host did not end in " + minutes + " minutes");
            }
            string log = output.Result + errors.Result;
            string[] missing = Regex.Matches(log, @"text code doesn't exist (\d+ \(\w+\))").Select(m => m.Groups[1].Value).Distinct().ToArray();
            Assert.True(missing.Length == 0, "texts missing from table 92: " + string.Join(", ", missing));
            return log;
        }
        finally
        {
            if (tempData && Directory.Exists(data)) Directory.Delete(data, true);
        }
    }

    /// <summary> A host run against the server of WithServer: its player's --data, kept from run to run (fresh: emptied
    /// first), and its scripts; the host's output. </summary>
    public delegate string Player(string name, bool fresh, params string[] scripts);

    /// <summary>
    /// Hosts against one stand-in server run in this process with the settings given (besides its port): play runs
    /// them, each a Run against it (with its frame limit and minutes); the server's log. The players' data is deleted at the end.
    /// </summary>
    public static string WithServer(string[] settings, Action<Player> play, long frames = 40000, int minutes = 5)
    {
        int port = GameLoop.FreePort();
        string root = Path.Combine(Path.GetTempPath(), "game-tests-players-" + Guid.NewGuid().ToString("N"));
        var serverLog = new StringWriter();
        try
        {
            using (new GameServer.Server(GameServer.ServerSettings.Read(new[] { "--port", port.ToString() }.Concat(settings).ToArray()), TextWriter.Synchronized(serverLog)))
                play((name, fresh, scripts) => Run(scripts, port, Path.Combine(root, name), fresh, frames, minutes));
        }
        finally
        {
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }
        return serverLog.ToString();
    }

    /// <summary>
    /// Players at once (each host its own process and fresh --data, the i-th started i times stagger ms after the
    /// first) against one server (WithServer); the server's log and each host's output.
    /// </summary>
    public static (string server, string[] hosts) AtOnce(string[] settings, int stagger, params string[][] scripts)
    {
        string[] hosts = null;
        string server = WithServer(settings, player => hosts = Task.WhenAll(scripts.Select((s, i) =>
            Task.Delay(i * stagger).ContinueWith(_ => player("player" + i, true, s)))).Result);
        return (server, hosts);
    }

    /// <summary>
    /// Players one after another (each host its own process; a player's --data kept from run to run, fresh or not)
    /// against one server (WithServer); the server's log and each host's output, none of which may say the game quit.
    /// </summary>
    public static (string server, string[] hosts) InTurn(string[] settings, params (string player, bool fresh, string[] scripts)[] runs)
    {
        var hosts = new List<string>();
        string server = WithServer(settings, player =>
        {
            foreach (var run in runs)
            {
                string output = player(run.player, run.fresh, run.scripts);
                NoQuit(output);
                hosts.Add(output);
            }
        });
        return (server, hosts.ToArray());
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
