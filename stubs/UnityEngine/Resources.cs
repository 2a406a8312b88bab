// Part of the plain Unity engine stand-in: not Unity, only what the scripts call.
using System;
using System.IO;

namespace UnityEngine;
public class TextAsset : Object {
    public string text { get; }
    public TextAsset(string text) { this.text = text; }
}

public static class Resources {
    // A registered asset of that name, else for text the file Resources/<path>.json beside the program.
    public static T Load<T>(string path) where T : Object {
        Object o;
        if (Engine.resources.TryGetValue(path, out o))
            return o as T;
        if (!typeof(T).IsAssignableFrom(typeof(TextAsset)))
            return null;
        string f = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
        if (!File.Exists(f))
            return null;
        return new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(path) } as T;
    }
}
