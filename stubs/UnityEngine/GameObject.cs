// Stand-in for the Unity engine's GameObject (not the real engine): a named node holding a
// Transform and components; SetActive sends OnEnable/OnDisable down the tree, Awake comes on the
// first activation. A new GameObject gets a plain Transform; to give it a RectTransform use
// new GameObject(name, typeof(RectTransform)) or AddComponent<RectTransform>() (replaces the Transform).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_Persistent;   // DontDestroyOnLoad (set on a root)
        internal bool m_Asset;        // taken out of the scene by Engine.Asset (set on a root)
        Transform m_Transform;

        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components)
        {
            base.SetName(name);
            Engine.s_Objects.Add(this);
            m_Transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            Attach(m_Transform);
            foreach (Type t in components)
                if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => m_ActiveSelf && (m_Transform.m_Parent is null || m_Transform.m_Parent.gameObject.activeInHierarchy);
        internal bool IsLive => !m_Destroyed && !m_Transform.root.gameObject.m_Asset;

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Engine.RefreshTree(this);
        }

        void Attach(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
            Engine.s_Components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return m_Transform;
            if (componentType == typeof(RectTransform))
            {
                if (m_Transform is RectTransform rt) return rt;
                var nt = new RectTransform();
                nt.TakeOver(m_Transform);
                m_Components[m_Components.IndexOf(m_Transform)] = nt;
                m_Transform.m_Destroyed = true;
                nt.m_GameObject = this;
                Engine.s_Components.Add(nt);
                m_Transform = nt;
                return nt;
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (c is MonoBehaviour mb) Engine.Refresh(mb);
            return c;
        }

        /// <summary>
        /// GetComponent, GetComponents and GetComponentsInChildren do not check whether this
        /// GameObject itself is destroyed, so they still search its component list; Unity throws
        /// MissingReferenceException when a destroyed GameObject is used.
        /// </summary>
        public T GetComponent<T>()
        {
            foreach (Component c in m_Components) if (c is T t && !c.m_Destroyed) return t;
            return default;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in m_Components) if (c is T t && !c.m_Destroyed) list.Add(t);
            return list.ToArray();
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.m_Transform.m_Children) Collect(child.gameObject, includeInactive, list);
        }
    }
}
