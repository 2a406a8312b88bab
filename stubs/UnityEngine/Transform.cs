// Part of the plain Unity engine stand-in: not Unity, only what the scripts call.
using System.Collections.Generic;

namespace UnityEngine;
public enum Space { World, Self }

public sealed class Transform : Component {
    internal Vector3 lp, ls = Vector3.one;
    internal Quaternion lr = Quaternion.identity;
    internal Transform parentT;
    internal readonly List<Transform> children = new List<Transform>();

    internal Transform() { }

    public Transform parent { get { return parentT; } set { SetParent(value, true); } }
    public void SetParent(Transform p) { SetParent(p, true); }
    public void SetParent(Transform p, bool worldPositionStays) {
        Attach(p, worldPositionStays);
        Engine.Refresh(gameObject);
    }

    internal void Attach(Transform p, bool stays) {
        Vector3 wp = position, wsc = lossyScale;
        Quaternion wr = rotation;
        if (parentT != null)
            parentT.children.RemoveAt(parentT.IndexOf(this));
        parentT = p;
        if (p != null)
            p.children.Add(this);
        if (stays) {
            position = wp;
            rotation = wr;
            ls = p == null ? wsc : Div(wsc, p.lossyScale);
        }
    }

    internal int IndexOf(Transform t) {
        for (int i = 0; i < children.Count; i++)
            if (ReferenceEquals(children[i], t))
                return i;
        return -1;
    }

    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];
    public int GetSiblingIndex() => parentT == null ? 0 : parentT.IndexOf(this);
    public void SetSiblingIndex(int index) {
        if (parentT == null)
            return;
        var l = parentT.children;
        l.RemoveAt(parentT.IndexOf(this));
        l.Insert(Mathf.Clamp(index, 0, l.Count), this);
    }

    public Vector3 localPosition { get { return lp; } set { lp = value; } }
    public Quaternion localRotation { get { return lr; } set { lr = value; } }
    public Vector3 localScale { get { return ls; } set { ls = value; } }
    public Vector3 lossyScale => parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls);

    public Vector3 position {
        get { return parentT == null ? lp : parentT.TransformPoint(lp); }
        set { lp = parentT == null ? value : parentT.InverseTransformPoint(value); }
    }
    public Quaternion rotation {
        get { return parentT == null ? lr : parentT.rotation * lr; }
        set { lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
    }
    public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
    public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
    public Vector3 forward => rotation * Vector3.forward;
    public Vector3 up => rotation * Vector3.up;

    public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
    public Vector3 InverseTransformPoint(Vector3 p) => Div(Quaternion.Inverse(rotation) * (p - position), lossyScale);

    static Vector3 Div(Vector3 a, Vector3 b) {
        return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
    }

    public void Translate(float x, float y, float z, Space relativeTo = Space.Self) { Translate(new Vector3(x, y, z), relativeTo); }
    public void Translate(Vector3 v, Space relativeTo = Space.Self) {
        position += relativeTo == Space.Self ? rotation * v : v;
    }
    public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) { Rotate(new Vector3(x, y, z), relativeTo); }
    public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) {
        Quaternion q = Quaternion.Euler(eulers);
        if (relativeTo == Space.Self)
            lr = lr * q;
        else
            rotation = q * rotation;
    }
    public void RotateAroundLocal(Vector3 axis, float angle) {
        lr = lr * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis);
    }
}
