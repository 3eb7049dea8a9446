// Stand-in for UnityEngine.Component / Behaviour / MonoBehaviour / Coroutine / WaitForSeconds (Unity engine): components, messages found by reflection, Invoke and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;
        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
        public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set { if (m_Enabled != value) { m_Enabled = value; EnabledChanged(); } }
        }
        internal virtual void EnabledChanged() { }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// This stub only sends these messages, so LateUpdate, OnDestroy, OnTriggerExit2D and the
        /// other Unity messages never reach a script here, unlike in Unity.
        /// </summary>
        internal enum Msg { Awake, OnEnable, Start, FixedUpdate, Update, OnDisable, OnTriggerEnter2D, OnCollisionEnter2D }
        static readonly Dictionary<Type, MethodInfo[]> s_Messages = new Dictionary<Type, MethodInfo[]>();
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_Invokables = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        internal bool m_Awoken, m_Started;

        // Most-derived declaration of a method with these parameter types, any access.
        static MethodInfo Find(Type t, string name, Type[] args)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
                if (m != null) return m;
            }
            return null;
        }

        internal bool Has(Msg m) => Messages[(int)m] != null;
        MethodInfo[] Messages
        {
            get
            {
                Type t = GetType();
                if (!s_Messages.TryGetValue(t, out MethodInfo[] ms))
                {
                    ms = new MethodInfo[8];
                    for (int i = 0; i < 8; i++)
                        ms[i] = Find(t, ((Msg)i).ToString(), i == 6 ? new[] { typeof(Collider2D) } : i == 7 ? new[] { typeof(Collision2D) } : Type.EmptyTypes);
                    s_Messages[t] = ms;
                }
                return ms;
            }
        }

        internal void Send(Msg m, object arg = null)
        {
            MethodInfo mi = Messages[(int)m];
            if (mi == null) return;
            object r = Call(mi, this, arg == null ? null : new[] { arg });
            if (m == Msg.Start && r is IEnumerator e) StartCoroutine(e);
        }

        internal static object Call(MethodInfo mi, object target, object[] args)
        {
            try { return mi.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal void Activated()
        {
            if (!m_Awoken) { m_Awoken = true; Send(Msg.Awake); }
            if (m_Enabled && !m_Dead && m_GameObject.activeInHierarchy) Send(Msg.OnEnable);
        }
        internal void Deactivated()
        {
            if (m_Awoken && m_Enabled) Send(Msg.OnDisable);
            EngineHost.s_Coroutines.ForEach(c => { if (ReferenceEquals(c.m_Owner, this)) c.m_Done = true; });
        }
        internal override void EnabledChanged()
        {
            if (m_Awoken && m_GameObject.activeInHierarchy) Send(m_Enabled ? Msg.OnEnable : Msg.OnDisable);
        }

        // Invoke: a parameterless method of any access, on scaled time; runs even when the object is inactive.
        public void Invoke(string methodName, float time)
        {
            var key = new KeyValuePair<Type, string>(GetType(), methodName);
            if (!s_Invokables.TryGetValue(key, out MethodInfo mi)) s_Invokables[key] = mi = Find(GetType(), methodName, Type.EmptyTypes);
            if (mi == null) { Debug.LogError($"Trying to Invoke method: {GetType().Name}.{methodName} couldn't be called."); return; }
            EngineHost.s_Invokes.Add(new EngineHost.Invocation { m_Owner = this, m_Method = mi, m_Due = Time.s_Time + time });
        }
        public void CancelInvoke() => EngineHost.s_Invokes.RemoveAll(i => ReferenceEquals(i.m_Owner, this) && (i.m_Cancelled = true));
        public void CancelInvoke(string methodName) =>
            EngineHost.s_Invokes.RemoveAll(i => ReferenceEquals(i.m_Owner, this) && i.m_Method.Name == methodName && (i.m_Cancelled = true));

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!m_GameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var c = new Coroutine { m_Owner = this, m_Frame = Time.frameCount };
            c.m_Stack.Push(routine);
            if (c.Advance()) EngineHost.s_Coroutines.Add(c);
            return c;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal int m_Frame;
        internal bool m_Done;
        internal object m_Wait;
        internal double m_WaitUntil;

        internal bool Ready => m_Wait is Coroutine c ? c.m_Done : !(m_Wait is WaitForSeconds) || Time.s_Time + 1e-6 >= m_WaitUntil;

        // Runs to the next yield; false once finished.
        internal bool Advance()
        {
            while (!m_Done)
            {
                IEnumerator top = m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); m_Done = true; break; }
                if (!more) { m_Stack.Pop(); if (m_Stack.Count == 0) m_Done = true; continue; }
                m_Wait = top.Current;
                if (m_Wait is IEnumerator inner) { m_Stack.Push(inner); continue; }
                if (m_Wait is WaitForSeconds w) m_WaitUntil = Time.s_Time + w.m_Seconds;
                return true;
            }
            return false;
        }
    }
}
