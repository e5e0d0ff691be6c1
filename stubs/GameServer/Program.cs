// Stand-in for the game's server: starts the HTTP server (hxh.php and the CDN files) and the ProudNet
// relay on 127.0.0.1, with the ports and keys from the command line or the environment.
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// Settings, from the command line (--port N, --relay-port N, --data DIR, --a-key K, --b-key K) or
    /// else the environment (GAME_SERVER_PORT, GAME_RELAY_PORT, GAME_SERVER_DATA, and the game's own
    /// GAME_TRANSMUTER_A_KEY / GAME_TRANSMUTER_B_KEY, see src/NetworkManager.cs; without them the defaults
    /// below, which the host also gives the game).
    /// </summary>
    public sealed class ServerSettings
    {
        /// <summary> Keys used when none are set; B is a permutation of A, so the encoding round-trips. </summary>
        public const string DefaultAKey = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        public const string DefaultBKey = "NOPQRSTUVWXYZABCDEFGHIJKLM";

        public int Port = 8080;
        public int RelayPort;          // the channel server's relay; the world chat's is the next port
        public int WorldChatRelayPort => RelayPort + 1;
        public string DataDirectory = Path.Combine(AppContext.BaseDirectory, "Data");
        public string AKey;
        public string BKey;

        public static ServerSettings Read(string[] args)
        {
            var s = new ServerSettings();
            string Env(string name) => Environment.GetEnvironmentVariable(name);
            if (int.TryParse(Env("GAME_SERVER_PORT"), out var port)) s.Port = port;
            if (int.TryParse(Env("GAME_RELAY_PORT"), out var relay)) s.RelayPort = relay;
            if (!string.IsNullOrEmpty(Env("GAME_SERVER_DATA"))) s.DataDirectory = Env("GAME_SERVER_DATA");
            s.AKey = Env("GAME_TRANSMUTER_A_KEY") ?? DefaultAKey;
            s.BKey = Env("GAME_TRANSMUTER_B_KEY") ?? DefaultBKey;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": s.Port = int.Parse(args[i + 1]); break;
                    case "--relay-port": s.RelayPort = int.Parse(args[i + 1]); break;
                    case "--data": s.DataDirectory = args[i + 1]; break;
                    case "--a-key": s.AKey = args[i + 1]; break;
                    case "--b-key": s.BKey = args[i + 1]; break;
                    default: throw new ArgumentException("unknown setting " + args[i]);
                }
            }
            if (s.RelayPort == 0) s.RelayPort = s.Port + 1;
            return s;
        }
    }

    /// <summary> The whole server: HTTP plus relay, started and stopped together. </summary>
    public sealed class Server : IDisposable
    {
        readonly HttpServer _http;
        readonly ProudRelay _channelRelay, _worldChatRelay;

        public Server(ServerSettings settings, TextWriter log)
        {
            // The game's own encoding of the DATA field, with the keys the client uses.
            DataTransmuter.SetAKey(settings.AKey);
            DataTransmuter.SetBKey(settings.BKey);

            _channelRelay = new ProudRelay("channel", settings.RelayPort, log);
            _worldChatRelay = new ProudRelay("world chat", settings.WorldChatRelayPort, log);
            var tables = new DataTablePack(settings.DataDirectory);
            var game = new GameService(settings, new GameState(), tables.Load(), log);
            _http = new HttpServer(settings, game, tables, new AssetPack(settings.DataDirectory), log);
        }

        public void Dispose()
        {
            _http.Dispose();
            _channelRelay.Dispose();
            _worldChatRelay.Dispose();
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            var settings = ServerSettings.Read(args);
            using (new Server(settings, Console.Out))
            {
                Console.WriteLine("game server: http://127.0.0.1:" + settings.Port + "/, ProudNet relays 127.0.0.1:" + settings.RelayPort
                                  + " (channel) and " + settings.WorldChatRelayPort + " (world chat)");
                var stop = new ManualResetEventSlim();
                Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.Set(); };
                stop.Wait();
            }
            return 0;
        }
    }
}
