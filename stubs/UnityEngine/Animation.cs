// Stand-in for the Unity engine (not Unity's code): legacy Animation with its states and clips,
// AnimationCurve with Hermite evaluation, Keyframe. A clip "plays" for its length on the simulated
// clock; nothing is moved.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1, BasedOnClipBounds = 2, BasedOnUserBounds = 3 }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public int tangentMode;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; tangentMode = 0;
        }
    }

    [Serializable]
    public sealed class AnimationCurve
    {
        List<Keyframe> k = new List<Keyframe>();

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get { return k.ToArray(); }
            set { k = (value ?? new Keyframe[0]).OrderBy(x => x.time).ToList(); }
        }

        // Adds a key with smooth tangents (the slope between its neighbours); -1 if a key is already at that time.
        public int AddKey(float time, float value)
        {
            int i = AddKey(new Keyframe(time, value));
            if (i > 0 && i < k.Count - 1)
            {
                Keyframe key = k[i], a = k[i - 1], b = k[i + 1];
                key.inTangent = key.outTangent = (b.value - a.value) / (b.time - a.time);
                k[i] = key;
            }
            return i;
        }

        public int AddKey(Keyframe key)
        {
            if (k.Any(x => x.time == key.time)) return -1;
            int i = k.FindIndex(x => x.time > key.time);
            if (i < 0) i = k.Count;
            k.Insert(i, key);
            return i;
        }

        // Cubic Hermite between the two keys around time, from their out/in tangents; clamped outside the keys.
        public float Evaluate(float time)
        {
            if (k.Count == 0) return 0f;
            if (time <= k[0].time) return k[0].value;
            if (time >= k[k.Count - 1].time) return k[k.Count - 1].value;
            int i = 1;
            while (k[i].time < time) i++;
            Keyframe k0 = k[i - 1], k1 = k[i];
            float dt = k1.time - k0.time;
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
            float t = (time - k0.time) / dt, t2 = t * t, t3 = t2 * t;
            float m0 = k0.outTangent * dt, m1 = k1.inTangent * dt;
            return (2f * t3 - 3f * t2 + 1f) * k0.value + (t3 - 2f * t2 + t) * m0 + (-2f * t3 + 3f * t2) * k1.value + (t3 - t2) * m1;
        }
    }

    public sealed class AnimationClip : Object
    {
        public AnimationClip() { name = ""; }

        internal AnimationClip(string name, float length) : this() { this.name = name; this.length = length; }

        public float length { get; internal set; }
        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
    }

    public sealed class AnimationState
    {
        internal Animation owner;
        bool enabledField;
        float speedField = 1f;
        // While enabled, time = baseTime + (Time.time - baseClock) * speed.
        float baseTime, baseClock;

        internal AnimationState(Animation owner, AnimationClip clip, string name)
        {
            this.owner = owner; this.clip = clip; this.name = name;
            wrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
        }

        public string name { get; set; }
        public AnimationClip clip { get; private set; }
        public float length { get { return clip != null ? clip.length : 0f; } }
        public float weight { get; set; }
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }

        internal WrapMode EffectiveWrap
        {
            get { return wrapMode != WrapMode.Default ? wrapMode : owner != null && owner.wrapMode != WrapMode.Default ? owner.wrapMode : WrapMode.Once; }
        }

        bool Loops { get { WrapMode w = EffectiveWrap; return w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever; } }

        float Raw { get { return enabledField ? baseTime + (Time.time - baseClock) * speedField : baseTime; } }

        // A clip that does not loop stops (and rewinds) once it has run its length.
        internal bool Playing
        {
            get
            {
                if (!enabledField) return false;
                if (Loops) return true;
                float t = Raw;
                if ((speedField >= 0f && t >= length) || (speedField < 0f && t <= 0f)) { enabledField = false; baseTime = 0f; return false; }
                return true;
            }
        }

        public bool enabled
        {
            get { return Playing; }
            set
            {
                if (value == Playing) return;
                baseTime = Raw;
                baseClock = Time.time;
                enabledField = value;
            }
        }

        public float time
        {
            get { return Playing ? Raw : baseTime; }
            set { baseTime = value; baseClock = Time.time; }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }

        public float speed
        {
            get { return speedField; }
            set { baseTime = Raw; baseClock = Time.time; speedField = value; }
        }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        public bool animatePhysics;
        public AnimationCullingType cullingType = AnimationCullingType.BasedOnRenderers;
        public Bounds localBounds;
        // The clips set up on the component; their states are made on first use.
        public AnimationClip[] animations = new AnimationClip[0];
        [NonSerialized] List<AnimationState> states;

        List<AnimationState> States
        {
            get
            {
                if (states == null)
                {
                    states = new List<AnimationState>();
                    foreach (AnimationClip c in animations)
                        if (c != null && Find(c.name) == null) states.Add(new AnimationState(this, c, c.name));
                    if (clip != null && Find(clip.name) == null) states.Add(new AnimationState(this, clip, clip.name));
                }
                return states;
            }
        }

        AnimationState Find(string name) { return states.FirstOrDefault(s => s.name == name); }

        public AnimationState this[string name] { get { return States.FirstOrDefault(s => s.name == name); } }

        public bool isPlaying { get { return States.Any(s => s.Playing); } }

        public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.Playing; }

        public bool Play() { return Play(PlayMode.StopSameLayer); }

        public bool Play(PlayMode mode)
        {
            if (clip == null) return false;
            if (this[clip.name] == null) States.Add(new AnimationState(this, clip, clip.name));
            return Play(clip.name, mode);
        }

        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

        // As Unity: other states stop; the played one does not rewind if it is still playing.
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState s = this[animation];
            if (s == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!\nPlease attach an animation clip with the name '" + animation + "' or call this function only for existing animations.", this);
                return false;
            }
            if (!gameObject.activeInHierarchy) return false;
            foreach (AnimationState o in States)
                if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) { o.enabled = false; o.time = 0f; }
            if (!s.Playing) s.time = s.speed < 0f ? s.length : 0f;
            s.enabled = true;
            s.weight = 1f;
            return true;
        }

        public void CrossFade(string animation) { CrossFade(animation, 0.3f, PlayMode.StopSameLayer); }
        public void CrossFade(string animation, float fadeLength) { CrossFade(animation, fadeLength, PlayMode.StopSameLayer); }
        /// <summary>
        /// Plays the state at once with full weight and stops the others by the mode, with no fade;
        /// Unity instead fades the state in and the others out over fadeLength seconds, which is
        /// ignored here.
        /// </summary>
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

        public void Blend(string animation) { Blend(animation, 1f, 0.3f); }
        public void Blend(string animation, float targetWeight) { Blend(animation, targetWeight, 0.3f); }

        /// <summary>
        /// The weight is set at once and fadeLength is ignored, where Unity moves the weight toward
        /// targetWeight over fadeLength seconds; other states keep playing, as in Unity.
        /// </summary>
        public void Blend(string animation, float targetWeight, float fadeLength)
        {
            AnimationState s = this[animation];
            if (s == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!", this); return; }
            if (!s.Playing) s.time = 0f;
            s.enabled = true;
            s.weight = targetWeight;
        }

        public void Stop() { foreach (AnimationState s in States) { s.enabled = false; s.time = 0f; } }

        public void Stop(string name)
        {
            AnimationState s = this[name];
            if (s != null) { s.enabled = false; s.time = 0f; }
        }

        public void Rewind() { foreach (AnimationState s in States) s.time = 0f; }
        public void Rewind(string name) { AnimationState s = this[name]; if (s != null) s.time = 0f; }
        /// <summary>
        /// Empty here, where Unity applies the states' current values to the animated objects at
        /// once.
        /// </summary>
        public void Sample() { }
        /// <summary>
        /// Empty here, where Unity keeps the states of that layer playing in step with one another.
        /// </summary>
        public void SyncLayer(int layer) { }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) { Debug.LogError("AddClip: the clip is null.", this); return; }
            RemoveState(newName);
            States.Add(new AnimationState(this, clip, newName));
        }

        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame) { AddClip(clip, newName, firstFrame, lastFrame, false); }

        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame, bool addLoopFrame)
        {
            if (clip == null) { Debug.LogError("AddClip: the clip is null.", this); return; }
            var part = new AnimationClip(newName, Math.Max(0, lastFrame - firstFrame + (addLoopFrame ? 1 : 0)) / clip.frameRate)
            { frameRate = clip.frameRate, wrapMode = clip.wrapMode };
            AddClip(part, newName);
        }

        void RemoveState(string name) { States.RemoveAll(s => s.name == name); }

        public void RemoveClip(AnimationClip clip) { States.RemoveAll(s => s.clip == clip); }
        public void RemoveClip(string clipName) { RemoveState(clipName); }

        public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s != null ? s.clip : null; }
        public int GetClipCount() { return States.Count; }

        public IEnumerator GetEnumerator() { return States.ToList().GetEnumerator(); }

        // Play Automatically: the default clip starts whenever the component becomes enabled and active.
        internal override void Activate() { if (enabled && playAutomatically && clip != null && !gameObject.IsAsset) Play(); }
        internal override void Deactivate() { Stop(); }

        internal override void OnEnabledChanged(bool value)
        {
            if (gameObject == null || !gameObject.activeInHierarchy || gameObject.IsAsset) return;
            if (value) { if (playAutomatically && clip != null) Play(); }
            else Stop();
        }
    }
}
