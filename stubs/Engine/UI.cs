// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events; not Unity): the controls keep their
// values and fire their events; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// Events call a snapshot of their listeners, so a listener may add or clear listeners while it
    /// runs, and InputField and Dropdown fire only when their value changes, except through
    /// Dropdown.Pick.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke()
        {
            foreach (var l in listeners.ToArray()) l();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T0 arg0)
        {
            foreach (var l in listeners.ToArray()) l(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Behaviour
    {
        public string text = "";
        public Font font;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;
    }

    public class InputField : Behaviour
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        string value = "";

        public string text
        {
            get => value;
            set
            {
                value ??= "";
                if (this.value == value) return;
                this.value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Dropdown : Behaviour
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        public class DropdownEvent : UnityEvent<int> { }
        public DropdownEvent onValueChanged = new DropdownEvent();
        public List<OptionData> options = new List<OptionData>();
        int current;

        public int value
        {
            get => current;
            set
            {
                value = Math.Clamp(value, 0, Math.Max(0, options.Count - 1));
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>The host's pick: a user choosing an item, which fires even when it is already chosen.</summary>
        internal void Pick(int index)
        {
            current = Math.Clamp(index, 0, Math.Max(0, options.Count - 1));
            onValueChanged.Invoke(current);
        }
    }

    public class Slider : Behaviour
    {
        float current;
        public float maxValue = 1;
        /// <summary>
        /// Slider has no minValue or onValueChanged here: values clamp to 0..maxValue and setting
        /// one fires nothing, where Unity's Slider clamps to minValue..maxValue and fires
        /// onValueChanged.
        /// </summary>
        public float value
        {
            get => current;
            set => current = Math.Clamp(value, 0, maxValue);
        }
    }

    public class GridLayoutGroup : Behaviour
    {
        public Vector2 cellSize;
    }
}
