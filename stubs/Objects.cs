// Stand-in for the Unity engine: objects, the hierarchy of transforms, components and behaviours,
// written from what the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal int id = NextId();
        internal static int NextId() => ++lastId;
        internal bool destroyed;

        public virtual string name { get; set; }

        // A destroyed object tests false.
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            // The cast means only a GameObject can be cloned here; any other object throws
            // InvalidCastException. Unity also accepts a component: it clones the component's
            // whole GameObject and returns the matching component of the clone.
            GameObject clone = ((GameObject)original).CloneTree(null, map);
            clone.name = original.name + "(Clone)";
            foreach (var part in map.Values.OfType<Component>().Where(c => c is not Transform))
                part.Remap(map);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            if (!Engine.building) clone.AwakeTree();
            return clone;
        }

        public static void Destroy(Object obj, float t = 0f) { Engine.DestroyLater(obj, t); }

        public static void DestroyImmediate(Object obj) { obj.OnDestroy(); }

        internal virtual void OnDestroy() { destroyed = true; }
    }

    public class ScriptableObject : Object
    {
        internal static bool constructing;

        // Made with new, it has no engine side and tests false.
        public ScriptableObject() { destroyed = !constructing; }

        // The engine builds it, then sends OnEnable; PlayerPrefs refuses calls from its constructor.
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            constructing = true;
            T made;
            try { made = new T(); }
            finally { constructing = false; }
            // Only OnEnable is sent. Unity calls Awake on a new ScriptableObject before OnEnable.
            Engine.Send(made, "OnEnable");
            return made;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;

        // A RectTransform among the types takes the place of the Transform, as for a UI object.
        public GameObject(string name = "GameObject", params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
            foreach (Type t in types.Where(t => t != typeof(RectTransform))) AddComponent(t);
        }

        public bool activeInHierarchy =>
            activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        // Components that first become active get Awake at once, but not while a scene is built.
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value && !Engine.building && activeInHierarchy) AwakeTree();
        }

        internal void AwakeTree()
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray()) c.AwakeOnce();
            foreach (Transform child in transform.children.ToArray()) child.gameObject.AwakeTree();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            c.SetSerializedDefaults();
            components.Add(c);
            Engine.components.Add(c);
            if (!Engine.building && activeInHierarchy) c.AwakeOnce();
            return c;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        // Over active objects only, this one first, then its children in order.
        public T[] GetComponentsInChildren<T>() where T : class
        {
            var found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        void Collect<T>(List<T> found) where T : class
        {
            if (!activeInHierarchy) return;
            found.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children) child.gameObject.Collect(found);
        }

        public static GameObject Find(string name) =>
            Engine.objects.FirstOrDefault(o => o && o.name == name && o.activeInHierarchy);

        internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(name, transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            clone.tag = tag;
            clone.activeSelf = activeSelf;
            map[this] = clone;
            map[transform] = clone.transform;
            clone.transform.localScale = transform.localScale;
            if (parent is not null) clone.transform.SetParent(parent);
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localRotation = transform.localRotation;
            foreach (Component c in components.Where(c => c is not Transform))
            {
                Component copy = c.Copy(clone);
                map[c] = copy;
            }
            foreach (Transform child in transform.children) child.gameObject.CloneTree(clone.transform, map);
            return clone;
        }

        internal override void OnDestroy()
        {
            base.OnDestroy();
            foreach (Component c in components) c.destroyed = true;
            foreach (Transform child in transform.children.ToArray()) child.gameObject.OnDestroy();
            transform.parent?.children.Remove(transform);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awoken;

        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() where T : class => gameObject.GetComponentsInChildren<T>();

        /// <summary>
        /// Only Awake is sent. Unity follows Awake with OnEnable for an enabled behaviour, and this
        /// stub never sends OnEnable to components.
        /// </summary>
        internal void AwakeOnce()
        {
            if (awoken || destroyed) return;
            awoken = true;
            Engine.Send(this, "Awake");
        }

        // What the engine's serializer gives to fields left unset.
        internal void SetSerializedDefaults()
        {
            foreach (FieldInfo f in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(this) is not null || f.IsInitOnly) continue;
                if (f.FieldType.IsArray) f.SetValue(this, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType == typeof(Events.UnityEvent) || f.FieldType == typeof(AnimationCurve))
                    f.SetValue(this, Activator.CreateInstance(f.FieldType));
            }
        }

        internal Component Copy(GameObject owner)
        {
            // MemberwiseClone copies every field, including private and non-serialized ones.
            // Unity's Instantiate copies only serialized fields, so in Unity the other fields of
            // the clone start from their initializers.
            var copy = (Component)MemberwiseClone();
            copy.id = NextId();
            copy.gameObject = owner;
            copy.awoken = false;
            if (copy is MonoBehaviour b) b.started = false;
            owner.components.Add(copy);
            Engine.components.Add(copy);
            return copy;
        }

        // A field that points into the original points at the same part of the clone.
        internal void Remap(Dictionary<Object, Object> map)
        {
            for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(this);
                    if (value is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(this, mapped);
                    else if (value is Object[] array && array.Length > 0)
                    {
                        var copy = (Object[])array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy[i] is not null && map.TryGetValue(copy[i], out Object m)) copy[i] = m;
                        f.SetValue(this, copy);
                    }
                }
        }

        internal override void OnDestroy()
        {
            base.OnDestroy();
            if (this is not Transform) gameObject.components.Remove(this);
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent => parentTransform;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);

        public Vector3 position
        {
            // The parent's localScale is never applied, so the world position ignores scaling up
            // the hierarchy. Unity scales the local position by each parent's scale.
            get => parent is null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent is null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent is null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        // Keeps the world position and rotation.
        public void SetParent(Transform newParent)
        {
            // localScale is kept as it is. Unity's SetParent, which keeps the world position by
            // default, also changes localScale to keep the world scale.
            Vector3 p = position;
            Quaternion r = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = p;
            rotation = r;
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction.magnitude > 1e-5f) rotation = Quaternion.LookRotation(direction);
        }
    }

    public class RectTransform : Transform { }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time) { Engine.InvokeLater(this, methodName, time); }
    }
}
