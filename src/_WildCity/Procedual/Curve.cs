/*
 * Straight track segment that starts at Origin and runs along world +x when its direction is
 * right, and along world +z otherwise. It converts between world coordinates and a logical
 * position along the whole track, with LogicalStartPosition as the logical value at the origin.
 * Previous links segments into a chain that GetBaseCurve walks back through.
 */
using System;
using _WildCity.Map;
using _WildCity.Procedual.GraphicsSections;
using UnityEngine;

namespace _WildCity.Procedual
{

    public class Curve
    {
        public readonly Point Origin;
        public readonly int LogicalStartPosition;
        public readonly SectionDirection Direction;
        /// <summary>
        /// Starts at the origin and points along the direction of travel; GetWorldPosition steps
        /// along it.
        /// </summary>
        public readonly Ray DirectionAsRay;
        public Action OnBecomesActive;
        public readonly int Width;
        public bool IsRightDirection { get { return Direction == SectionDirection.Right; } }
       
        public bool IsChangingDirection;
        public BiomeHolder Biome;

        public Curve Previous;

        public Curve(Point origin, int logicalStartPosition, SectionDirection direction, int width, BiomeHolder biome)
        {
            LogicalStartPosition = logicalStartPosition;
            Direction = direction;
            Width = width;
            Origin = origin;
            DirectionAsRay = new Ray(Origin.AsVector3, IsRightDirection ? Vector3.right : Vector3.forward);
            Biome = biome;
        }

        /// <summary>
        /// Walks back through Previous to the nearest curve marked IsChangingDirection, or to the
        /// first curve in the chain.
        /// </summary>
        public Curve GetBaseCurve()
        {
            if (IsChangingDirection)
            {
                return this;
            }
            if (Previous == null)
            {
                return this;
            }

            return Previous.GetBaseCurve();
        }

        /// <summary>
        /// Integer form: the distance along the travel axis plus LogicalStartPosition. For a right
        /// curve with origin X 10 and start 100, a point with X 15 gives 105.
        /// </summary>
        public int GetLogicalPosition(Point worldPos)
        {
            int position;
            var vector = worldPos - Origin;
            if (IsRightDirection)
            {
                position = vector.X;
            }
            else
            {
                position = vector.Y;
            }
            
            position += LogicalStartPosition;
            return position;
        }

        public float GetLogicalPositionFloat(Vector3 worldPos)
        {
            float position;
            var vector = worldPos - Origin.AsVector3;
            if (IsRightDirection)
            {
                position = vector.x;
            }
            else
            {
                position = vector.z;
            }
            
            position += LogicalStartPosition;
            return position;
        }

        /// <summary>
        /// In the result, z holds the logical position, x the sideways offset and y is unchanged.
        /// </summary>
        public Vector3 GetRelativePosition(Vector3 worldPos)
        {
            Vector3 local = worldPos - Origin.AsVector3;
            Vector3 position = local;
            if (IsRightDirection)
            {                
                // For right-running curves x and z are swapped after the origin is subtracted.
                position.x = local.z;
                position.z = local.x;
            }          
            
            position.z += LogicalStartPosition;
            return position;
        }

        public Vector3 GetWorldPosition(float logicalPosition)
        {
            // Inverse of GetLogicalPositionFloat. With a start of 100, the logical position 105
            // gives the point 5 units along the ray.
            logicalPosition -= LogicalStartPosition;
            return DirectionAsRay.GetPoint(logicalPosition);
        }

        /// <summary>
        /// Sideways offset across the direction of travel: world z for right curves and world x
        /// otherwise.
        /// </summary>
        public float GetHorizontalOffset(Vector3 position)
        {
            if (IsRightDirection)
            {
                return position.z - Origin.AsVector3.z;
            }
            return position.x - Origin.AsVector3.x;
        }

        public bool IsOnOrBehindCurveArea(Point worldPos)
        {
            Point relativePosition = worldPos - Origin;
            if (!IsRightDirection)
            {
                // For curves that are not right-running, the components are swapped so that X lies
                // along travel and Y runs sideways.
                relativePosition = new Point(relativePosition.Y, relativePosition.X);
            }
            // Points behind the origin are rejected, but there is no limit ahead of it. The
            // sideways check allows plus or minus Width / 2 with integer division, so a Width of 5
            // accepts offsets from -2 to 2.
            if (relativePosition.X < 0)
            {
                return false;
            }
            if (relativePosition.Y < (-Width / 2))
            {
                return false;
            }
            if (relativePosition.Y > Width / 2)
            {
                return false;
            }
            return true;
        }
    }
}
