// Stand-in for the Unity engine (not Unity's code): ParticleSystem (Shuriken) and the legacy
// ParticleEmitter as state holders; particles are only kept and counted, not simulated or drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ParticleSystemRenderMode { Billboard = 0, Stretch = 1, HorizontalBillboard = 2, VerticalBillboard = 3, Mesh = 4 }

    public sealed class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position, velocity;
            public float lifetime, startLifetime, size, rotation;
            public Color32 color;
        }

        public float duration = 5f;
        public bool loop = true;
        public float emissionRate = 10f;
        public bool enableEmission = true;
        public float gravityModifier;
        public float playbackSpeed = 1f;
        public bool playOnAwake = true;
        public uint randomSeed;
        public Color startColor = Color.white;
        public float startDelay;
        public float startLifetime = 5f;
        public float startRotation;
        public float startSize = 1f;
        public float startSpeed = 5f;

        // Playback clock: while playing, time = baseTime + (Time.time - clock) * playbackSpeed.
        [NonSerialized] bool playing, paused;
        [NonSerialized] float baseTime, clock;
        // Explicit particles (Emit, SetParticles) with the Time.time at which each dies.
        [NonSerialized] List<KeyValuePair<Particle, float>> alive = new List<KeyValuePair<Particle, float>>();

        float Raw { get { return playing && !paused ? baseTime + Math.Max(0f, Time.time - clock) * playbackSpeed : baseTime; } }

        public float time
        {
            get
            {
                float r = Raw;
                if (loop && duration > 0f) return r % duration;
                return Math.Min(r, duration);
            }
            set { baseTime = value; clock = Time.time; }
        }

        /// <summary>
        /// Counts only particles added by Emit or SetParticles. The emission rate never produces
        /// particles here, whereas Unity's count includes the particles a playing system emits by
        /// itself.
        /// </summary>
        public int particleCount { get { Prune(); return alive.Count; } }

        public bool isPlaying
        {
            get
            {
                if (!playing || paused) return false;
                if (loop || Raw < duration || particleCount > 0) return true;
                playing = false;
                return false;
            }
        }

        public bool isStopped { get { return !isPlaying && !paused; } }

        IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            return withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { foreach (ParticleSystem s in Systems(withChildren)) s.PlayOne(); }

        void PlayOne()
        {
            if (playing && !paused) return;
            if (!playing) baseTime = 0f;
            clock = Time.time;
            playing = true;
            paused = false;
        }

        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { foreach (ParticleSystem s in Systems(withChildren)) { s.playing = false; s.paused = false; s.baseTime = 0f; } }

        public void Pause() { Pause(true); }

        public void Pause(bool withChildren)
        {
            foreach (ParticleSystem s in Systems(withChildren))
            {
                s.baseTime = s.Raw;
                s.playing = true;
                s.paused = true;
            }
        }

        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { foreach (ParticleSystem s in Systems(withChildren)) s.alive.Clear(); }

        // Fast-forwards by t seconds and pauses, as Unity does.
        public void Simulate(float t) { Simulate(t, true, true); }
        public void Simulate(float t, bool withChildren) { Simulate(t, withChildren, true); }

        public void Simulate(float t, bool withChildren, bool restart)
        {
            foreach (ParticleSystem s in Systems(withChildren))
            {
                s.baseTime = (restart ? 0f : s.Raw) + t;
                s.playing = true;
                s.paused = true;
            }
        }

        /// <summary>
        /// Each particle starts at the transform's position and moves along its forward axis, with
        /// no randomness; Unity places and aims particles by the system's shape settings.
        /// </summary>
        public void Emit(int count)
        {
            for (int i = 0; i < count; i++)
                Emit(new Particle
                {
                    position = transform.position, velocity = transform.forward * startSpeed, lifetime = startLifetime,
                    startLifetime = startLifetime, size = startSize, rotation = startRotation, color = startColor
                });
        }

        public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color32 color)
        {
            Emit(new Particle { position = position, velocity = velocity, size = size, lifetime = lifetime, startLifetime = lifetime, color = color });
        }

        public void Emit(Particle particle)
        {
            Prune();
            alive.Add(new KeyValuePair<Particle, float>(particle, Time.time + particle.lifetime));
        }

        public int GetParticles(Particle[] particles)
        {
            Prune();
            int n = Math.Min(particles.Length, alive.Count);
            for (int i = 0; i < n; i++)
            {
                Particle p = alive[i].Key;
                // Only the remaining lifetime advances. Position and velocity stay as they were
                // when emitted, whereas Unity moves live particles every frame.
                p.lifetime = alive[i].Value - Time.time;
                particles[i] = p;
            }
            return n;
        }

        public void SetParticles(Particle[] particles, int size)
        {
            alive.Clear();
            for (int i = 0; i < Math.Min(size, particles.Length); i++)
                if (particles[i].lifetime > 0f) alive.Add(new KeyValuePair<Particle, float>(particles[i], Time.time + particles[i].lifetime));
        }

        void Prune()
        {
            if (alive == null) alive = new List<KeyValuePair<Particle, float>>();
            alive.RemoveAll(p => p.Value <= Time.time);
        }

        // Play On Awake: the system starts whenever its GameObject becomes active.
        internal override void Activate()
        {
            if (!playOnAwake || gameObject.IsAsset) return;
            playing = false;
            PlayOne();
        }

        internal override void Deactivate() { playing = false; paused = false; baseTime = 0f; alive.Clear(); }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
        public ParticleSystemRenderMode renderMode;
        public float lengthScale = 2f;
        public float velocityScale;
        public float cameraVelocityScale;
        public float maxParticleSize = 0.5f;
        public Mesh mesh;
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
        [NonSerialized] internal int emitted;

        /// <summary>
        /// Only raises a counter; unlike Unity's legacy emitter, no particle is created.
        /// </summary>
        public void Emit() { emitted++; }
        public void Emit(int count) { emitted += count; }
    }
}
