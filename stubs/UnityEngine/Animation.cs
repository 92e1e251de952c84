// Stands in for the engine's legacy animation (Animation, AnimationState) and Animator: state holders; a clip plays for its length on the frame clock and moves nothing.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationState
    {
        private readonly Animation m_owner;
        private float m_start_time;
        private bool m_enabled;
        private float m_time_at_stop;

        internal AnimationState(Animation _owner, AnimationClip _clip, string _name)
        {
            m_owner = _owner;
            clip = _clip;
            name = _name;
            wrapMode = _clip != null ? _clip.wrapMode : WrapMode.Default;
        }

        public AnimationClip clip { get; private set; }
        public string name { get; set; }
        public float speed { get; set; } = 1f;
        public float weight { get; set; } = 1f;
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (value == m_enabled) return;
                if (value) m_start_time = Time.time - m_time_at_stop / (speed == 0f ? 1f : speed);
                else m_time_at_stop = time;
                m_enabled = value;
            }
        }

        public float time
        {
            // Time is worked out from the start time each time it is read, not advanced per frame
            // as in the engine, so changing speed while the state plays rescales all the time
            // already elapsed: after 2 s at speed 1, setting speed to 2 makes time read 4.
            get { return m_enabled ? (Time.time - m_start_time) * speed : m_time_at_stop; }
            set
            {
                m_time_at_stop = value;
                m_start_time = Time.time - value / (speed == 0f ? 1f : speed);
            }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }

        internal bool playing
        {
            get
            {
                if (!m_enabled) return false;
                WrapMode mode = wrapMode == WrapMode.Default ? m_owner.wrapMode : wrapMode;
                if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever) return true;
                return time < length;
            }
        }

        internal void play() { play_from(Time.time); }

        internal void play_from(float _start_time)
        {
            m_time_at_stop = 0f;
            m_start_time = _start_time;
            m_enabled = true;
        }

        internal void stop()
        {
            m_enabled = false;
            m_time_at_stop = 0f;
        }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        private readonly List<AnimationState> m_states = new List<AnimationState>();

        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }
        public AnimationCullingType cullingType { get; set; }

        public AnimationState this[string name] { get { return find(name); } }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in m_states)
                {
                    if (s.playing) return true;
                }
                return false;
            }
        }

        public int GetClipCount() { return m_states.Count; }

        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState existing = find(newName);
            if (existing != null) m_states.Remove(existing);
            m_states.Add(new AnimationState(this, clip, newName));
        }

        public bool Play() { return clip != null && Play(clip.name); }

        public bool Play(string animation)
        {
            AnimationState target = find(animation);
            if (target == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState s in m_states)
            {
                if (s != target && s.layer == target.layer) s.stop();
            }
            target.play();
            return true;
        }



        /// <summary>Plays the clip once the others end (CompleteOthers) or at once (PlayNow).</summary>
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue)
        {
            // fadeLength is ignored, so no blend happens, and the named state itself is started
            // rather than the queued copy the engine makes. With CompleteOthers, a state 1 s from
            // its end at speed 2 puts the start 0.5 s ahead.
            AnimationState target = find(animation);
            if (target == null) return null;
            float start = Time.time;
            if (queue == QueueMode.CompleteOthers)
            {
                foreach (AnimationState s in m_states)
                {
                    if (s != target && s.playing) start = Mathf.Max(start, Time.time + (s.length - s.time) / (s.speed == 0f ? 1f : s.speed));
                }
            }
            target.play_from(start);
            return target;
        }

        public void Stop()
        {
            foreach (AnimationState s in m_states) s.stop();
        }

        public void Stop(string name)
        {
            AnimationState s = find(name);
            if (s != null) s.stop();
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = find(name);
            return s != null && s.playing;
        }


        public IEnumerator GetEnumerator() { return m_states.ToArray().GetEnumerator(); }

        /// <summary>Instantiate's copy: the clips the original holds, under the same names.</summary>
        internal void copy_clips_from(Animation _original)
        {
            foreach (AnimationState s in _original.m_states) AddClip(s.clip, s.name);
        }

        private AnimationState find(string _name)
        {
            foreach (AnimationState s in m_states)
            {
                if (s.name == _name) return s;
            }
            return null;
        }
    }

    public enum QueueMode
    {
        CompleteOthers = 0,
        PlayNow = 2
    }

    public enum AnimationCullingType
    {
        AlwaysAnimate = 0,
        BasedOnRenderers = 1
    }

    /// <summary>No state machine runs here, so the state never advances.</summary>
    public struct AnimatorStateInfo
    {
        public float normalizedTime { get { return 0f; } }
    }

    /// <summary>Keeps the parameters set; the controller asset is not held here, so no state machine runs.</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, object> m_parameters = new Dictionary<int, object>();

        public float speed { get; set; } = 1f;

        public static int StringToHash(string name)
        {
            unchecked
            {
                // FNV-1a over the characters, so the ids need not match the engine's own hashes; a
                // null name hashes as the empty string.
                int hash = (int)2166136261;
                foreach (char c in name ?? string.Empty) hash = (hash ^ c) * 16777619;
                return hash;
            }
        }

        public void SetBool(string name, bool value) { m_parameters[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { m_parameters[id] = value; }
        public bool GetBool(string name) { return get<bool>(StringToHash(name)); }
        public bool GetBool(int id) { return get<bool>(id); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }

        /// <summary>Starts the state with this name hash; no state machine runs, so only the request is kept.</summary>
        public void Play(int stateNameHash) { m_playing_state = stateNameHash; }
        /// <summary>As Play(hash); the layer and start time are not kept, as no state machine runs.</summary>
        public void Play(int stateNameHash, int layer, float normalizedTime) { Play(stateNameHash); }
        private int m_playing_state;

        private T get<T>(int _id)
        {
            object value;
            return m_parameters.TryGetValue(_id, out value) && value is T ? (T)value : default(T);
        }
    }
}
