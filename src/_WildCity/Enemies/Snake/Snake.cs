using _WildCity.Map;
using MiveRix;
using UnityEngine;

namespace _WildCity.Enemies.Snake
{
    /// <summary>
    /// Slithers MaxMove tiles across the street from its start tile, rests, slithers back and rests
    /// again. Its body is drawn Length tiles long.
    /// </summary>
    public class Snake : PatrolingEnemy<SnakeParameters>
    {
        private Point _start;
        private Vector3 _distanceAxisOriginal;
        private bool _backwards;

        protected override void Init(int distanceToMove)
        {
            base.Init(distanceToMove);
            _start = MapManager.GetMapPos(transform);
            _distanceAxisOriginal = _distanceAxis;
            _backwards = false;
            SpeedMultiplier = _parameters.Speed;
            if (_graphic != null)
                _graphic.localScale = new Vector3(1, 1, _parameters.Length);
        }

        protected override void CenterReached(Point point)
        {
            bool reachedEnd = !_backwards &&
                              Vector3.Distance(_start.AsVector3, point.AsVector3) > _parameters.MaxMove - 0.2f;
            bool reachedStart = _backwards && point == _start;
            if (!reachedEnd && !reachedStart)
                return;

            SpeedMultiplier = 0;
            DoJump();
            MonoBehaviourExtensions.DelayExec(this, _parameters.PauseDuration, Turn);
        }

        private void Turn()
        {
            // The delayed call can come after the snake was destroyed.
            if (this == null)
                return;
            _backwards = !_backwards;
            SpeedMultiplier = (_backwards ? -1 : 1) * _parameters.Speed;
            _distanceAxis = (_backwards ? -1 : 1) * _distanceAxisOriginal;
            DoJump();
        }
    }
}
