// Stand-in for Unity's engine (UnityEngine): GameObject and Component. A GameObject holds its components
// and a Transform; activation, AddComponent and destruction drive the MonoBehaviour messages.
// A "placeholder" object (a prefab that was not found) adds any component that is asked of it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true, m_inScene, m_placeholder, m_dontDestroy, m_suspended;
        Transform m_transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true, false) { }
        public GameObject(string name, params Type[] components) : this(name, true, false)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool inScene, bool suspended)
        {
            this.name = name;
            m_inScene = inScene;
            m_suspended = suspended;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (inScene) PlayerLoop.Register(this);
        }

        public Transform transform => m_transform;
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool CompareTag(string t) => tag == t;
        // Unity 4-era shortcuts to components.
        public Animation animation => GetComponent<Animation>();
        public Renderer renderer => GetComponent<Renderer>();
        public Collider collider => GetComponent<Collider>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Camera camera => GetComponent<Camera>();
        public AudioSource audio => GetComponent<AudioSource>();
        public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
        public bool activeSelf => m_activeSelf;
        public bool active { get => activeInHierarchy; set => SetActive(value); }
        public bool activeInHierarchy
        {
            get
            {
                for (var t = m_transform; t != null; t = t.m_parent)
                    if (!t.m_gameObject.m_activeSelf) return false;
                return true;
            }
        }
        internal bool Live => m_inScene && !m_suspended && !m_destroyed;

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            if (was != activeInHierarchy) { if (value) ActivateTree(); else DeactivateTree(); }
        }

        // Awake/OnEnable on this object and its active children (after it became active in the hierarchy).
        internal void ActivateTree()
        {
            if (!Live || !activeInHierarchy) return;
            foreach (var c in m_components.ToArray()) if (!c.m_destroyed) c.OnActivated();
            foreach (var t in m_transform.m_children.ToArray())
                if (t.m_gameObject.m_activeSelf) t.m_gameObject.ActivateTree();
        }
        internal void DeactivateTree()
        {
            if (!Live) return;
            foreach (var t in m_transform.m_children.ToArray())
                if (t.m_gameObject.m_activeSelf) t.m_gameObject.DeactivateTree();
            foreach (var c in m_components.ToArray()) if (!c.m_destroyed) c.OnDeactivated(true);
        }

        public Component AddComponent(Type type) => AddComponent(type, true);
        internal Component AddComponent(Type type, bool withRequired)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(m_transform) || type.IsAbstract) return m_transform;
                var nt = (Transform)Activator.CreateInstance(type, true);
                nt.m_gameObject = this;
                m_transform.MoveTo(nt);
                m_components[m_components.IndexOf(m_transform)] = nt;
                m_transform.m_destroyed = true;
                return m_transform = nt;
            }
            if (withRequired)
                foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                    foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                        if (req != null && !req.IsAbstract && GetComponentNoAdd(req) == null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            Cloner.EmptySerializedCollections(c);
            m_components.Add(c);
            if (m_inScene) PlayerLoop.Register(c);
            if (Live && activeInHierarchy) c.OnActivated();
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(string className)
        {
            var t = PlayerLoop.FindType(className);
            return t == null ? null : AddComponent(t);
        }

        internal Component GetComponentNoAdd(Type type)
        {
            foreach (var c in m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(Type type) => GetComponentNoAdd(type) ?? AddIfPlaceholder(type);
        /// <summary>
        /// GetComponent and GetComponentInChildren both fall back here. On a placeholder object, a
        /// missing concrete component type is created and attached on request, so those lookups
        /// never give null for such a type. Unity's lookups never add anything and give null when
        /// nothing matches.
        /// </summary>
        Component AddIfPlaceholder(Type type)
            => m_placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface ? AddComponent(type) : null;
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(string type)
        {
            var t = PlayerLoop.FindType(type);
            return t == null ? null : GetComponent(t);
        }
        public Component[] GetComponents(Type type) => m_components.Where(c => !c.m_destroyed && type.IsInstanceOfType(c)).ToArray();
        public T[] GetComponents<T>() => m_components.Where(c => !c.m_destroyed && c is T).Cast<T>().ToArray();
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
        public Component GetComponentInChildren(Type type, bool includeInactive)
            => FindInChildren(type, includeInactive) ?? AddIfPlaceholder(type);
        Component FindInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return null;
            var c = GetComponentNoAdd(type);
            if (c != null) return c;
            foreach (var t in m_transform.m_children)
            {
                c = t.m_gameObject.FindInChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }
        public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T), false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component[] GetComponentsInChildren(Type type) => GetComponentsInChildren(type, false);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            CollectInChildren(type, includeInactive, list);
            return list.ToArray();
        }
        void CollectInChildren(Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !activeInHierarchy) return;
            list.AddRange(GetComponents(type));
            foreach (var t in m_transform.m_children) t.m_gameObject.CollectInChildren(type, includeInactive, list);
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);
        /// <summary>
        /// This walks from this object up through every parent whether or not they are active.
        /// Unity's overload without an includeInactive argument returns only components on active
        /// GameObjects.
        /// </summary>
        public Component GetComponentInParent(Type type)
        {
            for (var t = m_transform; t != null; t = t.m_parent)
            {
                var c = t.m_gameObject.GetComponentNoAdd(type);
                if (c != null) return c;
            }
            return null;
        }
        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (var c in m_components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_destroyed) any |= Behaviour.Send(mb, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, object value) => BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
        {
            SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
            foreach (var t in m_transform.m_children.ToArray())
                if (t.m_gameObject.activeInHierarchy) t.m_gameObject.BroadcastMessage(methodName, value, options);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var path = name.TrimStart('/');
                int i = path.IndexOf('/');
                var rootName = i < 0 ? path : path.Substring(0, i);
                foreach (var go in PlayerLoop.SceneObjects)
                    if (go.m_transform.m_parent == null && go.name == rootName && go.activeInHierarchy)
                    {
                        var t = i < 0 ? go.m_transform : go.m_transform.FindPath(path.Substring(i + 1), false);
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            return PlayerLoop.SceneObjects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }
        /// <summary>
        /// A tag that no object carries, or that was never defined, simply gives null in this stub,
        /// unlike Unity, which throws a UnityException for an undefined tag.
        /// </summary>
        public static GameObject FindWithTag(string tag)
            => PlayerLoop.SceneObjects.FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);

        internal override void DestroyNow()
        {
            if (m_destroyed) return;
            if (Live && activeInHierarchy) DeactivateTree();
            foreach (var t in m_transform.m_children.ToArray()) t.m_gameObject.DestroyNow();
            foreach (var c in m_components.ToArray()) if (!(c is Transform)) c.DestroyNow();
            m_transform.m_parent?.m_children.Remove(m_transform);
            m_transform.m_parent = null;
            m_transform.m_destroyed = true;
            m_destroyed = true;
            PlayerLoop.Unregister(this);
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject?.transform;
        internal override string EngineGetName() => m_gameObject != null ? m_gameObject.name : base.EngineGetName();
        internal override void EngineSetName(string v) { if (m_gameObject != null) m_gameObject.name = v; else base.EngineSetName(v); }
        public string tag { get => m_gameObject.tag; set => m_gameObject.tag = value; }
        public bool CompareTag(string t) => m_gameObject.tag == t;

        // Unity 4-era shortcuts to sibling components.
        public Animation animation => GetComponent<Animation>();
        public Renderer renderer => GetComponent<Renderer>();
        public Collider collider => GetComponent<Collider>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Camera camera => GetComponent<Camera>();
        public AudioSource audio => GetComponent<AudioSource>();
        public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
        public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();

        public Component GetComponent(Type type) => m_gameObject.GetComponent(type);
        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public Component GetComponent(string type) => m_gameObject.GetComponent(type);
        public Component[] GetComponents(Type type) => m_gameObject.GetComponents(type);
        public T[] GetComponents<T>() => m_gameObject.GetComponents<T>();
        public void GetComponents<T>(List<T> results) => m_gameObject.GetComponents(results);
        public Component GetComponentInChildren(Type type) => m_gameObject.GetComponentInChildren(type);
        public Component GetComponentInChildren(Type type, bool includeInactive) => m_gameObject.GetComponentInChildren(type, includeInactive);
        public T GetComponentInChildren<T>() => m_gameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => m_gameObject.GetComponentInChildren<T>(includeInactive);
        public Component[] GetComponentsInChildren(Type type) => m_gameObject.GetComponentsInChildren(type);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) => m_gameObject.GetComponentsInChildren(type, includeInactive);
        public T[] GetComponentsInChildren<T>() => m_gameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_gameObject.GetComponentsInChildren<T>(includeInactive);
        public void GetComponentsInChildren<T>(List<T> results) => m_gameObject.GetComponentsInChildren(results);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) => m_gameObject.GetComponentsInChildren(includeInactive, results);
        public Component GetComponentInParent(Type type) => m_gameObject.GetComponentInParent(type);
        public T GetComponentInParent<T>() => m_gameObject.GetComponentInParent<T>();

        public void SendMessage(string methodName) => m_gameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => m_gameObject.SendMessage(methodName, value);
        public void SendMessage(string methodName, SendMessageOptions options) => m_gameObject.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => m_gameObject.SendMessage(methodName, value, options);
        public void BroadcastMessage(string methodName) => m_gameObject.BroadcastMessage(methodName);
        public void BroadcastMessage(string methodName, object value) => m_gameObject.BroadcastMessage(methodName, value);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => m_gameObject.BroadcastMessage(methodName, options);
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options) => m_gameObject.BroadcastMessage(methodName, value, options);

        // After Instantiate copied the serialized fields: state that is not a plain field.
        internal virtual void CopyFrom(Component src) { }
        internal virtual void OnActivated() { }
        internal virtual void OnDeactivated(bool byHierarchy) { }
        internal override void DestroyNow()
        {
            if (m_destroyed || this is Transform) return;
            if (m_gameObject != null && m_gameObject.Live && m_gameObject.activeInHierarchy) OnDeactivated(true);
            OnDestroyed();
            m_gameObject?.m_components.Remove(this);
            m_destroyed = true;
        }
        internal virtual void OnDestroyed() { }
    }
}
