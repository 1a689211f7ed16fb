/*
 * Models map tiles as stacks of elements that hold collision objects and modifiers. An element can
 * have another element stacked on it, and TopMost follows that chain to the top. Entering notifies
 * each object already present and the newcomer in both directions, and adds the newcomer only if
 * every call returns true; leaving notifies the objects that remain. Modifiers form a keyed set
 * with optional data, and the first add of a key wins.
 */
using System.Collections.Generic;
using _WildCity.Procedual;
using ProceduralToolkit;

namespace _WildCity.Map
{
    /// <summary>
    /// A tile element that is always walkable.
    /// </summary>
    public class MapElementWalkable : MapElement
    {
        public override bool IsWalkable
        {
            get { return true; }
        }
    }

    public abstract class MapElement
    {
        [AdvancedInspector.Inspect] private MapElement _onTopOfMe;

        [AdvancedInspector.Inspect] protected int _logicalPositionAbsolute;

        [AdvancedInspector.Inspect]
        private readonly List<ICollisionObject> _collisionObjectsOnMe = new List<ICollisionObject>();

        [AdvancedInspector.Inspect]
        private readonly Dictionary<MapElementModifier, object> _modifiers = new Dictionary<MapElementModifier, object>();

        [AdvancedInspector.Inspect] protected Point _worldPosition;

        public void CollisionObjectLeave(ICollisionObject obj)
        {
            // Notifications happen only when the object was really on the list, and they go to the
            // objects that remain, not to the one leaving.
            if (!_collisionObjectsOnMe.Remove(obj))
            {
                return;
            }

            for (var i = 0; i < _collisionObjectsOnMe.Count; i++)
            {
                var col = _collisionObjectsOnMe[i];
                col.CollisionObjectLeft(obj);
            }
        }

        /// <summary>
        /// Unlike CollisionObjectLeave, this removes nothing; it only notifies.
        /// </summary>
        public void CollisionObjectTryLeave(ICollisionObject obj)
        {
            for (var i = 0; i < _collisionObjectsOnMe.Count; i++)
            {
                var col = _collisionObjectsOnMe[i];

                col.CollisionObjectTryLeft(obj);
            }
        }

        public MapElement TopMost
        {
            get
            {
                // Follows the stack upward; if A has B on top and B has C on top, A.TopMost
                // returns C.
                if (_onTopOfMe == null)
                {
                    return this;
                }

                return _onTopOfMe.TopMost;
            }
        }

        public int GetPositionHash()
        {
            // Depends only on the world position, so two elements at the same point share it.
            return _worldPosition.GetHashCode();
        }

        public virtual void AddDistanceFunctionCalls(System.Action<int, System.Action, Edge> addFunction,
            bool addStartDistanceFunction, bool addStopDistanceFunction)
        {
        }

        public void CollisionObjectEnter(ICollisionObject obj)
        {
            // Entering twice is ignored, and no notifications are sent.
            if (_collisionObjectsOnMe.Contains(obj))
            {
                return;
            }

            var entered = true;
            // Looping over an array copy means handlers that change the list during the loop do
            // not break the enumeration.
            foreach (var collObj in CollisionObjectsOnMe.ToArray())
            {
                // Both calls run for every present object even after a false result, so each side
                // is always notified.
                if (!collObj.CollisionObjectEntered(obj))
                {
                    entered = false;
                }

                if (!obj.CollisionObjectEntered(collObj))
                {
                    entered = false;
                }
            }

            if (entered)
            {
                _collisionObjectsOnMe.Add(obj);
            }
        }

        public List<ICollisionObject> CollisionObjectsOnMe
        {
            get { return _collisionObjectsOnMe; }
        }

        public abstract bool IsWalkable { get; }

        public MapElement OnTopOfMe
        {
            get { return _onTopOfMe; }
            set { _onTopOfMe = value; }
        }

        public bool ContainsModifier(MapElementModifier modifier, out object data)
        {
            return _modifiers.TryGetValue(modifier, out data);
        }

        /// <summary>
        /// A repeated add of the same modifier keeps the first data.
        /// </summary>
        public void AddModifier(MapElementModifier modifier, object data = null)
        {
            if (!_modifiers.ContainsKey(modifier))
            {
                _modifiers.Add(modifier, data);
            }
        }

        public int ModifierCount
        {
            get { return _modifiers.Count; }
        }

        public void RemoveModifier(MapElementModifier modifier)
        {
            _modifiers.Remove(modifier);
        }

        public void PutOnTop(MapElement element)
        {
            _onTopOfMe = element;
        }

        public virtual void SetPositions(Point worldPos, int logicalPos)
        {
            _logicalPositionAbsolute = logicalPos;
            _worldPosition = worldPos;
        }
    }
}
