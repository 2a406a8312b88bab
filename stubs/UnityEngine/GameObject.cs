// Part of the plain Unity engine stand-in: not Unity, only what the scripts call.
using System.Collections.Generic;

namespace UnityEngine;
public sealed class GameObject : Object {
    internal readonly List<Component> components = new List<Component>();
    public Transform transform { get; }
    public bool activeSelf { get; internal set; } = true;
    /// <summary>
    /// Any string is accepted as a tag here; Unity rejects a tag that is not defined in its tag
    /// manager.
    /// </summary>
    public string tag = "Untagged";
    public int layer;

    public GameObject() : this("New Game Object") { }
    public GameObject(string name) {
        this.name = name;
        transform = new Transform();
        transform.gameObject = this;
        components.Add(transform);
    }

    public bool activeInHierarchy {
        get {
            for (Transform t = transform; t != null; t = t.parentT)
                if (!t.gameObject.activeSelf)
                    return false;
            return true;
        }
    }

    public void SetActive(bool value) {
        if (value == activeSelf)
            return;
        activeSelf = value;
        Engine.Refresh(this);
    }

    public T GetComponent<T>() {
        foreach (Component c in components)
            if (c is T r && !c.destroyed)
                return r;
        return default(T);
    }

    /// <summary>
    /// The new() constraint requires a public parameterless constructor here; Unity's AddComponent
    /// has no such constraint.
    /// </summary>
    public T AddComponent<T>() where T : Component, new() {
        T c = new T();
        c.gameObject = this;
        components.Add(c);
        Engine.Register(c);
        if (c is MonoBehaviour mb)
            Engine.Sync(mb, activeInHierarchy);
        return c;
    }

    public void SendMessage(string methodName, object value = null) {
        bool found = false;
        foreach (Component c in components.ToArray())
            if (c is MonoBehaviour mb && Engine.Call(mb, methodName, value, out _))
                found = true;
        if (!found)
            Debug.LogError("SendMessage " + methodName + " has no receiver!");
    }
}

public class Component : Object {
    internal GameObject go;
    public GameObject gameObject { get { return go; } internal set { go = value; } }
    public Transform transform => go.transform;
    public override string name { get { return go.name; } set { go.name = value; } }
    public string tag { get { return go.tag; } set { go.tag = value; } }
    public T GetComponent<T>() => go.GetComponent<T>();
    public void SendMessage(string methodName, object value = null) { go.SendMessage(methodName, value); }
}
