// Stand-in for UnityEngine.WWW: a real GET started at once in the background (http://, https://
// with HttpClient, file:// by reading the file); a coroutine that yields it waits until it is done.
// The host runs frames faster than real time, so the frame that checks it waits for the answer.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        readonly string urlValue;
        readonly Task fetch;
        volatile bool done;
        byte[] body = new byte[0];
        string errorValue;
        Texture2D textureValue;

        public WWW(string url)
        {
            urlValue = url;
            fetch = Task.Run(() => Fetch(url));
        }

        public override bool keepWaiting { get { fetch.Wait(); return !done; } }

        /// <summary>The body; empty before the request is done or when it failed.</summary>
        public byte[] bytes { get { return done ? body : new byte[0]; } }

        /// <summary>The body as UTF-8 (without a byte order mark); "" before the request is done or when it failed.</summary>
        public string text
        {
            get
            {
                var b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }

        /// <summary>A texture of the PNG's width and height (from its IHDR chunk); 8x8 when the body is not a PNG.</summary>
        public Texture2D texture
        {
            get
            {
                if (!done) return new Texture2D(8, 8);
                return textureValue ??= PngSize(body, out int w, out int h) ? new Texture2D(w, h) : new Texture2D(8, 8);
            }
        }

        async Task Fetch(string address)
        {
            try
            {
                var uri = new Uri(address);
                if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
                {
                    using (var response = await client.GetAsync(uri))
                    {
                        if (response.IsSuccessStatusCode) body = await response.Content.ReadAsByteArrayAsync();
                        else errorValue = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
                else if (uri.IsFile)
                {
                    body = await File.ReadAllBytesAsync(uri.LocalPath);
                }
                else
                {
                    errorValue = "Unsupported URL: " + address;
                }
            }
            catch (Exception e)
            {
                errorValue = e.Message;
            }
            if (errorValue != null) body = new byte[0];
            done = true;
        }

        static bool PngSize(byte[] b, out int width, out int height)
        {
            width = height = 0;
            byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (b.Length < 24) return false;
            for (int i = 0; i < 8; i++) if (b[i] != signature[i]) return false;
            if (Encoding.ASCII.GetString(b, 12, 4) != "IHDR") return false;
            width = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
            height = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
            return width > 0 && height > 0;
        }
    }
}
