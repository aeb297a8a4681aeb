// Stand-in for the Unity engine (a whole engine: a plain stand-in): WWW, a real HTTP GET through HttpClient.
// It completes within the frame that starts it, blocking with a short timeout. The setting WWW_URL_MAP
// ("from=to;from=to") rewrites URL prefixes, so that a server named by the game can be pointed at this machine.
using System;
using System.Net.Http;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(2) };

        public string text { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return true; } }

        public WWW(string url)
        {
            try
            {
                using (var response = client.GetAsync(Map(url)).GetAwaiter().GetResult())
                {
                    text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.InnerException != null ? e.InnerException.Message : e.Message;
                text = "";
            }
        }

        static string Map(string url)
        {
            var map = Environment.GetEnvironmentVariable("WWW_URL_MAP");
            if (string.IsNullOrEmpty(map)) return url;
            foreach (var entry in map.Split(';'))
            {
                int eq = entry.IndexOf('=');
                if (eq > 0 && url.StartsWith(entry.Substring(0, eq), StringComparison.Ordinal)) return entry.Substring(eq + 1) + url.Substring(eq);
            }
            return url;
        }

        public void Dispose() { }
    }
}
