// Stand-in for the Unity engine's UnityEngine.Object (not the real engine): names, Unity's null
// semantics for destroyed objects, Instantiate (copies a GameObject tree as Unity's serializer
// would), Destroy at the end of the frame, FindObjectOfType(s), DontDestroyOnLoad.
#pragma warning disable SYSLIB0050 // the field and type "serializable" flags are exactly what Unity's serializer reads
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        internal bool m_Destroyed;
        string m_Name = "";
        int m_Id = ++s_NextId;

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => m_Name;
        internal virtual void SetName(string value) => m_Name = value ?? "";
        public override string ToString() => m_Destroyed ? "null" : name + " (" + GetType().FullName + ")";

        static bool IsNull(Object o) => o is null || o.m_Destroyed;
        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => !IsNull(exists);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && m_Destroyed;
        public override int GetHashCode() => m_Id;

        // ---- Destroy ----
        public static void Destroy(Object obj) => Engine.ScheduleDestroy(obj, 0f);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go is null) return;
            // An object below the root marks its whole root tree as persistent. Unity applies
            // DontDestroyOnLoad only to root GameObjects, or to components on them, and warns for
            // any other object.
            go.transform.root.gameObject.m_Persistent = true;
        }

        // ---- Find ----
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Engine.LiveObjects(type)) return o;
            return null;
        }
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>(Engine.LiveObjects(type));
            Array arr = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
            return (Object[])arr;
        }
        public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));

        // ---- Instantiate ----
        public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, true, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, true, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, false, position, rotation);

        static Object Clone(Object original, Transform parent, bool keepLocal, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo is null)
            {
                // MemberwiseClone gives a shallow copy. Lists, arrays and nested objects stay
                // shared with the original, and non-serialized fields are carried over too. Unity
                // copies such objects through its serializer.
                var plain = (Object)original.MemberwiseClone();
                plain.m_Id = ++s_NextId;
                plain.name = original.name + "(Clone)";
                return plain;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            GameObject copy;
            Engine.s_BuildDepth++;
            try
            {
                copy = CopyTree(srcGo, map, pairs);
                foreach (var (from, to) in pairs) CopyFields(from, to, map);
                copy.name = srcGo.name + "(Clone)";
                Transform t = copy.transform;
                if (parent != null) t.SetParent(parent, false);
                if (position.HasValue) t.position = position.Value;
                if (rotation.HasValue) t.rotation = rotation.Value;
                if (!keepLocal && !position.HasValue)
                {   // placed in world space: keep the original's world placement
                    t.position = srcGo.transform.position; t.rotation = srcGo.transform.rotation;
                }
            }
            finally { Engine.s_BuildDepth--; }
            if (!Engine.Building) Engine.RefreshTree(copy);
            return original is Component ? (Object)map[original] : copy;
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name);
            go.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = go;
            if (src.transform is RectTransform) go.AddComponent<RectTransform>();
            map[src.transform] = go.transform;
            pairs.Add((src.transform, go.transform));
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var nc = go.AddComponent(c.GetType());
                map[c] = nc;
                pairs.Add((c, nc));
            }
            foreach (Transform child in src.transform.m_Children.ToArray())
                CopyTree(child.gameObject, map, pairs).transform.SetParent(go.transform, false);
            return go;
        }

        // Unity's serializer: public and [SerializeField] fields of serializable types are copied
        // (a field inside the copied tree is pointed at the copy); everything else keeps the value
        // the new instance's constructor/initializer gave it.
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (!IsSerializable(f.FieldType)) continue;
                    object value = f.GetValue(from);
                    f.SetValue(to, value is null ? EmptyOf(f.FieldType) : CopyValue(value, map));
                }
            }
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t) || typeof(Events.UnityEventBase).IsAssignableFrom(t)) return true;
            // Jagged arrays are accepted here, and so are lists of lists, through the List check
            // below. Unity does not serialize nested containers, so they are left unchanged on its
            // copies.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            // Any non-generic struct counts as serializable here, even one without [Serializable].
            // Unity needs that attribute on a custom struct.
            if (t.IsValueType) return !t.IsGenericType;
            if (t.IsInterface || t.IsAbstract || t.IsGenericType || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        // Unity's serializer never yields null for a string, array, list or plain serializable class.
        static object EmptyOf(Type t)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (typeof(Object).IsAssignableFrom(t)) return null;
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true) : null;
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v is null) return null;
            if (v is Object uo) return map.TryGetValue(uo, out object m) ? m : uo;
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            // Reusing an entry in the map keeps shared references and cycles between plain
            // objects. Unity's serializer gives each field its own copy of a plain class.
            if (map.TryGetValue(v, out object done)) return done;
            // Listeners added with AddListener are copied along with the persistent ones. In Unity
            // a copy made by Instantiate gets only the persistent, inspector-wired calls.
            if (v is Events.UnityEventBase ev) return map[v] = ev.CopyWithListeners();
            if (v is Array arr)
            {
                Array na = Array.CreateInstance(t.GetElementType(), arr.Length);
                map[v] = na;
                for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), map), i);
                return na;
            }
            if (v is IList list && t.IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (object e in list) nl.Add(CopyValue(e, map));
                return nl;
            }
            object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            map[v] = copy;
            CopyFields(v, copy, map);
            return copy;
        }
    }
}
