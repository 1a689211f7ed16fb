using System;
using MiveRix;
using MiveRix.Scripts;
using PathologicalGames;
using UnityEngine;

namespace _WildCity.Map
{
    /// <summary>
    /// A tile element that cycles between a safe phase and a dangerous phase. It starts safe when
    /// it comes into view and runs while it is on screen: from one row before the camera's top edge
    /// reaches it until one row after it has left the bottom edge.
    /// </summary>
    public abstract class MapElementTimed : MapElement, ICollisionObject
    {
        protected readonly float _safeTime;
        protected readonly float _dangerousTime;
        private readonly GameObject _prefab;
        protected Transform _instance;
        private float _time;
        private bool _running;

        protected MapElementTimed(GameObject prefab, float safeTime, float dangerousTime)
        {
            _prefab = prefab;
            _safeTime = safeTime;
            _dangerousTime = dangerousTime;
        }

        protected bool IsDangerous
        {
            get { return _time >= _safeTime; }
        }

        public override bool IsWalkable
        {
            get { return true; }
        }

        public virtual CollisionObjectType CollisionObjectType
        {
            get { return CollisionObjectType.StaticEnemy; }
        }

        protected virtual Quaternion Rotation
        {
            get { return Quaternion.identity; }
        }

        public override void AddDistanceFunctionCalls(Action<int, Action, Edge> addFunction,
            bool addStartDistanceFunction, bool addStopDistanceFunction)
        {
            if (addStartDistanceFunction)
                addFunction(_logicalPositionAbsolute - 1, Activate, Edge.Top);
            if (addStopDistanceFunction)
                addFunction(_logicalPositionAbsolute + 1, Deactivate, Edge.Bottom);
        }

        private void Activate()
        {
            if (_running)
                return;
            _running = true;
            _time = 0;
            if (_prefab != null)
                _instance = PoolManager.Pools["Objects"].Spawn(_prefab.transform, _worldPosition.AsVector3, Rotation);
            OnActivated();
            SingletonAutoInstance<UnityUpdateHelper>.Instance.OnUpdate += Update;
            MapManager.Instance.Destroyed += Deactivate;
        }

        private void Deactivate()
        {
            if (!_running)
                return;
            _running = false;
            SingletonAutoInstance<UnityUpdateHelper>.Instance.OnUpdate -= Update;
            if (MapManager.Instance != null)
                MapManager.Instance.Destroyed -= Deactivate;
            OnDeactivated();
            if (_instance != null)
                PoolManager.Pools["Objects"].Despawn(_instance);
            _instance = null;
        }

        private void Update()
        {
            float cycle = _safeTime + _dangerousTime;
            bool wasDangerous = IsDangerous;
            float previous = _time;
            _time += Time.deltaTime;
            if (_time >= cycle)
                _time -= cycle;
            OnTimePassed(previous, _time, cycle);

            if (IsDangerous != wasDangerous)
                OnPhaseChanged();
        }

        /// <summary>
        /// True when the cycle time has passed the given moment since the last frame, e.g. a moment
        /// half a second before the switch to danger. Moments outside the cycle are wrapped into it.
        /// </summary>
        protected static bool Passed(float previous, float now, float moment, float cycle)
        {
            moment = Mathf.Repeat(moment, cycle);
            if (now >= previous)
                return moment > previous && moment <= now;
            return moment > previous || moment <= now;
        }

        /// <summary>
        /// Kills a player standing on the tile, e.g. when the tile turns dangerous under them.
        /// </summary>
        protected void KillPlayerOnTile(KillReason killReason, DeathAnims deathAnim)
        {
            MapElement tile = MapManager.Instance.GetElementAt(_worldPosition);
            if (tile == null)
                return;
            foreach (ICollisionObject occupant in tile.CollisionObjectsOnMe)
            {
                if (occupant.CollisionObjectType == CollisionObjectType.Player)
                {
                    Singleton<Player>.Instance.Die(killReason, deathAnim);
                    return;
                }
            }
        }

        public virtual bool CollisionObjectEntered(ICollisionObject other)
        {
            return true;
        }

        protected virtual void OnActivated()
        {
        }

        protected virtual void OnDeactivated()
        {
        }

        protected abstract void OnTimePassed(float previous, float now, float cycle);

        protected abstract void OnPhaseChanged();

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
