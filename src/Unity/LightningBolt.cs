/*
 * Draws a jagged line of particles from this object to a target position and rebuilds it every
 * physics step. Particles are emitted once when a valid target appears, then their positions are
 * overwritten in each FixedUpdate with noise offsets; losing the target clears them.
 */
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Returns;
using UnityEngine;

namespace SeltaVel.Core.Unity
{
    public class LightningBolt : MonoBehaviour
    {
        private IPositionReturn fnTarget = null;
        private int _zigs = 100;
        /// <summary>
        /// This field is static, so every bolt steps through one shared offset sequence.
        /// </summary>
        private static readonly RandomPositionOffsets _positions =new RandomPositionOffsets{Speed=1.0f,Scale=1.0f};
        private bool _launched = false;
        private float _oneOverZigs;

        private ParticleSystem.Particle[] _particles;
        ParticleSystem _particleSystem;

        private void Awake()
        {
            _particleSystem = gameObject.EnsureComponent<ParticleSystem>();
            var main = _particleSystem.main;
            // A huge lifetime and world space keep the emitted particles alive and in place, so
            // only the manual positioning below moves them.
            main.startLifetime = 1000000.0f;
            main.simulationSpace = ParticleSystemSimulationSpace.World;
            // With 100 zigs this is 0.01.
            _oneOverZigs = 1.0f / _zigs;
        }

        private void FixedUpdate()
        {
            if (fnTarget==null || !fnTarget.Valid)
            {
                Stop();
                return;
            }
            Launch();

            int i;

            Vector3 startPosition = transform.position;
            // Particle i sits at step i+1, so the last one lands on the target. Its noise offset
            // is scaled by i/100, from zero at this end up to 0.99 near the target.
            Vector3 delta = (fnTarget.Position - startPosition) *_oneOverZigs;
            
            for (i = 0; i < _particles.Length; i++)
            {
                startPosition += delta;
                _particles[i].position = startPosition + _positions.GetOffset() * (i * _oneOverZigs);
            }
            _particleSystem.SetParticles(_particles, _zigs);
        }

        private void Launch()
        {
            if (_launched) return;

            _launched = true;
            _particleSystem.Clear();
            _particleSystem.Emit(_zigs);

            _particles = new ParticleSystem.Particle[_zigs];
            int i = _particleSystem.GetParticles(_particles);
        }
        private void Stop()
        {
            if (!_launched) return;

            _launched = false;
            _particleSystem.Clear();
        }

        public void SetTarget(IPositionReturn fnP)
        {
            fnTarget = fnP;
        }
    }
}
