// The host: does the Unity player's part and no more. It points the game at the stand-in server
// (started here unless --no-server), registers the root scripts of each level, loads "Intro" and runs
// the engine's player loop with a fixed time step, paced in real time, until the game quits, the
// frame limit passes or `quit` is typed. Typed commands stand for touches (see Commands.cs).
using System;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Host
{
    public sealed class HostSettings
    {
        public int Port = 8080;             // the stand-in server's HTTP port (its relay: Port + 1)
        public bool StartServer = true;     // --no-server: a server is already running at Port
        public float FrameTime = 1f / 45f;  // IntroEntry asks for 45 frames a second
        public long FrameLimit;             // 0: no limit
        public bool Fast;                   // run frames back to back instead of in real time
        public readonly System.Collections.Generic.List<string> Scripts = new System.Collections.Generic.List<string>(); // commands from files, in order, instead of the terminal
        public string PersistentData = Path.Combine(AppContext.BaseDirectory, "PersistentData"); // beside the build output
        public bool Fresh;                  // start as a new install: no saved prefs or downloads
        public SystemLanguage Language = SystemLanguage.English;

        public static HostSettings Read(string[] args)
        {
            var s = new HostSettings();
            for (int i = 0; i < args.Length; i++)
            {
                string Next() => i + 1 < args.Length ? args[++i] : throw new ArgumentException(args[i] + " needs a value");
                switch (args[i])
                {
                    case "--port": s.Port = int.Parse(Next()); break;
                    case "--no-server": s.StartServer = false; break;
                    case "--fps": s.FrameTime = 1f / float.Parse(Next()); break;
                    case "--frames": s.FrameLimit = long.Parse(Next()); break;
                    case "--fast": s.Fast = true; break;
                    case "--script": s.Scripts.Add(Next()); break;
                    case "--data": s.PersistentData = Next(); break;
                    case "--fresh": s.Fresh = true; break;
                    case "--language": s.Language = Enum.Parse<SystemLanguage>(Next(), true); break;
                    default: throw new ArgumentException("unknown setting " + args[i]);
                }
            }
            return s;
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            HostSettings settings = HostSettings.Read(args);
            TextReader input = settings.Scripts.Count > 0
                ? new StringReader(string.Concat(settings.Scripts.ConvertAll(f => File.ReadAllText(f) + "\n")))
                : Console.In;
            return Run(settings, input, Console.Out);
        }

        public static int Run(HostSettings settings, TextReader input, TextWriter output)
        {
            // The game's settings (src/NetworkManager.cs): the server and the DataTransmuter keys.
            Environment.SetEnvironmentVariable("GAME_SERVER_ADDRESS", "127.0.0.1:" + settings.Port);
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_TRANSMUTER_A_KEY")))
            {
                Environment.SetEnvironmentVariable("GAME_TRANSMUTER_A_KEY", GameServer.ServerSettings.DefaultAKey);
                Environment.SetEnvironmentVariable("GAME_TRANSMUTER_B_KEY", GameServer.ServerSettings.DefaultBKey);
            }

            if (settings.Fresh && Directory.Exists(settings.PersistentData))
                Directory.Delete(settings.PersistentData, true);
            Directory.CreateDirectory(settings.PersistentData);
            PlayerLoop.PersistentDataPath = settings.PersistentData;
            PlayerLoop.ResourcesPath ??= Path.Combine(AppContext.BaseDirectory, "Resources");
            Application.systemLanguage = settings.Language;

            using (settings.StartServer ? new GameServer.Server(GameServer.ServerSettings.Read(new[] { "--port", settings.Port.ToString() }), output) : null)
            {
                Levels.Register(output);
                var commands = new Commands(input, output);
                PlayerLoop.LoadFirstLevel(Levels.First);

                var clock = System.Diagnostics.Stopwatch.StartNew();
                for (long frame = 1; ; frame++)
                {
                    if (settings.FrameLimit > 0 && frame > settings.FrameLimit)
                    {
                        output.WriteLine("host: the frame limit " + settings.FrameLimit + " passed");
                        break;
                    }
                    if (!commands.BeforeFrame()) break;
                    // Fast frames wait for the server's answers, which real-time frames would see arrive
                    // within their time: otherwise a slow answer looks like a long wait to the game.
                    for (var asked = System.Diagnostics.Stopwatch.StartNew(); settings.Fast && PlayerLoop.RequestsInFlight > 0 && asked.Elapsed.TotalSeconds < 30; )
                        Thread.Sleep(1);
                    PlayerLoop.RunFrame(settings.FrameTime);
                    if (PlayerLoop.QuitRequested)
                    {
                        output.WriteLine("host: the game quit at frame " + frame);
                        break;
                    }
                    if (!settings.Fast)
                    {
                        var due = TimeSpan.FromSeconds(frame * (double)settings.FrameTime) - clock.Elapsed;
                        if (due > TimeSpan.Zero) Thread.Sleep(due);
                    }
                }
            }
            return 0;
        }
    }
}
