// Part of the plain Unity engine stand-in: not Unity, only what the scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine;
// The host's frame loop and the registry of live objects.
public static class Engine {
    internal static List<MonoBehaviour> behaviours = new();
    internal static List<Rigidbody> bodies = new();
    internal static List<Collider> colliders = new();
    internal static List<Animation> anims = new();
    internal static List<Camera> cams = new();
    internal static List<Coroutine> coroutines = new();
    internal static List<Object> pending = new();
    internal static List<(Object o, double at)> timers = new();
    internal static Dictionary<string, Object> resources = new();
    internal static string[] layers = new string[32];
    internal static double time;
    static Dictionary<(Type, string), MethodInfo> methods = new();

    static Engine() { Reset(); }

    public static void Step(float seconds) {
        Time.deltaTime = seconds * Time.timeScale;
        time += Time.deltaTime;
        Time.frameCount++;

        foreach (MonoBehaviour b in behaviours.ToArray())
            if (!b.started && b.isOn && !b.destroyed) {
                b.started = true;
                if (Call(b, "Start", null, out object r) && r is System.Collections.IEnumerator e)
                    b.StartCoroutine(e);
            }
        Physics.Step();
        // Only Start and Update are sent in this loop; unlike Unity, no FixedUpdate or LateUpdate
        // is called, and physics steps once per Step, not on a fixed timestep.
        foreach (MonoBehaviour b in behaviours.ToArray())
            if (b.started && b.isOn && !b.destroyed)
                Call(b, "Update", null, out _);
        foreach (Coroutine c in coroutines.ToArray()) {
            if (c.done || c.frame >= Time.frameCount)
                continue;
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                c.done = true;
            else if (c.Ready())
                c.Step();
        }
        foreach (Animation a in anims.ToArray())
            if (!a.destroyed && a.enabled && a.gameObject.activeInHierarchy)
                a.Advance();
        foreach (var t in timers)
            if (time >= t.at - 1e-6)
                pending.Add(t.o);
        timers.RemoveAll(t => time >= t.at - 1e-6);
        for (int i = 0; i < pending.Count; i++)
            DestroyNow(pending[i]);
        pending.Clear();
        Input.keys.Clear();
        coroutines.RemoveAll(c => c.done);
        behaviours.RemoveAll(b => b.destroyed);
        bodies.RemoveAll(b => b.destroyed);
        colliders.RemoveAll(b => b.destroyed);
        anims.RemoveAll(b => b.destroyed);
        cams.RemoveAll(b => b.destroyed);
    }

    public static void Reset() {
        behaviours.Clear(); bodies.Clear(); colliders.Clear(); anims.Clear(); cams.Clear();
        coroutines.Clear(); pending.Clear(); timers.Clear(); resources.Clear();
        Physics.contacts.Clear();
        layers = new string[32];
        layers[0] = "Default";
        layers[5] = "UI";
        time = Time.deltaTime = Time.frameCount = 0;
        Time.timeScale = 1;
        Input.keys.Clear();
        PlayerPrefs.prefs = null;
    }

    public static void RegisterResource(string name, Object asset) { resources[name] = asset; }
    public static void SetLayer(int index, string name) { layers[index] = name; }

    internal static void Register(Component c) {
        if (c is MonoBehaviour mb) behaviours.Add(mb);
        if (c is Rigidbody rb) bodies.Add(rb);
        if (c is Collider co) colliders.Add(co);
        if (c is Animation an) anims.Add(an);
        if (c is Camera cam) cams.Add(cam);
    }

    // Brings the behaviours of a subtree in line with its active state.
    internal static void Refresh(GameObject go) { Refresh(go, go.activeInHierarchy); }
    static void Refresh(GameObject go, bool act) {
        foreach (Component c in go.components.ToArray())
            if (c is MonoBehaviour mb)
                Sync(mb, act);
        foreach (Transform ch in go.transform.children.ToArray())
            Refresh(ch.gameObject, act && ch.gameObject.activeSelf);
    }

    internal static void Sync(MonoBehaviour mb, bool act) {
        if (mb.destroyed)
            return;
        if (act && !mb.awoken) {
            mb.awoken = true;
            Call(mb, "Awake", null, out _);
        }
        bool on = act && mb.enabled && mb.awoken && !mb.destroyed;
        // Only OnEnable is sent when the state changes; turning off sends no OnDisable here,
        // whereas Unity calls OnDisable.
        if (on != mb.isOn) {
            mb.isOn = on;
            if (on)
                Call(mb, "OnEnable", null, out _);
        }
        if (!act && mb.awoken)
            mb.StopAllCoroutines();
    }

    internal static void DestroyNow(Object o) {
        if (o == null)
            return;
        if (o is GameObject go) {
            Transform p = go.transform.parentT;
            Kill(go);
            p?.children.RemoveAll(t => ReferenceEquals(t, go.transform));
        } else if (o is Component c && !(c is Transform)) {
            KillComponent(c);
            c.go.components.RemoveAll(x => ReferenceEquals(x, c));
        } else
            o.destroyed = true;
    }

    static void Kill(GameObject go) {
        foreach (Component c in go.components.ToArray())
            KillComponent(c);
        go.destroyed = true;
        foreach (Transform ch in go.transform.children.ToArray())
            Kill(ch.gameObject);
    }

    /// <summary>
    /// A destroyed behaviour gets no OnDestroy message here, unlike Unity, which sends it.
    /// </summary>
    static void KillComponent(Component c) {
        if (c.destroyed)
            return;
        if (c is MonoBehaviour mb) {
            mb.isOn = false;
            mb.StopAllCoroutines();
        }
        c.destroyed = true;
    }

    internal static MethodInfo Find(Type type, string name) {
        if (methods.TryGetValue((type, name), out MethodInfo m))
            return m;
        for (Type t = type; t != null && m == null; t = t.BaseType)
            foreach (MethodInfo x in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition) {
                    m = x;
                    break;
                }
        return methods[(type, name)] = m;
    }

    // Calls a script's message, if it has one; an exception is logged and play goes on.
    internal static bool Call(MonoBehaviour mb, string name, object arg, out object result) {
        result = null;
        MethodInfo m = Find(mb.GetType(), name);
        if (m == null)
            return false;
        if (mb.destroyed)
            return true;
        try {
            result = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
        } catch (Exception e) {
            Debug.LogException(e is TargetInvocationException t ? t.InnerException : e);
        }
        return true;
    }
}

public static class Time {
    public static float deltaTime { get; internal set; }
    public static float timeScale { get; set; } = 1;
    public static int frameCount { get; internal set; }
}

public static class Input {
    internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
    public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
    public static void PressKey(KeyCode key) { keys.Add(key); }
}

public static class Screen {
    /// <summary>
    /// Fixed sizes here; in Unity these report the real screen.
    /// </summary>
    public static int width = 720, height = 1280;
}

public static class Application {
    /// <summary>
    /// Read from UNITY_PERSISTENT_DATA_PATH, else a folder under HOME, and the folder is created on
    /// every read; Unity gives its own per-application path.
    /// </summary>
    public static string persistentDataPath {
        get {
            string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
            if (string.IsNullOrEmpty(p))
                p = Environment.GetEnvironmentVariable("HOME") + "/.local/share/unity-standin";
            Directory.CreateDirectory(p);
            return p;
        }
    }
}

public static class Debug {
    /// <summary>
    /// All three write to standard error instead of Unity's console.
    /// </summary>
    public static void Log(object message) { Console.Error.WriteLine(message); }
    public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
}
