// Stand-in for the Unity engine: objects, components, transforms and the message lifecycle.
// Nothing is drawn; the host (Engine) steps frames and calls the scripts' messages by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// In this stub only this bool conversion sees destroyed objects, since == is not
        /// overloaded, so obj == null stays false after Destroy; in Unity it turns true.
        /// </summary>
        public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;

        /// <summary>The live components of type T on active objects.</summary>
        public static T[] FindObjectsOfType<T>() where T : Component =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();

        public static void Destroy(Object obj, float t = 0) => Engine.QueueDestroy(obj, Time.time + t);

        /// <summary>
        /// Copies a Material, or a GameObject (or a component's GameObject) with its children and
        /// components; references inside the copied tree point at the copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is Material m) return new Material(m) as T;
            GameObject src = original is Component c ? c.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>();
            // In this stub the copy keeps the source's name, while Unity appends "(Clone)" to the
            // name of the instantiated root.
            GameObject copy = src.CloneTree(map);
            foreach (Object o in map.Values)
                foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (f.GetValue(o) is Object r && map.TryGetValue(r, out Object to))
                        f.SetValue(o, to);
            // This stub gives the copy the source's parent, while Unity's Instantiate without a
            // parent argument puts the copy at the root of the scene.
            copy.transform.SetParent(src.transform.parent);
            if (copy.activeInHierarchy) copy.Activate(true);
            return (T)map[original];
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AttachComponent(new Transform());
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = AttachComponent(new T());
            if (c is MonoBehaviour mb && activeInHierarchy) mb.Wake();
            return c;
        }

        private T AttachComponent<T>(T c) where T : Component
        {
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return null;
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Activate(value);
        }

        // Runs Awake/OnEnable or OnDisable down the tree, for the objects whose state changed.
        internal void Activate(bool on)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    if (on) mb.Wake();
                    else if (mb.awake && mb.enabled) mb.Send("OnDisable");
                }
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.activeSelf) child.gameObject.Activate(on);
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map)
        {
            var copy = (GameObject)MemberwiseClone();
            map[this] = copy;
            Engine.objects.Add(copy);
            copy.components = new List<Component>();
            foreach (Component c in components)
            {
                Component cc = c.Clone();
                map[c] = cc;
                copy.AttachComponent(cc);
            }
            copy.transform = (Transform)copy.components[0];
            foreach (Transform child in transform.children)
                child.gameObject.CloneTree(map).transform.SetParent(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        internal virtual Component Clone() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;
        internal bool awake, started;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (awake && gameObject.activeInHierarchy) (this as MonoBehaviour)?.Send(value ? "OnEnable" : "OnDisable");
            }
        }

        internal override Component Clone()
        {
            var b = (Behaviour)base.Clone();
            b.awake = b.started = false;
            return b;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal int frame;
    }

    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();

        // Calls a message (a private method) by name; an exception is logged and the frame goes on.
        internal void Send(string message)
        {
            Type type = GetType();
            if (!_messages.TryGetValue((type, message), out MethodInfo method))
                _messages[(type, message)] = method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try { method?.Invoke(this, null); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
        }

        internal void Wake()
        {
            if (!awake)
            {
                awake = true;
                Send("Awake");
            }
            if (enabled) Send("OnEnable");
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, routine = routine };
            Engine.Resume(co);
            return co;
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// This stub ignores parent scale: the parents only rotate and offset the world position,
        /// while Unity also scales localPosition by each parent's scale.
        /// </summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        /// <summary>Keeps the local values, as SetParent(parent, false) does in Unity.</summary>
        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);

        internal override Component Clone()
        {
            var t = (Transform)base.Clone();
            t.children = new List<Transform>();
            t.parent = null;
            return t;
        }
    }
}
