// Stand-in for the Unity engine's UI (not here): text, image, button with its click listeners, and
// scroll bar. Nothing is drawn; the host reads their state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<(Delegate call, object[] args)> calls = new List<(Delegate, object[])>();

        public void AddListener(UnityAction call) => calls.Add((call, new object[0]));

        /// <summary>A listener with a fixed argument, as the inspector sets one.</summary>
        public void AddListener<T>(UnityAction<T> call, T argument) => calls.Add((call, new object[] { argument }));

        public void Invoke()
        {
            foreach (var (call, args) in calls.ToList()) call.DynamicInvoke(args);
        }

        // A copied button calls the copies of the objects that it called.
        internal UnityEvent Remap(Func<object, object> map)
        {
            var copy = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (var (call, args) in calls)
                copy.calls.Add((call.Target == null ? call : Delegate.CreateDelegate(call.GetType(), map(call.Target), call.Method), args));
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        Color tint = Color.white;
        [NonSerialized] internal bool changed;
        public Color color { get => tint; set { tint = value; changed |= Engine.deferring == 0; } }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        [NonSerialized] internal float alpha = 1;

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => this.alpha = Math.Clamp(alpha, 0, 1);
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public class ButtonClickedEvent : Events.UnityEvent { }
    }

    public class Scrollbar : Selectable
    {
        public float value;
    }
}
