/*
 * Spawns a continuous line of moving enemies from one map point, alternating runs of enemies with
 * random pauses. The map registers distance triggers through AddDistanceFunctionCalls. The start
 * trigger calls StartSpawn, which takes the "Enemies" pool, subscribes Update to the per-frame
 * helper and to map destruction, and prespawns enemies so the line is already in motion. On each
 * frame, Update counts down a timer and lets CheckSpawn decide whether to spawn, pause or stop.
 * StopSpawn removes both subscriptions. Init must run before any trigger fires.
 */
using AdvancedInspector;
using System;
using System.Collections.Generic;
using _WildCity.Enemies;
using _WildCity.Map;
using _WildCity.Procedual;
using MiveRix;
using MiveRix.Scripts;
using UnityEngine;
using RangeInt = AdvancedInspector.RangeInt;

namespace _WildCity.Enemies.Spawn
{
    public class EnemySpawnerConvoy : MapElement, ISpawner
    {
        /// <summary>
        /// Yaw in degrees; it sets both the spawn rotation and the direction of the position
        /// offset.
        /// </summary>
        protected float _spawnDirection;
        /// <summary>
        /// Seconds until the next CheckSpawn; once it goes negative, its overshoot becomes the time
        /// offset of the spawned enemy.
        /// </summary>
        protected float _spawnTimeRemaining;
        protected RangeInt _spawnAmount;
        protected RangeFloat _pauseTime;

        private float _initialSpawnDelay;
        protected bool _spawnOnlyOnce;
        protected float _speedMultiplier;
        private RangeInt _spawnDistance;
        private bool _inPause;
        /// <summary>
        /// Enemies left in the current run; a pause also counts as one entry.
        /// </summary>
        private int _amountRemaining;
        protected PathologicalGames.SpawnPool _pool;
        protected string _spawnGroupName;
        private bool _useTopEdgeForSpawnStop;
        private float _preSpawnEventTime;
        private bool _preSpawnTriggered;
        private MovingSpawnGroup _spawnGroup;
        private float _gapLength;
        private int _enemyPathLenght;
        private GameObject _lastItem;
        protected bool _active = true;
        protected SectionDirection _sectionDirection;

        public event Action PreSpawn;
        public event Action<MovingEnemyBase> Spawned;

        public void StartSpawningFromCurve()
        {
            StartSpawn();
        }

        public MovingSpawnGroup Group
        {
            get { return _spawnGroup; }
            set { _spawnGroup = value; }
        }

        /// <summary>
        /// Only stores the values; nothing spawns until StartSpawn runs.
        /// </summary>
        public void Init(float direction, SectionDirection sectionDirection, RangeInt spawnAmount, int enemyPathLenght, RangeFloat pauseTime, float gapLength, float initialSpawnDelay, bool onlyOnce, float speedMultiplier, RangeInt spawnDistance, bool useTopEdgeForSpawnStop = false, float preSpawnEventTime = 0)
        {
            _preSpawnEventTime = preSpawnEventTime;
            _useTopEdgeForSpawnStop = useTopEdgeForSpawnStop;
            _spawnDirection = direction;
            _initialSpawnDelay = initialSpawnDelay;
            _spawnOnlyOnce = onlyOnce;
            _speedMultiplier = speedMultiplier;
            _spawnDistance = spawnDistance;
            _spawnAmount = spawnAmount;
            _pauseTime = pauseTime;
            _gapLength = gapLength;
            _enemyPathLenght = enemyPathLenght;
            _sectionDirection = sectionDirection;
        }

        public override bool IsWalkable { get { return true; } }

        public override void AddDistanceFunctionCalls(Action<int, Action, Map.Edge> addFunction, bool addStartDistanceFunction, bool addStopDistanceFunction)
        {
            if (addStartDistanceFunction)
            {
                // The start trigger sits at the minimum spawn distance past this element's
                // absolute logical position and fires on the top edge.
                addFunction(_spawnDistance.min + _logicalPositionAbsolute, new Action(StartSpawn), Map.Edge.Top);
            }
            if (addStopDistanceFunction)
            {
                // The stop trigger sits at the maximum spawn distance and fires on the bottom edge
                // unless the top edge was requested.
                addFunction(_spawnDistance.max + _logicalPositionAbsolute, new Action(StopSpawn), _useTopEdgeForSpawnStop ? Map.Edge.Top : Map.Edge.Bottom);
            }
        }

        private void StartSpawn()
        {
            _pool = PathologicalGames.PoolManager.Pools["Enemies"];

            _spawnTimeRemaining = _initialSpawnDelay;
            // The first run is one longer than the roll; for example, a roll of 3 gives 4.
            _amountRemaining = UnityUtils.RandomBetween(_spawnAmount, true) + 1;

            // A random number from 1000000 to 9999999 names this activation, and every enemy
            // spawned until the next StartSpawn carries it.
            _spawnGroupName = UnityEngine.Random.Range(1000000, 10000000).ToString();

            _active = true;
            // Update runs each frame only while this subscription exists; StopSpawn removes it.
            SingletonAutoInstance<UnityUpdateHelper>.Instance.OnUpdate += Update;

            // Destroying the map calls StopSpawn, so the per-frame subscription does not outlast
            // the map.
            Singleton<Map.MapManager>.Instance.Destroyed += InstanceOnDestroyed;

            // Prespawning runs at once, inside this call, before the first frame's Update.
            DoPrespawn();
        }

