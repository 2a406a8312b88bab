// Part of the plain Unity engine stand-in: not Unity, only what the scripts call.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;
public class Behaviour : Component {
    bool on = true;
    public bool enabled {
        get { return on; }
        set {
            if (on == value)
                return;
            on = value;
            if (this is MonoBehaviour mb)
                Engine.Sync(mb, gameObject.activeInHierarchy);
        }
    }
}

public class YieldInstruction { }

public sealed class WaitForSeconds : YieldInstruction {
    internal float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public sealed class Coroutine : YieldInstruction {
    internal MonoBehaviour owner;
    internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
    internal object wait;
    internal double until;
    internal int frame;
    internal bool done;

    internal bool Ready() {
        if (wait is WaitForSeconds)
            return Engine.time >= until - 1e-6;
        if (wait is WWW w)
            return w.isDone;
        return true;
    }

    internal void Step() {
        frame = Time.frameCount;
        while (!done) {
            if (stack.Count == 0) {
                done = true;
                return;
            }
            IEnumerator top = stack.Peek();
            bool more;
            try {
                more = top.MoveNext();
            } catch (System.Exception e) {
                Debug.LogException(e);
                done = true;
                return;
            }
            if (!more) {
                stack.Pop();
                continue;
            }
            wait = top.Current;
            if (wait is IEnumerator inner) {
                stack.Push(inner);
                continue;
            }
            if (wait is WaitForSeconds ws)
                until = Engine.time + ws.seconds;
            return;
        }
    }
}

public class MonoBehaviour : Behaviour {
    internal bool awoken, started, isOn;

    public Coroutine StartCoroutine(IEnumerator routine) {
        if (!gameObject.activeInHierarchy) {
            Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
            return null;
        }
        var co = new Coroutine { owner = this };
        co.stack.Push(routine);
        Engine.coroutines.Add(co);
        co.Step();
        return co;
    }

    public Coroutine StartCoroutine(string methodName, object value = null) {
        MethodInfo m = Engine.Find(GetType(), methodName);
        if (m == null) {
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }
        return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null));
    }

    public void StopAllCoroutines() {
        foreach (Coroutine c in Engine.coroutines)
            if (ReferenceEquals(c.owner, this))
                c.done = true;
    }
}
