// Stand-in for the Unity engine's object model (UnityEngine): Object with the engine's null,
// GameObject with Unity 3's per-object `active`, Component and Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int instanceId = ++nextId;
        string m_name;
        internal bool destroyed;

        public virtual string name { get { return m_name; } set { m_name = value; } }
        public int GetInstanceID() { return instanceId; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return instanceId; }

        public static Object Instantiate(Object original) { return Engine.Copy(original); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Copy(original, position, rotation);
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) { if (obj) Engine.pendingDestroy.Add(obj); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        internal Object MemberwiseCopy() { return (Object)MemberwiseClone(); }
        internal void NewInstanceId() { instanceId = ++nextId; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset;
        bool m_active = true;

        /// <summary>
        /// Any string is accepted as a tag here, and FindWithTag gives null for a tag nobody uses;
        /// Unity throws for a tag not defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            AddComponentInternal(new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }

        /// <summary>Per object, as in Unity 3: a child keeps its own flag.</summary>
        public bool active
        {
            get { return m_active; }
            set
            {
                if (m_active == value) return;
                m_active = value;
                if (value) Engine.Activated(this); else Engine.Deactivated(this);
            }
        }

        internal void SetActiveSilently(bool state) { m_active = state; }

        internal bool inPlay { get { return m_active && !asset && !destroyed; } }

        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (Transform child in transform) child.gameObject.SetActiveRecursively(state);
        }

        internal T AddComponentInternal<T>(T c) where T : Component
        {
            c.m_gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
            return c;
        }

        public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }

        /// <summary>During play the new component's Awake runs at once.</summary>
        public Component AddComponent(Type type)
        {
            var c = AddComponentInternal((Component)Activator.CreateInstance(type, true));
            if (Engine.playing && inPlay) Engine.Awaken(c);
            return c;
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
        public T[] GetComponents<T>() where T : Component { return components.OfType<T>().Where(c => !c.destroyed).ToArray(); }
        public T GetComponentInChildren<T>() where T : Component { return GetComponentsInChildren<T>().FirstOrDefault(); }

        /// <summary>This object and its active descendants, depth first.</summary>
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            var found = new List<T>();
            Collect(found, true);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool root) where T : Component
        {
            if (!root && !m_active) return;
            found.AddRange(GetComponents<T>());
            foreach (Transform child in transform) child.gameObject.Collect(found, false);
        }

        /// <summary>Calls the named method on every component that has one; inactive objects get none.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!inPlay) return;
            foreach (var c in components.ToArray()) Engine.Send(c, methodName, value);
        }

        /// <summary>A path of names from the root down, over active objects.</summary>
        public static GameObject Find(string name)
        {
            var parts = name.Split('/');
            return Engine.objects.FirstOrDefault(o => o.inPlay && Matches(o.transform, parts, parts.Length - 1));
        }

        static bool Matches(Transform t, string[] parts, int i)
        {
            if (t == null || t.gameObject.name != parts[i]) return false;
            return i == 0 || Matches(t.parent, parts, i - 1);
        }

        public static GameObject FindWithTag(string tag) { return Engine.objects.FirstOrDefault(o => o.inPlay && o.tag == tag); }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;
        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.transform; } }
        public Renderer renderer { get { return m_gameObject.renderer; } }
        public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
        public bool active { get { return m_gameObject.active; } set { m_gameObject.active = value; } }

        public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() where T : Component { return m_gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() where T : Component { return m_gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() where T : Component { return m_gameObject.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>
    /// Geometry runs through localPosition and localScale alone; rotation is kept but plays no part.
    /// </summary>
    public sealed class Transform : Component, IEnumerable
    {
        Transform m_parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        /// <summary>Setting the parent keeps the world position and scale.</summary>
        public Transform parent
        {
            get { return m_parent; }
            set
            {
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                if (m_parent != null) m_parent.children.Remove(this);
                m_parent = value;
                if (value != null) value.children.Add(this);
                position = p;
                rotation = r;
                Vector3 ps = value != null ? value.lossyScale : Vector3.one;
                localScale = new Vector3(Divide(s.x, ps.x, localScale.x), Divide(s.y, ps.y, localScale.y), Divide(s.z, ps.z, localScale.z));
            }
        }

        internal void SetParentSilently(Transform value)
        {
            m_parent = value;
            value.children.Add(this);
        }

        static float Divide(float a, float b, float fallback) { return b == 0 ? fallback : a / b; }

        public Vector3 lossyScale { get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); } }

        public Vector3 position
        {
            // The parent's rotation is ignored, unlike Unity, which rotates localPosition by the
            // parent's rotation before adding it.
            get { return m_parent == null ? localPosition : m_parent.position + Vector3.Scale(m_parent.lossyScale, localPosition); }
            set
            {
                if (m_parent == null) { localPosition = value; return; }
                Vector3 d = value - m_parent.position, s = m_parent.lossyScale;
                localPosition = new Vector3(Divide(d.x, s.x, localPosition.x), Divide(d.y, s.y, localPosition.y), Divide(d.z, s.z, localPosition.z));
            }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
            set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        /// <summary>Unity 3's form: turns by angle (radians) about the axis through the object.</summary>
        public void RotateAround(Vector3 axis, float angle)
        {
            localRotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * localRotation;
        }

        /// <summary>A path of child names; inactive children are found too.</summary>
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (var part in name.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Transform FindChild(string name) { return Find(name); }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }
}