        private void InstanceOnDestroyed()
        {
            StopSpawn();
        }

        private void StopSpawn()
        {
            _active = false;

            // Unsubscribes only while the helper and the map still exist.
            if (SingletonAutoInstance<UnityUpdateHelper>.Instance != null)
            {
                SingletonAutoInstance<UnityUpdateHelper>.Instance.OnUpdate -= Update;
            }
            if (Singleton<Map.MapManager>.Instance != null)
            {
                Singleton<Map.MapManager>.Instance.Destroyed -= InstanceOnDestroyed;
            }
        }

        private void Update()
        {
            if (!_active) return;

            _spawnTimeRemaining -= Time.deltaTime;
            if (_spawnTimeRemaining <= 0)
            {
                float timeTilNextSpawn;
                // CheckSpawn reads the still-negative timer as the overshoot before it is replaced
                // here, so the next interval starts from zero and does not carry the overshoot.
                CheckSpawn(out timeTilNextSpawn);
                _spawnTimeRemaining = timeTilNextSpawn;
            }
        }

        /// <summary>
        /// Spawns repeatedly and advances every enemy spawned so far by one spacing interval. It
        /// stops once the first enemy would reach its despawn point within the next interval, or
        /// once a single run has ended.
        /// </summary>
        private void DoPrespawn()
        {
            float offsetTime = 0;
            float timeTilNextSpawn;
            List<MovingEnemyBase> spawnedEnemies = new List<MovingEnemyBase>();
            while (true)
            {
                MovingEnemyBase spawnedEnemy = CheckSpawn(out timeTilNextSpawn);
                if (spawnedEnemy != null)
                {
                    spawnedEnemies.Add(spawnedEnemy);
                }

                // On each pass all enemies spawned so far advance together, including the one just
                // added.
                foreach (MovingEnemyBase spawnedEnemyBase in spawnedEnemies)
                {
                    spawnedEnemyBase.SimulateTime(timeTilNextSpawn);
                }

                // The first enemy in the list is the oldest, so it is the first to reach its
                // despawn point; !_active ends the loop once a single run is over.
                if (!_active || spawnedEnemies[0].TimeToDespawnPoint <= timeTilNextSpawn) break;
            }
        }

        private MovingEnemyBase CheckSpawn(out float timeTilNextSpawn)
        {
            MovingEnemyBase spawnedEnemy = null;

            // In single-run mode, an exhausted run stops the spawner and returns no enemy with a
            // zero interval.
            if (_spawnOnlyOnce && _amountRemaining == 0)
            {
                StopSpawn();
                timeTilNextSpawn = 0;
                return null;
            }

            // The spacing is one unit plus the gap, divided by the speed multiplier; for example,
            // a gap of 1 at multiplier 2 gives (1+1)/2 = 1 second.
            timeTilNextSpawn = (1 + _gapLength) / _speedMultiplier;

            if (_amountRemaining == 0)
            {
                // At the end of a run the mode flips. Entering a pause sets the count to 1, so the
                // decrement below ends the pause after one interval drawn from _pauseTime. Leaving
                // a pause draws a new run length, this time without the +1.
                _inPause = !_inPause;
                if (_inPause)
                {
                    _amountRemaining = 1;
                    timeTilNextSpawn = UnityUtils.RandomBetween(_pauseTime);
                }
                else
                {
                    _amountRemaining = UnityUtils.RandomBetween(_spawnAmount, true);
                }
            }

            if (!_inPause)
            {
                // During DoPrespawn the timer still holds the initial delay, so every prespawned
                // enemy gets the negated initial delay as its offset.
                spawnedEnemy = SpawnEnemy(-_spawnTimeRemaining);
            }


            _amountRemaining--;
            _preSpawnTriggered = false;
            // Spawned fires on every check that does not stop the spawner, with null during a
            // pause.
            OnSpawned(spawnedEnemy);

            return spawnedEnemy;
        }

        private MovingEnemyBase SpawnEnemy(float timeOffset)
        {
            // Passing the last prefab lets the group skip it for entries marked NoDoubleSpawn.
            _lastItem = _spawnGroup.GetRandomItem(_lastItem);

            // A unit vector along the yaw, (sin, 0, cos), scaled by the offset; for example, 90
            // degrees with an offset of 0.5 gives about (0.5, 0, 0).
            Vector3 offsetPosition = new Vector3(Mathf.Sin(Mathf.Deg2Rad*_spawnDirection), 0, Mathf.Cos(Mathf.Deg2Rad*_spawnDirection))*timeOffset;

            Transform enemyGO = _pool.Spawn(_lastItem, _worldPosition.AsVector3 + offsetPosition, Quaternion.Euler(0, _spawnDirection, 0));
            MovingEnemyBase enemy = enemyGO.GetComponent<MovingEnemyBase>();
            enemy.SetStartTimeOffset(timeOffset);
            enemy.SetStartDirection(_spawnDirection);
            enemy.SetSpeedMultiplier(_speedMultiplier);
            enemy.SetSpawnGroupName(_spawnGroupName);
            enemy.InitAndRun(_enemyPathLenght);

            return enemy;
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
