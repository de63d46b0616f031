// Unity engine stand-in: WWW does real HTTP(S) with HttpClient, and file:// reads. The setting UNITY_WWW_BASE (an
// environment variable) sends every http(s) request to that base address instead of the host it names, keeping
// the path and query (only the path for a file:// base); unset, requests go where the code says.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseCookies = false });

        private volatile bool done;
        private long received;
        private long length = -1;
        private byte[] data = new byte[0];
        private AssetBundle bundle;

        public string url { get; private set; }
        public string error { get; private set; }
        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();

        public WWW(string url) : this(url, (byte[])null, null)
        {
        }

        public WWW(string url, byte[] postData) : this(url, postData, new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } })
        {
        }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
        {
        }

        private WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            Task.Run(() => Fetch(Redirect(url), postData, headers));
        }

        private static string Redirect(string url)
        {
            string target = Environment.GetEnvironmentVariable("UNITY_WWW_BASE");
            if (string.IsNullOrEmpty(target) || !(url.StartsWith("http://") || url.StartsWith("https://"))) return url;
            Uri uri = new Uri(url);
            string rest = target.StartsWith("file:") ? uri.AbsolutePath : uri.PathAndQuery;
            return target.TrimEnd('/') + "/" + rest.TrimStart('/');
        }

        private async Task Fetch(string target, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                if (target.StartsWith("file:"))
                {
                    data = File.ReadAllBytes(new Uri(target).LocalPath);
                    return;
                }
                HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, target);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    foreach (KeyValuePair<string, string> h in headers) request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
                using (HttpResponseMessage response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead))
                {
                    // Header names come upper-cased, as the engine gives them.
                    responseHeaders["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers.Concat(response.Content.Headers))
                        responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    length = response.Content.Headers.ContentLength ?? -1;
                    MemoryStream body = new MemoryStream();
                    using (Stream stream = await response.Content.ReadAsStreamAsync())
                    {
                        byte[] buffer = new byte[16384];
                        int n;
                        while ((n = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                        {
                            body.Write(buffer, 0, n);
                            Interlocked.Add(ref received, n);
                        }
                    }
                    data = body.ToArray();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
            finally
            {
                done = true;
            }
        }

        public bool isDone
        {
            get { return done; }
        }

        public float progress
        {
            get
            {
                if (done) return 1f;
                return length > 0 ? (float)Interlocked.Read(ref received) / length : 0f;
            }
        }

        public byte[] bytes
        {
            get { return data; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(data); }
        }

        public Texture2D texture
        {
            get { return new Texture2D(data); }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null) bundle = new AssetBundle(data);
                return bundle;
            }
        }

        public void Dispose()
        {
            // Only the bytes are dropped: the request started in the constructor keeps running,
            // and Fetch can still assign data afterwards, whereas Unity's Dispose aborts a
            // download in progress.
            data = new byte[0];
        }

        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }
    }

    public class WWWForm
    {
        private readonly StringBuilder fields = new StringBuilder();

        public void AddField(string fieldName, string value)
        {
            if (fields.Length > 0) fields.Append('&');
            fields.Append(WWW.EscapeURL(fieldName)).Append('=').Append(WWW.EscapeURL(value ?? ""));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        public byte[] data
        {
            get { return Encoding.UTF8.GetBytes(fields.ToString()); }
        }

        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }
    }

    // An asset bundle in the stand-in's form: a zip file whose entries are the assets, by name.
    public class AssetBundle : Object
    {
        private Dictionary<string, byte[]> assets = new Dictionary<string, byte[]>();

        internal AssetBundle(byte[] data)
        {
            using (ZipArchive zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
            {
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    MemoryStream m = new MemoryStream();
                    using (Stream s = entry.Open()) s.CopyTo(m);
                    assets[entry.FullName] = m.ToArray();
                }
            }
        }

        public Object Load(string name)
        {
            byte[] asset;
            // Every asset comes back as a TextAsset of its raw bytes; Unity's AssetBundle.Load
            // returns the asset as its own type.
            return assets.TryGetValue(name, out asset) ? new TextAsset(asset) { name = name } : null;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            // The unloadAllLoadedObjects flag is ignored, so TextAssets already loaded stay
            // usable; in Unity, true also destroys the objects loaded from the bundle.
            assets.Clear();
            destroyed = true;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public byte[] bytes { get; private set; }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }
    }

    public class Texture : Object
    {
    }

    // Holds the bytes it was made from; nothing is decoded.
    public class Texture2D : Texture
    {
        private readonly byte[] raw;

        public Texture2D(byte[] raw)
        {
            this.raw = raw;
        }

        public byte[] GetRawTextureData()
        {
            return raw;
        }
    }
}
