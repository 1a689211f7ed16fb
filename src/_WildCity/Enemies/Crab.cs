/*
 * A patrolling enemy that walks back and forth along a path of fixed length and pauses at each
 * end. Init records the start tile. CenterReached stops the crab at the start tile, or once it is
 * PathLength - 0.2 units away from it, and then DelayExec restarts it after PauseDuration with the
 * speed sign and the movement axis reversed. _speed holds the magnitude, while the sign of
 * SpeedMultiplier holds the direction. Being destroyed only hides the crab for _hideTime seconds.
 */
using _WildCity.Map;
using _WildCity.Procedual;
using MiveRix;
using UnityEngine;

namespace _WildCity.Enemies
{
    public class Crab : PatrolingEnemy<Crab.CrabParameters>
    {
        private Point _start;
        private Vector3 _distanceAxisOriginal;
        private bool _debug;
        [SerializeField]
        private float _hideTime = 1;
        private float _hideTimeLeft;
        [SerializeField]
        private string _hideAnimTrigger = "hide";
        [SerializeField]
        private string _walkAnimTrigger = "walk";
        private Animator _animator;
        /// <summary>
        /// Speed magnitude; the direction lives in the sign of SpeedMultiplier.
        /// </summary>
        private float _speed = 1;

        protected override void Init(int distanceToMove)
        {
            base.Init(distanceToMove);

            _start = MapManager.GetMapPos(transform);

            SpeedMultiplier = _speed;
            _rotateWithDirection = false;

            // Rotation following the direction is turned off just above, so the facing is fixed
            // here: identity for right-running sections, otherwise -90 degrees about Y.
            if (_sectionDirection == SectionDirection.Right)
            {
                transform.rotation = Quaternion.identity;
            }
            else
            {
                transform.rotation = Quaternion.Euler(0, -90, 0);
            }
        }

        public override void SetStartDirection(float dir, Vector3 offset = default(Vector3))
        {
            base.SetStartDirection(dir, offset);
            // Keeps the base axis so StartMoving can flip it against a value that does not change.
            _distanceAxisOriginal = _distanceAxis;
        }

        protected override void CenterReached(Point point)
        {
            if (point == _start)
            {
                SpeedMultiplier = 0;
                CheckAnimState();
                DoJump();

                MonoBehaviourExtensions.DelayExec(this, _parameters.PauseDuration, () => StartMoving(false));
            }

            // With PathLength 4, this fires once the crab is more than 3.8 units from the start
            // tile.
            if (Vector3.Distance(_start.AsVector3, transform.position) > _parameters.PathLength - 0.2f)
            {
                // We're at the end, let's idle and turn round
                SpeedMultiplier = 0;
                CheckAnimState();
                DoJump();

                MonoBehaviourExtensions.DelayExec(this, _parameters.PauseDuration, () => StartMoving(true));
            }
        }

        public override void SetSpeedMultiplier(float newSpeed)
        {
            _speed = newSpeed;
            // A paused crab (multiplier 0) stays paused; a moving one keeps its direction with the
            // new magnitude, so -1 with a new speed of 2 becomes -2.
            if (SpeedMultiplier != 0)
                SpeedMultiplier = newSpeed * Mathf.Sign(SpeedMultiplier);
            CheckAnimState();
        }

        private void CheckAnimState()
        {
            if (MonoBehaviourExtensions.Nearly(SpeedMultiplier, 0))
            {
                _animator.SetBool(_walkAnimTrigger, false);
            }
            else
            {
                _animator.SetBool(_walkAnimTrigger, true);
            }
        }

        private void StartMoving(bool backwards)
        {
            // The delayed call can run after the object is destroyed; Unity's overloaded == then
            // treats the object as null.
            if (this == null)
            {
                return;
            }

            SpeedMultiplier = (backwards ? -1 : 1) * _speed;

            _distanceAxis = (backwards ? -1 : 1) * _distanceAxisOriginal;
            CheckAnimState();
            DoJump();
        }

        private void Awake()
        {
            _animator = GetComponentInChildren<Animator>();
        }

        /// <summary>
        /// Does not call the base method; it sets the flag and starts the hide animation, and
        /// FixedUpdate later undoes both.
        /// </summary>
        public override void SetDestroyed()
        {
            _destroyed = true;
            _hideTimeLeft = _hideTime;
            _animator.SetBool(_hideAnimTrigger, true);
        }

        protected override void FixedUpdate()
        {
            if (_destroyed)
            {
                // When the countdown reaches zero, clearing _destroyed lets the crab hurt the
                // player again.
                _hideTimeLeft -= Time.deltaTime;
                if (_hideTimeLeft <= 0)
                {
                    _destroyed = false;
                    _animator.SetBool(_hideAnimTrigger, false);
                }
            }

            base.FixedUpdate();
        }

        public class CrabParameters : EnemyParameters
        {
            public readonly float PauseDuration;
            public readonly int PathLength;

            public CrabParameters(float pauseDuration, int pathLength)
            {
                PauseDuration = pauseDuration;
                PathLength = pathLength;
            }
        }
    }
}
