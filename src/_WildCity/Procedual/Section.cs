using System.Collections.Generic;
using System.Linq;
using _WildCity.Map;
using MiveRix;
using UnityEngine;
using RangeInt = AdvancedInspector.RangeInt;

namespace _WildCity.Procedual
{
    /// <summary>
    /// A stretch of street rows. The section map places it after the previous one
    /// (InitializeSection, then OnCreateSection); once the whole level is planned, Fill lays its
    /// tiles, gameplay modules and graphics. Points are in section coordinates: X across the street
    /// (-StreetWidth/2 .. StreetWidth/2-1), Y the row from the section start.
    /// </summary>
    public abstract class Section : ScriptableObject, ISectionPlacement
    {
        /// <summary>
        /// Streets wider than this have two sidewalk columns per side, as in StreetGraphicsManager.
        /// </summary>
        private const int MaxSingleSidewalkStreetWidth = 6;

        [SerializeField] private int _appearFromLevel;
        /// <summary>
        /// Weight of a random draw from the atlas; 0 means the section is only placed by code.
        /// </summary>
        [SerializeField] private float _probability;
        [SerializeField] private SectionRequirements _requirements;
        [SerializeField] private Section _requiredSectionBefore;
        [SerializeField] private Section _requiredSectionAfter;
        [SerializeField] private bool _requiresBlockerFillBefore;
        [SerializeField] private bool _requiresBlockerFillAfter;

        protected List<Point> _freePlayerPath;
        protected int _streetWidth;
        protected GenericGraphicsLayout _genericGraphicsLayout;
        private GameplayLayout _gameplayLayout;
        private int _distanceToLastCurve;

        /// <summary>
        /// The lateral range, in section X, that the level covers around the street.
        /// </summary>
        public static RangeInt SurroundingWidth
        {
            get { return LevelGenerator.TotalLevelWidth; }
        }

        public abstract int Length { get; }

        protected virtual RangeInt LengthRange
        {
            get { return new RangeInt(Length, Length); }
        }

        protected virtual bool StraightPlayerPath
        {
            get { return false; }
        }

        /// <summary>
        /// A positive value replaces the running street width for this section.
        /// </summary>
        public virtual int CustomStreetWidth
        {
            get { return 0; }
        }

        public int LogicalStartPosition { get; private set; }

        public int SectionStartPosition
        {
            get { return LogicalStartPosition; }
        }

        /// <summary>
        /// World tile of the section start on the street centre (X 0).
        /// </summary>
        public Point StartPosition { get; private set; }

        public Curve CurrentCurve { get; set; }

        public SectionDirection SectionDirection
        {
            get { return CurrentCurve.Direction; }
        }

        /// <summary>
        /// Sections on right-running curves are the unrotated frame; the others turn by -90
        /// degrees.
        /// </summary>
        public int RotationOffset
        {
            get { return CurrentCurve.IsRightDirection ? 0 : -90; }
        }

        public int StreetWidth
        {
            get { return _streetWidth; }
        }

        public Section OriginalSectionAsset { get; set; }
        public Section PreviousSection { get; private set; }
        public Section NextSection { get; private set; }

        public System.Type RequiredSectionBeforeType
        {
            get { return _requiredSectionBefore != null ? _requiredSectionBefore.GetType() : null; }
        }

        public System.Type RequiredSectionAfterType
        {
            get { return _requiredSectionAfter != null ? _requiredSectionAfter.GetType() : null; }
        }

        public bool RequiresBlockerFillBefore
        {
            get { return _requiresBlockerFillBefore; }
        }

        public bool RequiresBlockerFillAfter
        {
            get { return _requiresBlockerFillAfter; }
        }

        public float Probability
        {
            get { return _probability; }
        }

        public Point LastFreePlayerPathPoint
        {
            get
            {
                List<Point> path = GetFreePlayerPath();
                return path[path.Count - 1];
            }
        }

        /// <summary>
        /// World tile of a row across the street on a curve; the inverse of the section frame
        /// (right-running curves: X to -z, rows to +x; the others: X to +x, rows to +z).
        /// </summary>
        internal static Point GetWorldPosition(Curve curve, int logicalPosition, int x)
        {
            int along = logicalPosition - curve.LogicalStartPosition;
            if (curve.IsRightDirection)
            {
                return new Point(curve.Origin.X + along, curve.Origin.Y - x);
            }

            return new Point(curve.Origin.X + x, curve.Origin.Y + along);
        }

        /// <summary>
        /// The whole row of a point across the level width, from the leftmost tile.
        /// </summary>
        public static List<Point> GetLine(Point point)
        {
            List<Point> line = new List<Point>();
            for (int x = LevelGenerator.TotalLevelWidth.min; x <= LevelGenerator.TotalLevelWidth.max; x++)
            {
                line.Add(new Point(x, point.Y));
            }

            return line;
        }

