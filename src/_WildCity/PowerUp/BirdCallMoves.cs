/*
 * One waypoint of a bird-call flight: a world target whose height is forced to 3, plus an optional
 * curve to turn onto when the waypoint is reached.
 */
using UnityEngine;

namespace _WildCity.PowerUp
{
    public class BirdCallMoves
    {
        public Vector3 Target;
        public Procedual.Curve TurnCurveOnReached;

        public BirdCallMoves(Vector3 target)
        {
            Target = target;
            Target.y = 3;
        }

        public void SetCurve(Procedual.Curve curve)
        {
            TurnCurveOnReached = curve;
        }
    }
}
