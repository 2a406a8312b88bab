using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scene with a fresh persistentDataPath.
public abstract class SceneTest : IDisposable {
    // No request leaves the machine: every HTTP request goes to this proxy port on 127.0.0.1,
    // where the time service stand-in answers when a test starts it.
    public static readonly int ProxyPort = FreePort();
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "scene-test-" + Guid.NewGuid().ToString("N"));
    protected GameControl gc;

    static SceneTest() {
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ProxyPort);
    }

    static int FreePort() {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    protected SceneTest() {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
    }

    // A launch, or a relaunch with what the earlier one saved, as a phone would do it.
    protected GameControl Launch() {
        LocalizationManager.lan = LocalizationManager.Language.en;
        typeof(JsonWorker).TypeInitializer.Invoke(null, null);
        UnityEngine.Random.InitState(7);
        gc = Program.Launch();
        return gc;
    }

    protected void Do(params string[] steps) {
        foreach (string step in steps)
            Program.Do(step);
    }

    protected static void Wait(float seconds) {
        Program.Wait(seconds);
    }

    protected PlayerScript Player {
        get { return gc.player.GetComponent<PlayerScript>(); }
    }

    protected bool Shown(string screen) {
        return Scene.screens[screen].activeInHierarchy;
    }

    public void Dispose() {
        Engine.Reset();
        Directory.Delete(dataPath, true);
    }
}
