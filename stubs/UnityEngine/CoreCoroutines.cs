// Stand-in for the Unity engine: what coroutines yield (Coroutine, WaitForSeconds, AsyncOperation, WWW).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour Owner;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        // Resume when it returns true.
        internal Func<bool> Wait;
        internal bool Done;
    }

    /// <summary>
    /// Waits scaled time.
    /// </summary>
    public sealed class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    /// <summary>
    /// A real HTTP GET, made at once when constructed, so the result is there (and the
    /// coroutine that yields it goes on) by the next frame. Only this machine is reached (the
    /// game's server stand-in); any other host fails as unreachable.
    /// </summary>
    public class WWW : AsyncOperation, IDisposable
    {
        private static readonly HttpClient _http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public WWW(string url)
        {
            try
            {
                if (!new Uri(url).IsLoopback)
                {
                    throw new HttpRequestException("no network beyond this machine");
                }
                using (HttpResponseMessage response = _http.GetAsync(url).GetAwaiter().GetResult())
                {
                    bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode)
                    {
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                bytes = new byte[0];
                error = e.Message;
            }
            isDone = true;
        }

        /// <summary>
        /// null when the request succeeded.
        /// </summary>
        public string error { get; }

        public byte[] bytes { get; }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        /// <summary>
        /// A texture as big as the PNG received; anything else gives Unity's 8x8 stand-in.
        /// </summary>
        public Texture2D texture
        {
            get
            {
                bool png = bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
                return png ? new Texture2D(BigEndian(16), BigEndian(20)) : new Texture2D(8, 8);
            }
        }

        /// <summary>
        /// The response was read whole in the constructor, so nothing is left to release.
        /// </summary>
        public void Dispose()
        {
        }

        private int BigEndian(int at)
        {
            return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
        }
    }
}
