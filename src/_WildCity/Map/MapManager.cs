using System;
using System.Collections;
using _WildCity.Procedual;
using MiveRix;
using UnityEngine;

namespace _WildCity.Map
{
    /// <summary>
    /// The running level: builds it at start, holds its tiles and their elements, and passes
    /// collisions between the objects sharing a tile.
    /// </summary>
    public class MapManager : Singleton<MapManager>
    {
        /// <summary>
        /// Raised when the game scene is left; it is only ever left for the menu.
        /// </summary>
        public static event Action BackToMenu;
        public event Action Destroyed;

        public static int LastPlayedLevel { get; private set; }

        public ProcedualLevelParameters Parameters { get; private set; }
        public int LevelLength { get; private set; }
        public SectionMap SectionMap { get; private set; }

        /// <summary>
        /// The curves of the level being played.
        /// </summary>
        public CurveMap CurveMap
        {
            get { return CurveMap.Instance; }
        }
        public GameplayLayout GameplayLayout { get; private set; }

        /// <summary>
        /// The level's street and side graphics.
        /// </summary>
        public GenericGraphicsLayout GraphicsLayout { get; private set; }
        public bool LevelGenerationDone { get; private set; }
        public bool PlayerHasMoved { get; private set; }

        /// <summary>
        /// The level picked in the menu, known to every Start of the scene.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            int levelNumber = LevelSelectionMenu.LevelNumber;
            LastPlayedLevel = levelNumber;
            Parameters = new ProcedualLevelParameters(levelNumber, levelNumber, levelNumber > 0);
        }

        /// <summary>
        /// Builds the level: the same level number always gives the same level.
        /// </summary>
        private IEnumerator Start()
        {
            DifficultyManager.SetLevel(Parameters.LevelNumber);
            LevelLength = DifficultyManager.LevelLength;
            SectionMap = new SectionMap();
            GameplayLayout = new GameplayLayout();
            GraphicsLayout = new GenericGraphicsLayout();
            // The run reads the selected animal's stamina while the level is generated.
            PlayerInventory.SelectedAnimalInfo.CheckResetStamina();

            yield return StartCoroutine(LevelGenerator.Generate(Parameters, SectionMap, GameplayLayout, GraphicsLayout));
            LevelGenerationDone = true;
        }

        protected override void OnDestroy()
        {
            if (Destroyed != null)
                Destroyed();
            if (BackToMenu != null)
                BackToMenu();
            base.OnDestroy();
        }

        public void PlayerStartedMoving()
        {
            PlayerHasMoved = true;
        }

        /// <summary>
        /// The tile under a world position.
        /// </summary>
        public static Point GetMapPos(Vector3 position)
        {
            return new Point(Mathf.RoundToInt(position.x), Mathf.RoundToInt(position.z));
        }

        public static Point GetMapPos(Transform transform)
        {
            return GetMapPos(transform.position);
        }

        #region Elements
        public MapElement GetElementAt(Point point)
        {
            return GameplayLayout.GetElementAt(point);
        }

        public void AddElement(MapElement element, Point point)
        {
            AddElement(element, point, CurveMap.GetLogicalPositionForStreetWorlPos(point));
        }

        public void AddElement(MapElement element, Point point, int logicalPosition)
        {
            GameplayLayout.AddElement(element, point, logicalPosition);
        }

        public void RemoveElement(MapElement element, Point point)
        {
            GameplayLayout.RemoveElement(element, point);
        }

        public bool IsEmpty(int x, int y)
        {
            return GetElementAt(new Point(x, y)) == null;
        }

        /// <summary>
        /// A tile that can take something new: walkable on top, nobody on it and no modifier.
        /// </summary>
        public bool IsFree(Point point)
        {
            MapElement element = GetElementAt(point);
            return element != null && element.TopMost.IsWalkable && element.CollisionObjectsOnMe.Count == 0 &&
                   element.ModifierCount == 0;
        }

        /// <summary>
        /// Tiles without an element take no modifier.
        /// </summary>
        public void AddModifier(MapElementModifier modifier, Point point)
        {
            MapElement element = GetElementAt(point);
            if (element != null)
                element.AddModifier(modifier);
        }

        public bool ContainsModifier(MapElementModifier modifier, Point point)
        {
            MapElement element = GetElementAt(point);
            object data;
            return element != null && element.ContainsModifier(modifier, out data);
        }
        #endregion

        #region Collisions
        /// <summary>
        /// Collisions are kept by the bottom element of a tile; off the map nothing collides.
        /// </summary>
        public void CollisionManualEnter(ICollisionObject collisionObject, Point point)
        {
            MapElement element = GetElementAt(point);
            if (element != null)
                element.CollisionObjectEnter(collisionObject);
        }

        public void CollisionManualLeave(ICollisionObject collisionObject, Point point)
        {
            MapElement element = GetElementAt(point);
            if (element != null)
                element.CollisionObjectLeave(collisionObject);
        }

        public void CollisionMove(ICollisionObject collisionObject, Point from, Point to)
        {
            CollisionManualLeave(collisionObject, from);
            CollisionManualEnter(collisionObject, to);
        }

        /// <summary>
        /// Returns the next tile centre along the axis once the position has passed it, telling the
        /// object and the tile's other occupants; otherwise returns the last centre.
        /// </summary>
        public Point CheckReachedCenter(Vector3 position, Point lastCenter, Vector3 axis, ICenterReachedNotify notify)
        {
            Point step = new Point(Mathf.RoundToInt(axis.x), Mathf.RoundToInt(axis.z));
            if (step == Point.Zero)
                return lastCenter;

            Point next = lastCenter + step;
            while (Vector3.Dot(position - next.AsVector3, axis) >= -0.01f)
            {
                notify.ObjectCenterReached(next);
                MapElement element = GetElementAt(next);
                if (element != null)
                {
                    foreach (ICollisionObject occupant in element.CollisionObjectsOnMe.ToArray())
                    {
                        if (occupant != notify)
                            occupant.CollisionObjectReachedCenter(notify);
                    }
                }
                lastCenter = next;
                next = lastCenter + step;
            }
            return lastCenter;
        }
        #endregion
    }
}
