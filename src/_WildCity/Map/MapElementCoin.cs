using MiveRix;

namespace _WildCity.Map
{
    /// <summary>
    /// A coin lying on a tile; the player collects it by entering the tile.
    /// </summary>
    public class MapElementCoin : MapElementPrefabSpawnable, ICollisionObject
    {
        private bool _animateFromSet;
        private Point _animateFrom;
        private bool _collected;

        public CollisionObjectType CollisionObjectType
        {
            get { return CollisionObjectType.Coin; }
        }

        /// <summary>
        /// The coin hops from the given tile to its own when its prefab appears, e.g. from a
        /// destroyed enemy. It may be called before the coin is added to the map.
        /// </summary>
        public void AnimateFrom(Point from)
        {
            _animateFrom = from;
            _animateFromSet = true;
            if (_instance != null)
                OnSpawned();
        }

        protected override void OnSpawned()
        {
            if (!_animateFromSet)
                return;
            _animateFromSet = false;
            MapManager.Instance.StartCoroutine(Jump(_instance, _animateFrom.AsVector3, _worldPosition.AsVector3));
        }

        public bool CollisionObjectEntered(ICollisionObject other)
        {
            if (other.CollisionObjectType == CollisionObjectType.Player && !_collected)
            {
                _collected = true;
                Collect();
            }
            return true;
        }

        protected virtual void Collect()
        {
            Singleton<AudioManager>.Instance.PlayEffect(_collectionSound);
            ScoreManager.Instance.AddCoins(1);
            RemoveFromMap();
        }

        /// <summary>
        /// Leaves the tile's occupants and the tile at once; the prefab goes back to its pool.
        /// </summary>
        protected void RemoveFromMap()
        {
            Despawn();
            MapManager.Instance.CollisionManualLeave(this, _worldPosition);
            MapManager.Instance.RemoveElement(this, _worldPosition);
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
