using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using FenraTo.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the app as example/ does, with PlayerPrefs of its own, and ends it after the test.
/// </summary>
public abstract class AppTest : IDisposable
{
    private readonly string data = Path.Combine(Path.GetTempPath(), "museum-test-" + Guid.NewGuid().ToString("N"));

    static AppTest()
    {
        // The web view's fetches go to a page server on this machine; the frame loop blocks a
        // pool thread, so the pool starts with room for the fetch and the server.
        ThreadPool.SetMinThreads(8, 8);
        var server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
        new Thread(() => Serve(server)) { IsBackground = true }.Start();
    }

    /// <summary>
    /// Answers every page with 200, waits first for an address with "slow", and drops one with "fail".
    /// </summary>
    private static void Serve(TcpListener server)
    {
        while (true)
        {
            TcpClient client = server.AcceptTcpClient();
            ThreadPool.QueueUserWorkItem(_ =>
            {
                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    string head = new StreamReader(stream).ReadLine() ?? "";
                    if (head.Contains("slow"))
                    {
                        Thread.Sleep(1500);
                    }
                    if (!head.Contains("fail"))
                    {
                        byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 4\r\nConnection: close\r\n\r\npage");
                        stream.Write(reply, 0, reply.Length);
                    }
                }
            });
        }
    }

    protected AppTest()
    {
        Player.Reset();
        UnityEngine.Application.persistentDataPath = data;
        Scenes.Start();
    }

    public void Dispose()
    {
        Player.Reset();
        if (Directory.Exists(data))
        {
            Directory.Delete(data, true);
        }
    }

    protected static void Restart()
    {
        Player.Reset();
        Scenes.Start();
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Player.Execute(command);
        }
    }

    protected static GameObject Find(string name)
    {
        return Player.Find(name);
    }

    protected static bool Open(string name)
    {
        return Find(name) != null;
    }

    protected static T Get<T>(string name)
    {
        return Find(name).GetComponent<T>();
    }

    protected static string TextOf(string name)
    {
        return Get<Text>(name).text;
    }

    protected static Vector3 PositionOf(string name)
    {
        return Find(name).transform.localPosition;
    }

    protected static UserModel Model
    {
        get { return ModelMgr.Instance.GetModel<UserModel>(); }
    }

    protected static bool Logged(string text)
    {
        return UnityEngine.Debug.lines.Any(l => l.Contains(text));
    }

    /// <summary>
    /// Home, then AR scanning as a later visit opens it.
    /// </summary>
    protected static void GoToAR()
    {
        Model.IsFirstTimeOpenARScene = false;
        UIManager.Instance.OpenUIAnew(EnumUIType.SceneHome);
        Run("wait 0.1", "click BtnAR", "wait 0.1");
    }

    protected static void Near(double expected, double actual)
    {
        Assert.InRange(actual, expected - 0.05, expected + 0.05);
    }
}
