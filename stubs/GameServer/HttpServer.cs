// Stand-in for the game's server: the HTTP side on 127.0.0.1. hxh.php takes one form field, DATA,
// and answers one line in the same encoding; /cdn/ serves the data-table file and the asset list.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace GameServer
{
    public sealed class HttpServer : IDisposable
    {
        public const string DataField = "DATA"; // Constants.Networks.WebConstant.dataField
        public const string CdnPath = "/cdn/";

        readonly HttpListener _listener = new HttpListener();
        readonly GameService _game;
        readonly DataTablePack _tables;
        readonly AssetPack _assets;
        readonly TextWriter _log;

        public HttpServer(ServerSettings settings, GameService game, DataTablePack tables, AssetPack assets, TextWriter log)
        {
            _assets = assets;
            _game = game;
            _tables = tables;
            _log = log;
            _listener.Prefixes.Add("http://127.0.0.1:" + settings.Port + "/");
            _listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "game server http" }.Start();
        }

        void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                try { Answer(context); }
                catch (Exception e)
                {
                    _log.WriteLine("game server: " + context.Request.Url + " failed: " + e);
                    Reply(context, 500, Encoding.ASCII.GetBytes(e.Message), "text/plain");
                }
            }
        }

        void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            if (path.EndsWith(".php", StringComparison.OrdinalIgnoreCase))
            {
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                ParseForm(body).TryGetValue(DataField, out var data);
                // The cheat URL (cheat.php) is not served: its commands get the unknown-command error.
                bool cheat = path.EndsWith("cheat.php", StringComparison.OrdinalIgnoreCase);
                string reply = _game.Handle(data ?? string.Empty, cheat);
                Reply(context, 200, Encoding.ASCII.GetBytes(reply + "\n"), "text/plain");
            }
            else if (path.StartsWith(CdnPath, StringComparison.Ordinal))
            {
                byte[] file = CdnFile(Path.GetFileName(path));
                _log.WriteLine("game server: CDN " + path + (file == null ? " not found" : " (" + file.Length + " bytes)"));
                if (file == null) Reply(context, 404, Encoding.ASCII.GetBytes("not found"), "text/plain");
                else Reply(context, 200, file, "application/octet-stream");
            }
            else
            {
                Reply(context, 404, Encoding.ASCII.GetBytes("not found"), "text/plain");
            }
        }

        /// <summary> The CDN's files: the data tables of a language, the list of packs and the packs. </summary>
        byte[] CdnFile(string name)
        {
            if (name == "AssetVersion.txt")
                return Encoding.UTF8.GetBytes(_assets.VersionList());
            // 1_<language>.dat (OBTARIX.AssetBundleManager.LoadDataTable)
            if (name.StartsWith("1_", StringComparison.Ordinal) && name.EndsWith(".dat", StringComparison.Ordinal))
                return _tables.Bundle(name.Substring(2, name.Length - 6));
            return _assets.File(name);
        }

        static Dictionary<string, string> ParseForm(string body)
        {
            var form = new Dictionary<string, string>();
            foreach (string pair in body.Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq <= 0) continue;
                string Decode(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));
                form[Decode(pair.Substring(0, eq))] = Decode(pair.Substring(eq + 1));
            }
            return form;
        }

        static void Reply(HttpListenerContext context, int status, byte[] body, string contentType)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
