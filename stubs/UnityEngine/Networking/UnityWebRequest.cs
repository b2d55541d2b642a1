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

        public const string kHttpVerbGET = "GET";

        static readonly HttpClient s_Client = new HttpClient();

        readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>();
        Task m_Task;

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public int timeout { get; set; }
        public Result result { get; private set; } = Result.InProgress;
        public long responseCode { get; private set; }

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public void SetRequestHeader(string name, string value) => m_Headers[name] = value;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            m_Task = Send();
            op.m_Task = m_Task;
            EngineLoop.AddOperation(op);
            return op;
        }

        async Task Send()
        {
            try
            {
                using (var msg = new HttpRequestMessage(new HttpMethod(method ?? kHttpVerbGET), url))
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
                        string ct = contentType ?? uploadHandler.contentType;
                        if (ct != null) msg.Content.Headers.TryAddWithoutValidation("Content-Type", ct);
                    }
                    using (var cts = new System.Threading.CancellationTokenSource(timeout > 0 ? TimeSpan.FromSeconds(timeout) : TimeSpan.FromSeconds(100)))
                    using (HttpResponseMessage resp = await s_Client.SendAsync(msg, cts.Token).ConfigureAwait(false))
                    {
                        responseCode = (long)resp.StatusCode;
                        if (resp.IsSuccessStatusCode) result = Result.Success;
                        else result = Result.ProtocolError;
                    }
                }
            }
            catch (Exception)
            {
                result = Result.ConnectionError;
            }
        }

        public void Dispose()
        {
            uploadHandler?.Dispose();
            downloadHandler?.Dispose();
        }
    }
}
