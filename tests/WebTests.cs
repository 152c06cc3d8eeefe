/*
 * Checks two network paths with xUnit, each first without a reachable server and then against
 * LocalServer. The clock test also holds a raw loopback listener to show that the scene start logs
 * the time only after the reply arrives. The upload test matches each captured form to its request
 * path.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class WebTests : GameTest
{
    [Fact]
    public void WebTimeIsTheDateHeaderInUtcAndMinValueOffline()
    {
        var clock = Kit.Make<CheckInternetTime>();
        Assert.Equal(DateTime.MinValue, clock.GetWebTime());
        string zone = Environment.GetEnvironmentVariable("TZ");
        try
        {
            // West of Greenwich a local MinValue turned to UTC is no longer MinValue.
            Environment.SetEnvironmentVariable("TZ", "America/New_York");
            // Clears the cached zone data so the new TZ value takes effect for local-time
            // conversions in this process.
            TimeZoneInfo.ClearCachedData();
            Assert.Equal(DateTime.MinValue, clock.GetWebTime());
            using var server = new LocalServer();
            DateTime time = clock.GetWebTime();
            Assert.Equal(LocalServer.Date, time);
            Assert.Equal(DateTimeKind.Utc, time.Kind);
            string log = "";
            Application.logMessageReceived += (m, s, t) => log += m;
            // Port 0 lets the system pick a free port, which LocalEndpoint then reports as address
            // and port for WEB_SERVER_URL.
            var held = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0); // answers when the test does
            held.Start();
            Environment.SetEnvironmentVariable("WEB_SERVER_URL", "http://" + held.LocalEndpoint);
            Host.Frame(); // the scene start sends its request and goes on without the answer
            // No UTC line yet shows the scene start did not block waiting for the reply.
            Assert.DoesNotContain("UTC", log);
            // The reply carries no Date header, so the logged time is expected to be MinValue.
            using (var answer = held.AcceptTcpClient()) answer.GetStream().Write("HTTP/1.1 200 OK\r\nContent-Length: 0\r\n\r\n"u8);
            Assert.True(LocalServer.WaitFor(() => log.Contains("UTC time: " + DateTime.MinValue)));
            held.Stop();
        }
        finally
        {
            // Restored in finally so a failed assertion does not leave later tests in the New York
            // zone.
            Environment.SetEnvironmentVariable("TZ", zone);
            TimeZoneInfo.ClearCachedData();
        }
    }

    [Fact]
    public void TesterPostsTheSaveAndTheConfiguredFieldsAndLogsTheErrorWithoutServer()
    {
        string log = "";
        Application.logMessageReceived += (text, stack, type) => log += text + "\n";
        // Set so the saved JSON can be checked for this exact value further down.
        UserSaves.instance.Money = 321;
        var tester = Kit.Make<tester>(t =>
        {
            t.url = "http://upload.example/saves/up.php";
            t.wwwFormForTest = new tester.WWWFormBuilder
            {
                url = "http://upload.example/test/form.php",
                fields = new[] { new tester.FieldOfRequest { name = "player", value = "Ann" }, new tester.FieldOfRequest { name = "level", value = "4" } }
            };
        });
        tester.UploadCurrentSaves();
        tester.UploadDataTo();
        Host.Frame();
        // Splitting gives one more piece than there are matches, so 3 pieces minus 1 means both
        // uploads failed.
        Assert.Equal(2, log.Split("Cannot resolve destination host").Length - 1);

        using var server = new LocalServer();
        tester.UploadCurrentSaves();
        tester.UploadDataTo();
        // A split length of 3 means two "Uploaded" messages, one for each upload.
        Assert.True(LocalServer.WaitFor(() => server.Requests.Count == 2 && log.Split("Uploaded").Length == 3));
        var byPath = server.Requests.ToDictionary(r => r.path, r => r.form);
        Assert.Equal("test", byPath["/saves/up.php"]["name"]);
        // The data field is the save description, then the marker, then the saves as JSON.
        Assert.Equal(tester.descriptionOfSave + " ==== SAVE AS JSON:" + UserSaves.instance.GetSavedDataAsJsonString(), byPath["/saves/up.php"]["data"]);
        Assert.Contains("\"MoneyCount\":321", byPath["/saves/up.php"]["data"]);
        Assert.Equal("Ann", byPath["/test/form.php"]["player"]);
        Assert.Equal("4", byPath["/test/form.php"]["level"]);
    }
}
