/*
 * Drives one sewer tile through its cycle on top of MapElementTimed. Activation finds the placed
 * instance's Animator and animation event forwarder, and hooks the forwarder's particle events.
 * Clock ticks and phase changes then fire animator triggers and sounds. Danger kills a player
 * standing on the tile at the switch, and any player who enters later.
 */
using MiveRix;
using PathologicalGames;
using UnityEngine;

namespace _WildCity.Map
{
    /// <summary>
    /// A sewer on the player's path: closed for the safe time, open for the dangerous time, and
    /// shaking for the shake time before it opens. A player on an open sewer falls in. The sewer's
    /// animation tells when things leave and enter it, which sets off the particles.
    /// </summary>
    public class MapElementTimedSewer : MapElementTimed
    {
        /// <summary>
        /// How long the shake runs before the sewer opens; OnTimePassed subtracts it from the safe
        /// time.
        /// </summary>
        private readonly float _shakeTime;
        private readonly ParticleSystem _exitParticlePrefab;
        private readonly ParticleSystem _enterParticlePrefab;
        private Animator _animator;
        private TimedSewerAnimationEventForwarder _eventForwarder;

        public MapElementTimedSewer(GameObject prefab, float safeTime, float dangerousTime, float shakeTime,
            ParticleSystem exitParticlePrefab, ParticleSystem enterParticlePrefab)
            : base(prefab, safeTime, dangerousTime)
        {
            _shakeTime = shakeTime;
            _exitParticlePrefab = exitParticlePrefab;
            _enterParticlePrefab = enterParticlePrefab;
        }

        protected override void OnActivated()
        {
            // Either lookup may find nothing, and every later use checks for null, so such a
            // prefab simply plays no animation, sound or particles.
            _animator = _instance.GetComponentInChildren<Animator>();
            _eventForwarder = _instance.GetComponentInChildren<TimedSewerAnimationEventForwarder>();
            if (_eventForwarder != null)
            {
                _eventForwarder.ExitParticles += OnExitParticles;
                _eventForwarder.EnterParticles += OnEnterParticles;
            }
        }

        protected override void OnDeactivated()
        {
            if (_eventForwarder != null)
            {
                // Removes exactly the handlers added in OnActivated, so the forwarder stops
                // calling into this element.
                _eventForwarder.ExitParticles -= OnExitParticles;
                _eventForwarder.EnterParticles -= OnEnterParticles;
            }
        }

        protected override void OnTimePassed(float previous, float now, float cycle)
        {
            // Example: a safe time of 3 and a shake time of 1 put the shake mark at 2 in the
            // cycle, one second before the sewer opens.
            if (Passed(previous, now, _safeTime - _shakeTime, cycle))
            {
                SetTrigger("shake");
                if (_eventForwarder != null && _eventForwarder.ShakeSoundSource != null)
                    _eventForwarder.ShakeSoundSource.Play();
            }
        }

        protected override void OnPhaseChanged()
        {
            if (IsDangerous)
            {
                SetTrigger("open");
                if (_eventForwarder != null && _eventForwarder.AppearSoundSource != null)
                    _eventForwarder.AppearSoundSource.Play();
                // Catches a player already on the tile when it opens; CollisionObjectEntered
                // catches one who arrives afterwards.
                KillPlayerOnTile(KillReason.TimedSewer, DeathAnims.FallDown);
            }
            else
            {
                SetTrigger("close");
            }
        }

        public override bool CollisionObjectEntered(ICollisionObject other)
        {
            if (other.CollisionObjectType == CollisionObjectType.Player && IsDangerous)
                Singleton<Player>.Instance.Die(KillReason.TimedSewer, DeathAnims.FallDown);
            return true;
        }

        private void SetTrigger(string trigger)
        {
            if (_animator != null)
                _animator.SetTrigger(trigger);
        }

        private void OnExitParticles()
        {
            SpawnParticles(_exitParticlePrefab);
        }

        private void OnEnterParticles()
        {
            SpawnParticles(_enterParticlePrefab);
        }

        private void SpawnParticles(ParticleSystem prefab)
        {
            if (prefab != null)
                PoolManager.Pools["Particles"].Spawn(prefab, _worldPosition.AsVector3, prefab.transform.rotation).Play();
        }
    }
}
