// Stand-in for the Unity engine (not Unity's code): AudioSource, AudioClip and AudioListener as
// state holders; a source plays for its clip's length on the simulated clock, nothing is heard.
using System;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }
    public enum AudioVelocityUpdateMode { Auto = 0, Fixed = 1, Dynamic = 2 }

    public sealed class AudioClip : Object
    {
        public AudioClip() { name = ""; }

        internal AudioClip(string name, float length, int frequency = 44100) : this()
        {
            this.name = name;
            this.frequency = frequency;
            samples = (int)Math.Round(length * frequency);
        }

        public int samples { get; private set; }
        public int frequency { get; private set; } = 44100;
        public float length { get { return frequency == 0 ? 0f : (float)samples / frequency; } }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public int priority = 128;
        public float pan;
        public float panLevel = 1f;
        public float spread;
        public float dopplerLevel = 1f;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;
        public bool bypassEffects;
        public bool ignoreListenerVolume;
        public AudioVelocityUpdateMode velocityUpdateMode = AudioVelocityUpdateMode.Auto;

        // Playback: started at startTime (Time.time) from clip time startOffset; paused keeps the position.
        [NonSerialized] bool playing, paused;
        [NonSerialized] float startTime, startOffset, pausedAt;
        [NonSerialized] internal AudioClip lastOneShot;
        [NonSerialized] internal int oneShotCount;

        /// <summary>
        /// Pitch is taken as its absolute value, so a negative pitch still moves the position
        /// forward; Unity plays the clip backwards.
        /// </summary>
        float Rate { get { return Math.Abs(pitch); } }

        float Position
        {
            get
            {
                if (paused) return pausedAt;
                if (!playing) return 0f;
                return startOffset + Math.Max(0f, Time.time - startTime) * Rate;
            }
        }

        public bool isPlaying
        {
            get
            {
                if (!playing || paused || clip == null) return false;
                if (!loop && Position >= clip.length) { playing = false; return false; }
                return true;
            }
        }

        public float time
        {
            get
            {
                if (clip == null || !(isPlaying || paused)) return 0f;
                float p = Position;
                return loop && clip.length > 0f ? p % clip.length : Math.Min(p, clip.length);
            }
            set
            {
                if (paused) pausedAt = value;
                else { startOffset = value; startTime = Time.time; }
            }
        }

        public int timeSamples
        {
            get { return clip == null ? 0 : (int)(time * clip.frequency); }
            set { if (clip != null) time = (float)value / clip.frequency; }
        }

        public void Play() { Play(0UL); }

        // delay is in samples at 44.1 kHz.
        public void Play(ulong delay)
        {
            if (clip == null) return;
            playing = true;
            paused = false;
            startOffset = 0f;
            startTime = Time.time + delay / 44100f;
        }

        public void Stop() { playing = false; paused = false; }

        public void Pause()
        {
            if (!isPlaying) return;
            pausedAt = Position;
            paused = true;
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            lastOneShot = clip;
            // Only records the clip and counts the call; volumeScale is unused and isPlaying is
            // unaffected, whereas Unity mixes the clip over whatever the source is playing.
            oneShotCount++;
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            if (clip == null) return;
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
            Destroy(go, clip.length);
        }

        // Play On Awake: Unity starts the source whenever it becomes enabled and active.
        internal override void Activate() { if (enabled && playOnAwake && !gameObject.IsAsset) Play(); }
        internal override void Deactivate() { Stop(); }

        internal override void OnEnabledChanged(bool value)
        {
            if (gameObject == null || !gameObject.activeInHierarchy || gameObject.IsAsset) return;
            if (value) { if (playOnAwake) Play(); }
            else Stop();
        }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }
}
