// The host's part: builds the scene, runs it at a fixed frame step, and takes steps from the
// command line, printing a line of state after each.
//   NAME             a public handler of GameControl, e.g. OnBeginClick (a Transform argument gets a button)
//   TARGET.NAME      a handler of another scene component, e.g. shopslot2.OnShopSlotClick, shop.OnPurchaseClick
//   wait:SECONDS     runs the frames of that many seconds
//   key:KEY          presses a key for one frame, e.g. key:Escape
//   SLIDER=VALUE     moves the music or effects slider to a value, as a drag would, e.g. music=0.3
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
    public const float FrameStep = 1f / 30;
    static Transform button;
    // The example runs its frames in real time, as a phone would; tests run them at once.
    static bool bRealTime;

    public static int Main(string[] args) {
        bRealTime = true;
        Launch();
        Console.WriteLine("launch: " + Line());
        foreach (string step in args) {
            Do(step);
            Console.WriteLine(step + ": " + Line());
        }
        return 0;
    }

    // Builds the scene under its inactive root, wakes it and runs the first frame.
    public static GameControl Launch() {
        Engine.Reset();
        GameControl gc = Scene.Build();
        button = new GameObject("button").transform;
        Scene.root.SetActive(true);
        Frame();
        return gc;
    }

    public static void Do(string step) {
        if (step.StartsWith("wait:")) {
            Wait(float.Parse(step.Substring(5), CultureInfo.InvariantCulture));
            return;
        }
        if (step.StartsWith("key:")) {
            Input.PressKey(Enum.Parse<KeyCode>(step.Substring(4)));
        } else if (step.Contains('=')) {
            string[] pair = step.Split('=');
            ((Slider)Scene.targets[pair[0]]).value = float.Parse(pair[1], CultureInfo.InvariantCulture);
        } else {
            int dot = step.IndexOf('.');
            object target = dot < 0 ? Scene.gc : Scene.targets[step.Substring(0, dot)];
            Click(target, step.Substring(dot + 1));
        }
        Frame();
    }

    static void Frame() {
        Engine.Step(FrameStep);
        if (bRealTime)
            Thread.Sleep((int)(FrameStep * 1000));
    }

    public static void Click(object target, string handler) {
        MethodInfo m = target.GetType().GetMethod(handler);
        if (m == null)
            throw new ArgumentException("no handler " + handler + " on " + target.GetType().Name);
        object[] args = m.GetParameters().Select(p => (object)button).ToArray();
        m.Invoke(target, args);
    }

    public static void Wait(float seconds) {
        for (float t = 0; t < seconds - FrameStep / 2; t += FrameStep)
            Frame();
    }

    public static string Line() {
        GameControl gc = Scene.gc;
        string shown = string.Join(",", Scene.screens.Where(s => s.Value.activeInHierarchy).Select(s => s.Key));
        return string.Format(CultureInfo.InvariantCulture, "state={0} screens={1} coins={2} level={3} z={4:0.00} clock={5} music={6:0.##} effects={7:0.##}",
            gc.state, shown, gc.coinNum, gc.curLv + 1, gc.player.position.z, gc.clock_new.text, gc.music.value, gc.effects.value);
    }
}
