/*
 * A serializable set of conditions for a section, given as flags and as minimum distances and
 * widths.
 */
using System;
using Random = System.Random;

namespace _WildCity.Procedual
{
    /// <summary>
    /// In a new struct every flag starts false and every minimum starts at 0.
    /// </summary>
    [Serializable]
    public struct SectionRequirements
    {
        public bool AfterCurveSection;
        public int MinDistanceToCurve;
        public int MinDistanceToRiver;
        public int MinDistanceToVerticalSection;
        public bool PlayerPathNotSidewalk;
        public bool IsHorizontal;
        public int MinStreetWidth;
    }
}
