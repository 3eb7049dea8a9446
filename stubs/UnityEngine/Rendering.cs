// Stand-in for UnityEngine.Sprite / Renderer / SpriteRenderer / LineRenderer / ParticleSystem / Animator (Unity engine): rendering kept as plain state.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] m_Positions = { Vector3.zero, new Vector3(0, 0, 1) };
        public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;
        public Vector3 GetPosition(int index) => m_Positions[index];
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => Play(true);
        public void Play(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) p.isPlaying = true; }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) p.isPlaying = false; }
        ParticleSystem[] Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
    }

    public sealed class Animator : Behaviour
    {
        Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        // Stand-in only: the last trigger set, for hosts and tests.
        public string LastTrigger { get; private set; }
        public void SetTrigger(string name) => LastTrigger = name;
        public void SetBool(string name, bool value) => m_Bools[name] = value;
        public bool GetBool(string name) => m_Bools.TryGetValue(name, out bool v) && v;
    }
}
