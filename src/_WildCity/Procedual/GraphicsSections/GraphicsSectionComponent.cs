/*
 * Describes one rule for filling a section with meshes. The rule can be a fixed mesh at a set base
 * position, a ground plate scaled across the section, or up to a count of meshes placed at random
 * free anchors. Those anchors come either from the whole area or from a listed set.
 * GetMeshPlacements dispatches on the component type. The random types and a fixed mesh that
 * occupies space read and mark the OccupationMap shared with the section's other components, which
 * keeps their placements from overlapping. The Inspect attributes tie each field's inspector
 * display to the private predicates named in them.
 */
using System;
using System.Collections.Generic;
using _WildCity.Data;
using _WildCity.Map;
using AdvancedInspector;
using ProceduralToolkit;
using UnityEngine;

namespace _WildCity.Procedual.GraphicsSections
{
    [System.Serializable]
    public class GraphicsSectionComponent
    {
        /// <summary>
        /// Only the single values are mapped to a Direction; a combined flag value makes
        /// OrientationsToDirection throw.
        /// </summary>
        [System.Flags]
        private enum MeshOrientation
        {
            D0 = 0,
            D90 = 1,
            D180 = 2,
            D270 = 4
        }

        public enum GraphicsComponentType
        {
            FixedMesh,
            Ground,
            RanomPosition,
            RanomPositionFromSelection
        }

        public enum MeshType
        {
            Single,
            Multiple
        }

        /// <summary>
        /// Set through UpdateBasePosition, which GraphicsSectionMesh calls from the scene object's
        /// local position.
        /// </summary>
        [HideInInspector] [SerializeField] private Point _basePosition;
        [SerializeField] private GraphicsComponentType _componentType;
        [SerializeField] private MeshType _meshType;
        [SerializeField, Inspect("IsMultiMesh", false)] private Mesh _mesh;
        [SerializeField, Inspect("IsMultiMesh", true)] private List<Mesh> _meshes;
        [SerializeField] private MeshOrientation _orientation;
        /// <summary>
        /// Gives the most placements a random type tries. Fewer come back when no free anchor is
        /// found.
        /// </summary>
        [Inspect("IsMultipleMesh"), SerializeField] private int _count;
        /// <summary>
        /// Lists the candidate anchors for the selection type.
        /// GetRandomPositionFromSelectionPlacement copies this list so that serialized entries are
        /// never removed.
        /// </summary>
        [SerializeField, Inspect("IsRandomFromSelection")] private List<Point> _possiblePositions;

        /// <summary>
        /// When true, a fixed mesh marks its cells so that later random components avoid them.
        /// </summary>
        [Inspect("IsFixedMesh"), SerializeField]
        private bool _occupySpace;
        [SerializeField, Inspect("IsFixedMesh")] private Vector3 _scale = Vector3.one;
        [SerializeField, Inspect("IsFixedMesh")] private Vector3 _offset = Vector3.zero;

        public GraphicsComponentType ComponentType
        {
            get { return _componentType; }
        }

        public MeshType CurrentMeshType
        {
            get { return _meshType; }
        }

        private bool IsMultiMesh()
        {
            return _meshType == MeshType.Multiple;
        }

        private bool IsFixedMesh()
        {
            return _componentType == GraphicsComponentType.FixedMesh;
        }

        private bool IsRandomFromSelection()
        {
            return _componentType == GraphicsComponentType.RanomPositionFromSelection;
        }

        private bool IsMultipleMesh()
        {
            return _componentType == GraphicsComponentType.RanomPosition ||
                   _componentType == GraphicsComponentType.RanomPositionFromSelection;
        }

        public void UpdateBasePosition(Point p)
        {   
            _basePosition = p;
        }

        public IEnumerable<MeshPositionHolder> GetMeshPlacements(int length, int width, OccupationMap map,GraphicSectionType sectionType, bool isCurve, bool isMirror, bool isInner)
        {
            switch (_componentType)
            {
                case GraphicsComponentType.FixedMesh:
                    return GetFixedMeshPlacement(length, width, map, sectionType, isCurve, isMirror);
                case GraphicsComponentType.Ground:
                    return GetGroundPlacement(length, width, map, sectionType, isCurve, isMirror, isInner);
                case GraphicsComponentType.RanomPosition:
                    return GetRandomPositionPlacement(length, width, map, sectionType, isCurve, isMirror);
                case GraphicsComponentType.RanomPositionFromSelection:
                    return GetRandomPositionFromSelectionPlacement(length, width, map, sectionType, isCurve, isMirror);
                default:
                    // Thrown for any enum value outside the four types.
                    throw new ArgumentOutOfRangeException();
            }
        }

