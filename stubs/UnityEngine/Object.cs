// Stand-in for the Unity engine (see README.md): objects, components and scripts, written from the
// calls that the game's scripts and the start make. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        // A destroyed object compares equal to null, as the scripts expect.
        public static bool operator ==(Object a, Object b) => Alive(a) ? Alive(b) && ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);

        /// <summary>Done at the end of the frame; a GameObject takes its components and children along.</summary>
        public static void Destroy(Object obj) => Engine.pendingDestroys.Add(obj);

        /// <summary>
        /// Does nothing here; Unity moves the object into a scene that survives later scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        /// <summary>
        /// A copy with copies of the components; their fields that pointed at the original's own
        /// components point at the copy's.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            var copy = new GameObject(original.name + "(Clone)") { layer = original.layer };
            copy.activeSelf = original.activeSelf;
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            var copies = new Dictionary<Component, Component> { [original.transform] = copy.transform };
            // Only components are copied, and child objects are left behind; Unity's Instantiate
            // clones the whole hierarchy under the original.
            foreach (Component c in original.components.Where(c => c is not Transform))
            {
                // MemberwiseClone copies every field, private and non-serialized ones included,
                // and the copy shares any list or array with the original; Unity copies serialized
                // fields only and gives the copy its own lists.
                var k = (Component)c.MemberwiseClone();
                if (k is MonoBehaviour mb) mb.awoken = mb.started = false;
                copies[c] = k;
            }
            foreach (Component k in copies.Values.Where(k => k is not Transform))
            {
                for (Type t = k.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetValue(k) is Component target && copies.TryGetValue(target, out Component mapped)) f.SetValue(k, mapped);
                    }
                }
                copy.Attach(k);
            }
            copy.AwakeAll();
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public int layer;
        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        /// <summary>The scene's live objects, for the start's view.</summary>
        public static IReadOnlyList<GameObject> all => Engine.objects;

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        /// <summary>
        /// Only Awake is sent on activation here; Unity also sends OnEnable and OnDisable when an
        /// object is turned on or off.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) AwakeAll();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            if (activeInHierarchy && c is MonoBehaviour mb) mb.Awaken();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        internal void AwakeAll()
        {
            if (!activeInHierarchy) return;
            foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>()) mb.Awaken();
            foreach (Transform child in transform.children.ToList()) child.gameObject.AwakeAll();
        }

        /// <summary>Calls that method, public or private, on each script of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
            {
                MethodInfo m = mb.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m == null) continue;
                m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value });
                received = true;
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        internal Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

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

        /// <summary>Keeps the world position and rotation.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = p;
            rotation = r;
        }

        /// <summary>About its own axes.</summary>
        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        internal void Awaken()
        {
            if (awoken || destroyed) return;
            awoken = true;
            Call("Awake");
        }

        internal void Call(string message)
        {
            MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (m?.Invoke(this, null) is IEnumerator routine) StartCoroutine(routine);
        }

        /// <summary>Runs to the first yield at once.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);

        public void StopCoroutine(IEnumerator routine) => Engine.StopRoutines(r => ReferenceEquals(r.owner, this) && r.body == routine);

        public void StopAllCoroutines() => Engine.StopRoutines(r => ReferenceEquals(r.owner, this));
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class PropertyAttribute : Attribute { }

    public class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header) { }
    }

    public class HideInInspector : Attribute { }

    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
    }
}
