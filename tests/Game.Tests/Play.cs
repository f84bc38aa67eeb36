using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the program as the Host joins it, against the game-server stand-in playing the example scenario.
/// </summary>
static class Play
{
    /// <summary>
    /// A fresh start: the server stand-in plays the example scenario with the given sections replaced
    /// (e.g. {"lobby":{"Request_Shop_Enter":[...]}}), the scenes are registered as the Host does and the title loads.
    /// </summary>
    public static WebApplication Start(string changes = null)
    {
        Engine.Reset();
        JObject scenario = Example();
        if (changes != null)
            foreach (var channel in JObject.Parse(changes).Properties())
                foreach (var entry in ((JObject)channel.Value).Properties())
                    ((JObject)scenario[channel.Name])[entry.Name] = entry.Value;
        string file = Path.GetTempFileName();
        File.WriteAllText(file, scenario.ToString());
        int port = FreePorts();
        WebApplication server = ScenarioServer.Start(port, file);
        Scenes.Register($"http://127.0.0.1:{port}/");
        SceneManager.LoadSceneAsync("title");
        return server;
    }

    /// <summary>The example scenario (stubs/GameServer/scenario.json), for a test to change.</summary>
    public static JObject Example() { return JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "scenario.json"))); }

    /// <summary>Runs frames until done() or the time is up; network replies arrive in real time.</summary>
    public static bool Until(Func<bool> done, int seconds = 20)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (!done())
        {
            if (DateTime.Now > end) return false;
            Engine.Frame();
            Thread.Sleep(1);
        }
        return true;
    }

    /// <summary>Runs the given number of frames.</summary>
    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Engine.Frame();
            Thread.Sleep(1);
        }
    }

    static int FreePorts()
    {
        for (int tries = 0; ; tries++)
        {
            var first = new TcpListener(IPAddress.Loopback, 0);
            first.Start();
            int port = ((IPEndPoint)first.LocalEndpoint).Port;
            first.Stop();
            if (Free(port + 1) && Free(port + 2) || tries > 20) return port;
        }
    }

    static bool Free(int port)
    {
        try
        {
            var l = new TcpListener(IPAddress.Loopback, port);
            l.Start();
            l.Stop();
            return true;
        }
        catch (SocketException)
        {
            return false;
        }
    }
}
