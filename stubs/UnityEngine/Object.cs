// Stand-in for the Unity engine, not Unity's code: objects, components, transforms and coroutines,
// with only the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A missing or destroyed object is false, and equal to null.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!a && !b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        // Copies a prefab with its children and components; references inside it point to the copy.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            // Only a GameObject can be copied here, and any other original fails the cast; Unity
            // also accepts a component and returns the copied component.
            GameObject copy = ((GameObject)original).Copy(map);
            foreach (MonoBehaviour m in map.Values.OfType<MonoBehaviour>())
                for (Type t = m.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(m) is Object o && map.TryGetValue(o, out Object n)) f.SetValue(m, n);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // The copy is always activated and keeps the original's name, whereas Unity gives the
            // clone the original's active state and adds "(Clone)" to its name.
            copy.SetActive(true);
            return copy;
        }

        /// <summary>
        /// Only GameObjects can be destroyed here, and a component fails the cast; Unity would
        /// remove just that component from its object.
        /// </summary>
        public static void Destroy(Object obj) => Host.doomed.Add((GameObject)obj);
        /// <summary>
        /// A component fails the cast here; Unity applies this to the component's GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Host.Live().OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        internal List<Component> components = new List<Component>();
        internal bool inScene = true, kept;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.objects.Add(this);
        }

        // Active in the hierarchy, in the scene and not destroyed: only such objects get messages.
        internal bool Live => !destroyed && inScene && activeSelf && (!transform.parent || transform.parent.gameObject.Live);

        /// <summary>
        /// Matches the name only; Unity's Find also takes a path with slashes and walks down the
        /// hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.Live && o.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(o => o.Live && o.tag == tag);
        public bool CompareTag(string tag) => this.tag == tag;

        // Awake runs once, when the object is first active in the scene.
        public void SetActive(bool value)
        {
            // Only Awake is sent here; Unity also sends OnEnable and OnDisable when the active
            // state changes.
            activeSelf = value;
            if (value) Wake();
        }

        void Wake()
        {
            if (!Live) return;
            foreach (Component c in components.ToList())
                if (!c.awake)
                {
                    c.awake = true;
                    Host.Send(c, "Awake");
                }
            foreach (Transform child in transform) child.gameObject.Wake();
        }

        public T AddComponent<T>() where T : Component => (T)Add(typeof(T));

        Component Add(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(r.type.IsInstanceOfType)) Add(r.type);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Wake();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() =>
            components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

        internal GameObject Copy(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component c in components.Skip(1))
            {
                var k = c.Clone();
                k.gameObject = copy;
                copy.components.Add(k);
                map[c] = k;
            }
            foreach (Transform child in transform) child.gameObject.Copy(map).transform.SetParent(copy.transform, false);
            return copy;
        }

        internal void Leave()
        {
            inScene = false;
            Host.objects.Remove(this);
            foreach (Transform child in transform) child.gameObject.Leave();
        }

        internal void Kill()
        {
            foreach (Transform child in transform) child.gameObject.Kill();
            destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            Host.objects.Remove(this);
            transform.parent?.children.Remove(transform);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awake, started;
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string tag) => gameObject.tag == tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        internal Component Clone()
        {
            var c = (Component)MemberwiseClone();
            c.awake = c.started = false;
            return c;
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Routine { owner = this, body = routine };
            Host.routines.Add(r);
            r.Step();
        }

        public void StopAllCoroutines()
        {
            foreach (Routine r in Host.routines)
                if (r.owner == this) r.done = true;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    // A running coroutine: it goes on after Update once its wait is over, or at the end of the frame.
    class Routine
    {
        internal MonoBehaviour owner;
        internal IEnumerator body;
        internal object wait;
        internal float until;
        internal int frame;
        internal bool done;

        internal void Step()
        {
            if (!body.MoveNext())
            {
                done = true;
                return;
            }
            wait = body.Current;
            frame = Host.frame;
            until = wait is WaitForSeconds w ? Time.time + w.seconds : 0;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        public Transform parent { get; private set; }

        public Vector3 position
        {
            get => parent ? parent.TransformPoint(localPosition) : localPosition;
            set => localPosition = parent ? parent.InverseTransformPoint(value) : value;
        }

        public Quaternion rotation
        {
            get => parent ? parent.rotation * localRotation : localRotation;
            set => localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value;
        }

        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parent ? Vector3.Scale(parent.lossyScale, localScale) : localScale;
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Transform GetChild(int index) => children[index];
        public Transform FindChild(string name) => children.Find(c => c.gameObject.name == name);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            if (!worldPositionStays) return;
            position = pos;
            rotation = rot;
            Vector3 s = p ? p.lossyScale : Vector3.one;
            localScale = new Vector3(scale.x / s.x, scale.y / s.y, scale.z / s.z);
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parent ? parent.TransformPoint(v) : v;
        }

        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 v = Quaternion.Inverse(localRotation) * ((parent ? parent.InverseTransformPoint(point) : point) - localPosition);
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }

        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;
        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public class ExecuteInEditMode : Attribute { }
    public class SelectionBase : Attribute { }
    public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
}