        private Mesh GetMesh()
        {
            // Single mode, or an empty list, falls back to _mesh. Otherwise each call picks a new
            // random entry, so two calls can return different meshes.
            if (_meshType == MeshType.Single || _meshes.Count == 0)
            {
                return _mesh;
            }
            else
            {
                return _meshes[UnityEngine.Random.Range(0, _meshes.Count)];
            }
        }

        /// <summary>
        /// Every anchor at which a mesh of that size fits inside the length and width.
        /// </summary>
        private List<Point> GetAreaPositions(int length, int width, Point meshSize)
        {
            List<Point> possiblePositions = new List<Point>();
            // For example, length 5, width 3 and a 2x2 mesh give i in 0..3 and j in 0..1, which
            // makes 8 anchors. A mesh larger than the area gives an empty list.
            for (int i = 0; i < length - meshSize.X + 1; i++)
            {
                for (int j = 0; j < width - meshSize.Y + 1; j++)
                {
                    possiblePositions.Add(new Point(i, j));
                }
            }
            return possiblePositions;
        }

        /// <summary>
        /// Draws random anchors for at most 100 tries per call. A failed anchor stays in the list
        /// and may be drawn again. A successful one is removed and its cells are marked before
        /// returning true. If the list empties or the tries run out, the method returns false with
        /// position Zero.
        /// </summary>
        private bool TryFindPosition(Point size, List<Point> possiblePositions, OccupationMap map, out Point position)
        {
            int watchdog = 100;
            while (possiblePositions.Count > 0 && watchdog > 0)
            {
                watchdog--;

                position = possiblePositions.GetRandom();
                if (map.IsFree(position, size))
                {
                    possiblePositions.Remove(position);
                    map.MarkPoint(position, size);
                    return true;
                }
            }

            position = Point.Zero;
            return false;
        }

        /// <summary>
        /// Places the mesh without checking the map. When occupying space it marks cells anyway,
        /// and MarkPoint skips any that fall outside the grid.
        /// </summary>
        private IEnumerable<MeshPositionHolder> GetFixedMeshPlacement(int length, int width, OccupationMap map, GraphicSectionType sectionType, bool isCurve, bool isMirror)
        {
            Mesh mesh = GetMesh();
            Point size = MeshSizeHolder.Instance.GetSize(mesh);
            MeshPositionHolder meshPositionHolder = new MeshPositionHolder(mesh, _basePosition,
                _scale,
                _offset,
                size,
                    isMirror,
                OrientationsToDirection(_orientation),
                true);
            if (_occupySpace)
            {
                // For 90 and 270 degrees the marked footprint is swapped, so a 3x1 mesh marks 1x3.
                // The holder itself still gets the unswapped size.
                if (_orientation == MeshOrientation.D270 || _orientation == MeshOrientation.D90)
                {
                    map.MarkPoint(_basePosition, new Point(size.Y, size.X));
                }
                else
                {
                    map.MarkPoint(_basePosition, size);
                }
            }

            return new List<MeshPositionHolder> {meshPositionHolder};
        }

