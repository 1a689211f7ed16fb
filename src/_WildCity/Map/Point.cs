/*
 * Grid coordinate of one tile, with X as world x and Y as world z. It converts to and from
 * Vector3, adds and subtracts by component, and compares by value with a matching hash, so it
 * works as a hash key.
 */
using System;
using UnityEngine;

namespace _WildCity.Map
{
    /// <summary>
    /// One tile of the grid: X is world x, Y is world z, one unit per tile. Compared by value.
    /// </summary>
    [Serializable]
    public struct Point : IEquatable<Point>
    {
        public int X;
        public int Y;

        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// The tile under a world position: x and z rounded to the nearest tile, y ignored.
        /// </summary>
        public Point(Vector3 position)
        {
            // Mathf.RoundToInt rounds halves to the nearest even integer, so x = 2.5 gives 2 and x
            // = 3.5 gives 4; y is dropped.
            X = Mathf.RoundToInt(position.x);
            Y = Mathf.RoundToInt(position.z);
        }

        public static Point Zero
        {
            get { return new Point(0, 0); }
        }

        public static Point One
        {
            get { return new Point(1, 1); }
        }

        public Vector3 AsVector3
        {
            // Tiles sit at height 0, so a round trip through Vector3 keeps X and Y but loses any
            // height.
            get { return new Vector3(X, 0f, Y); }
        }

        public static Point operator +(Point a, Point b)
        {
            return new Point(a.X + b.X, a.Y + b.Y);
        }

        public static Point operator -(Point a, Point b)
        {
            return new Point(a.X - b.X, a.Y - b.Y);
        }

        public static Vector3 operator +(Point a, Vector3 b)
        {
            return a.AsVector3 + b;
        }

        public static bool operator ==(Point a, Point b)
        {
            return a.X == b.X && a.Y == b.Y;
        }

        public static bool operator !=(Point a, Point b)
        {
            return !(a == b);
        }

        public static implicit operator Vector3(Point point)
        {
            return point.AsVector3;
        }

        /// <summary>
        /// This is implicit, so any Vector3 passed where a Point is expected is silently rounded to
        /// its tile.
        /// </summary>
        public static implicit operator Point(Vector3 position)
        {
            return new Point(position);
        }

        public bool Equals(Point other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return obj is Point && this == (Point) obj;
        }

        public override int GetHashCode()
        {
            // Example: (1, 2) hashes to 397 ^ 2 = 399; equal points always hash alike.
            return (X * 397) ^ Y;
        }

        public override string ToString()
        {
            return string.Format("({0}, {1})", X, Y);
        }
    }
}
