/*
 * Declares a section direction and the placement surface procedural generation works with: the
 * interface reports the section's curve, length, previous section, offsets and start, registers
 * graphics, gameplay and collision objects at points, answers walkability and free-point queries,
 * and lists sidewalk, street and all x positions.
 */
using System;
using System.Collections.Generic;
using _WildCity.Map;
using UnityEngine;
using Random = UnityEngine.Random;

namespace _WildCity.Procedual
{
    /// <summary>
    /// Right is 0 and Left is 1.
    /// </summary>
    public enum SectionDirection { Right, Left }

    public interface ISectionPlacement
    {

        Curve CurrentCurve { get; }
        int Length { get; }
        Section PreviousSection { get; }
        int RotationOffset { get; }
        SectionDirection SectionDirection { get; }
        int SectionStartPosition { get; }
        /// <summary>
        /// The optional arguments default to no rotation, no shadow cast and a zero placement
        /// offset.
        /// </summary>
        void AddGraphicsElement(Point point,  Mesh mesh, Direction rotation = Direction.D0, bool castShadow = false, Vector3 placementOffset = default(Vector3));
        void AddGraphicsElement(Point point, Transform prefab, Direction rotation = Direction.D0, bool castShadow = false);
        /// <summary>
        /// Both distance function flags default to true, so a caller has to pass false to leave one
        /// out.
        /// </summary>
        void AddGameplayElement(Point point, MapElement element, bool addStartDistanceFunction = true, bool addStopDistanceFunction = true);
        void AddCollisionObject(Point point, ICollisionObject collisionObject);
        bool IsWalkable(Point point);
        bool IsFree(Point point);
        List<Point> GetFreePlayerPath();
        MapElement GetElementAtPoint(Point point);
        float ConvertRelativeToAbsoluteDirection(float direction);

        bool IsLocalXPositionSidewalk(int localX);
        List<int> GetSidewalkXPositions();

        List<int> GetStreetXPositions();

        List<int> GetAllXPositions();

        void MarkHorizontalStreetPosition(int yPosition);
        List<IGameplayModule> GetUsedModules();
        void MarkNonStreetPoint(Point position);
        Point GetWorldPosition(Point position);
    }
}
