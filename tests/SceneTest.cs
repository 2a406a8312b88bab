using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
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
        typeof(JsonWorker).GetMethod("Load", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        UnityEngine.Random.InitState(7);
        gc = Program.Launch();
        return gc;
    }

    // Starts a run of the saved level with the tutorial done and nothing but coins on the track.
    protected void Begin(int level = 0, bool keepTricks = false) {
        PlayerPrefs.SetInt("level", level);
        PlayerPrefs.SetInt("intro", 9);
        PlayerPrefs.SetString("signData", DateTime.Today.ToString());
        Launch();
        Do("OnBeginClick");
        ClearObstacles(keepTricks);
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

    // The side code that CreateTrack turned into the object in a floor's side slot.
    protected static int Code(Transform side) {
        if (side.childCount == 0)
            return 0;
        GameObject go = side.GetChild(0).gameObject;
        if (go.tag == "Coin" || go.GetComponent<Tresure>() != null)
            return 1;
        if (go.GetComponent<WallScript>() != null)
            return 2;
        return go.GetComponent<DoorScript>() != null ? 3 : 4;
    }

    // Leaves only the coins (and trick walls, when asked) on the track, so that a run goes on untouched.
    protected void ClearObstacles(bool keepTricks = false) {
        Transform bases = gc.raceTrack.GetChild(0);
        for (int i = 0; i < bases.childCount; i++)
            for (int x = 0; x < 4; x++)
                if (Code(bases.GetChild(i).GetChild(x)) > 1 && !(keepTricks && bases.GetChild(i).GetChild(x).childCount > 1))
                    UnityEngine.Object.DestroyImmediate(bases.GetChild(i).GetChild(x).GetChild(0).gameObject);
    }

    protected Transform Floor(int z) {
        Transform bases = gc.raceTrack.GetChild(0);
        for (int i = 0; i < bases.childCount; i++)
            if (Mathf.RoundToInt(bases.GetChild(i).position.z) == z)
                return bases.GetChild(i);
        return null;
    }

    // Puts a copy of a track element in the side slot that faces the player before any turn.
    protected T Place<T>(Transform prefab, int z) where T : Component {
        Transform side = Floor(z).GetChild(0);
        if (side.childCount > 0)
            UnityEngine.Object.DestroyImmediate(side.GetChild(0).gameObject);
        return UnityEngine.Object.Instantiate(prefab, side).GetComponent<T>();
    }

    public void Dispose() {
        Engine.Reset();
        Directory.Delete(dataPath, true);
    }
}
