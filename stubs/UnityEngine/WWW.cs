// Stand-in of UnityEngine.WWW: a real HTTP GET (HttpClient), or a file read for file:// URLs, done in
// the background; a coroutine that yields it resumes when isDone.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        readonly Task m_task;
        byte[] m_bytes = new byte[0];
        string m_error;

        public string url { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            m_task = Task.Run(() => Fetch(url));
        }

        async Task Fetch(string address)
        {
            try
            {
                Uri uri = new Uri(address);
                if (uri.IsFile)
                {
                    m_bytes = File.ReadAllBytes(uri.LocalPath);
                    return;
                }
                using (HttpResponseMessage response = await s_client.GetAsync(uri))
                {
                    byte[] body = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    else m_bytes = body;
                }
            }
            catch (Exception e)
            {
                m_error = e.Message;
            }
        }

        public bool isDone
        {
            get { return m_task.IsCompleted; }
        }

        public float progress
        {
            get { return isDone ? 1f : 0f; }
        }

        // Like Unity, reading the result before the download ends waits for it.
        public string error
        {
            get
            {
                m_task.Wait();
                return m_error;
            }
        }

        public byte[] bytes
        {
            get
            {
                m_task.Wait();
                return m_bytes;
            }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D texture = new Texture2D(2, 2);
                texture.LoadImage(bytes);
                return texture;
            }
        }

        // No asset bundle is packed on the server stand-in's side either.
        public AssetBundle assetBundle
        {
            get { return null; }
        }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            tex.LoadImage(bytes);
        }

        public void Dispose()
        {
        }
    }
}
