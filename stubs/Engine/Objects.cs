// Stand-in for the Unity engine (not Unity): objects, components and the transform hierarchy,
// with only the members the scripts call.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Objects live in Runtime's root list or in a parent's child list, and activation, reparenting
    /// and AddComponent call Runtime.Refresh, which runs the script life-cycle methods.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // False for null and for destroyed objects, as in Unity: if (obj) { ... }
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Runtime.Instantiate(original, parent);
        public static void Destroy(Object obj) => Runtime.Destroy(obj);
        public override string ToString() => name;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            // Every GameObject gets a RectTransform here, where Unity gives a plain Transform to
            // objects that are not UI.
            transform = new RectTransform();
            Attach(transform);
            Runtime.roots.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Runtime.Refresh(this);
        }

        internal void SetActiveSilently(bool value) => active = value;

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Inactive objects are searched too, unlike Unity's GetComponentInChildren, which skips
        /// inactive ones by default.
        /// </summary>
        public T GetComponentInChildren<T>() => Runtime.Walk(new[] { this }).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            Runtime.Refresh(this);
            return c;
        }

        public static GameObject Find(string name) => Runtime.Find(name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localScale = Vector3.one;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            SetParentSilently(newParent);
            Runtime.Refresh(gameObject);
        }

        internal void SetParentSilently(Transform newParent)
        {
            if (parent != null) parent.children.Remove(this); else Runtime.roots.Remove(gameObject);
            parent = newParent;
            if (parent != null) parent.children.Add(this); else Runtime.roots.Add(gameObject);
        }
    }

    public class RectTransform : Transform
    {
        // Every UI object has the same fixed size in the stand-in.
        public Rect rect => new Rect(0, 0, 1000, 600);
    }
}
