using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine and the game's singletons are static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary> Drives the stand-in engine's frames as the host does, with the game's data in a temp folder. </summary>
static class GameLoop
{
    /// <summary> The tests' persistent data and PlayerPrefs, deleted when the run ends. </summary>
    public static readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    static GameLoop()
    {
        PlayerLoop.PersistentDataPath = DataPath;
        Directory.CreateDirectory(DataPath);
        AppDomain.CurrentDomain.ProcessExit += (_, __) => Directory.Delete(DataPath, true);
    }

    /// <summary> Runs frames until done() holds; fails after the time limit. </summary>
    public static void RunUntil(Func<bool> done, double seconds = 10)
    {
        var clock = Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(clock.Elapsed.TotalSeconds < seconds, "timed out waiting for the game");
            PlayerLoop.RunFrame(1f / 30);
            Thread.Sleep(2);
        }
    }

    /// <summary>
    /// A free port whose next five are free too: a server takes its HTTP port and the five relays after it. Drawn
    /// from below the system's ephemeral range, from which the hosts' outgoing connections take their local ports.
    /// </summary>
    public static int FreePort()
    {
        const string range = "/proc/sys/net/ipv4/ip_local_port_range";
        int low = File.Exists(range) ? int.Parse(File.ReadAllText(range).Split()[0]) : 49152;
        var random = new System.Random();
        while (true)
        {
            int port = random.Next(low / 2, low - 6);
            if (Enumerable.Range(port, 6).All(Free)) return port;
        }
    }

    static bool Free(int port)
    {
        try
        {
            var l = new TcpListener(IPAddress.Loopback, port);
            l.Start();
            l.Stop();
            return true;
        }
        catch (SocketException)
        {
            return false;
        }
    }

    /// <summary>
    /// Points the game at 127.0.0.1:port with the given transmuter keys (README "Network settings"), with
    /// a new web client: a request an earlier test left waiting on its server holds the one send slot.
    /// </summary>
    public static void PointGameAt(int port, string aKey, string bKey)
    {
        OBTARIX.SingletonGameObjectBase<NetworkManager>.ReleaseInstance();
        OBTARIX.SingletonGameObjectBase<OBTARIX.WWW>.ReleaseInstance();
        Environment.SetEnvironmentVariable(NetworkManager.ServerAddressSetting, "127.0.0.1:" + port);
        Environment.SetEnvironmentVariable(NetworkManager.TransmuterAKeySetting, aKey);
        Environment.SetEnvironmentVariable(NetworkManager.TransmuterBKeySetting, bKey);
        WebCommunicator.SetAddress(new ServerInfo { ip = "127.0.0.1", port = (uint)port });
    }
}
