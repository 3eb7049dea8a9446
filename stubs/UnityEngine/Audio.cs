// Stand-in for UnityEngine.AudioClip / AudioSource / TextAsset / Resources (Unity engine): audio as plain state, resources as blank named placeholders or text files.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public sealed class AudioClip : Object { }

    public sealed class AudioSource : Behaviour
    {
        bool m_Playing, m_Paused;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        public bool isPlaying => m_Playing && !m_Paused && clip != null;
        // Stand-in only: the last clip given to PlayOneShot, for hosts and tests.
        public AudioClip LastOneShot { get; private set; }
        public void Play() { m_Playing = true; m_Paused = false; }
        public void Stop() { m_Playing = false; m_Paused = false; }
        public void Pause() => m_Paused = true;
        public void UnPause() => m_Paused = false;
        public void PlayOneShot(AudioClip clip) => LastOneShot = clip;
        public void PlayOneShot(AudioClip clip, float volumeScale) => LastOneShot = clip;
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly string[] s_TextExtensions = { ".txt", ".json", ".csv", ".bytes" };

        // TextAsset: <ResourcesPath>/<path>.txt|.json|.csv|.bytes; Sprite/AudioClip: a blank placeholder named after the last
        // path segment (the same object for the same path); other types: null.
        public static T Load<T>(string path) where T : Object
        {
            string key = typeof(T).Name + ":" + path;
            if (s_Cache.TryGetValue(key, out Object o)) return (T)o;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (typeof(T) == typeof(TextAsset))
            {
                string file = Array.Find(s_TextExtensions, e => File.Exists(Path.Combine(EngineHost.ResourcesPath, path + e)));
                if (file == null) return null;
                o = new TextAsset(File.ReadAllText(Path.Combine(EngineHost.ResourcesPath, path + file)));
            }
            else if (typeof(T) == typeof(Sprite)) o = new Sprite();
            else if (typeof(T) == typeof(AudioClip)) o = new AudioClip();
            else return null;
            o.name = name;
            return (T)(s_Cache[key] = o);
        }
    }
}
