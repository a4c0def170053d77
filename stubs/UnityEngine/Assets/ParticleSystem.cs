// Stand-in for UnityEngine (not Unity's code): plain data and real maths for what SeltaVel.Core calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemSimulationSpace
    {
        Local = 0,
        World = 1,
        Custom = 2
    }

    /// <summary>
    /// Particles kept as a plain list: Emit adds them at the emitter, Get/SetParticles copy them.
    /// Nothing moves them or ages them.
    /// </summary>
    public partial class ParticleSystem : Component
    {
        private List<Particle> _particles = new List<Particle>();
        private float _startLifetime = 5f;
        private ParticleSystemSimulationSpace _simulationSpace = ParticleSystemSimulationSpace.Local;
        private int _maxParticles = 1000;

        public MainModule main => new MainModule(this);

        public int particleCount => _particles.Count;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Clear() { _particles.Clear(); }

        public void Emit(int count)
        {
            Vector3 at = _simulationSpace == ParticleSystemSimulationSpace.World ? transform.position : Vector3.zero;
            for (int i = 0; i < count && _particles.Count < _maxParticles; i++)
                _particles.Add(new Particle { position = at, startLifetime = _startLifetime, remainingLifetime = _startLifetime, startSize = 1f, startColor = new Color32(255, 255, 255, 255) });
        }

        /// <summary>Copies as many live particles as fit and returns that number.</summary>
        public int GetParticles(Particle[] particles)
        {
            int n = Mathf.Min(particles.Length, _particles.Count);
            for (int i = 0; i < n; i++) particles[i] = _particles[i];
            return n;
        }

        /// <summary>The first size entries become the live particles.</summary>
        public void SetParticles(Particle[] particles, int size)
        {
            _particles.Clear();
            for (int i = 0; i < size && i < particles.Length && i < _maxParticles; i++) _particles.Add(particles[i]);
        }

        public void SetParticles(Particle[] particles) { SetParticles(particles, particles.Length); }

        public partial struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float startLifetime { get; set; }
            public float remainingLifetime { get; set; }
            public float startSize { get; set; }
            public Color32 startColor { get; set; }
        }

        /// <summary>A curve given as a single constant.</summary>
        public partial struct MinMaxCurve
        {
            public MinMaxCurve(float constant) { this.constant = constant; }
            public float constant { get; set; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        /// <summary>A view onto the system's main settings, as in Unity.</summary>
        public partial struct MainModule
        {
            private readonly ParticleSystem _system;
            internal MainModule(ParticleSystem system) { _system = system; }

            public MinMaxCurve startLifetime { get => _system._startLifetime; set => _system._startLifetime = value.constant; }
            public ParticleSystemSimulationSpace simulationSpace { get => _system._simulationSpace; set => _system._simulationSpace = value; }
            public int maxParticles { get => _system._maxParticles; set => _system._maxParticles = value; }
        }
    }
}
