// Stands in for the engine's WWW and WWWForm: the request is really made with System.Net.Http (file:// addresses read the file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient s_client = new HttpClient();

        private readonly string m_url;
        private readonly Task m_task;
        private volatile bool m_done;
        private byte[] m_bytes = new byte[0];
        private string m_error;
        private Dictionary<string, string> m_headers = new Dictionary<string, string>();
        private AssetBundle m_asset_bundle;

        public WWW(string url) : this(url, (byte[])null, null) { }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_url = url;
            m_task = Task.Run(() => run(postData, headers));
        }

        /// <summary>URL-encodes the text as UTF-8 (spaces become '+').</summary>
        public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }

        /// <summary>
        /// All four overloads ignore the hash, version and crc and simply start a fresh download,
        /// whereas Unity keeps bundles in its cache and serves later requests with a matching
        /// version or hash from there.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash) { return new WWW(url); }
        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash, uint crc) { return new WWW(url); }
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url); }

        public string url { get { return m_url; } }
        public bool isDone { get { return m_done; } }
        /// <summary>
        /// Progress jumps straight from 0 to 1 when the task ends, unlike Unity, which reports the
        /// fraction downloaded so far.
        /// </summary>
        public float progress { get { return m_done ? 1f : 0f; } }
        public override bool keepWaiting { get { return !m_done; } }

        public string error { get { return m_done ? m_error : null; } }
        public Dictionary<string, string> responseHeaders { get { return m_done ? m_headers : new Dictionary<string, string>(); } }
        public byte[] bytes { get { return m_done ? m_bytes : new byte[0]; } }

        /// <summary>The body as UTF-8 text (a byte-order mark is dropped).</summary>
        public string text
        {
            get
            {
                if (!m_done) return string.Empty;
                int start = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_bytes, start, m_bytes.Length - start);
            }
        }

        /// <summary>The downloaded bytes as a bundle; the engine's bundle format is not read by the stand-in.</summary>
        public AssetBundle assetBundle
        {
            get
            {
                if (!m_done || m_error != null) return null;
                if (m_asset_bundle == null) m_asset_bundle = new AssetBundle(Path.GetFileName(new Uri(m_url).AbsolutePath), m_bytes);
                return m_asset_bundle;
            }
        }

        /// <summary>
        /// No image is decoded here: a finished request gives a new 1x1 texture named after the
        /// URL, where Unity loads PNG or JPG bytes into the texture.
        /// </summary>
        public Texture2D texture { get { return m_done && m_error == null ? new Texture2D(1, 1) { name = m_url } : null; } }

        public void Dispose() { }

        private async Task run(byte[] _post_data, Dictionary<string, string> _headers)
        {
            try
            {
                Uri uri = new Uri(m_url);
                if (uri.IsFile)
                {
                    string path = uri.LocalPath;
                    if (File.Exists(path)) m_bytes = File.ReadAllBytes(path);
                    else m_error = "Couldn't open file " + path;
                    return;
                }
                HttpRequestMessage request = new HttpRequestMessage(_post_data != null ? HttpMethod.Post : HttpMethod.Get, uri);
                if (_post_data != null)
                {
                    request.Content = new ByteArrayContent(_post_data);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                if (_headers != null)
                {
                    foreach (KeyValuePair<string, string> pair in _headers)
                    {
                        if (!request.Headers.TryAddWithoutValidation(pair.Key, pair.Value) && request.Content != null)
                        {
                            request.Content.Headers.Remove(pair.Key);
                            request.Content.Headers.TryAddWithoutValidation(pair.Key, pair.Value);
                        }
                    }
                }
                using (HttpResponseMessage response = await s_client.SendAsync(request).ConfigureAwait(false))
                {
                    Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    headers["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers) headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers) headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    m_headers = headers;
                    m_bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode) m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                m_error = e.Message;
            }
            finally
            {
                m_done = true;
            }
        }
    }

    public class WWWForm
    {
        private readonly StringBuilder m_body = new StringBuilder();

        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }

        public byte[] data { get { return Encoding.UTF8.GetBytes(m_body.ToString()); } }

        public void AddField(string fieldName, string value)
        {
            if (m_body.Length > 0) m_body.Append('&');
            m_body.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? string.Empty));
        }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    public static class Caching
    {
        public static bool ready { get { return true; } }
    }
}
