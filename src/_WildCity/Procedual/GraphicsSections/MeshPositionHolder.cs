/*
 * Carries one mesh placement: mesh, grid position, size, rotation, scale, offset and a shadow
 * flag. Both constructors end in DoOffsetCorrection. It flips the scale for mirrored placements,
 * shifts the position by an amount that depends on rotation and size, and then negates Y when
 * mirrored.
 */
using _WildCity.Data;
using _WildCity.Map;
using UnityEngine;

namespace _WildCity.Procedual.GraphicsSections
{
    public class MeshPositionHolder
    {
        public readonly bool CastShadow;
        public Mesh Mesh;
        public Vector3 Offset;
        public Point Position;
        public Direction Rotation;
        public Vector3 Scale;
        public Point Size;

        public MeshPositionHolder(Mesh mesh, Point position, Vector3 scale, Vector3 offset, Point size,
            bool isMirrored,
            Direction rotation = Direction.D0, bool castShadow = true)
        {
            Mesh = mesh;
            Position = position;
            Scale = scale;
            Offset = offset;
            Size = size;
            CastShadow = castShadow;
            Rotation = rotation;
            DoOffsetCorrection(isMirrored);
        }

        /// <summary>
        /// Uses unit scale and zero offset.
        /// </summary>
        public MeshPositionHolder(Mesh mesh, Point position, Point size, bool isMirrored,
            Direction rotation = Direction.D0, bool castShadow = true)
        {
            Mesh = mesh;
            Position = position;
            Scale = Vector3.one;
            Offset = Vector3.zero;
            this.Size = size;
            CastShadow = castShadow;
            Rotation = rotation;
            DoOffsetCorrection(isMirrored);
        }

        private void DoOffsetCorrection(bool isMirrored)
        {
            if (isMirrored)
            {
                // A 90 or 270 degree yaw turns local x onto the world z axis, so flipping x
                // mirrors along z in every case, as flipping z does at 0 and 180.
                if (Rotation == Direction.D90 || Rotation == Direction.D270)
                {
                    Scale = new Vector3(
                        -Scale.x,
                        Scale.y,
                        Scale.z
                    );
                }
                else
                {
                    Scale = new Vector3(
                        Scale.x,
                        Scale.y,
                        -Scale.z
                    );
                }
            }

            // The shift is applied before Y is negated. For example, a 3x2 mesh at 180 degrees
            // placed at (4,1) shifts by (2,1) to (6,2), and mirroring turns that into (6,-2).
            Position += GetSizeOffset((int) Rotation, Size);

            if (isMirrored)
            {
                Position.Y *= -1;
            }
        }

        /// <summary>
        /// IS in relation to default base orientation of D0
        /// </summary>
        private Point GetSizeOffset(int rotation, Point size)
        {
            const int rotationFix = 3600;
            // Adding 3600 keeps the remainder non-negative for rotations down to -3600, so -90
            // becomes 3510 % 360 = 270. Angles that are not right angles get no shift.
            int fixedRotation = (rotation + rotationFix)%360;
            switch (fixedRotation)
            {
                case 0:
                    return Point.Zero;
                case 90:
                    // For example, a 3x2 size at 90 degrees shifts by (0,2).
                    return new Point(0, size.X-1);
                case 180:
                    return new Point(size.X - 1, size.Y -1 );
                case 270:
                    return new Point(size.Y - 1, 0);
                default:
                    return Point.Zero;
            }
        }
    }
}
