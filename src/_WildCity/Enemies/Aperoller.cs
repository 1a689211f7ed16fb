using System;
using _WildCity.Map;
using MiveRix;
using UnityEngine;

namespace _WildCity.Enemies
{
    /// <summary>
    /// A roller pushed back and forth across a street row by two monkeys. It waits at its start
    /// tile, rolls PathLength tiles to the far monkey, waits there and rolls back, for as long as
    /// it lives.
    /// </summary>
    public class Aperoller : PatrolingEnemy<Aperoller.AperollerParameters>
    {
        /// <summary>
        /// Raised when the roller stops at an end; true for its start tile.
        /// </summary>
        public event Action<Aperoller, bool> PointReached;
        /// <summary>
        /// Raised when the roller leaves an end; true when it leaves its start tile.
        /// </summary>
        public event Action<Aperoller, bool> StartMovement;
        public event Action<Aperoller> Deactivated;

        private Point _start;
        private Vector3 _distanceAxisOriginal;
        private float _speed = 1;
        private bool _backwards;

        protected override void Init(int distanceToMove)
        {
            base.Init(distanceToMove);
            _start = MapManager.GetMapPos(transform);
            _distanceAxisOriginal = _distanceAxis;
            _speed = SpeedMultiplier;
            // Waits at the start as if it had just rolled back, so its first roll leaves the start.
            _backwards = true;
            SpeedMultiplier = 0;
            MonoBehaviourExtensions.DelayExec(this, _parameters.PauseDuration, Roll);
        }

        protected override void CenterReached(Point point)
        {
            bool reachedEnd = !_backwards &&
                              Vector3.Distance(_start.AsVector3, point.AsVector3) > _parameters.PathLength - 0.2f;
            bool reachedStart = _backwards && point == _start;
            if (!reachedEnd && !reachedStart)
                return;

            SpeedMultiplier = 0;
            DoJump();
            if (PointReached != null)
                PointReached(this, reachedStart);
            MonoBehaviourExtensions.DelayExec(this, _parameters.PauseDuration, Roll);
        }

        /// <summary>
        /// Rolls away from the end it is at.
        /// </summary>
        private void Roll()
        {
            // The delayed call can come after the roller was destroyed.
            if (this == null || !isActiveAndEnabled)
                return;
            _backwards = !_backwards;
            if (StartMovement != null)
                StartMovement(this, !_backwards);
            SpeedMultiplier = (_backwards ? -1 : 1) * _speed;
            _distanceAxis = (_backwards ? -1 : 1) * _distanceAxisOriginal;
            DoJump();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            if (Deactivated != null)
                Deactivated(this);
        }

        public class AperollerParameters : EnemyParameters
        {
            public readonly float PauseDuration;
            public readonly int PathLength;

            public AperollerParameters(float pauseDuration, int pathLength)
            {
                PauseDuration = pauseDuration;
                PathLength = pathLength;
            }
        }
    }
}
