// Stand-in for Unity's object model: Object (destroyed objects equal null), GameObject, Component,
// Behaviour, MonoBehaviour, Transform and RectTransform. The frame loop that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Objects register in EngineLoop.Objects when built, unless built as prefab assets. Components
    /// get Awake when attached to an active object, and only EngineLoop's destroy marks objects so
    /// that they compare equal to null.
    /// </summary>
    public enum Space { World, Self }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (IsNull(a) && IsNull(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Destroyed at the end of the frame, with its children, after their OnDestroy.</summary>
        public static void Destroy(Object obj)
        {
            // Destroying a component queues its whole GameObject, unlike Unity, which removes only
            // that component.
            if (obj is GameObject go) EngineLoop.QueueDestroy(go);
            else if (obj is Component c) EngineLoop.QueueDestroy(c.gameObject);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : (GameObject)target;
            // A call on a child marks its root here, while Unity warns and applies
            // DontDestroyOnLoad only to root objects.
            go.transform.Root.gameObject.scene = SceneManagement.SceneManager.DontDestroyScene;
        }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original is Component c ? c.gameObject : original as GameObject;
            GameObject copy = Prefabs.Clone(source, parent);
            return original is Component ? (T)(Object)copy.GetComponent(original.GetType()) : (T)(Object)copy;
        }

        /// <summary>The active components of type T in the loaded scenes.</summary>
        public static T[] FindObjectsOfType<T>() where T : Component =>
            EngineLoop.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal string scene;
        internal bool isAsset;
        bool active = true;
        public int layer;
        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;
        public override string name { get; set; }

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            isAsset = Prefabs.Building;
            if (!isAsset) EngineLoop.Objects.Add(this);
            scene = SceneManagement.SceneManager.GetActiveScene().name;
            foreach (Type t in components.Where(t => t != typeof(RectTransform))) AddComponent(t);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            // Only Awake follows activation; OnEnable and OnDisable are never sent in this stub,
            // unlike Unity.
            if (activeInHierarchy) EngineLoop.AwakeTree(this);
        }

        internal Component Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            return c;
        }

        public Component AddComponent(Type type)
        {
            Component c = Attach((Component)Activator.CreateInstance(type));
            if (!isAsset && !Prefabs.Cloning && activeInHierarchy) EngineLoop.Awake(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>Searches this object, whether active or not, then its active children, depth first.</summary>
        public T[] GetComponentsInChildren<T>() =>
            GetComponents<T>().Concat(transform.children.Where(t => t.gameObject.activeSelf)
                .SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();

        /// <summary>Calls the method of that name on every behaviour of this object.</summary>
        public void SendMessage(string methodName, object value)
        {
            // A method name that no behaviour has is ignored silently, while Unity's default
            // SendMessage logs an error for a missing receiver.
            foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
                b.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?.Invoke(b, new[] { value });
        }

        /// <summary>The first active object of that name in the loaded scenes.</summary>
        public static GameObject Find(string name) =>
            EngineLoop.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started;

        public GameObject gameObject =>
            destroyed ? throw new MissingReferenceException("The " + GetType().Name + " has been destroyed.") : go;
        public Transform transform => gameObject.transform;
        public override string name { get => go.name; set => go.name = value; }
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field, so changing it sends no OnEnable or OnDisable, and a disabled
        /// behaviour only misses Start and Update in the frame loop.
        /// </summary>
        public bool enabled = true;
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double wakeAt;
        internal int frame;
        internal bool endOfFrame;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine up to its first yield now; the frame loop resumes it.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The coroutine starts even on an inactive object and keeps running after
            // deactivation, whereas Unity refuses to start one there and stops an object's
            // coroutines when it is deactivated.
            Coroutine c = new Coroutine { owner = this, routine = routine };
            EngineLoop.Coroutines.Add(c);
            EngineLoop.Resume(c);
            return c;
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        internal Transform Root => parentTransform == null ? this : parentTransform.Root;

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            // Only position and rotation are kept and localScale stays as it was, while Unity also
            // adjusts scale to keep the world scale.
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 up => rotation * Vector3.up;
        public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentTransform == null ? inParent : parentTransform.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.Self ? rotation * translation : translation;
        }

        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
        /// <summary>Centred on the pivot, sized by sizeDelta.</summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }
}
