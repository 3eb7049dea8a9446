// Stand-in for UnityEngine.Events (Unity engine): UnityAction delegates and UnityEvent listener lists.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> m_Calls = new List<Delegate>();
        internal void Add(Delegate d) => m_Calls.Add(d);
        internal void Remove(Delegate d) => m_Calls.RemoveAll(c => c.Equals(d));
        internal Delegate[] Calls => m_Calls.ToArray();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        /// <summary>
        /// This stub runs only listeners added through AddListener, while Unity also invokes the
        /// persistent listeners set up in the Inspector.
        /// </summary>
        public void Invoke() { foreach (UnityAction a in Calls) a(); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Calls) a(arg0); }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => Remove(call);
        public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> a in Calls) a(arg0, arg1); }
    }
}

namespace UnityEngine.SceneManagement
{
    // Only the namespace is used by the game.
    public static class SceneManager { }
}
