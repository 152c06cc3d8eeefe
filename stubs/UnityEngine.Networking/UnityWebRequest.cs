// Stands in for UnityEngine.Networking.UnityWebRequest (a plain stand-in, not Unity's web layer): Get
// and Post(form) sent as WebServer.cs says. The operation that SendWebRequest returns completes on
// the main thread (a frame sees the response in, or isDone is read), so `yield return` resumes then.
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal string m_Text = string.Empty;
        public string text => m_Text;
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : System.IDisposable
    {
        readonly string m_Url;
        readonly HttpMethod m_Method;
        readonly WWWForm m_Form;
        Task<WebResponse> m_Task;
        WebResponse m_Response;
        UnityWebRequestAsyncOperation m_Operation;

        UnityWebRequest(string url, HttpMethod method, WWWForm form)
        {
            m_Url = url;
            m_Method = method;
            m_Form = form;
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, HttpMethod.Get, null);
        public static UnityWebRequest Post(string uri, WWWForm formData) => new UnityWebRequest(uri, HttpMethod.Post, formData);

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            m_Operation = new UnityWebRequestAsyncOperation();
            m_Task = WebServer.Send(m_Method, m_Url, m_Form);
            if (m_Task == null) Finish(WebResponse.Failed("Cannot resolve destination host"));
            else Engine.AddJob(() => isDone);
            return m_Operation;
        }

        public bool isDone
        {
            get
            {
                if (m_Response == null && m_Task != null && m_Task.IsCompleted) Finish(m_Task.Result);
                return m_Response != null;
            }
        }

        void Finish(WebResponse response)
        {
            m_Response = response;
            downloadHandler.m_Text = Encoding.UTF8.GetString(response.body);
            m_Operation.Complete();
        }

        public bool isNetworkError => isDone && m_Response.networkError != null;
        public bool isHttpError => isDone && m_Response.networkError == null && m_Response.code >= 400;
        public long responseCode => isDone ? m_Response.code : 0;

        // As Unity: the network error, or "HTTP/1.1 <code> <reason>" for an HTTP error.
        public string error
        {
            get
            {
                if (!isDone) return null;
                if (m_Response.networkError != null) return m_Response.networkError;
                return m_Response.code >= 400 ? "HTTP/1.1 " + m_Response.code + " " + m_Response.reason : null;
            }
        }

        public string GetResponseHeader(string name) => isDone && m_Response.headers.TryGetValue(name, out string value) ? value : null;

        // Nothing native to release here: the HTTP exchange ends on its own.
        public void Dispose() { }
    }
}
