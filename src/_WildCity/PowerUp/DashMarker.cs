using MiveRix;
using UnityEngine;

namespace _WildCity.PowerUp
{
    /// <summary>
    /// Particle effects on the player for the dash: the warm-up and the dash itself.
    /// </summary>
    public class DashMarker : Singleton<DashMarker>
    {
        [SerializeField] private ParticleSystem _particlesWarmup;
        [SerializeField] private ParticleSystem _particles;

        public ParticleSystem ParticlesWarmup
        {
            get { return _particlesWarmup; }
        }

        public ParticleSystem Particles
        {
            get { return _particles; }
        }
    }
}
