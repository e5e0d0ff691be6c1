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
        /// <summary>
        /// progress holds fixed values, never a growing fraction: 0 while the operation runs with
        /// scene activation allowed and 0.9 while activation is held back. Unity reports a fraction
        /// that rises while loading.
        /// </summary>
        public float progress => m_done ? 1f : allowSceneActivation ? 0f : 0.9f;
        public bool allowSceneActivation { get; set; } = true;
        internal void Complete() => m_done = true;
    }

    // Form fields, sent URL-encoded.
    public sealed class WWWForm
    {
        readonly List<(string name, string value)> m_fields = new List<(string, string)>();
        public void AddField(string fieldName, string value) => m_fields.Add((fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public Dictionary<string, string> headers => new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" };
        public byte[] data => Encoding.ASCII.GetBytes(string.Join("&",
            m_fields.Select(f => Uri.EscapeDataString(f.name) + "=" + Uri.EscapeDataString(f.value))));
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient s_http = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
        static int s_inFlight;
        internal static int InFlight => s_inFlight;
        readonly Task m_task;
        volatile bool m_done;
        byte[] m_bytes = new byte[0];
        string m_error;
        AssetBundle m_bundle;

        public WWW(string url) : this(url, (byte[])null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            System.Threading.Interlocked.Increment(ref s_inFlight);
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
                    if (!resp.IsSuccessStatusCode) m_error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                m_error = e is TaskCanceledException ? "Request timeout" : (e.InnerException ?? e).Message;
            }
            finally { m_done = true; System.Threading.Interlocked.Decrement(ref s_inFlight); }
        }

        public string url { get; }
        public bool isDone => m_done;
        /// <summary>
        /// progress only jumps from 0 to 1 when the fetch ends, unlike Unity, which reports the
        /// download fraction as bytes arrive.
        /// </summary>
        public float progress => m_done ? 1f : 0f;
        public string error { get { Wait(); return m_error; } }
        public byte[] bytes { get { Wait(); return m_bytes; } }
        public string text { get { Wait(); return Encoding.UTF8.GetString(m_bytes); } }
        public Texture2D texture { get { Wait(); var t = new Texture2D(2, 2); t.LoadImage(m_bytes); return t; } }
        public AssetBundle assetBundle { get { Wait(); return m_bundle ?? (m_bundle = AssetBundle.CreateFromMemoryImmediate(m_bytes)); } }
        // Unity blocks on these members until the download is done.
        void Wait() { if (!m_done) m_task.Wait(); }
        /// <summary>
        /// Dispose does nothing here: the fetch keeps running to its end, unlike Unity, where
        /// disposing a WWW aborts the download and frees it.
        /// </summary>
        public void Dispose() { }

        public static string UnEscapeURL(string s) => Uri.UnescapeDataString((s ?? "").Replace('+', ' '));
        /// <summary>
        /// The encoding argument is ignored, so percent-escapes are always read as UTF-8, unlike
        /// Unity, which decodes them with the encoding passed.
        /// </summary>
        public static string UnEscapeURL(string s, Encoding e) => UnEscapeURL(s);
    }
}
