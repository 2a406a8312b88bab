// Part of the plain Unity engine stand-in: not Unity, only what the scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine;
public class Rigidbody : Component {
    public Vector3 velocity;
}

public class Collider : Component {
    public bool enabled = true;
    public Rigidbody attachedRigidbody {
        get {
            for (Transform t = transform; t != null; t = t.parentT) {
                Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                if (rb != null)
                    return rb;
            }
            return null;
        }
    }
    internal virtual float Radius => 0;
    internal virtual Vector3 Center => transform.position;
    internal bool Live => !destroyed && enabled && gameObject.activeInHierarchy;
}

public class SphereCollider : Collider {
    public float radius = 0.5f;
    public Vector3 center;
    internal override float Radius {
        get {
            Vector3 s = transform.lossyScale;
            return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
        }
    }
    internal override Vector3 Center => transform.TransformPoint(center);
}

public struct Ray {
    public Vector3 origin, direction;
    public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
}

public struct RaycastHit {
    public Collider collider;
}

public static class Physics {
    // Pairs in contact, by the two colliders' ids.
    internal static HashSet<long> contacts = new();

    internal static void Step() {
        foreach (Rigidbody rb in Engine.bodies.ToArray())
            if (!rb.destroyed && rb.go.activeInHierarchy)
                rb.transform.position += rb.velocity * Time.deltaTime;
        var live = Engine.colliders.FindAll(c => c.Live);
        var pos = live.ConvertAll(c => c.Center);
        var rbs = live.ConvertAll(c => c.attachedRigidbody);
        var now = new HashSet<long>();
        var events = new List<Collider[]>();
        for (int i = 0; i < live.Count; i++)
            for (int j = 0; j < live.Count && (object)rbs[i] != null; j++) {
                Collider a = live[i], b = live[j];
                float r = a.Radius + b.Radius;
                long key = (long)Math.Min(a.id, b.id) << 32 | (uint)Math.Max(a.id, b.id);
                if (ReferenceEquals(rbs[i], rbs[j]) || (pos[i] - pos[j]).sqrMagnitude >= r * r || !now.Add(key))
                    continue;
                if (!contacts.Contains(key))
                    events.Add(new[] { a, b });
            }
        contacts = now;
        foreach (Collider[] p in events) {
            Send(p[0], p[1]);
            Send(p[1], p[0]);
        }
    }

    static void Send(Collider to, Collider other) {
        if (!to.destroyed && to.go.activeInHierarchy)
            foreach (Component c in to.go.components.ToArray())
                if (c is MonoBehaviour mb)
                    Engine.Call(mb, "OnTriggerEnter", other, out _);
    }

    public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) {
        var hits = new List<RaycastHit>();
        foreach (Collider c in Engine.colliders) {
            if (!(c is SphereCollider) || !c.Live)
                continue;
            Vector3 oc = c.Center - ray.origin;
            float r = c.Radius, t = Vector3.Dot(oc, ray.direction);
            float d2 = oc.sqrMagnitude - t * t;
            if (d2 > r * r)
                continue;
            float t0 = t - (float)Math.Sqrt(r * r - d2);
            if (t0 > maxDistance || t + (t - t0) < 0)
                continue;
            hits.Add(new RaycastHit { collider = c });
        }
        return hits.ToArray();
    }
}
