// Part of the Unity engine stand-in: WWW, a real HTTP GET (HttpClient honours HTTP_PROXY) on a background task.
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static HttpClient client;
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        byte[] data = new byte[0];
        string failure;
        volatile bool done;
        readonly Task task;

        public string url { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            if (client == null) client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
            task = Task.Run(async () =>
            {
                try
                {
                    using (var response = await client.GetAsync(url, cancel.Token))
                    {
                        if (response.IsSuccessStatusCode) data = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                        else failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
                catch (Exception e) { failure = e.Message; }
                done = true;
            });
        }

        // A coroutine waiting on it resumes in the next frame that finds the download done; the frame
        // waits for it, so the host's frames stay in step with the download.
        public override bool keepWaiting { get { task.Wait(TimeSpan.FromSeconds(30)); return !done; } }
        public bool isDone { get { return done; } }
        public string error { get { return done ? failure : null; } }
        public byte[] bytes { get { return done && failure == null ? data : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(8, 8);
                t.LoadImage(bytes);
                return t;
            }
        }
        public void Dispose() { if (!done) cancel.Cancel(); }
    }
}
