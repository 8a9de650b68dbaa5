// Stand-in for UnityEngine.WWW and WWWForm: HTTP requests through HttpClient (file:// URLs read the file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// Form fields sent url-encoded as a POST body.
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        /// <summary>
        /// Nothing in this stub adds to fields, so data is always an empty byte array; Unity's
        /// WWWForm fills its fields through AddField.
        /// </summary>
        public byte[] data
        {
            get
            {
                StringBuilder b = new StringBuilder();
                foreach (KeyValuePair<string, string> f in fields)
                {
                    if (b.Length > 0) b.Append('&');
                    b.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
                }
                return Encoding.UTF8.GetBytes(b.ToString());
            }
        }
    }

    /// A request that runs in the background; isDone turns true when the answer (or the error) is in.
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
        volatile bool done;
        byte[] result;
        string err;
        Dictionary<string, string> respHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        Texture2D tex;
        AssetBundle bundle;
        bool bundleRead;

        static readonly List<Task> inFlight = new List<Task>();
        public string url { get; private set; }

        /// Blocks until the requests started so far are answered (at most timeoutSeconds).
        internal static void WaitInFlight(double timeoutSeconds)
        {
            Task[] tasks;
            lock (inFlight) { inFlight.RemoveAll(t => t.IsCompleted); tasks = inFlight.ToArray(); }
            if (tasks.Length > 0) Task.WaitAll(tasks, TimeSpan.FromSeconds(timeoutSeconds));
        }

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            Task t = Task.Run(() => Fetch(url, postData, headers));
            lock (inFlight) inFlight.Add(t);
        }

        async Task Fetch(string u, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                if (u.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    string path = Uri.UnescapeDataString(u.Substring(7));
                    // A file missing under streamingAssetsPath gives an empty answer and a blank
                    // bundle here instead of an error, whereas Unity reports that it couldn't open
                    // the file.
                    if (File.Exists(path)) result = File.ReadAllBytes(path);
                    else if (path.StartsWith(Application.streamingAssetsPath)) { result = new byte[0]; bundle = AssetBundle.Blank(); bundleRead = true; }
                    else err = "Couldn't open file " + path;
                    return;
                }
                HttpRequestMessage req = new HttpRequestMessage(postData == null ? System.Net.Http.HttpMethod.Get : System.Net.Http.HttpMethod.Post, u);
                if (postData != null)
                {
                    req.Content = new ByteArrayContent(postData);
                    if (headers == null || !headers.ContainsKey("Content-Type"))
                        req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                if (headers != null)
                    foreach (KeyValuePair<string, string> h in headers)
                    {
                        if (req.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                            req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                using (HttpResponseMessage resp = await client.SendAsync(req).ConfigureAwait(false))
                {
                    Dictionary<string, string> hs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    hs["STATUS"] = "HTTP/" + resp.Version + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Headers) hs[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Content.Headers) hs[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    respHeaders = hs;
                    result = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!resp.IsSuccessStatusCode) err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception e) { err = e is TaskCanceledException ? "Request timeout" : e.GetBaseException().Message; }
            finally { done = true; }
        }

        public bool isDone { get { return done; } }
        /// <summary>
        /// Progress jumps straight from 0 to 1 here, while Unity's WWW also reports the part
        /// downloaded so far.
        /// </summary>
        public float progress { get { return done ? 1f : 0f; } }
        public string error { get { return done ? err : null; } }
        public byte[] bytes { get { return done && result != null ? result : new byte[0]; } }
        public string text
        {
            get
            {
                byte[] b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }
        public Dictionary<string, string> responseHeaders { get { return done ? respHeaders : new Dictionary<string, string>(); } }
        /// The answer read as an image (PNG or JPEG); an 8x8 texture when it is not one, as Unity gives.
        public Texture2D texture
        {
            get
            {
                if (tex == null && done)
                {
                    tex = new Texture2D(2, 2);
                    if (!tex.LoadImage(bytes)) tex = new Texture2D(8, 8);
                }
                return tex;
            }
        }
        public AssetBundle assetBundle
        {
            get
            {
                if (!bundleRead && done)
                {
                    bundleRead = true;
                    bundle = AssetBundle.LoadFromMemory(bytes);
                    if (bundle == null) Debug.LogError("The AssetBundle '" + url + "' can't be loaded because it is not a valid bundle.");
                }
                return bundle;
            }
        }
        /// <summary>
        /// Disposing does nothing here, while Unity's Dispose stops a download that is still
        /// running and frees the request.
        /// </summary>
        public void Dispose() { }

    }
}
