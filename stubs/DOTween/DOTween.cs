// Stand-in for DOTween (DG.Tweening, Demigiant): a small working tween engine - tweens and sequences with delay, eases, loops, callbacks, advanced each frame by EngineHost.Tick.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Plugins.Options
{
    /// <summary>
    /// These are empty marker types here, while DOTween's own option structs carry settings such as
    /// vector snapping.
    /// </summary>
    public struct VectorOptions { }
    public struct FloatOptions { }
    public struct ColorOptions { }
    public struct QuaternionOptions { }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    // Moves one value from the value read when it starts to the end value.
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        readonly Func<T2> m_Get;
        readonly Action<T2> m_Set;
        readonly Func<T2, T2, float, T2> m_Lerp;
        readonly T2 m_End;
        T2 m_Start;

        internal TweenerCore(object target, Func<T2> get, Action<T2> set, T2 end, float duration, Func<T2, T2, float, T2> lerp)
        {
            m_Target = target; m_Get = get; m_Set = set; m_End = end; m_Duration = duration; m_Lerp = lerp;
        }
        internal override void Begin() => m_Start = m_Get();
        internal override void Apply(float x) => m_Set(m_Lerp(m_Start, m_End, x));
    }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();
    /// <summary>
    /// This stub has only these eases, and their numbering differs from DOTween, which also has
    /// Unset, Elastic, Bounce, Flash and others.
    /// </summary>
    public enum Ease { Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InExpo, OutExpo, InOutExpo, InBack, OutBack }
    public enum LoopType { Restart, Yoyo, Incremental }
    /// <summary>
    /// DOTween also has the WorldAxisAdd and LocalAxisAdd modes, which this stub lacks.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360 }

    public abstract class Tween
    {
        const float Eps = 1e-4f;   // float frame sums end a tween on the frame its time is due
        internal object m_Target;
        internal float m_Duration, m_Delay, m_DelayLeft, m_Pos;
        internal int m_Loops = 1;
        internal LoopType m_LoopType;
        internal Ease m_Ease = Ease.OutQuad;
        internal bool m_Active = true, m_Playing = true, m_Started, m_Done, m_Unscaled;
        internal TweenCallback m_OnComplete;

        internal Tween() => DOTween.s_Tweens.Add(this);

        internal float Full => m_Loops < 0 ? float.PositiveInfinity : m_Duration * m_Loops;
        internal virtual bool TargetGone => m_Target is UnityEngine.Object o && o == null;
        internal abstract void Begin();
        internal abstract void Apply(float x);   // x: eased progress of the loop (+ loop index when Incremental)

        // Puts the tween at `pos` seconds (delay excluded, loops included); fires OnComplete at the end.
        internal void Goto(float pos)
        {
            pos = pos > Full - Eps ? Full : Math.Max(0, pos);
            if (m_Started && pos == m_Pos) return;
            m_Pos = pos;
            if (!m_Started) { m_Started = true; Begin(); }
            int loop = 0;
            float t = 1;
            if (m_Duration > 0)
            {
                loop = (int)(pos / m_Duration);
                t = pos / m_Duration - loop;
            }
            if (m_Loops > 0 && loop >= m_Loops) { loop = m_Loops - 1; t = 1; }
            if (m_LoopType == LoopType.Yoyo && loop % 2 == 1) t = 1 - t;
            Apply(DOTween.Eval(m_Ease, t) + (m_LoopType == LoopType.Incremental ? loop : 0));
            if (pos >= Full && !m_Done) { m_Done = true; m_OnComplete?.Invoke(); }
        }

        internal void Update(float dt)
        {
            if (m_DelayLeft > 0)
            {
                m_DelayLeft -= dt;
                if (m_DelayLeft > Eps) return;
                dt = Math.Max(0, -m_DelayLeft);
                m_DelayLeft = 0;
            }
            Goto(m_Pos + dt);
            // A finished tween is always dropped from the update list, because this stub has no
            // SetAutoKill; DOTween can keep a completed tween alive for replay when autoKill is
            // turned off.
            if (m_Done) m_Active = false;
        }

        internal virtual void Rewind()
        {
            if (m_Started && (m_Pos > 0 || m_Done)) Apply(0);
            m_Pos = 0;
            m_Done = false;
        }

        internal void End(bool complete)
        {
            if (!m_Active) return;
            if (complete)
            {
                m_DelayLeft = 0;
                Goto(m_Loops < 0 ? m_Duration : Full);
                if (!m_Done) { m_Done = true; m_OnComplete?.Invoke(); }
            }
            m_Active = false;
        }
    }

    public abstract class Tweener : Tween { }

    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> m_Items = new List<KeyValuePair<float, Tween>>();
        internal float m_Last;

        internal Sequence() => m_Ease = Ease.Linear;
        internal override bool TargetGone => m_Items.Exists(i => i.Value.TargetGone);
        internal override void Begin() { }

        // Children not reached yet are rewound (last first), the others follow the sequence time.
        internal override void Apply(float x)
        {
            float time = x * m_Duration;
            for (int i = m_Items.Count - 1; i >= 0; i--)
                if (time < m_Items[i].Key) m_Items[i].Value.Rewind();
            foreach (var i in m_Items)
                if (time >= i.Key) i.Value.Goto(time - i.Key);
        }

        internal override void Rewind()
        {
            base.Rewind();
            for (int i = m_Items.Count - 1; i >= 0; i--) m_Items[i].Value.Rewind();
        }

        // The tween is then driven by this sequence only; its delay moves its place.
        internal Sequence Add(float at, Tween t)
        {
            DOTween.s_Tweens.Remove(t);
            if (t.m_Loops < 0) t.m_Loops = 1;
            m_Last = at;
            at += t.m_Delay;
            t.m_Delay = t.m_DelayLeft = 0;
            m_Items.Add(new KeyValuePair<float, Tween>(at, t));
            m_Duration = Math.Max(m_Duration, at + t.Full);
            return this;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> s_Tweens = new List<Tween>();

        static DOTween()
        {
            EngineHost.Tick += Update;
            EngineHost.Resetting += () => { s_Tweens.ForEach(t => t.m_Active = false); s_Tweens.Clear(); };
        }

        public static Sequence Sequence() => new Sequence();

        static void Update()
        {
            foreach (Tween t in s_Tweens.ToArray())
            {
                if (!t.m_Active) continue;
                if (t.TargetGone) t.m_Active = false;
                else if (t.m_Playing)
                    try { t.Update(t.m_Unscaled ? Time.unscaledDeltaTime : Time.deltaTime); }
                    catch (Exception e) { Debug.LogException(e); }
            }
            s_Tweens.RemoveAll(t => !t.m_Active);
        }

        internal static int Kill(object target, bool complete)
        {
            Tween[] found = s_Tweens.FindAll(t => t.m_Active && ReferenceEquals(t.m_Target, target)).ToArray();
            foreach (Tween t in found) t.End(complete);
            return found.Length;
        }

        internal static TweenerCore<Vector3, Vector3, VectorOptions> V(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration) =>
            new TweenerCore<Vector3, Vector3, VectorOptions>(target, get, set, end, duration, Vector3.LerpUnclamped);
        internal static TweenerCore<Color, Color, ColorOptions> C(object target, Func<Color> get, Action<Color> set, Color end, float duration) =>
            new TweenerCore<Color, Color, ColorOptions>(target, get, set, end, duration, Color.LerpUnclamped);
        internal static TweenerCore<float, float, FloatOptions> F(object target, Func<float> get, Action<float> set, float end, float duration) =>
            new TweenerCore<float, float, FloatOptions>(target, get, set, end, duration, Mathf.LerpUnclamped);
        // Alpha only: the other channels stay as they are at each step.
        internal static TweenerCore<Color, Color, ColorOptions> Fade(object target, Func<Color> get, Action<Color> set, float end, float duration) =>
            C(target, get, v => { Color c = get(); c.a = v.a; set(c); }, new Color(0, 0, 0, end), duration);

        internal static float Eval(Ease e, float t)
        {
            const float s = 1.70158f;
            float u = 1 - t;
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return (1 - (float)Math.Cos(t * Math.PI)) / 2;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < .5f ? 2 * t * t : 1 - 2 * u * u;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - u * u * u;
                case Ease.InOutCubic: return t < .5f ? 4 * t * t * t : 1 - 4 * u * u * u;
                case Ease.InExpo: return t <= 0 ? 0 : (float)Math.Pow(2, 10 * t - 10);
                case Ease.OutExpo: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo: return t <= 0 || t >= 1 ? t : t < .5f ? (float)Math.Pow(2, 20 * t - 10) / 2 : 1 - (float)Math.Pow(2, 10 - 20 * t) / 2;
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBack: return 1 - u * u * ((s + 1) * u - s);
                default: return 1 - u * u;   // OutQuad
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.m_Delay = t.m_DelayLeft = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.m_Ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.m_Loops = loops < 0 ? -1 : Math.Max(loops, 1); return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.m_LoopType = loopType; return t.SetLoops(loops); }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.m_OnComplete = action; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.m_Unscaled = isIndependentUpdate; return t; }

        public static Sequence Append(this Sequence s, Tween t) => s.Add(s.m_Duration, t);
        public static Sequence Join(this Sequence s, Tween t) => s.Add(s.m_Last, t);
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) => s.Add(atPosition, t);
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween { t.m_Playing = true; return t; }
        public static T Pause<T>(this T t) where T : Tween { t.m_Playing = false; return t; }
        public static void Kill(this Tween t, bool complete = false) => t.End(complete);
        public static bool IsPlaying(this Tween t) => t.m_Active && t.m_Playing;

        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1)
        {
            if (!t.m_Active) return;
            if (changeDelayTo >= 0) t.m_Delay = changeDelayTo;
            t.Rewind();
            t.m_DelayLeft = includeDelay ? t.m_Delay : 0;
            t.m_Playing = true;
        }
    }
}
