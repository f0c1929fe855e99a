// The start: plays Unity's part. It registers the scenes "Start" and "Main" as code that makes their
// objects, loads "Start" and hands the player its commands (standard input, or a file named as the
// argument).
using System;
using System.IO;
using cn.sharesdk.unity3d;
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
        Player.AddScene("Start", () => new GameObject("StartGame").AddComponent<StartGame>());
        Player.AddScene("Main", BuildMain);
    }

    /// <summary>
    /// Loads "Start" and runs the frames that bring up "Main" and the home screen.
    /// </summary>
    public static void Start()
    {
        Register();
        Player.LoadScene("Start");
        Player.Wait(0.1f);
    }

    private static void BuildMain()
    {
        new GameObject("Main").AddComponent<global::Main>();
        GameObject arManager = new GameObject("ARManager");
        new GameObject("Res").transform.SetParent(arManager.transform);
        arManager.AddComponent<ARManager>();
        GameObject videoManager = new GameObject("VideoManager");
        new GameObject("SDCardDataSetLoader").AddComponent<SDCardDataSetLoader>().VideoManager = videoManager;
        new GameObject("ShareSDK").AddComponent<ShareSDK>();
        GameObject app = new GameObject("App");
        app.AddComponent<DoubleClickEscapeQuitApp>();
        app.AddComponent<DetectLeaveApp>();
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Start();
        using (TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In)
        {
            Player.Run(input);
        }
    }
}
