using System;
using System.Collections.Generic;
using _WildCity.Map;
using _WildCity.Procedual;
using AdvancedInspector;
using MiveRix;
using MiveRix.Scripts;
using PathologicalGames;
using UnityEngine;
using RangeInt = AdvancedInspector.RangeInt;

namespace _WildCity.Enemies.Spawn
{
    /// <summary>
    /// A spawner placed on the map. It runs between its start and stop distances, spawning every
    /// spawn time (drawn anew each time) after an initial delay, and raises PreSpawn the pre-spawn
    /// event time before each spawn. With prespawn enabled, the path is already filled with enemies
    /// when spawning starts.
    /// </summary>
    public abstract class EnemySpawnerBase : MapElement, ISpawner
    {
        protected SpawnPool _pool;
        protected float _spawnDirection;
        protected SectionDirection _sectionDirection;
        protected float _speedMultiplier;
        protected string _spawnGroupName;
        protected int _enemyPathLenght;

        protected bool _prespawnFixedDistance;
        protected int _prespawnDistance;
        protected float _speedMultiplierMax;
        protected float _distanceFromStreet;

        private RangeFloat _spawnTime;
        private float _initialSpawnDelay;
        private bool _spawnOnlyOnce;
        private RangeInt _spawnDistance;
        private bool _useTopEdgeForSpawnStop;
        private float _preSpawnEventTime;
        private bool _prespawnAtStart;
        private float _spawnTimeRemaining;
        private bool _preSpawnTriggered;
        private bool _active;
        private bool _hurtPlayer = true;

        public event Action PreSpawn;
        public event Action<MovingEnemyBase> Spawned;

        public bool HurtPlayer
        {
            get { return _hurtPlayer; }
            set { _hurtPlayer = value; }
        }

        public override bool IsWalkable
        {
            get { return true; }
        }

        public void Init(float direction, SectionDirection sectionDirection, RangeFloat spawnTime, int enemyPathLenght,
            float initialSpawnDelay, bool onlyOnce, float speedMultiplier, RangeInt spawnDistance,
            bool useTopEdgeForSpawnStop = false, float preSpawnEventTime = 0, bool enableAtStart = false)
        {
            _spawnDirection = direction;
            _sectionDirection = sectionDirection;
            _spawnTime = spawnTime;
            _enemyPathLenght = enemyPathLenght;
            _initialSpawnDelay = initialSpawnDelay;
            _spawnOnlyOnce = onlyOnce;
            _speedMultiplier = speedMultiplier;
            _spawnDistance = spawnDistance;
            _useTopEdgeForSpawnStop = useTopEdgeForSpawnStop;
            _preSpawnEventTime = preSpawnEventTime;
            _prespawnAtStart = enableAtStart;
        }

        /// <summary>
        /// Both distances count from the spawner's own row: start on the top edge, stop on the
        /// bottom edge unless the top edge is asked for.
        /// </summary>
        public override void AddDistanceFunctionCalls(Action<int, Action, Edge> addFunction,
            bool addStartDistanceFunction, bool addStopDistanceFunction)
        {
            if (addStartDistanceFunction)
                addFunction(_logicalPositionAbsolute + _spawnDistance.min, StartSpawn, Edge.Top);
            if (addStopDistanceFunction)
                addFunction(_logicalPositionAbsolute + _spawnDistance.max, StopSpawn,
                    _useTopEdgeForSpawnStop ? Edge.Top : Edge.Bottom);
        }

        public void StartSpawningFromCurve()
        {
            StartSpawn();
        }

        protected abstract List<MovingEnemyBase> Spawn();

        private void StartSpawn()
        {
            if (_active)
                return;
            _active = true;
            _pool = PoolManager.Pools["Enemies"];
            // Tags every enemy of this spawner as one group, so they never destroy each other.
            _spawnGroupName = UnityEngine.Random.Range(1000000, 10000000).ToString();
            _spawnTimeRemaining = _initialSpawnDelay;
            _preSpawnTriggered = false;

            SingletonAutoInstance<UnityUpdateHelper>.Instance.OnUpdate += Update;
            MapManager.Instance.Destroyed += Deactivate;

            if (_prespawnAtStart)
                DoPrespawn();
        }

        /// <summary>
        /// Called when the spawner's row reaches its stop distance.
        /// </summary>
        protected virtual void StopSpawn()
        {
            Deactivate();
        }

        private void Deactivate()
        {
            if (!_active)
                return;
            _active = false;
            // The helper may already be gone with the scene; none is made just to unsubscribe.
            if (Singleton<UnityUpdateHelper>.Instance != null)
                Singleton<UnityUpdateHelper>.Instance.OnUpdate -= Update;
            if (MapManager.Instance != null)
                MapManager.Instance.Destroyed -= Deactivate;
        }

        private void Update()
        {
            _spawnTimeRemaining -= Time.deltaTime;
            if (!_preSpawnTriggered && _preSpawnEventTime > 0 && _spawnTimeRemaining <= _preSpawnEventTime)
            {
                _preSpawnTriggered = true;
                OnPreSpawn();
            }

            if (_spawnTimeRemaining > 0)
                return;
            SpawnAndNotify();
            _preSpawnTriggered = false;
            if (_spawnOnlyOnce)
                Deactivate();
            else
                _spawnTimeRemaining += UnityUtils.RandomBetween(_spawnTime);
        }

        private List<MovingEnemyBase> SpawnAndNotify()
        {
            List<MovingEnemyBase> enemies = Spawn();
            foreach (MovingEnemyBase enemy in enemies)
                OnSpawned(enemy);
            return enemies;
        }

        /// <summary>
        /// A fixed prespawn puts one enemy at the street edge plus the prespawn distance scaled by
        /// its speed against the fastest lane, so lanes started together line up. Otherwise enemies
        /// are spawned and moved on by one spawn time each until the first would reach its end.
        /// </summary>
        private void DoPrespawn()
        {
            if (_prespawnFixedDistance)
            {
                float time = _distanceFromStreet / _speedMultiplier;
                if (_prespawnDistance > 0)
                    time += _prespawnDistance / _speedMultiplierMax;
                foreach (MovingEnemyBase enemy in SpawnAndNotify())
                    enemy.SimulateTime(time);
                return;
            }

            var prespawned = new List<MovingEnemyBase>();
            while (true)
            {
                prespawned.AddRange(SpawnAndNotify());
                if (prespawned.Count == 0)
                    return;
                float interval = UnityUtils.RandomBetween(_spawnTime);
                foreach (MovingEnemyBase enemy in prespawned)
                    enemy.SimulateTime(interval);
                if (prespawned[0].TimeToDespawnPoint <= interval)
                    return;
            }
        }

        protected virtual void OnPreSpawn()
        {
            Action handler = PreSpawn;
            if (handler != null) handler();
        }

        protected virtual void OnSpawned(MovingEnemyBase enemy)
        {
            Action<MovingEnemyBase> handler = Spawned;
            if (handler != null) handler(enemy);
        }
    }
}
