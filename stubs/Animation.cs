// Stand-in for Unity's legacy animation and particles (UnityEngine.Animation, AnimationState,
// AnimationClip, WrapMode, ParticleSystem): clips play for their length in scaled time and report
// isPlaying; particle systems keep their settings and play state. Nothing is drawn or animated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    /// <summary>A clip: a name and a length in seconds. Once clips stop at their end; Loop, PingPong and
    /// ClampForever clips play until stopped.</summary>
    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode = WrapMode.Default;
    }

    /// <summary>The play state of one clip of an Animation. A handle: the values live in the Animation.</summary>
    public sealed class AnimationState
    {
        readonly Animation owner;
        readonly int index;
        internal AnimationState(Animation owner, int index) { this.owner = owner; this.index = index; }

        Animation.ClipState S { get => owner.Advance(index); set => owner.states[index] = value; }

        public string name => owner.names[index];
        public float length => owner.clips[index].length;
        public bool enabled
        {
            get => S.playing;
            set { var s = S; s.playing = value; s.stamp = Time.time; S = s; }
        }
        public float time
        {
            get => S.time;
            set { var s = S; s.time = value; s.stamp = Time.time; S = s; }
        }
        public float normalizedTime
        {
            get => length > 0 ? time / length : 0f;
            set => time = value * length;
        }
        public float speed
        {
            get => S.speed;
            set { var s = S; s.speed = value; s.stamp = Time.time; S = s; }
        }
    }

    /// <summary>Legacy animation: clips by name. Time runs with Time.time (scaled) while a clip plays.</summary>
    public class Animation : Behaviour
    {
        internal struct ClipState
        {
            public float time, speed, stamp;
            public bool playing;
            public WrapMode wrap;
        }

        // Parallel lists (copied with the component by Instantiate); the default clip is also listed.
        internal List<AnimationClip> clips = new List<AnimationClip>();
        internal List<string> names = new List<string>();
        internal List<ClipState> states = new List<ClipState>();
        AnimationClip defaultClip;
        public WrapMode wrapMode = WrapMode.Default;

        /// <summary>The default clip; setting it also adds it under its own name.</summary>
        public AnimationClip clip
        {
            get => defaultClip;
            set { defaultClip = value; if (value != null && IndexOf(value.name) < 0) AddClip(value, value.name); }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            int i = IndexOf(newName);
            var s = new ClipState { speed = 1f, wrap = clip.wrapMode };
            if (i >= 0) { clips[i] = clip; states[i] = s; return; }
            clips.Add(clip); names.Add(newName); states.Add(s);
        }

        public AnimationState this[string name] { get { int i = IndexOf(name); return i < 0 ? null : new AnimationState(this, i); } }

        int IndexOf(string name) => names.IndexOf(name);

        WrapMode Wrap(int i)
        {
            WrapMode w = states[i].wrap != WrapMode.Default ? states[i].wrap : wrapMode;
            return w == WrapMode.Default ? WrapMode.Once : w;
        }

        /// <summary>Brings one clip's time up to Time.time; a Once clip that passed its end (or its start,
        /// playing backward) stops and rewinds, as in Unity.</summary>
        internal ClipState Advance(int i)
        {
            ClipState s = states[i];
            float now = Time.time;
            if (s.playing)
            {
                s.time += (now - s.stamp) * s.speed;
                float len = clips[i].length;
                if (Wrap(i) == WrapMode.Once && (s.speed >= 0 ? s.time >= len : s.time <= 0))
                {
                    s.playing = false;
                    s.time = 0;
                }
            }
            s.stamp = now;
            states[i] = s;
            return s;
        }

        public bool isPlaying
        {
            get
            {
                for (int i = 0; i < states.Count; i++) if (Advance(i).playing) return true;
                return false;
            }
        }

        public bool Play() => defaultClip != null && Play(defaultClip.name);

        /// <summary>Plays the clip and stops the others. A clip already playing goes on without rewinding.</summary>
        public bool Play(string animation)
        {
            int i = IndexOf(animation);
            if (i < 0)
            {
                Debug.LogWarning($"The animation state {animation} could not be played because it couldn't be found!");
                return false;
            }
            for (int j = 0; j < states.Count; j++) if (j != i) StopAt(j);
            ClipState s = Advance(i);
            s.playing = true;
            states[i] = s;
            return true;
        }

        public void Stop() { for (int i = 0; i < states.Count; i++) StopAt(i); }
        public void Stop(string name) { int i = IndexOf(name); if (i >= 0) StopAt(i); }

        /// <summary>Brings every clip's state up to date (nothing is drawn or posed in this stand-in).</summary>
        public void Sample() { for (int i = 0; i < states.Count; i++) Advance(i); }

        void StopAt(int i)
        {
            ClipState s = states[i];
            s.playing = false;
            s.time = 0;
            s.stamp = Time.time;
            states[i] = s;
        }

    }

    /// <summary>A particle system that keeps its settings: Play/Stop set the play state; a looping system
    /// plays until stopped, a one-shot one for duration + startLifetime (scaled by playbackSpeed).</summary>
    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public float startSpeed = 5f;
        public float startLifetime = 5f;
        public float emissionRate = 10f;
        public float duration = 5f;
        public bool loop = true;
        float speed = 1f;
        bool playing;
        float elapsed, stamp;

        public float playbackSpeed { get => speed; set { Fold(); speed = value; } }

        public bool isPlaying
        {
            get
            {
                Fold();
                if (playing && !loop && elapsed >= duration + startLifetime) playing = false;
                return playing;
            }
        }

        void Fold()
        {
            float now = Time.time;
            if (playing) elapsed += (now - stamp) * speed;
            stamp = now;
        }

        /// <summary>Starts this system (and its children); one that is already playing goes on.</summary>
        public void Play() => Play(true);
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem p in Family(withChildren))
                if (!p.isPlaying) { p.elapsed = 0; p.playing = true; }
        }

        /// <summary>Stops this system and its children.</summary>
        public void Stop()
        {
            foreach (ParticleSystem p in Family(true)) { p.Fold(); p.playing = false; p.elapsed = 0; }
        }

        IEnumerable<ParticleSystem> Family(bool withChildren) =>
            withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
    }
}
