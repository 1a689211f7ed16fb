/*
 * Shared base for enemies that sit on map tiles as collision objects. When another object enters
 * the same tile, CollisionObjectEntered decides whether a heavier destroyable destroys this enemy,
 * sometimes dropping a coin, or whether this enemy kills the player. Its return value tells
 * MapElement.CollisionObjectEnter whether that entry counts. ObjectCenterReached filters out
 * repeated tile centers before calling the CenterReached hook. Init starts the child
 * ParticleSpawners once, and DestroyObject stops them and returns the object to the "Enemies"
 * pool.
 */
using _WildCity.Map;
using AdvancedInspector;
using PathologicalGames;
using UnityEngine;

namespace _WildCity.Enemies
{
    public abstract class EnemyBase : MonoBehaviour, ICenterReachedNotify, ICollisionObject
    {
        [SerializeField] [Tab(InspectorTab.Generic)]
        protected int _weight;

        [SerializeField] [Tab(InspectorTab.Generic)]
        protected DeathAnims _playerDeathAnimTrigger;

        [Tab(InspectorTab.Generic)] [SerializeField]
        private KillReason _enemyType;

        [SerializeField] [Tab(InspectorTab.Generic)]
        private bool _destroyOtherSpawnCoin;

        protected bool _destroyed;
        private bool _hurtPlayer = true;
        private Point _lastCenterPoint;
        private bool _init;
        public int SpawnerId;
        /// <summary>
        /// When non-empty, enemies sharing this group name cannot destroy each other.
        /// </summary>
        protected string _spawnerName;

        public virtual CollisionObjectType CollisionObjectType
        {
            get { return CollisionObjectType.MovingEnemy; }
        }

        public bool Destroyed
        {
            get { return _destroyed; }
        }

        public int Weight
        {
            get { return _weight; }
        }

        public bool HurtPlayer
        {
            get { return _hurtPlayer; }
            set { _hurtPlayer = value; }
        }

        public bool DestroyOtherSpawnCoin
        {
            get { return _destroyOtherSpawnCoin; }
        }

        public void SetSpawnGroupName(string spawnGroupName)
        {
            _spawnerName = spawnGroupName;
        }

        /// <summary>
        /// The destroyed branch returns false, and in MapElement.CollisionObjectEnter that keeps
        /// the newcomer off the tile's list.
        /// </summary>
        public virtual bool CollisionObjectEntered(ICollisionObject other)
        {
            var destroyable = other as ICollisionDestroyable;
            if (destroyable != null && IsEnemyDestructionAllowed(destroyable) && Weight < destroyable.Weight)
            {
                SetDestroyed();

                if (destroyable.DestroyOtherSpawnCoin)
                {
                    // It's cutener if they spawn one coin!
                    CoinSpawner.Instance.SpawnCoin(transform.position, Random.Range(0, 100) >= 30 ? 1 : 0);
                }

                return false;
            }

            if (other.CollisionObjectType == CollisionObjectType.Player)
            {
                if (HurtPlayer && !_destroyed)
                {
                    // When Player.Die returns false, this enemy marks itself destroyed instead.
                    if (!Player.Instance.Die(_enemyType, _playerDeathAnimTrigger))
                    {
                        SetDestroyed();
                    }
                }
            }

            return true;
        }

        public virtual void CollisionObjectLeft(ICollisionObject other)
        {
        }

        public virtual void SetDestroyed()
        {
            _destroyed = true;
        }

        public void CollisionObjectReachedCenter(ICollisionObject other)
        {
        }

        public void CollisionObjectTryLeft(ICollisionObject other)
        {
        }

        public void ObjectCenterReached(Point point)
        {
            // Only the first report for a tile reaches CenterReached; the same point reported
            // again is ignored until a different point arrives.
            if (point != _lastCenterPoint)
            {
                CenterReached(point);
            }

            _lastCenterPoint = point;
        }

        public virtual void FrontEnteredNewTile(Point point)
        {
        }

        public virtual void DestroyObject()
        {
            // Particles are stopped only if Init ran; clearing _init lets the next Init, after the
            // pool reuses the object, start them again.
            if (_init)
            {
                foreach (var spawner in GetComponentsInChildren<ParticleSpawner>())
                {
                    spawner.Stop();
                }
            }
            _init = false;

            // Despawns only while the pool still counts the object as spawned, so a second call
            // does nothing here.
            if (PoolManager.Pools["Enemies"].IsSpawned(transform)) {
                PoolManager.Pools["Enemies"].Despawn(transform);
            }
        }

        protected virtual void Init(int distanceToMove)
        {
            if (_init)
            {
                return;
            }
            _init = true;

            foreach (var spawner in GetComponentsInChildren<ParticleSpawner>())
            {
                spawner.Start();
            }
        }

        protected virtual void CenterReached(Point point)
        {
        }

        /// <summary>
        /// Negative weights opt out of destruction on either side. An empty group name on either
        /// side allows it; otherwise only different groups may destroy each other, so "A" against
        /// "A" is false and "A" against "B" is true.
        /// </summary>
        private bool IsEnemyDestructionAllowed(ICollisionDestroyable other)
        {
            if (Weight < 0 || other.Weight < 0)
            {
                // A minus enemy can not destroy or be destroyed!
                return false;
            }

            if (string.IsNullOrEmpty(_spawnerName))
            {
                return true;
            }

            if (string.IsNullOrEmpty(other.SpawnerName))
            {
                return true;
            }
            
            return _spawnerName != other.SpawnerName;
        }
    }
}
