// Stand-in for UnityEngine.WWW (legacy web request): POSTs the body with HttpClient in the background; a
// coroutine that yields it waits until the response or the failure is in. error is null on success.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient s_Client = new HttpClient();

        private volatile bool m_IsDone;
        private byte[] m_Bytes = new byte[0];
        private string m_Error;

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
        {
        }

        public WWW(string url, byte[] postData) : this(url, postData, new Dictionary<string, string>())
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            Task.Run(() => Send(url, postData, headers));
        }

        public bool isDone
        {
            get { return m_IsDone; }
        }

        public string error
        {
            get { return m_IsDone ? m_Error : null; }
        }

        public byte[] bytes
        {
            get { return m_IsDone ? m_Bytes : new byte[0]; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        public override bool keepWaiting
        {
            get { return !m_IsDone; }
        }

        public void Dispose()
        {
            // Only the held bytes are dropped in this stub. The background request keeps running
            // and can still fill bytes, error and isDone afterwards, unlike Unity, where Dispose
            // aborts a download in progress.
            m_Bytes = new byte[0];
        }

        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }

        private async Task Send(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
                ByteArrayContent content = new ByteArrayContent(postData ?? new byte[0]);
                string contentType;
                if (!headers.TryGetValue("Content-Type", out contentType))
                {
                    contentType = "application/x-www-form-urlencoded";
                }
                content.Headers.ContentType = MediaTypeHeaderValue.Parse(contentType);
                request.Content = content;
                foreach (KeyValuePair<string, string> header in headers)
                {
                    if (header.Key != "Content-Type")
                    {
                        request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }
                using (HttpResponseMessage response = await s_Client.SendAsync(request))
                {
                    m_Bytes = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                m_Error = e.Message;
            }
            m_IsDone = true;
        }
    }
}
