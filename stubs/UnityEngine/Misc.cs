// Part of the plain Unity engine stand-in: not Unity, only what the scripts call.
using System;

namespace UnityEngine;
public enum KeyCode { None, Escape }

public class Camera : Behaviour {
    public int cullingMask = -1;
    public float fieldOfView = 60;

    public static Camera main {
        get {
            foreach (Camera c in Engine.cams)
                if (!c.destroyed && c.enabled && c.tag == "MainCamera" && c.gameObject.activeInHierarchy)
                    return c;
            return null;
        }
    }

    // Plain perspective projection into screen pixels; z is the depth in front of the camera.
    public Vector3 WorldToScreenPoint(Vector3 p) {
        Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
        float f = Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        float z = Math.Abs(v.z) < 1e-6f ? 1e-6f : v.z;
        return new Vector3(Screen.width / 2f + v.x * f / z, Screen.height / 2f + v.y * f / z, v.z);
    }
}

public class Light : Behaviour {
    public float intensity = 1;
}

public static class RenderSettings {
    public static Color ambientLight;
}

public struct LayerMask {
    public static int NameToLayer(string layerName) => Array.IndexOf(Engine.layers, layerName);
}

public class AudioClip : Object { }
public class Sprite : Object { }
public class Font : Object { }

public class Material : Object {
    public Color color = Color.white;
}

public class AudioSource : Behaviour {
    public AudioClip clip;
    public float volume = 1;
    public void Play() { }
    public void Pause() { }
    public void UnPause() { }
    public void Stop() { }
}

public class SpriteRenderer : Component {
    public Sprite sprite;
}

public class MeshRenderer : Component {
    public Material material;
}

public class ParticleSystem : Component {
    public bool isPlaying { get; private set; }
    public void Play(bool withChildren) { isPlaying = true; }
    public void Stop() { isPlaying = false; }
}
