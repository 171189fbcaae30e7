// Stand-in for the Unity engine: WWW, a real HTTP GET run in the background.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>Fetches url on a background task; yielding it waits (frame by frame) until it is done.</summary>
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        volatile bool done;
        string body = "", failure;

        public WWW(string url)
        {
            this.url = url;
            Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage response = await client.GetAsync(url))
                    {
                        body = await response.Content.ReadAsStringAsync();
                        if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
                catch (Exception e) { failure = e.Message; }
                finally { done = true; }
            });
        }

        public string url { get; }
        public bool isDone => done;
        /// <summary>Null on success; the message on a failure or a non-success status.</summary>
        public string error => done ? failure : null;
        public string text => done ? body : "";
        public override bool keepWaiting => !done;
    }
}
