// Stands in for UnityEngine.WWW and UnityEngine.WWWForm (a plain stand-in, not Unity's web layer):
// a GET sent as WebServer.cs says. WWW is a CustomYieldInstruction, so `yield return www` waits for
// it; isDone can also be polled. Until it is done error is null, text empty and responseHeaders empty.
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => m_Fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    public class WWW : CustomYieldInstruction, System.IDisposable
    {
        readonly Task<WebResponse> m_Task;
        WebResponse m_Response;

        public WWW(string url)
        {
            m_Task = WebServer.Send(HttpMethod.Get, url, null);
            if (m_Task == null) m_Response = WebResponse.Failed("Cannot resolve destination host");
        }

        public bool isDone
        {
            get
            {
                if (m_Response == null && m_Task.IsCompleted) m_Response = m_Task.Result;
                return m_Response != null;
            }
        }

        public override bool keepWaiting => !isDone;

        // As Unity: the network error, or "<code> <reason>" for an HTTP error.
        public string error
        {
            get
            {
                if (!isDone) return null;
                if (m_Response.networkError != null) return m_Response.networkError;
                return m_Response.code >= 400 ? m_Response.code + " " + m_Response.reason : null;
            }
        }

        public string text => isDone ? Encoding.UTF8.GetString(m_Response.body) : string.Empty;

        public Dictionary<string, string> responseHeaders => isDone ? m_Response.headers : new Dictionary<string, string>();

        // Nothing native to release here: the HTTP exchange ends on its own.
        public void Dispose() { }
    }
}
