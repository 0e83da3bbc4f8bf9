// Stand-in for UnityEngine.WWW: a real HTTP GET. The setting GAME_HTTP_HOST (host:port) sends every request
// to that address instead of the URL's own host, so that no run reaches the hosts named in the code. A
// file:// URL reads the local file. No download is an asset bundle here.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        // host:port that every request goes to instead; tests set it to the server stand-in.
        public static string RedirectHost = Environment.GetEnvironmentVariable("GAME_HTTP_HOST");

        private readonly Task<byte[]> m_Task;

        private string m_Error;

        public WWW(string url)
        {
            this.url = url;
            m_Task = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? ReadFile(url) : Fetch(Redirect(url));
        }

        public string url { get; private set; }

        public bool isDone
        {
            get { return m_Task.IsCompleted; }
        }

        public string error
        {
            get
            {
                WaitDone();
                return m_Error;
            }
        }

        public byte[] bytes
        {
            get
            {
                WaitDone();
                return m_Task.Result ?? new byte[0];
            }
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(bytes); }
        }

        // Unity makes a bundle of the downloaded bytes; none of them is one that can be read here.
        public AssetBundle assetBundle
        {
            get
            {
                WaitDone();
                return null;
            }
        }

        internal void WaitDone()
        {
            m_Task.Wait();
        }

        private static string Redirect(string url)
        {
            if (string.IsNullOrEmpty(RedirectHost))
            {
                return url;
            }
            UriBuilder b = new UriBuilder(url);
            string[] hostPort = RedirectHost.Split(':');
            b.Host = hostPort[0];
            b.Port = hostPort.Length > 1 ? int.Parse(hostPort[1]) : 80;
            return b.Uri.ToString();
        }

        private async Task<byte[]> Fetch(string target)
        {
            try
            {
                HttpResponseMessage response = await s_Client.GetAsync(target).ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                {
                    m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                return await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is UriFormatException)
            {
                m_Error = e.Message;
                return null;
            }
        }

        private Task<byte[]> ReadFile(string fileUrl)
        {
            string path = fileUrl.Substring("file://".Length);
            if (!System.IO.File.Exists(path))
            {
                m_Error = "Couldn't open file " + path;
                return Task.FromResult<byte[]>(null);
            }
            return Task.FromResult(System.IO.File.ReadAllBytes(path));
        }

        public void Dispose()
        {
        }
    }
}
