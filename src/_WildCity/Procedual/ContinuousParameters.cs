/*
 * Mutable state carried from one generated section to the next: logical and world position,
 * direction, street width, last curve, river and vertical-section positions, and the next
 * scheduled powerup. Sections read it to decide what fits and update it as they are created. The
 * Distance properties are computed from LogicalPosition, so they change as generation advances.
 */
using System;
using _WildCity.Data;
using _WildCity.Map;
using UnityEngine;
using Random = System.Random;

namespace _WildCity.Procedual
{
    public class ContinuousParameters
    {
        public ContinuousParameters(ProcedualLevelParameters levelParameters)
        {
            _levelParameters = levelParameters;
        }
        public int LogicalPosition;
        public Point WorldPosition;
        public SectionDirection Direction;
        public int StreetWidth;
        public bool NoMoreHorizontalLanes;
        /// <summary>
        /// Starts far negative, so DistanceToLastCurve is very large before any curve has been
        /// placed.
        /// </summary>
        public int LastCurvePosition = -100000;
        public PowerupType NextPowerup;
        public int NextPowerupLogicalPosition;
        private int _nextCurvePosition;
        private ProcedualLevelParameters _levelParameters;
        
        public int DistanceToNextCurve
        {
            get { return _nextCurvePosition - LogicalPosition; }
            // The setter can only push the next curve further away. For example, at position 10
            // with the next curve at 25 (distance 15), setting 5 keeps 25 while setting 20 gives
            // 30.
            set {  _nextCurvePosition = Mathf.Max(DistanceToNextCurve, value) + LogicalPosition; }
        }

        public int DistanceToLevelEnd { get { return DifficultyManager.LevelLength - LogicalPosition; } }
        public int DistanceToLastCurve { get { return Mathf.Abs(LastCurvePosition - LogicalPosition); } }
        public bool LastSectionWasCurve { get; set; }
        public int DistanceToClosestCurve { get { return Mathf.Min(DistanceToNextCurve, DistanceToLastCurve);  } }

        /// <summary>
        /// No absolute value is taken, so this is positive only once the river lies behind
        /// LogicalPosition.
        /// </summary>
        public int DistanceToRiver { get { return LogicalPosition - LastRiverPosition; } }
        public int LastRiverPosition { get; set; }

        public int DistanceToVerticalSection { get { return LogicalPosition - LastVerticalSectionPosition; } }
        public int LastVerticalSectionPosition { get; set; }

        public bool EmptyLevel { get; set; }
        public int LastPlayerPathPosition { get; set; }
        public int LevelLengthLeft { get; set; }
        public bool DistanceToNextChillSection { get; set; }
        public int NextHorizontalSectionPosition { get; set; }
    }
}