        /// <summary>
        /// Places the section at the running logical position, on the last curve and with the
        /// running street width unless it has its own.
        /// </summary>
        public virtual void InitializeSection(Section prev)
        {
            ContinuousParameters parameters = SectionMap.ContinuousParameters;
            PreviousSection = prev;
            if (prev != null)
            {
                prev.NextSection = this;
            }

            LogicalStartPosition = parameters.LogicalPosition;
            CurrentCurve = CurveMap.Instance.GetLastCurve();
            _streetWidth = CustomStreetWidth > 0 ? CustomStreetWidth : parameters.StreetWidth;
            _distanceToLastCurve = parameters.DistanceToLastCurve;
            StartPosition = GetWorldPosition(Point.Zero);
        }

        protected internal abstract void OnCreateSection();

        public bool IsLevelCompatible(int levelNumber)
        {
            return levelNumber >= _appearFromLevel;
        }

        public virtual bool IsCompatible(ContinuousParameters parameters)
        {
            if (_requirements.AfterCurveSection && !parameters.LastSectionWasCurve)
            {
                return false;
            }

            if (_requirements.IsHorizontal && parameters.NoMoreHorizontalLanes)
            {
                return false;
            }

            return IsMet(_requirements.MinDistanceToCurve, parameters.DistanceToClosestCurve)
                   && IsMet(_requirements.MinDistanceToRiver, parameters.DistanceToRiver)
                   && IsMet(_requirements.MinDistanceToVerticalSection, parameters.DistanceToVerticalSection)
                   && IsMet(_requirements.MinStreetWidth, parameters.StreetWidth);
        }

        /// <summary>
        /// A minimum of 0 is no requirement.
        /// </summary>
        private static bool IsMet(int minimum, int value)
        {
            return minimum <= 0 || value >= minimum;
        }

        public virtual List<IGameplayModule> GetUsedModules()
        {
            return new List<IGameplayModule>();
        }

        protected List<IGameplayModule> GameplayModulesToList(params IGameplayModule[] modules)
        {
            return modules.Where(m => m != null).ToList();
        }

        /// <summary>
        /// Lays the section into the level: walkable street, then gameplay, then graphics.
        /// </summary>
        public virtual void Fill(GameplayLayout gameplayLayout, GenericGraphicsLayout genericGraphicsLayout)
        {
            _gameplayLayout = gameplayLayout;
            _genericGraphicsLayout = genericGraphicsLayout;
            ScriptableSingleton<StreetGraphicsManager>.Instance.RegisterSection(LogicalStartPosition, Length, CurrentCurve);

            List<StreetTileInformation> streetTiles = GetStreetTiles();
            for (int i = 0; i < streetTiles.Count; i++)
            {
                if (GetElementAtPoint(streetTiles[i].Position) == null)
                {
                    AddGameplayElement(streetTiles[i].Position, new MapElementWalkable());
                }
            }

            FillGameplayLayout();
            CreateSpecialVisuals();
        }

        /// <summary>
        /// Every module gets the full street first; then they generate, lowest priority first, so
        /// a later module can read what an earlier one placed.
        /// </summary>
        protected virtual void FillGameplayLayout()
        {
            List<IGameplayModule> modules = GetUsedModules();
            List<Point> streetTiles = GetStreetTiles().Select(t => t.Position).ToList();
            for (int i = 0; i < modules.Count; i++)
            {
                modules[i].Init(new List<Point>(streetTiles), _distanceToLastCurve, StreetWidth);
            }

            foreach (IGameplayModule module in modules.OrderBy(m => m.Priority))
            {
                module.Generate(this);
            }
        }

        protected virtual void CreateSpecialVisuals()
        {
        }

        public virtual List<StreetTileInformation> GetStreetTiles()
        {
            List<StreetTileInformation> tiles = new List<StreetTileInformation>();
            for (int y = 0; y < Length; y++)
            {
                for (int x = -StreetWidth / 2; x < StreetWidth / 2; x++)
                {
                    tiles.Add(new StreetTileInformation(new Point(x, y)));
                }
            }

            return tiles;
        }

        /// <summary>
        /// Built once: a tile in every row, continuing from the previous section's path on the same
        /// curve direction; unless the path is straight, it may step one column sideways per row,
        /// and then both tiles of that row belong to it.
        /// </summary>
        public virtual List<Point> GetFreePlayerPath()
        {
            if (_freePlayerPath != null)
            {
                return _freePlayerPath;
            }

            _freePlayerPath = new List<Point>();
            int minX = -StreetWidth / 2;
            int maxX = StreetWidth / 2 - 1;
            if (_requirements.PlayerPathNotSidewalk)
            {
                minX += SidewalkWidth;
                maxX -= SidewalkWidth;
            }

            int x = 0;
            if (PreviousSection != null && PreviousSection.Length > 0 &&
                PreviousSection.SectionDirection == SectionDirection)
            {
                x = PreviousSection.LastFreePlayerPathPoint.X;
            }

            x = Mathf.Clamp(x, minX, maxX);
            for (int y = 0; y < Length; y++)
            {
                _freePlayerPath.Add(new Point(x, y));
                if (StraightPlayerPath)
                {
                    continue;
                }

                int dif = Random.Range(x == minX ? 0 : -1, x == maxX ? 1 : 2);
                if (dif != 0 && Random.Range(0, 100) < DifficultyManager.PlayerPathCurvinessPercent)
                {
                    x += dif;
                    _freePlayerPath.Add(new Point(x, y));
                }
            }

            return _freePlayerPath;
        }

