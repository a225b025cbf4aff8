// Stand-in for UnityEngine.Events (UnityEvent with runtime listeners and the inspector's persistent
// calls) and UnityEngine.UI (Text, Image, Button): only what the game calls.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>A call wired in the inspector: a public method, with a fixed argument or the event's own.</summary>
    internal class PersistentCall
    {
        internal Component target;
        internal MethodInfo method;
        internal object argument;

        internal void Invoke(object dynamicArgument)
        {
            if (!target) return;
            int count = method.GetParameters().Length;
            // A method that throws comes out of here wrapped in TargetInvocationException, since
            // MethodInfo.Invoke wraps it, while Unity calls persistent listeners through
            // delegates, so its exception comes unwrapped.
            method.Invoke(target, count == 0 ? null : new[] { argument ?? dynamicArgument });
        }
    }

    public abstract class UnityEventBase
    {
        internal readonly List<PersistentCall> calls = new List<PersistentCall>();
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (PersistentCall c in calls.ToArray()) c.Invoke(null);
            foreach (UnityAction l in listeners.ToArray()) l();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (PersistentCall c in calls.ToArray()) c.Invoke(arg0);
            foreach (UnityAction<T0> l in listeners.ToArray()) l(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        internal string content = "";
        /// <summary>
        /// A new Text starts black in this stub, while Unity's Graphic colour starts white.
        /// </summary>
        public Color color = new Color(0, 0, 0);

        /// <summary>Like Unity's, it throws once the Text is destroyed.</summary>
        public string text
        {
            get => destroyed ? throw new MissingReferenceException("The Text has been destroyed.") : content;
            set => content = destroyed ? throw new MissingReferenceException("The Text has been destroyed.") : value;
        }
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}
