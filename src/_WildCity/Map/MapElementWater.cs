using MiveRix;

namespace _WildCity.Map
{
    /// <summary>
    /// A water tile. It can be jumped on, but a player landing in it drowns unless something
    /// walkable lies on top of it or a moving platform is there to carry them.
    /// </summary>
    public class MapElementWater : MapElement, ICollisionObject
    {
        public override bool IsWalkable
        {
            get { return true; }
        }

        public CollisionObjectType CollisionObjectType
        {
            get { return CollisionObjectType.Water; }
        }

        public bool CollisionObjectEntered(ICollisionObject other)
        {
            if (other.CollisionObjectType == CollisionObjectType.Player && IsOpenWater())
            {
                Singleton<Player>.Instance.Die(KillReason.Water, DeathAnims.Drowning);
            }
            return true;
        }

        private bool IsOpenWater()
        {
            MapElement tile = MapManager.Instance.GetElementAt(_worldPosition);
            if (tile == null || tile.TopMost != this)
                return false;
            foreach (ICollisionObject occupant in tile.CollisionObjectsOnMe)
            {
                if (occupant.CollisionObjectType == CollisionObjectType.MovingPlatform)
                    return false;
            }
            return true;
        }

        public void CollisionObjectLeft(ICollisionObject other)
        {
        }

        public void CollisionObjectReachedCenter(ICollisionObject other)
        {
        }

        public void CollisionObjectTryLeft(ICollisionObject other)
        {
        }

        public void FrontEnteredNewTile(Point point)
        {
        }
    }
}