        private int SidewalkWidth
        {
            get { return StreetWidth > MaxSingleSidewalkStreetWidth ? 2 : 1; }
        }

        public virtual bool IsLocalXPositionSidewalk(int localX)
        {
            int column = localX + StreetWidth / 2;
            return column < SidewalkWidth || column >= StreetWidth - SidewalkWidth;
        }

        public List<int> GetSidewalkXPositions()
        {
            return GetAllXPositions().Where(IsLocalXPositionSidewalk).ToList();
        }

        public List<int> GetStreetXPositions()
        {
            return GetAllXPositions().Where(x => !IsLocalXPositionSidewalk(x)).ToList();
        }

        public List<int> GetAllXPositions()
        {
            List<int> positions = new List<int>();
            for (int x = -StreetWidth / 2; x < StreetWidth / 2; x++)
            {
                positions.Add(x);
            }

            return positions;
        }

        public Point GetWorldPosition(Point position)
        {
            return GetWorldPosition(CurrentCurve, LogicalStartPosition + position.Y, position.X);
        }

        public float ConvertRelativeToAbsoluteDirection(float direction)
        {
            return direction + RotationOffset;
        }

        public void AddGameplayElement(Point point, MapElement element, bool addStartDistanceFunction = true,
            bool addStopDistanceFunction = true)
        {
            _gameplayLayout.AddElement(element, GetWorldPosition(point), LogicalStartPosition + point.Y,
                addStartDistanceFunction, addStopDistanceFunction);
        }

        /// <summary>
        /// The object enters the tile's element; an empty tile gets a walkable one first.
        /// </summary>
        public void AddCollisionObject(Point point, ICollisionObject collisionObject)
        {
            MapElement element = GetElementAtPoint(point);
            if (element == null)
            {
                element = new MapElementWalkable();
                AddGameplayElement(point, element);
            }

            element.CollisionObjectEnter(collisionObject);
        }

        public void AddGraphicsElement(Point point, Mesh mesh, Direction rotation = Direction.D0,
            bool castShadow = false, Vector3 placementOffset = default(Vector3))
        {
            Vector3 offset = Quaternion.Euler(0f, RotationOffset, 0f) * placementOffset;
            _genericGraphicsLayout.AddMesh(GetWorldPosition(point), CurrentCurve, mesh, Point.One, Vector3.one, offset,
                (int) rotation + RotationOffset, castShadow);
        }

        public void AddGraphicsElement(Point point, Transform prefab, Direction rotation = Direction.D0,
            bool castShadow = false)
        {
            _genericGraphicsLayout.AddPrefab(GetWorldPosition(point), CurrentCurve, prefab, Point.One, Vector3.one,
                Vector3.zero, (int) rotation + RotationOffset, castShadow);
        }

        public MapElement GetElementAtPoint(Point point)
        {
            return _gameplayLayout.GetElementAt(GetWorldPosition(point));
        }

        /// <summary>
        /// An empty tile is walkable, since the street is laid on it.
        /// </summary>
        public bool IsWalkable(Point point)
        {
            MapElement element = GetElementAtPoint(point);
            return element == null || element.TopMost.IsWalkable;
        }

        /// <summary>
        /// Free means nothing but walkable ground and no collision object on the tile.
        /// </summary>
        public bool IsFree(Point point)
        {
            MapElement element = GetElementAtPoint(point);
            return element == null || (element.TopMost.IsWalkable && element.CollisionObjectsOnMe.Count == 0);
        }

        /// <summary>
        /// The tile gets no street graphics.
        /// </summary>
        public void MarkNonStreetPoint(Point position)
        {
            ScriptableSingleton<StreetGraphicsManager>.Instance.RegisterBlockedTile(LogicalStartPosition, position);
        }

        /// <summary>
        /// A crossing street replaces the street tiles of the row.
        /// </summary>
        public void MarkHorizontalStreetPosition(int yPosition)
        {
            List<int> positions = GetAllXPositions();
            for (int i = 0; i < positions.Count; i++)
            {
                MarkNonStreetPoint(new Point(positions[i], yPosition));
            }
        }
    }
}
