using _WildCity.Procedual;
using MiveRix;
using UnityEngine;

namespace _WildCity.Map
{
    /// <summary>
    /// A turtle in the river: surfaced (safe to stand on) for the safe time, dived for the
    /// dangerous time. A player on it when it dives drowns. The shake, dive and surface animations
    /// start at their offsets from the moment the turtle actually dives or surfaces; negative
    /// offsets start them early.
    /// </summary>
    public class MapElementTimedTurtle : MapElementTimed
    {
        private readonly float _diveAnimOffset;
        private readonly float _surfaceAnimOffset;
        private readonly float _shakeAnimOffset;
        private readonly SectionDirection _direction;
        private Animator _animator;

        public MapElementTimedTurtle(GameObject prefab, float safeTime, float dangerousTime, float diveAnimOffset,
            float surfaceAnimOffset, float shakeAnimOffset, SectionDirection direction)
            : base(prefab, safeTime, dangerousTime)
        {
            _diveAnimOffset = diveAnimOffset;
            _surfaceAnimOffset = surfaceAnimOffset;
            _shakeAnimOffset = shakeAnimOffset;
            _direction = direction;
        }

        protected override Quaternion Rotation
        {
            get { return Quaternion.Euler(0, _direction == SectionDirection.Right ? 0 : -90, 0); }
        }

        protected override void OnActivated()
        {
            _animator = _instance.GetComponentInChildren<Animator>();
        }

        protected override void OnTimePassed(float previous, float now, float cycle)
        {
            if (Passed(previous, now, _safeTime + _shakeAnimOffset, cycle))
                SetTrigger("shake");
            if (Passed(previous, now, _safeTime + _diveAnimOffset, cycle))
                SetTrigger("dive");
            if (Passed(previous, now, cycle + _surfaceAnimOffset, cycle))
                SetTrigger("surface");
        }

        protected override void OnPhaseChanged()
        {
            if (IsDangerous)
                KillPlayerOnTile(KillReason.TurtleTimed, DeathAnims.Drowning);
        }

        public override bool CollisionObjectEntered(ICollisionObject other)
        {
            if (other.CollisionObjectType == CollisionObjectType.Player && IsDangerous)
                Singleton<Player>.Instance.Die(KillReason.TurtleTimed, DeathAnims.Drowning);
            return true;
        }

        private void SetTrigger(string trigger)
        {
            if (_animator != null)
                _animator.SetTrigger(trigger);
        }
    }
}
