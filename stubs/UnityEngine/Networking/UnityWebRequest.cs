// Stand-in for Unity's UnityWebRequest: a real HTTP request through System.Net.Http; a coroutine waits on SendWebRequest until it is done.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress = 0,
            Success = 1,
            ConnectionError = 2,
            ProtocolError = 3,
            DataProcessingError = 4,
        }

        static readonly HttpClient s_Client = new HttpClient();

        readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>();

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public Result result { get; private set; } = Result.InProgress;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public void SetRequestHeader(string name, string value) => m_Headers[name] = value;

        /// <summary>
        /// Each call sends the request again, unlike Unity, which throws InvalidOperationException
        /// when a request is sent a second time.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            op.m_Task = Send();
            EngineLoop.AddOperation(op);
            return op;
        }

        async Task Send()
        {
            try
            {
                using (var msg = new HttpRequestMessage(new HttpMethod(method), url))
                {
                    string contentType = null;
                    foreach (var h in m_Headers)
                    {
                        if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
                        else msg.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                    if (uploadHandler != null)
                    {
                        msg.Content = new ByteArrayContent(uploadHandler.data ?? new byte[0]);
                        // Without a Content-Type header the body goes out with no content type,
                        // while Unity's upload handler falls back to application/octet-stream.
                        if (contentType != null) msg.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                    }
                    using (HttpResponseMessage resp = await s_Client.SendAsync(msg).ConfigureAwait(false))
                        result = resp.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                }
            }
            catch (Exception)
            {
                result = Result.ConnectionError;
            }
        }

        // The handlers hold nothing to free.
        public void Dispose() { }
    }
}
