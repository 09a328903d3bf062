// Stand-in for the Unity engine (UnityEngine): ParticleSystem and its Particle struct (plain play/pause/stop state and a particle array).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position;
            public Vector3 velocity;
            public float rotation;
            public float angularVelocity;
            public float lifetime;
            public float startLifetime;
            public float size;
            public Color32 color;
        }

        public bool loop = true;
        public float duration = 5f;
        public float startDelay;
        public float emissionRate = 10f;
        public bool enableEmission = true;
        public bool playOnAwake = true;
        bool playing, paused;
        Particle[] particles = new Particle[0];   // replaced, never changed in place

        public bool isPlaying { get { return playing; } }
        public bool isPaused { get { return paused; } }
        public bool isStopped { get { return !playing && !paused; } }
        public int particleCount { get { return particles.Length; } }

        public void Play() { playing = true; paused = false; }
        public void Pause() { if (playing) { playing = false; paused = true; } }
        public void Stop() { playing = false; paused = false; }
        public void Clear() { particles = new Particle[0]; }

        /// <summary>Copies the live particles into the array; returns how many were copied.</summary>
        public int GetParticles(Particle[] particles)
        {
            int n = Math.Min(particles.Length, this.particles.Length);
            Array.Copy(this.particles, particles, n);
            return n;
        }

        /// <summary>Keeps the first size particles of the array as the live ones.</summary>
        public void SetParticles(Particle[] particles, int size)
        {
            Particle[] p = new Particle[Math.Max(0, Math.Min(size, particles.Length))];
            Array.Copy(particles, p, p.Length);
            this.particles = p;
        }
    }
}
