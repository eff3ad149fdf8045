// Stand-in for UnityEngine (Unity engine core): WWW.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>An HTTP GET of the url, done in the background; yield it to wait until it is done.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private readonly Task<byte[]> request;

        public WWW(string url)
        {
            // This machine reaches no network: only loopback addresses are asked.
            Uri uri;
            if (Uri.TryCreate(url, UriKind.Absolute, out uri) && uri.IsLoopback)
                request = client.GetByteArrayAsync(uri);
            else
                request = Task.FromException<byte[]>(new HttpRequestException("No network: " + url));
        }

        public bool isDone
        {
            get { return request.IsCompleted; }
        }

        public float progress
        {
            // Progress jumps from 0 to 1 here, unlike Unity, which reports the fraction of the
            // download done so far.
            get { return isDone ? 1f : 0f; }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        /// <summary>The failure message, or null when the request succeeded (or is still running).</summary>
        public string error
        {
            get
            {
                if (!request.IsCompleted || request.Status == TaskStatus.RanToCompletion)
                {
                    return null;
                }
                return request.Exception == null ? "Request canceled" : request.Exception.GetBaseException().Message;
            }
        }

        public byte[] bytes
        {
            get { return request.Status == TaskStatus.RanToCompletion ? request.Result : new byte[0]; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        /// <summary>Sizes the texture to the downloaded PNG or JPEG image (8x8 when it is neither).</summary>
        public void LoadImageIntoTexture(Texture2D texture)
        {
            int w;
            int h;
            if (!ImageSize(bytes, out w, out h))
            {
                w = 8;
                h = 8;
            }
            // Only the texture's size changes in this stub; Unity also decodes the image's pixels
            // into the texture.
            texture.Resize(w, h);
        }

        /// <summary>
        /// Does nothing here, unlike Unity, where Dispose aborts a download still in progress.
        /// </summary>
        public void Dispose()
        {
        }

        private static bool ImageSize(byte[] data, out int width, out int height)
        {
            width = 0;
            height = 0;
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return true;
            }
            if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < data.Length && data[i] == 0xFF)
                {
                    byte marker = data[i + 1];
                    int length = (data[i + 2] << 8) | data[i + 3];
                    if (marker >= 0xC0 && marker <= 0xC3)
                    {
                        height = (data[i + 5] << 8) | data[i + 6];
                        width = (data[i + 7] << 8) | data[i + 8];
                        return true;
                    }
                    i += 2 + length;
                }
            }
            return false;
        }
    }
}
