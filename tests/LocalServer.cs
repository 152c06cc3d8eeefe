using System;
using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using UnityEngine;

// A small HTTP server on this machine that the web stand-in's setting (WEB_SERVER_URL) points at:
// it keeps each request's path and form fields and answers 200 with a fixed Date header.
public sealed class LocalServer : IDisposable
{
    public static readonly DateTime Date = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);
    public readonly ConcurrentQueue<(string path, NameValueCollection form)> Requests = new ConcurrentQueue<(string, NameValueCollection)>();
    readonly HttpListener listener = new HttpListener();

    public LocalServer()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Environment.SetEnvironmentVariable("WEB_SERVER_URL", "http://127.0.0.1:" + port);
        Task.Run(Serve);
    }

    async Task Serve()
    {
        try
        {
            while (true)
            {
                HttpListenerContext context = await listener.GetContextAsync();
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                Requests.Enqueue((context.Request.Url.AbsolutePath, HttpUtility.ParseQueryString(body)));
                context.Response.Headers["Date"] = Date.ToString("r");
                context.Response.Close();
            }
        }
        catch (Exception) { } // stopped
    }

    // Steps frames, with short real waits for the server, until the condition holds.
    public static bool WaitFor(Func<bool> condition)
    {
        for (int i = 0; i < 500 && !condition(); i++) { Host.Frame(); Thread.Sleep(10); }
        return condition();
    }

    public void Dispose() => listener.Close();
}
