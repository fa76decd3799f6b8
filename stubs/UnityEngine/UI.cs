// Stand-in for the Unity engine's UI (UnityEngine.UI) and events (UnityEngine.Events): components that hold
// their state; the host clicks buttons and types into fields.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action call) => listeners.Add(call);
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<Action<T0>> listeners = new List<Action<T0>>();
        public void AddListener(Action<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg) { foreach (var l in listeners.ToArray()) l(arg); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Behaviour
    {
        public class OnChangeEvent : UnityEvent<string> { }
        string value = "";
        public OnChangeEvent onValueChanged = new OnChangeEvent();

        // As in Unity, setting the text runs the value-changed listeners when it changes.
        public string text
        {
            get => value;
            set
            {
                if (this.value == (value ?? "")) return;
                this.value = value ?? "";
                onValueChanged.Invoke(this.value);
            }
        }
    }
}
