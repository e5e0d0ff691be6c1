// Stand-in for the game's server: starts the HTTP server (hxh.php and the CDN files) and the ProudNet
// relay on 127.0.0.1, with the ports and keys from the command line or the environment.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// Settings, from the command line (--port N, --relay-port N, --data DIR, --a-key K, --b-key K, and the
    /// job settings below, each --name as read in Read) or else the environment (GAME_SERVER_PORT,
    /// GAME_RELAY_PORT, GAME_SERVER_DATA, the job settings' GAME_* variables, and the game's own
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
        public int PartyRelayPort => RelayPort + 2;    // the party server's relay
        public int GuildChatRelayPort => RelayPort + 3; // the guild chat server's relay
        public int PvpRelayPort => RelayPort + 4;       // the PvP server's relay
        public string DataDirectory = Path.Combine(AppContext.BaseDirectory, "Data");
        public string AKey;
        public string BKey;
        public int ServerState = 1;            // the one server's state: 1 open, any other under maintenance
        public string AppVersion = "1.0.0";    // the game's version this server serves (ClientInfo._Version)
        public string MarketUrl = string.Empty; // where a client of another version is sent to update; none by default
        public string Notice = string.Empty;    // the notice the server holds (--notice); none by default
        public bool Tutorial;                  // a new character finds the first tutorial open (--tutorial 1); off by default
        public int TrainingDaySeconds = 86400; // a day of hero training by the server's clock (--training-day-seconds)
        public int AttendanceDaySeconds;       // a day of attendance by the server's clock (--attendance-day-seconds); 0: none is kept
        public readonly System.Collections.Generic.List<int> Events = new System.Collections.Generic.List<int>(); // events held (--event CODE, table 26)
        // What each new character is given besides its class's start set: none by default.
        public int StartGold, StartGems;
        public List<(int Code, int Count)> StartItems = new List<(int Code, int Count)>();
        public int[] StartRunes = new int[0]; // the runes (table 35 codes) and pet pieces (table 47 code: count)
        public System.Collections.Generic.Dictionary<int, int> StartPetPieces = new System.Collections.Generic.Dictionary<int, int>(); // each new character starts with
        public int StartExp; // the exp a new character starts with, as if earned in stages (its level follows, table 31)
        public int[] StartStars = new int[0]; // the stages (table 61) a new character has cleared with all three missions, as if played
        public List<int[]> WelcomeMails = new List<int[]>(); // the mails a new character finds (--welcome-mail kind:code:count,...; PostInfo.KindType)
        // A guild the server founds for the run (--guild Knights:Rival,Hero): the first name is its master, the others
        // its members, each taken in as that character is created; none by default.
        public string GuildName = string.Empty;
        public string[] GuildMembers = new string[0];

        public static ServerSettings Read(string[] args)
        {
            var s = new ServerSettings();
            string Env(string name) => Environment.GetEnvironmentVariable(name);
            if (int.TryParse(Env("GAME_SERVER_PORT"), out var port)) s.Port = port;
            if (int.TryParse(Env("GAME_RELAY_PORT"), out var relay)) s.RelayPort = relay;
            if (!string.IsNullOrEmpty(Env("GAME_SERVER_DATA"))) s.DataDirectory = Env("GAME_SERVER_DATA");
            if (int.TryParse(Env("GAME_SERVER_STATE"), out var state)) s.ServerState = state;
            s.AppVersion = Env("GAME_APP_VERSION") ?? s.AppVersion;
            s.MarketUrl = Env("GAME_MARKET_URL") ?? s.MarketUrl;
            s.Notice = Env("GAME_SERVER_NOTICE") ?? s.Notice;
            s.AKey = Env("GAME_TRANSMUTER_A_KEY") ?? DefaultAKey;
            s.BKey = Env("GAME_TRANSMUTER_B_KEY") ?? DefaultBKey;
            s.Tutorial = Env("GAME_TUTORIAL") == "1";
            if (int.TryParse(Env("GAME_TRAINING_DAY_SECONDS"), out var day)) s.TrainingDaySeconds = day;
            if (int.TryParse(Env("GAME_ATTENDANCE_DAY_SECONDS"), out var attendanceDay)) s.AttendanceDaySeconds = attendanceDay;
            foreach (string code in (Env("GAME_SERVER_EVENTS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries)) s.Events.Add(int.Parse(code));
            if (int.TryParse(Env("GAME_START_GOLD"), out var gold)) s.StartGold = gold;
            if (int.TryParse(Env("GAME_START_GEMS"), out var gems)) s.StartGems = gems;
            if (!string.IsNullOrEmpty(Env("GAME_START_ITEMS"))) s.StartItems = Items(Env("GAME_START_ITEMS"));
            int[] Codes(string list) => (list ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
            System.Collections.Generic.Dictionary<int, int> Counts(string list) => (list ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Split(':')).ToDictionary(p => int.Parse(p[0]), p => int.Parse(p[1]));
            s.StartRunes = Codes(Env("GAME_START_RUNES"));
            s.StartPetPieces = Counts(Env("GAME_START_PET_PIECES"));
            if (int.TryParse(Env("GAME_START_EXP"), out var exp)) s.StartExp = exp;
            s.StartStars = Codes(Env("GAME_START_STARS"));
            s.WelcomeMails = Mails(Env("GAME_WELCOME_MAIL"));
            if (!string.IsNullOrEmpty(Env("GAME_GUILD"))) s.Guild(Env("GAME_GUILD"));
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": s.Port = int.Parse(args[i + 1]); break;
                    case "--relay-port": s.RelayPort = int.Parse(args[i + 1]); break;
                    case "--data": s.DataDirectory = args[i + 1]; break;
                    case "--a-key": s.AKey = args[i + 1]; break;
                    case "--b-key": s.BKey = args[i + 1]; break;
                    case "--server-state": s.ServerState = int.Parse(args[i + 1]); break;
                    case "--app-version": s.AppVersion = args[i + 1]; break;
                    case "--market-url": s.MarketUrl = args[i + 1]; break;
                    case "--notice": s.Notice = args[i + 1]; break;
                    case "--tutorial": s.Tutorial = args[i + 1] == "1"; break;
                    case "--training-day-seconds": s.TrainingDaySeconds = int.Parse(args[i + 1]); break;
                    case "--attendance-day-seconds": s.AttendanceDaySeconds = int.Parse(args[i + 1]); break;
                    case "--event": s.Events.Add(int.Parse(args[i + 1])); break;
                    case "--start-gold": s.StartGold = int.Parse(args[i + 1]); break;
                    case "--start-gems": s.StartGems = int.Parse(args[i + 1]); break;
                    case "--start-items": s.StartItems = Items(args[i + 1]); break;
                    case "--start-runes": s.StartRunes = Codes(args[i + 1]); break;
                    case "--start-pet-pieces": s.StartPetPieces = Counts(args[i + 1]); break;
                    case "--start-exp": s.StartExp = int.Parse(args[i + 1]); break;
                    case "--start-stars": s.StartStars = Codes(args[i + 1]); break;
                    case "--welcome-mail": s.WelcomeMails = Mails(args[i + 1]); break;
                    case "--guild": s.Guild(args[i + 1]); break;
                    default: throw new ArgumentException("unknown setting " + args[i]);
                }
            }
            if (s.RelayPort == 0) s.RelayPort = s.Port + 1;
            return s;
        }

        void Guild(string guild)
        {
            string[] parts = guild.Split(':');
            GuildName = parts[0];
            GuildMembers = parts.Length > 1 ? parts[1].Split(',', StringSplitOptions.RemoveEmptyEntries) : new string[0];
        }

        /// <summary> "2:0:1000,14:100010002:1": mails, each its kind, item code and count. </summary>
        static List<int[]> Mails(string list) => (list ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries)
            .Select(m => m.Split(':').Select(int.Parse).ToArray()).ToList();

        /// <summary> "100220003x5,140610003": item codes, each with a count (1 when none is given). </summary>
        static List<(int Code, int Count)> Items(string list) => list.Split(',', StringSplitOptions.RemoveEmptyEntries)
            .Select(i => i.Split('x')).Select(p => (int.Parse(p[0]), p.Length > 1 ? int.Parse(p[1]) : 1)).ToList();
    }

    /// <summary> The whole server: HTTP plus relay, started and stopped together. </summary>
    public sealed class Server : IDisposable
    {
        readonly HttpServer _http;
        readonly ProudRelay _channelRelay, _worldChatRelay, _partyRelay, _guildChatRelay, _pvpRelay;

        public Server(ServerSettings settings, TextWriter log)
        {
            // The game's own encoding of the DATA field, with the keys the client uses.
            DataTransmuter.SetAKey(settings.AKey);
            DataTransmuter.SetBKey(settings.BKey);

            var state = new GameState();
            _channelRelay = new ProudRelay("channel", settings.RelayPort, ProudRelay.Channel(settings.AppVersion), state.IsSessionKey, log);
            _worldChatRelay = new ProudRelay("world chat", settings.WorldChatRelayPort, ProudRelay.WorldChat(settings.AppVersion), state.IsSessionKey, log);
            _partyRelay = new ProudRelay("party", settings.PartyRelayPort, PartyServer.Registration(settings.AppVersion), state.IsSessionKey, log);
            new PartyServer(_partyRelay, state, settings.AppVersion, log);
            new ChannelServer(_channelRelay, state, log);
            new WorldChatServer(_worldChatRelay, state, settings.Notice, log);
            var tables = new DataTablePack(settings.DataDirectory);
            var game = new GameService(settings, state, tables.Load(), log);
            _pvpRelay = new ProudRelay("pvp", settings.PvpRelayPort, PvpServer.Registration(settings.AppVersion), state.IsSessionKey, log);
            new PvpServer(_pvpRelay, state, game, settings.AppVersion, log);
            _guildChatRelay = new ProudRelay("guild chat", settings.GuildChatRelayPort, GuildChatServer.Registration(settings.AppVersion), state.IsSessionKey, log);
            new GuildChatServer(_guildChatRelay, state, game, settings.AppVersion, log);
            _http = new HttpServer(settings, game, tables, new AssetPack(settings.DataDirectory), log);
        }

        public void Dispose()
        {
            _http.Dispose();
            _channelRelay.Dispose();
            _worldChatRelay.Dispose();
            _partyRelay.Dispose();
            _guildChatRelay.Dispose();
            _pvpRelay.Dispose();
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
                                  + " (channel), " + settings.WorldChatRelayPort + " (world chat), " + settings.PartyRelayPort + " (party), "
                                  + settings.GuildChatRelayPort + " (guild chat) and " + settings.PvpRelayPort + " (PvP)");
                var stop = new ManualResetEventSlim();
                Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.Set(); };
                stop.Wait();
            }
            return 0;
        }
    }
}
