// Part of the plain Unity engine stand-in: not Unity, only what the scripts call.
using System.Collections.Generic;

namespace UnityEngine;
public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

// A clip is only a length, an optional end pose (local rotation) and a message sent at its end.
public class AnimationClip : Object {
    public float length;
    public Quaternion? endLocalRotation;
    public string endMessage;
}

public class Animation : Behaviour {
    List<AnimationClip> clips = new List<AnimationClip>();
    AnimationClip cur;
    float t;
    Quaternion from;
    public AnimationClip clip;
    public WrapMode wrapMode;
    public bool isPlaying => cur != null;

    /// <summary>
    /// The clip keeps its own name and Play looks it up by that, so newName only removes old clips;
    /// Unity registers the clip under newName.
    /// </summary>
    public void AddClip(AnimationClip c, string newName) {
        clips.RemoveAll(x => x.name == newName);
        clips.Add(c);
        if (clip == null)
            clip = c;
    }

    public bool Play() => clip != null && Play(clip.name);
    public bool Play(string name) {
        AnimationClip c = clips.Find(x => x.name == name);
        if (c == null)
            return false;
        cur = c;
        t = 0;
        from = transform.localRotation;
        return true;
    }
    public bool IsPlaying(string name) => cur != null && cur.name == name;

    internal void Advance() {
        if (cur == null)
            return;
        AnimationClip c = cur;
        t += Time.deltaTime;
        float f = c.length > 0 ? t / c.length : 1;
        if (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong) {
            f %= 1;
            if (wrapMode == WrapMode.PingPong && (int)(t / c.length) % 2 == 1)
                f = 1 - f;
        } else if (f >= 1) {
            if (c.endLocalRotation.HasValue)
                transform.localRotation = c.endLocalRotation.Value;
            cur = null;
            if (!string.IsNullOrEmpty(c.endMessage))
                SendMessage(c.endMessage);
            return;
        }
        if (c.endLocalRotation.HasValue)
            transform.localRotation = Quaternion.Slerp(from, c.endLocalRotation.Value, f);
    }
}

public class Animator : Behaviour {
    /// <summary>
    /// Parameters are only stored here and drive nothing, unlike Unity's Animator.
    /// </summary>
    Dictionary<string, bool> bools = new Dictionary<string, bool>();
    Dictionary<string, int> ints = new Dictionary<string, int>();
    public void SetBool(string name, bool value) { bools[name] = value; }
    public void SetInteger(string name, int value) { ints[name] = value; }
}
