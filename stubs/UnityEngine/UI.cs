// Part of the plain Unity engine stand-in: not Unity, only what the scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI;
public class Graphic : Behaviour {
    public Color color = Color.white;
}

public class Image : Graphic {
    public Sprite sprite;
    float fill = 1;
    public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
}

public class Text : Graphic {
    public string text = "";
}

public class Button : Behaviour {
    public bool interactable = true;
}

public class Slider : Behaviour {
    public float minValue, maxValue = 1;
    float v;
    public float value { get { return v; } set { v = Mathf.Clamp(value, minValue, maxValue); } }
}

public class Toggle : Behaviour {
    public class ToggleEvent {
        readonly List<Action<bool>> listeners = new List<Action<bool>>();
        public void AddListener(Action<bool> call) { listeners.Add(call); }
        public void Invoke(bool value) {
            foreach (Action<bool> l in listeners.ToArray()) {
                try {
                    l(value);
                } catch (Exception e) {
                    Debug.LogException(e);
                }
            }
        }
    }

    public ToggleEvent onValueChanged = new ToggleEvent();
    bool on;
    public bool isOn {
        get { return on; }
        set {
            if (on == value)
                return;
            on = value;
            onValueChanged.Invoke(value);
        }
    }
}
