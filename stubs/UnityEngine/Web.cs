// Stand-in for Unity's WWW and UnityWebRequest: real I/O. Plain paths and file:// URLs are read at
// once; http(s) goes through HttpClient in the background. A URL whose origin matches the web
// redirect setting (Engine.WebRedirect, from UNITY_WEB_REDIRECT) is sent to the mapped origin.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.StandIn;

namespace UnityEngine.StandIn
{
    internal static class Web
    {
        static readonly HttpClient client = new HttpClient();

        internal static string Redirect(string url)
        {
            foreach (string pair in (Engine.WebRedirect ?? "").Split(';'))
            {
                int eq = pair.IndexOf('=');
                if (eq <= 0)
                {
                    continue;
                }
                string origin = pair.Substring(0, eq).Trim();
                if (url.StartsWith(origin, StringComparison.OrdinalIgnoreCase) && (url.Length == origin.Length || "/?#".IndexOf(url[origin.Length]) >= 0))
                {
                    return pair.Substring(eq + 1).Trim() + url.Substring(origin.Length);
                }
            }
            return url;
        }

        internal static bool IsHttp(string url)
        {
            return url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Sends the request; calls done with the status (0 when no reply), the body, and an error text.</summary>
        internal static void Send(string method, string url, string contentType, byte[] body, Action<long, byte[], string> done)
        {
            HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), Redirect(url));
            if (body != null)
            {
                request.Content = new ByteArrayContent(body);
                if (contentType != null)
                {
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                }
            }
            Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage response = await client.SendAsync(request);
                    byte[] bytes = await response.Content.ReadAsByteArrayAsync();
                    done((long)response.StatusCode, bytes, response.IsSuccessStatusCode ? null : ((int)response.StatusCode).ToString() + " " + response.ReasonPhrase);
                }
                catch (Exception e)
                {
                    done(0, null, e.Message);
                }
            });
        }
    }
}

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        volatile bool done;
        byte[] data;
        string errorText;

        public WWW(string url)
        {
            if (Web.IsHttp(url))
            {
                Web.Send("GET", url, null, null, (status, body, error) =>
                {
                    data = body;
                    errorText = error;
                    done = true;
                });
                return;
            }
            string path = url.StartsWith("file://") ? new Uri(url).LocalPath : url;
            try
            {
                data = File.ReadAllBytes(path);
            }
            catch (IOException e)
            {
                errorText = e.Message;
            }
            done = true;
        }

        public bool isDone
        {
            get { return done; }
        }

        public override bool keepWaiting
        {
            get { return !done; }
        }

        public string error
        {
            get { return errorText; }
        }

        public byte[] bytes
        {
            get { return data ?? new byte[0]; }
        }

        public void Dispose()
        {
            data = null;
        }

        public Texture2D texture
        {
            get
            {
                Texture2D tex = new Texture2D(2, 2, TextureFormat.RGB24, false);
                tex.LoadImage(bytes);
                return tex;
            }
        }
    }
}

namespace UnityEngine.Networking
{
    public class UploadHandler
    {
        internal byte[] data;
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }

    public class DownloadHandler
    {
        internal byte[] data;

        public string text
        {
            get { return data == null ? null : Encoding.UTF8.GetString(data); }
        }
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class UnityWebRequest
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";

        readonly string url;
        readonly string method;
        string contentType;

        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool isError { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Get(string uri)
        {
            UnityWebRequest request = new UnityWebRequest(uri, kHttpVerbGET);
            request.downloadHandler = new DownloadHandlerBuffer();
            return request;
        }

        public void SetRequestHeader(string name, string value)
        {
            // Only Content-Type is kept, and it is sent only together with an upload body. Every
            // other header is dropped, whereas Unity sends all headers set on the request.
            if (name.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
            {
                contentType = value;
            }
        }

        public AsyncOperation Send()
        {
            AsyncOperation op = new AsyncOperation();
            Web.Send(method, url, contentType, uploadHandler == null ? null : uploadHandler.data, (status, body, err) =>
            {
                responseCode = status;
                isError = status == 0;
                error = err;
                if (downloadHandler != null)
                {
                    downloadHandler.data = body;
                }
                op.done = true;
            });
            return op;
        }
    }
}
