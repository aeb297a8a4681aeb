/*
 * Runs the game against a local HTTP server whose every reply is a kill-switch configuration, then
 * checks which kill-switch message shows, what its button does, and whether the game asks to quit.
 * Each row's config string is split on spaces to fill the JSON reply. A cached row runs a second
 * game on the first run's data directory without the server, so only what the first run saved can
 * decide. ConfigServer probes for a free loopback port, binds an HttpListener to it and answers
 * from a background loop until disposed.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class KillSwitchTests
{
    static readonly string[] Messages = { "CanUpdate", "HaveToUpdate", "Killed", "NoCamera" };

    /// <summary>
    /// config: "killswitch minimum current" for the server's reply, or "stub" for the stand-in's file.
    /// cached: an earlier run fetched that reply; this run gets no reply and uses the saved copy.
    /// </summary>
    [Theory]
    [InlineData("stub", true, false, null, null, false)]            // all good
    [InlineData("0 1 1.5", true, false, "CanUpdate", "OK", false)]  // optional update: OK goes on
    [InlineData("0 2 2", true, false, "HaveToUpdate", "Update", true)]
    [InlineData("0 2 2", true, false, "HaveToUpdate", "OK", true)]
    [InlineData("1 1 1", true, false, "Killed", "OK", true)]
    [InlineData("1 1 1", true, true, "Killed", "OK", true)]         // no reply: the cached copy applies
    [InlineData("stub", false, false, "NoCamera", "OK", true)]
    public void DecidesAfterTheSplash(string config, bool camera, bool cached, string message, string button, bool quits)
    {
        // For "0 2 2", Split yields three strings that fill {0}, {1} and {2}: killswitch "0",
        // minimumversion "2", currentversion "2"; doubled braces are literal JSON braces.
        var reply = config == "stub"
            ? File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../stubs/ConfigServer/go/14"))
            : string.Format("{{\"configuration\":{{\"killswitch\":\"{0}\",\"minimumversion\":\"{1}\",\"customvalues\":{{\"currentversion\":\"{2}\"}}}}}}", config.Split(' '));
        GameRun run;
        using (var server = new ConfigServer(reply))
        {
            run = new GameRun(configServer: server.Url, camera: camera).Do("wait 12");
            // The second run is given no config server, so its outcome rests on what the first run
            // stored in its data directory.
            if (cached) run = new GameRun(dataDir: run.DataDir).Do("wait 12");
        }
        if (message == null)
        {
            Assert.Equal(GameController.States.INTROVIDEO, run.State);
            return;
        }
        Assert.Equal(GameController.States.KILLSWITCHSTATE, run.State);
        // Comparing the whole sequence of present message objects with the single expected one
        // also fails when a second message is visible.
        Assert.Equal(new[] { message }, Messages.Where(m => GameObject.Find(m) != null));
        run.Do("click " + button, "wait 2");
        Assert.Equal(quits, Engine.QuitRequested);
        if (button == "Update") Assert.Contains("OpenURL http://service.example/portal-racers", run.Output.ToString());
        if (!quits) Assert.Equal(GameController.States.INTROVIDEO, run.State);
    }

    /// <summary>Serves one reply to every GET on a free port of this machine.</summary>
    sealed class ConfigServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public readonly string Url;

        public ConfigServer(string reply)
        {
            // Port 0 lets the system pick a free port; the probe is stopped so the HttpListener
            // can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            // Every accepted request gets the same UTF-8 body; closing the listener in Dispose
            // ends this loop.
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    var context = await listener.GetContextAsync();
                    var body = Encoding.UTF8.GetBytes(reply);
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });
        }

        public void Dispose() { listener.Close(); }
    }
}
