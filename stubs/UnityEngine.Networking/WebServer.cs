// Part of the web stand-in (WWW, UnityWebRequest; a plain stand-in, not Unity's web layer): a request
// goes only to the server that the setting WEB_SERVER_URL names (e.g. http://127.0.0.1:5055). It keeps
// its path and query and is sent there over real HTTP. With no setting it ends at once as a network
// error ("Cannot resolve destination host"), as on a machine with no network. The response is read
// on a pool thread; the requests take it over on the main thread when they see the task done.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    internal sealed class WebResponse
    {
        internal long code;
        internal string reason;
        internal string networkError;
        internal byte[] body = new byte[0];
        internal readonly Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        internal static WebResponse Failed(string error) => new WebResponse { networkError = error };
    }

    internal static class WebServer
    {
        static HttpClient s_Client;

        // Null when no server is set: the caller fails at once.
        internal static Task<WebResponse> Send(HttpMethod method, string url, WWWForm form)
        {
            string server = Environment.GetEnvironmentVariable("WEB_SERVER_URL");
            if (string.IsNullOrEmpty(server)) return null;
            var request = new HttpRequestMessage(method, server.TrimEnd('/') + new Uri(url).PathAndQuery);
            if (form != null) request.Content = new FormUrlEncodedContent(form.m_Fields);
            s_Client ??= new HttpClient();
            return Receive(s_Client, request);
        }

        static async Task<WebResponse> Receive(HttpClient client, HttpRequestMessage request)
        {
            try
            {
                using HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false);
                var result = new WebResponse { code = (long)response.StatusCode, reason = response.ReasonPhrase };
                foreach (var header in response.Headers.Concat(response.Content.Headers))
                    result.headers[header.Key] = string.Join(", ", header.Value);
                result.body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                return result;
            }
            catch (HttpRequestException) { return WebResponse.Failed("Cannot connect to destination host"); }
            catch (TaskCanceledException) { return WebResponse.Failed("Request timeout"); }
        }
    }
}