        /// <summary>
        /// Never reads or marks the map, so ground plates don't block other placements.
        /// </summary>
        private IEnumerable<MeshPositionHolder> GetGroundPlacement(int length, int width, OccupationMap map,
            GraphicSectionType sectionType, bool isCurve, bool isMirror, bool isInner)
        {
            Mesh mesh = GetMesh();

            Vector3 scale = new Vector3(length, 1, 10);

            if (isCurve && sectionType == GraphicSectionType.Outer)
            {                
                int maxEnviWidth = EnviormentGraphicsPlacer.EnviGRaphicsRange.max;
                int minEnviWidth = -EnviormentGraphicsPlacer.EnviGRaphicsRange.min;

                // The offset is half of scale minus one, so with length 8 and depth 10 it is 3.5
                // along x and 4.5 along z.
                MeshPositionHolder primaryPlate = new MeshPositionHolder(
                    mesh, _basePosition, scale, (scale - Vector3.one) * 0.5f, Point.One, isMirror, Direction.D0, false);

                // The second plate starts at x = length, just past the end of the section. Its
                // width comes from the range bounds, and its depth joins the negated range minimum
                // to the section width.
                MeshPositionHolder installmentArea = new MeshPositionHolder(
                  mesh, new Point(length, 0), new Vector3(maxEnviWidth, 1, minEnviWidth + width),
                  new Vector3(0.5f * maxEnviWidth - 0.5f, 0, (minEnviWidth - width) * 0.5f - 0.5f), Point.One, isMirror,
                  Direction.D0, false);

                return new List<MeshPositionHolder> {primaryPlate, installmentArea};
            }
            else
            {
                // This scale is replaced below, so the inner-curve value has no effect.
                if (isCurve && sectionType == GraphicSectionType.Inner)
                {
                    scale = new Vector3(length, 1, width);
                }
            }
            

            // Curves keep the section width. Straight sections use the range maximum on the inner
            // side and the negated range minimum on the outer side.
            int placedWidth = width;
            if (!isCurve)
            {
                if (isInner)
                {
                    placedWidth = EnviormentGraphicsPlacer.EnviGRaphicsRange.max;
                }
                else
                {
                    placedWidth = -EnviormentGraphicsPlacer.EnviGRaphicsRange.min;
                }
            }

            scale = new Vector3(length, 1, placedWidth);
            return new List<MeshPositionHolder>
            {
                new MeshPositionHolder(mesh, _basePosition, scale, (scale - Vector3.one) * 0.5f + Vector3.down*0.001f, Point.One, isMirror, Direction.D0, false)
            };
        }

        private IEnumerable<MeshPositionHolder> GetRandomPositionPlacement(int length, int width, OccupationMap map,
           GraphicSectionType sectionType, bool curve, bool isMirrored)
        {
            Mesh mesh = GetMesh();
            // The anchors use the unrotated size, while GetPlacementForPositions picks the mesh
            // and size again and swaps them for 90 and 270 degrees.
            Point size = MeshSizeHolder.Instance.GetSize(mesh);
            List<Point> possiblePositions = GetAreaPositions(length, width, size);
            return GetPlacementForPositions(possiblePositions, map, _orientation, isMirrored);
        }

        private IEnumerable<MeshPositionHolder> GetPlacementForPositions(List<Point> possiblePositions,OccupationMap map, MeshOrientation orientation, bool isMirrored)
        {
            List<MeshPositionHolder> ret = new List<MeshPositionHolder>();
            Mesh mesh = GetMesh();
            Point size = MeshSizeHolder.Instance.GetSize(mesh);
            // Every one of the _count copies uses the single mesh picked here. For 90 and 270
            // degrees the footprint is swapped before searching.
            if (orientation == MeshOrientation.D270 || orientation == MeshOrientation.D90)
            {
                size = new Point(size.Y, size.X);
            }
            for (int i = 0; i < _count; i++)
            {
                Point position;
                if (TryFindPosition(size, possiblePositions, map,
                    out position))
                {
                    ret.Add(new MeshPositionHolder(mesh, position, size, isMirrored,OrientationsToDirection(_orientation), true));
                }
                else
                {
                    // Stops at the first failure, since the map and the anchors only fill up from
                    // here on.
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Sets only the mesh, type and single mode; every other field keeps its current value.
        /// </summary>
        public void ManualSetup(Mesh mesh, GraphicsComponentType componentType)
        {
            _mesh = mesh;
            _componentType = componentType;
            _meshType = MeshType.Single;
        }

        private IEnumerable<MeshPositionHolder> GetRandomPositionFromSelectionPlacement(int length, int width, OccupationMap map,
           GraphicSectionType sectionType, bool isCurve, bool isMirrored)
        {
            List<Point> possiblePositions = new List<Point>();

            // Works on a copy because TryFindPosition removes the anchors it uses.
            possiblePositions.AddRange(_possiblePositions);
            return GetPlacementForPositions(possiblePositions, map, _orientation, isMirrored);
        }

        private static Direction OrientationsToDirection(MeshOrientation orientation)
        {
            switch (orientation)
            {
                case MeshOrientation.D0:
                    return Direction.D0;
                case MeshOrientation.D90:
                    return Direction.D90;
                case MeshOrientation.D180:
                    return Direction.D180;
                case MeshOrientation.D270:
                    return Direction.D270;
                default:
                    // Reached for any combined flag value.
                    throw new ArgumentOutOfRangeException("orientation", orientation, null);
            }
        }
    }
}
