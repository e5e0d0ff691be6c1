// Stand-in for Unity's engine (UnityEngine): WWW and WWWForm doing real HTTP (System.Net.Http), and AsyncOperation.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_done;
        public bool isDone => m_done;
        public float progress => m_done ? 1f : allowSceneActivation ? 0f : 0.9f;
        public bool allowSceneActivation { get; set; } = true;
        internal void Complete() => m_done = true;
    }

    public sealed class WWWForm
    {
        internal readonly List<(string name, byte[] data, string fileName, string mime)> m_fields = new List<(string, byte[], string, string)>();
        public void AddField(string fieldName, string value) => AddField(fieldName, value, Encoding.UTF8);
        public void AddField(string fieldName, string value, Encoding e) => m_fields.Add((fieldName, e.GetBytes(value ?? ""), null, null));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
            => m_fields.Add((fieldName, contents, fileName ?? "file.dat", mimeType ?? "application/octet-stream"));
        bool Multipart => m_fields.Any(f => f.fileName != null);
        public Dictionary<string, string> headers => new Dictionary<string, string>
            { ["Content-Type"] = Multipart ? "multipart/form-data; boundary=" + Boundary : "application/x-www-form-urlencoded" };
        const string Boundary = "----UnityStandInFormBoundary";
        public byte[] data
        {
            get
            {
                if (!Multipart)
                    return Encoding.ASCII.GetBytes(string.Join("&", m_fields.Select(f =>
                        Uri.EscapeDataString(f.name) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(f.data)))));
                var ms = new MemoryStream();
                void W(string s) { var b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
                foreach (var f in m_fields)
                {
                    W("--" + Boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"");
                    if (f.fileName != null) W("; filename=\"" + f.fileName + "\"\r\nContent-Type: " + f.mime);
                    W("\r\n\r\n"); ms.Write(f.data, 0, f.data.Length); W("\r\n");
                }
                W("--" + Boundary + "--\r\n");
                return ms.ToArray();
            }
        }
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient s_http = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
        readonly Task m_task;
        volatile bool m_done;
        byte[] m_bytes = new byte[0];
        string m_error;
        Dictionary<string, string> m_responseHeaders = new Dictionary<string, string>();
        AssetBundle m_bundle;

        public WWW(string url) : this(url, (byte[])null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            m_task = Task.Run(() => Fetch(url, postData, headers));
        }

        async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    m_bytes = File.ReadAllBytes(new Uri(url).LocalPath);
                    return;
                }
                var req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
                string contentType = null;
                if (headers != null)
                    foreach (var h in headers)
                    {
                        if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
                        else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                if (postData != null)
                {
                    req.Content = new ByteArrayContent(postData);
                    req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
                }
                using (var resp = await s_http.SendAsync(req).ConfigureAwait(false))
                {
                    m_bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    var rh = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
                        { ["STATUS"] = "HTTP/" + resp.Version + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase };
                    foreach (var h in resp.Headers.Concat(resp.Content.Headers)) rh[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    m_responseHeaders = rh;
                    if (!resp.IsSuccessStatusCode) m_error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                m_error = e is TaskCanceledException ? "Request timeout" : (e.InnerException ?? e).Message;
            }
            finally { m_done = true; }
        }

        public string url { get; }
        public bool isDone => m_done;
        public float progress => m_done ? 1f : 0f;
        public string error { get { Wait(); return m_error; } }
        public byte[] bytes { get { Wait(); return m_bytes; } }
        public string text { get { Wait(); return Encoding.UTF8.GetString(m_bytes); } }
        public Texture2D texture { get { Wait(); var t = new Texture2D(2, 2); t.LoadImage(m_bytes); return t; } }
        public AssetBundle assetBundle { get { Wait(); return m_bundle ?? (m_bundle = AssetBundle.CreateFromMemoryImmediate(m_bytes)); } }
        // Unity blocks on these members until the download is done.
        void Wait() { if (!m_done) m_task.Wait(); }
        public void Dispose() { }

        public static string UnEscapeURL(string s) => Uri.UnescapeDataString((s ?? "").Replace('+', ' '));
        public static string UnEscapeURL(string s, Encoding e) => UnEscapeURL(s);
    }

}
