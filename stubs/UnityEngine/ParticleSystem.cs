// Stand-in for the Unity engine (UnityEngine): ParticleSystem and its Particle struct (plain play/pause/stop state; emits no particles).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public float rotation;
        }

        public bool loop = true;
        public float duration = 5f;
        public float startDelay;
        public float emissionRate = 10f;
        public bool enableEmission = true;
        bool playing, paused;

        public bool isPaused { get { return paused; } }

        public void Play() { playing = true; paused = false; }
        public void Pause() { if (playing) { playing = false; paused = true; } }
        public void Stop() { playing = false; paused = false; }
        public void Clear() { }

        /// <summary>Nothing is ever emitted, so there are no live particles to copy.</summary>
        public int GetParticles(Particle[] particles) { return 0; }

        public void SetParticles(Particle[] particles, int size) { }
    }
}
