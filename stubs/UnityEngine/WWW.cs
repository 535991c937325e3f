// Stand-in for the Unity engine (UnityEngine): WWW downloads over http from this machine (loopback)
// and from file URLs; other hosts are out of reach on this machine and answer with an error.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<byte[]> m_Task;

        public WWW(string url)
        {
            this.url = url;
            m_Task = Fetch(url);
        }

        public string url { get; }

        public bool isDone
        {
            get { return m_Task.IsCompleted; }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        public string error
        {
            get { return !isDone ? null : m_Task.IsFaulted ? m_Task.Exception.GetBaseException().Message : null; }
        }

        public byte[] bytes
        {
            get { return isDone && error == null ? m_Task.Result : new byte[0]; }
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(bytes); }
        }

        /// <summary>A blank texture with the size a PNG header gives (8 x 8 otherwise).</summary>
        public Texture2D texture
        {
            get
            {
                byte[] data = bytes;
                int w = 8, h = 8;
                if (data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
                {
                    w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                    h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                }
                return new Texture2D(w, h) { name = Path.GetFileName(new Uri(url).AbsolutePath) };
            }
        }

        static Task<byte[]> Fetch(string url)
        {
            // A file URL may hold more slashes than three ("file:///" + "/tmp/x"), as Unity takes it.
            if (url != null && url.StartsWith("file://")) return Task.Run(() => File.ReadAllBytes(Uri.UnescapeDataString("/" + url.Substring(7).TrimStart('/'))));
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) return Task.FromException<byte[]>(new Exception("Malformed URL: " + url));
            if (!uri.IsLoopback) return Task.FromException<byte[]>(new Exception("Cannot resolve destination host: " + uri.Host));
            return client.GetByteArrayAsync(uri);
        }

        public void Dispose()
        {
        }
    }
}
