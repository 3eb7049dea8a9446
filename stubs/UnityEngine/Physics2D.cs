// Stand-in for UnityEngine.Physics2D / Rigidbody2D / Collider2D / CircleCollider2D / BoxCollider2D / PhysicsMaterial2D / Collision2D (Unity engine): plain integration and overlap-enter messages, no bounce response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
        static HashSet<(Collider2D, Collider2D)> s_Touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset() { gravity = new Vector2(0, -9.81f); s_Touching.Clear(); }

        internal static void Step(float dt)
        {
            var cols = new List<Collider2D>();
            foreach (GameObject go in EngineHost.s_Objects.ToArray())
            {
                if (go.m_Dead || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Comps.ToArray())
                {
                    if (c is Rigidbody2D rb) rb.Integrate(dt);
                    else if (c is Collider2D col && col.m_Enabled) cols.Add(col);
                }
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            var enter = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    // This stub sends messages for two kinematic bodies, or for a kinematic body
                    // and a static collider, as long as one side has a body, while Unity reports
                    // no collision for such non-trigger pairs by default.
                    if (a.gameObject == b.gameObject || (ra is null && rb is null) || (!(ra is null) && ReferenceEquals(ra, rb)) || !Collider2D.Overlap(a, b)) continue;
                    var p = (a, b);
                    now.Add(p);
                    if (!s_Touching.Contains(p)) enter.Add(p);
                }
            s_Touching = now;
            foreach (var p in enter)
            {
                var (a, b) = p;
                if (a.isTrigger || b.isTrigger) { Send(a, MonoBehaviour.Msg.OnTriggerEnter2D, b); Send(b, MonoBehaviour.Msg.OnTriggerEnter2D, a); }
                else
                {
                    Send(a, MonoBehaviour.Msg.OnCollisionEnter2D, new Collision2D(b, a));
                    Send(b, MonoBehaviour.Msg.OnCollisionEnter2D, new Collision2D(a, b));
                }
            }
        }

        // To every MonoBehaviour of the collider's object (Unity also tells disabled ones).
        static void Send(Collider2D to, MonoBehaviour.Msg m, object arg)
        {
            foreach (Component c in to.gameObject.m_Comps.ToArray())
                if (c is MonoBehaviour mb && !mb.m_Dead && to.gameObject.activeInHierarchy) mb.Send(m, arg);
        }
    }

    public sealed class Rigidbody2D : Component
    {
        Vector2 m_Force;
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float gravityScale { get; set; } = 1;
        public float mass { get; set; } = 1;
        public float drag { get; set; }
        public bool isKinematic { get; set; }
        public PhysicsMaterial2D sharedMaterial { get; set; }
        // ForceMode2D.Force: applied over the next physics step.
        public void AddForce(Vector2 force) => m_Force += force;

        internal void Integrate(float dt)
        {
            if (!isKinematic)
            {
                velocity += (Physics2D.gravity * gravityScale + m_Force / mass) * dt;
                velocity *= 1 / (1 + drag * dt);
            }
            m_Force = Vector2.zero;
            Transform t = transform;
            t.position += (Vector3)(velocity * dt);
            if (angularVelocity != 0) t.rotation = Quaternion.AngleAxis(angularVelocity * dt, Vector3.forward) * t.rotation;
        }
    }

    public class PhysicsMaterial2D : Object
    {
        public PhysicsMaterial2D() { }
        public PhysicsMaterial2D(string name) { this.name = name; }
        public float bounciness { get; set; }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public PhysicsMaterial2D sharedMaterial { get; set; }
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; !(t is null); t = t.m_Parent)
                {
                    Rigidbody2D rb = t.gameObject.GetComponent<Rigidbody2D>();
                    if (!(rb is null)) return rb;
                }
                return null;
            }
        }

        internal Vector2 Center => transform.TransformPoint(offset);
        internal Vector2 Scale { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(s.x), Math.Abs(s.y)); } }

        internal static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
                return (ca.Center - cb.Center).sqrMagnitude < (ca.WorldRadius + cb.WorldRadius) * (ca.WorldRadius + cb.WorldRadius);
            if (a is BoxCollider2D ba && b is BoxCollider2D bb)
            {
                Vector2 d = ba.Center - bb.Center, h = ba.Half + bb.Half;
                return Math.Abs(d.x) < h.x && Math.Abs(d.y) < h.y;
            }
            CircleCollider2D c = a as CircleCollider2D ?? b as CircleCollider2D;
            BoxCollider2D box = a as BoxCollider2D ?? b as BoxCollider2D;
            if (c is null || box is null) return false;
            Vector2 bc = box.Center, hb = box.Half, cc = c.Center;
            var q = new Vector2(Mathf.Clamp(cc.x, bc.x - hb.x, bc.x + hb.x), Mathf.Clamp(cc.y, bc.y - hb.y, bc.y + hb.y));
            return (q - cc).sqrMagnitude < c.WorldRadius * c.WorldRadius;
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal float WorldRadius { get { Vector2 s = Scale; return radius * Math.Max(s.x, s.y); } }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        /// <summary>
        /// This stub treats boxes as axis-aligned and applies only the scale, so a rotated
        /// BoxCollider2D keeps its unrotated extents, while Unity rotates the box with its
        /// transform.
        /// </summary>
        internal Vector2 Half { get { Vector2 s = Scale; return new Vector2(size.x * s.x / 2, size.y * s.y / 2); } }
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D other, Collider2D self) { collider = other; otherCollider = self; }
        public Collider2D collider { get; }
        public Collider2D otherCollider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }
}
