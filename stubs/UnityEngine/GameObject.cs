// Stand-in for UnityEngine.GameObject (Unity engine): named object holding a Transform and components, with active state and tag.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Comps = new List<Component>();
        internal bool m_Active = true;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            EngineHost.s_Objects.Add(this);
            Attach(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform());
            foreach (Type t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public Transform transform => (Transform)m_Comps[0];
        public GameObject gameObject => this;
        public bool activeSelf => m_Active;
        public bool activeInHierarchy
        {
            get { for (Transform t = transform; !(t is null); t = t.m_Parent) if (!t.gameObject.m_Active) return false; return true; }
        }
        /// <summary>
        /// This stub accepts any string as a tag, while Unity throws when the tag is not defined in
        /// the project's tag list.
        /// </summary>
        public string tag { get => m_Tag; set => m_Tag = value; }
        public bool CompareTag(string tag) => m_Tag == tag;

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            bool was = activeInHierarchy;
            m_Active = value;
            if (was != activeInHierarchy) Propagate(!was);
        }

        // This object's activeInHierarchy just became `on`: messages for it and its active children.
        internal void Propagate(bool on)
        {
            foreach (Component c in m_Comps.ToArray())
                if (c is MonoBehaviour mb && !mb.m_Dead) { if (on) mb.Activated(); else mb.Deactivated(); }
            foreach (Transform ch in transform.m_Children.ToArray())
                if (ch.gameObject.m_Active) ch.gameObject.Propagate(on);
        }

        internal Component Attach(Component c)
        {
            c.m_GameObject = this;
            m_Comps.Add(c);
            if (c is MonoBehaviour mb) EngineHost.s_Behaviours.Add(mb);
            return c;
        }

        static readonly Type[] s_RectUsers = { typeof(Graphic), typeof(Selectable), typeof(Canvas), typeof(CanvasGroup), typeof(ScrollRect) };

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform) || Array.Exists(s_RectUsers, r => r.IsAssignableFrom(componentType)))
                if (!(transform is RectTransform)) SwapToRectTransform();
            if (typeof(Transform).IsAssignableFrom(componentType)) return transform;
            // This stub ignores RequireComponent attributes on the added type, while Unity also
            // adds the components they require.
            Component c = Attach((Component)Activator.CreateInstance(componentType, true));
            if (c is MonoBehaviour mb && activeInHierarchy) mb.Activated();
            return c;
        }

        void SwapToRectTransform()
        {
            Transform old = transform;
            var rt = new RectTransform
            {
                m_GameObject = this, m_LocalPosition = old.m_LocalPosition, m_LocalRotation = old.m_LocalRotation,
                m_LocalScale = old.m_LocalScale, m_Parent = old.m_Parent
            };
            rt.m_Children.AddRange(old.m_Children);
            foreach (Transform ch in rt.m_Children) ch.m_Parent = rt;
            if (!(old.m_Parent is null)) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            m_Comps[0] = rt;
            old.m_Dead = true;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Comps) if (c is T t) return t;
            return default;
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Comps) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var l = new List<T>();
            foreach (Component c in m_Comps) if (c is T t) l.Add(t);
            return l.ToArray();
        }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return default;
            T r = GetComponent<T>();
            if (r != null) return r;
            foreach (Transform ch in transform.m_Children)
                if ((r = ch.gameObject.GetComponentInChildren<T>(includeInactive)) != null) return r;
            return default;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var l = new List<T>();
            Collect(l, includeInactive);
            return l.ToArray();
        }
        void Collect<T>(List<T> l, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            l.AddRange(GetComponents<T>());
            foreach (Transform ch in transform.m_Children) ch.gameObject.Collect(l, includeInactive);
        }
    }
}
