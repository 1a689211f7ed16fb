/*
 * Equality comparer for Point keys that simply defers to Point's own Equals and GetHashCode.
 */
using System;
using System.Collections.Generic;

namespace _WildCity.Map
{
    public class PointEqualityComparer : IEqualityComparer<Point>
    {
        public bool Equals(Point x, Point y)
        {
            return x.Equals(y);
        }

        public int GetHashCode(Point obj)
        {
            return obj.GetHashCode();
        }
    }
}
