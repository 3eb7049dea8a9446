// Stand-in for UnityEngine.Object (Unity engine): base of engine objects; destroyed objects compare equal to null; Instantiate deep-copies object trees.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        string m_Name;
        internal bool m_Dead, m_PendingDestroy;

        public string name
        {
            get => this is Component c ? c.gameObject.name : m_Name;
            set { if (this is Component c) c.gameObject.name = value; else m_Name = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.m_Dead, bn = b is null || b.m_Dead;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.m_Dead;
        public override bool Equals(object o) => ReferenceEquals(this, o) || (o is null && m_Dead);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => m_Dead ? "null" : $"{name} ({GetType().FullName})";

        // Takes effect at the end of the frame (EngineHost.Step).
        public static void Destroy(Object obj)
        {
            if (obj is null || obj.m_Dead || obj.m_PendingDestroy) return;
            obj.m_PendingDestroy = true;
            EngineHost.s_PendingDestroy.Add(obj);
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        public static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src is null)
            {
                var o = (Object)original.MemberwiseClone();
                o.m_PendingDestroy = false;
                return o;
            }
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(src, null, map, pairs);
            foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
            root.name = src.name + "(Clone)";
            Transform rt = root.transform;
            rt.m_LocalPosition = src.transform.position;
            rt.m_LocalRotation = src.transform.rotation;
            if (root.m_Active) root.Propagate(true);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.m_Active = src.m_Active;
            go.tag = src.tag;
            map[src] = go;
            foreach (Component c in src.m_Comps)
            {
                Component d = c is Transform ? go.transform : go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                map[c] = d;
                pairs.Add(new KeyValuePair<Component, Component>(c, d));
            }
            if (!(parent is null)) { go.transform.m_Parent = parent; parent.m_Children.Add(go.transform); }
            foreach (Transform ch in src.transform.m_Children) CloneTree(ch.gameObject, go.transform, map, pairs);
            return go;
        }

        static void CopyFields(Component s, Component d, Dictionary<Object, Object> map)
        {
            if (s is Transform st)
            {
                var dt = (Transform)d;
                dt.m_LocalPosition = st.m_LocalPosition; dt.m_LocalRotation = st.m_LocalRotation; dt.m_LocalScale = st.m_LocalScale;
            }
            if (s is Behaviour sb) ((Behaviour)d).m_Enabled = sb.m_Enabled;
            // This stub copies every non-readonly instance field, including private fields that
            // are not serialized, while Unity copies only serialized fields.
            for (Type t = s.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly) f.SetValue(d, Remap(f.GetValue(s), map));
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                // This stub gives each event field a fresh event with no listeners, while Unity
                // keeps the persistent listeners set in the Inspector and drops only runtime ones.
                case UnityEventBase e: return Activator.CreateInstance(e.GetType(), true);
                case Array a:
                    var ca = (Array)a.Clone();
                    if (a.Rank == 1 && !a.GetType().GetElementType().IsValueType)
                        for (int i = 0; i < a.Length; i++) ca.SetValue(Remap(a.GetValue(i), map), i);
                    return ca;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var cl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object x in l) cl.Add(Remap(x, map));
                    return cl;
                // This stub shares other values, such as instances of plain serializable classes,
                // by reference with the original, while Unity deep-copies serialized ones.
                default: return v;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
}
