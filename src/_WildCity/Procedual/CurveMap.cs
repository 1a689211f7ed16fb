using System.Collections.Generic;
using _WildCity.Map;
using UnityEngine;

namespace _WildCity.Procedual
{
    /// <summary>
    /// The curves of the level in the order they start; each one runs until the next begins.
    /// </summary>
    public class CurveMap
    {
        public readonly List<Curve> Curves = new List<Curve>();

        public static CurveMap Instance { get; private set; }

        public CurveMap()
        {
            Instance = this;
        }

        /// <summary>
        /// Appends the curve after the last one, which becomes its Previous.
        /// </summary>
        public void AddCurve(Curve curve)
        {
            curve.Previous = GetLastCurve();
            Curves.Add(curve);
        }

        public Curve GetLastCurve()
        {
            return Curves.Count > 0 ? Curves[Curves.Count - 1] : null;
        }

        /// <summary>
        /// The curve a row belongs to; with getBaseCurve, the curve that last changed direction
        /// before it (the one that becomes active when the player turns).
        /// </summary>
        public Curve GetCurveForLogicalPosition(int logicalPosition, bool getBaseCurve = false)
        {
            Curve curve = Curves[0];
            for (int i = 1; i < Curves.Count && Curves[i].LogicalStartPosition <= logicalPosition; i++)
            {
                curve = Curves[i];
            }

            return getBaseCurve ? curve.GetBaseCurve() : curve;
        }

        public Curve GetNextCurve(Curve curve)
        {
            int index = Curves.IndexOf(curve);
            return index >= 0 && index + 1 < Curves.Count ? Curves[index + 1] : null;
        }

        /// <summary>
        /// Logical row of a world tile, measured on the curve whose stretch (from its start to the
        /// next curve's start) holds the tile and whose centre line lies closest beside it.
        /// </summary>
        public int GetLogicalPositionForStreetWorlPos(Point worldPos)
        {
            Curve closest = GetLastCurve();
            float closestDistance = float.MaxValue;
            for (int i = 0; i < Curves.Count; i++)
            {
                Curve curve = Curves[i];
                int logicalPosition = curve.GetLogicalPosition(worldPos);
                bool afterStart = i == 0 || logicalPosition >= curve.LogicalStartPosition;
                bool beforeNext = i == Curves.Count - 1 || logicalPosition < Curves[i + 1].LogicalStartPosition;
                float distance = Mathf.Abs(curve.GetHorizontalOffset(worldPos.AsVector3));
                if (afterStart && beforeNext && distance < closestDistance)
                {
                    closest = curve;
                    closestDistance = distance;
                }
            }

            return closest.GetLogicalPosition(worldPos);
        }
    }
}
