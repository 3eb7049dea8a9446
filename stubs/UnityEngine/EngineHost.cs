// Host API of the engine stand-in (not Unity API): runs the player loop frame by frame and holds the host's settings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> s_PendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> s_Invokes = new List<Invocation>();
        internal static HashSet<KeyCode> s_KeysPressed = new HashSet<KeyCode>(), s_KeysDown = new HashSet<KeyCode>();

        internal sealed class Invocation
        {
            internal MonoBehaviour m_Owner;
            internal MethodInfo m_Method;
            internal double m_Due;
            internal bool m_Cancelled;
        }

        public static int ScreenWidth = 1080, ScreenHeight = 1920;
        public static SystemLanguage SystemLanguage = SystemLanguage.English;
        public static bool DebugBuild = true;
        public static int FrameCount => Time.s_Frame;
        public static bool QuitRequested { get; internal set; }
        public static string PrefsPath { get; set; }
        public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static IEnumerable<GameObject> AllGameObjects => s_Objects.Where(o => !o.m_Dead).ToArray();
        public static event Action<string> Log;
        public static event Action Tick;
        public static event Action Resetting;

        internal static void Write(string line)
        {
            if (Log != null) Log(line); else Console.Out.WriteLine(line);
        }

        public static void PressKey(KeyCode key) => s_KeysPressed.Add(key);

        public static void Shutdown() => PlayerPrefs.Save();

        public static void Reset()
        {
            foreach (GameObject go in s_Objects)
                foreach (Component c in go.m_Comps) { c.m_Dead = true; go.m_Dead = true; }
            foreach (Object o in s_PendingDestroy) o.m_Dead = true;
            s_Objects.Clear(); s_Behaviours.Clear(); s_PendingDestroy.Clear(); s_Coroutines.Clear(); s_Invokes.Clear();
            s_KeysPressed.Clear(); s_KeysDown.Clear();
            Time.Reset();
            Physics2D.Reset();
            Random.InitState(0);
            PlayerPrefs.Drop();
            Resources.s_Cache.Clear();
            QuitRequested = false;
            Resetting?.Invoke();
        }

        public static void RunSeconds(float seconds)
        {
            for (int i = (int)Math.Ceiling(seconds * 60 - 1e-4); i > 0 && !QuitRequested; i--) Step();
        }

        public static void Step()
        {
            Time.BeginFrame();
            s_KeysDown = s_KeysPressed;
            s_KeysPressed = new HashSet<KeyCode>();

            for (int i = 0; i < s_Behaviours.Count; i++)
            {
                MonoBehaviour b = s_Behaviours[i];
                if (!b.m_Started && b.m_Awoken && Live(b)) { b.m_Started = true; b.Send(MonoBehaviour.Msg.Start); }
            }
            // This stub runs FixedUpdate and the physics step exactly once per frame and skips
            // them when timeScale is 0, while Unity runs them zero or more times per frame on its
            // fixed timestep.
            if (Time.timeScale > 0)
            {
                Each(MonoBehaviour.Msg.FixedUpdate);
                Physics2D.Step(Time.deltaTime);
            }
            Each(MonoBehaviour.Msg.Update);

            int n = s_Coroutines.Count;
            for (int i = 0; i < n; i++)
            {
                Coroutine c = s_Coroutines[i];
                if (!c.m_Done && c.m_Frame != Time.s_Frame && c.Ready) c.Advance();
            }
            s_Coroutines.RemoveAll(c => c.m_Done);

            Invocation[] due = s_Invokes.Where(v => v.m_Due <= Time.s_Time + 1e-6).OrderBy(v => v.m_Due).ToArray();
            s_Invokes.RemoveAll(v => due.Contains(v));
            foreach (Invocation v in due)
                if (!v.m_Cancelled && !v.m_Owner.m_Dead) MonoBehaviour.Call(v.m_Method, v.m_Owner, null);

            if (Tick != null)
                foreach (Action a in Tick.GetInvocationList())
                    try { a(); } catch (Exception e) { Debug.LogException(e); }

            for (int i = 0; i < s_PendingDestroy.Count; i++) DestroyNow(s_PendingDestroy[i]);
            s_PendingDestroy.Clear();
            s_Objects.RemoveAll(o => o.m_Dead);
            s_Behaviours.RemoveAll(b => b.m_Dead);
            s_Coroutines.RemoveAll(c => c.m_Owner.m_Dead);
            s_Invokes.RemoveAll(v => v.m_Owner.m_Dead);
        }

        static bool Live(MonoBehaviour b) => !b.m_Dead && b.m_Enabled && b.m_GameObject.activeInHierarchy;

        static void Each(MonoBehaviour.Msg m)
        {
            int n = s_Behaviours.Count;
            for (int i = 0; i < n; i++)
            {
                MonoBehaviour b = s_Behaviours[i];
                if (b.m_Started && b.Has(m) && Live(b)) b.Send(m);
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.m_Dead) return;
            // Destroying an object here sends OnDisable to active behaviours and then just marks
            // everything dead, while Unity also sends OnDestroy, which this stub never calls.
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) go.Propagate(false);
                go.transform.m_Parent?.m_Children.Remove(go.transform);
                go.transform.m_Parent = null;
                Kill(go);
            }
            else if (o is Component c && !(o is Transform))
            {
                if (c is MonoBehaviour mb && c.m_GameObject.activeInHierarchy) mb.Deactivated();
                c.m_GameObject.m_Comps.Remove(c);
                c.m_Dead = true;
            }
            else if (!(o is Component)) o.m_Dead = true;
        }

        static void Kill(GameObject go)
        {
            go.m_Dead = true;
            foreach (Component c in go.m_Comps) c.m_Dead = true;
            foreach (Transform ch in go.transform.m_Children) Kill(ch.gameObject);
        }
    }
}
