// Stand-in for the Unity engine: events and the UI components, as plain data with their listeners.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        // A copy whose listeners on objects of the copied hierarchy point at their copies.
        internal UnityEventBase copy(Dictionary<Object, Object> map)
        {
            UnityEventBase made = (UnityEventBase)MemberwiseClone();
            // Listeners added with AddListener are carried into the copy and retargeted here; in
            // Unity such runtime listeners are not serialized, so an instantiated copy starts
            // without any.
            made.listeners = listeners.Select(l => l.Target is Object && map.ContainsKey((Object)l.Target) ? Delegate.CreateDelegate(l.GetType(), map[(Object)l.Target], l.Method) : l).ToList();
            return made;
        }

        internal List<Delegate> listeners = new List<Delegate>();
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToList())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToList())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize = 14;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Behaviour
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();
        bool value;

        // Fires onValueChanged only when the value changes.
        public bool isOn
        {
            get { return value; }
            set
            {
                if (this.value != value)
                {
                    this.value = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}
