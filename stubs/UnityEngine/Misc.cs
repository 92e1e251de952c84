// Stands in for smaller engine types: ParticleSystem (state holder), TouchScreenKeyboard (no keyboard here), JsonUtility (JSON to public fields), Gradient and its keys.
using System;

namespace UnityEngine
{
    /// <summary>Holds whether it plays; no particle is made.</summary>
    public sealed class ParticleSystem : Component
    {
        private bool m_playing;

        public bool isPlaying { get { return m_playing; } }
        public float startSize { get; set; } = 1f;
        public float startSpeed { get; set; } = 5f;

        public void Play() { m_playing = true; }
        public void Play(bool withChildren) { m_playing = true; }
        public void Stop() { m_playing = false; }
        public void Stop(bool withChildren) { m_playing = false; }
        /// <summary>
        /// Clear does nothing here, and withChildren is ignored by Play and Stop, while Unity
        /// removes the live particles and, when true, also acts on child systems.
        /// </summary>
        public void Clear() { }
        public void Clear(bool withChildren) { }
    }

    /// <summary>There is no on-screen keyboard here: it is not supported and opening one gives a keyboard that is never done.</summary>
    public sealed class TouchScreenKeyboard
    {
        private TouchScreenKeyboard(string _text) { text = _text; }

        public static bool isSupported { get { return false; } }

        public string text { get; set; }
        public bool active { get; set; }
        public bool done { get { return false; } }
        public bool wasCanceled { get { return false; } }

        public static TouchScreenKeyboard Open(string text) { return new TouchScreenKeyboard(text); }
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType) { return new TouchScreenKeyboard(text); }
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection) { return new TouchScreenKeyboard(text); }
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline) { return new TouchScreenKeyboard(text); }
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure) { return new TouchScreenKeyboard(text); }
    }

    public enum TouchScreenKeyboardType
    {
        Default = 0,
        ASCIICapable = 1,
        NumbersAndPunctuation = 2,
        URL = 3,
        NumberPad = 4,
        PhonePad = 5,
        NamePhonePad = 6,
        EmailAddress = 7
    }

    /// <summary>JSON to and from an object's public fields (System.Text.Json).</summary>
    public static class JsonUtility
    {
        private static readonly System.Text.Json.JsonSerializerOptions s_options = new System.Text.Json.JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json)
        {
            // Unlike Unity's JsonUtility, this also fills settable public properties, skips
            // private [SerializeField] fields and throws on null or empty text, which Unity does
            // not.
            return System.Text.Json.JsonSerializer.Deserialize<T>(json, s_options);
        }
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    /// <summary>Colour keys over 0..1; Evaluate blends the two keys around the time.</summary>
    [Serializable]
    public class Gradient
    {
        private GradientColorKey[] m_color_keys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };

        public GradientColorKey[] colorKeys
        {
            get { return (GradientColorKey[])m_color_keys.Clone(); }
            set
            {
                GradientColorKey[] keys = value == null ? new GradientColorKey[0] : (GradientColorKey[])value.Clone();
                Array.Sort(keys, (a, b) => a.time.CompareTo(b.time));
                m_color_keys = keys;
            }
        }

        public Color Evaluate(float time)
        {
            if (m_color_keys.Length == 0) return Color.white;
            if (time <= m_color_keys[0].time) return m_color_keys[0].color;
            for (int i = 1; i < m_color_keys.Length; i++)
            {
                GradientColorKey k0 = m_color_keys[i - 1];
                GradientColorKey k1 = m_color_keys[i];
                if (time <= k1.time) return Color.Lerp(k0.color, k1.color, Mathf.InverseLerp(k0.time, k1.time, time));
            }
            return m_color_keys[m_color_keys.Length - 1].color;
        }
    }
}
