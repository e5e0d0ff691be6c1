// Stand-in for Unity's engine (UnityEngine): Object, the base of every engine object. A destroyed object
// compares equal to null and converts to false, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

// [Serializable] and [NonSerialized] are read as Unity reads them, to copy what it would serialize.
#pragma warning disable SYSLIB0050

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        static int s_nextId;
        readonly int m_id = System.Threading.Interlocked.Increment(ref s_nextId);
        string m_name = "";
        internal bool m_destroyed;

        public string name { get => EngineGetName(); set => EngineSetName(value); }
        internal virtual string EngineGetName() => m_name;
        internal virtual void EngineSetName(string v) => m_name = v;
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() => m_id;
        public override int GetHashCode() => m_id;
        public override bool Equals(object o) => o is Object x ? this == x : o == null && IsNull(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        // Destruction happens at the end of the frame (or after t seconds), as in Unity.
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            PlayerLoop.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);
        /// <summary>
        /// allowDestroyingAssets is ignored: any object not yet destroyed is marked destroyed at
        /// once. Unity refuses to destroy an asset unless that flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (!IsNull(obj)) obj.DestroyNow();
        }
        public static void DestroyObject(Object obj) => Destroy(obj);
        public static void DestroyObject(Object obj, float t) => Destroy(obj, t);
        internal virtual void DestroyNow() => m_destroyed = true;

        /// <summary>
        /// The root of the target's hierarchy is marked, whatever the target's depth. Unity applies
        /// DontDestroyOnLoad only to root GameObjects and components on them, and only warns for a
        /// child object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.m_dontDestroy = true;
        }

        public static Object Instantiate(Object original) => Cloner.Clone(original, null, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
            => Cloner.Clone(original, null, position, rotation);
        public static Object Instantiate(Object original, Transform parent) => Instantiate(original, parent, false);
        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            var o = Cloner.Clone(original, null, null, null);
            var t = (o as GameObject)?.transform ?? (o as Component)?.transform;
            t?.SetParent(parent, worldPositionStays);
            return o;
        }
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in PlayerLoop.SceneObjects)
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (var c in go.m_components)
                    if (type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

        internal Object ShallowCopy() { var o = (Object)MemberwiseClone(); return o; }
    }

    // Instantiate: a deep copy of a GameObject hierarchy; serialized fields of components are copied and
    // references to objects inside the copied hierarchy are pointed at their copies.
    static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, Vector3? pos, Quaternion? rot)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // A non-GameObject original, such as a ScriptableObject, is copied member by
                // member, so arrays, lists and class values in its fields are shared with the
                // original. Unity copies such an object through its serializer, giving the clone
                // its own arrays and lists.
                var copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var created = new List<GameObject>();
            var root = CopyTree(srcGo, map, created);
            root.name = srcGo.name + "(Clone)";
            foreach (var pair in map)
            {
                if (!(pair.Key is Component c) || c is Transform) continue;
                CopyFields(c, (Component)pair.Value, map);
                ((Component)pair.Value).CopyFrom(c);
            }
            if (pos.HasValue) root.transform.position = pos.Value;
            if (rot.HasValue) root.transform.rotation = rot.Value;
            foreach (var go in created) go.m_suspended = false;
            if (root.activeInHierarchy) root.ActivateTree();
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<GameObject> created)
        {
            var dst = new GameObject(src.name, true, true);
            created.Add(dst);
            dst.m_activeSelf = src.m_activeSelf;
            dst.m_placeholder = src.m_placeholder;
            dst.tag = src.tag; dst.layer = src.layer;
            map[src] = dst; map[src.transform] = dst.transform;
            var st = src.transform; var dt = dst.transform;
            dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
            foreach (var c in src.m_components)
                if (!(c is Transform)) map[c] = dst.AddComponent(c.GetType(), false);
            foreach (var child in st.m_children.ToArray())
            {
                var cc = CopyTree(child.gameObject, map, created);
                cc.transform.SetParent(dt, false);
            }
            return dst;
        }

        static readonly HashSet<Type> s_engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (var t = src.GetType(); t != null && !s_engineBases.Contains(t); t = t.BaseType)
            {
                // The engine's own components keep their state in plain fields: all are copied.
                bool engineAsm = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (engineAsm ? !f.IsInitOnly && !f.IsNotSerializedField() : IsSerialized(f))
                        f.SetValue(dst, Remap(f.GetValue(src), map, 0));
            }
        }

        // A component comes out of Unity's serializer (AddComponent, a prefab's deserialization): its
        // serialized arrays and lists are empty, never null (a blank prefab's component, made on demand, holds none).
        internal static void EmptySerializedCollections(Component c)
        {
            for (var t = c.GetType(); t != null && !s_engineBases.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.GetValue(c) == null && (f.FieldType.IsArray || IsList(f.FieldType)) && IsSerialized(f))
                        f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
        }

        // Unity serializes public or [SerializeField] fields, not [NonSerialized] ones, of the types it can serialize.
        static bool IsSerialized(FieldInfo f)
            => !f.IsInitOnly && !f.IsNotSerializedField() && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null)
               && IsSerializable(f.FieldType, 0);
        static bool IsSerializable(Type t, int depth)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return true;
            if (depth > 0 && (t.IsArray || IsList(t))) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), 1);
            if (IsList(t)) return IsSerializable(t.GetGenericArguments()[0], 1);
            return (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t)
                   && t.Assembly != typeof(object).Assembly;
        }
        internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        // A copy as Unity's serialization makes it: references to objects of the copied hierarchy point
        // at their copies, arrays, lists and [Serializable] class values are copied (7 levels deep).
        static object Remap(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
            }
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || depth > 7) return v;
            if (v is Array arr)
            {
                var copy = (Array)arr.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (IsList(t))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) copy.Add(Remap(e, map, depth + 1));
                return copy;
            }
            if (t.IsValueType || !IsSerializable(t, 0)) return v;
            var obj = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (var f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) f.SetValue(obj, Remap(f.GetValue(v), map, depth + 1));
            return obj;
        }

        static bool IsNotSerializedField(this FieldInfo f) => (f.Attributes & FieldAttributes.NotSerialized) != 0;
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Behaviour.Send(so, "Awake");
            Behaviour.Send(so, "OnEnable");
            return so;
        }
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
    }
}
