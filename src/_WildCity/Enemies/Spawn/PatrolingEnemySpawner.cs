using System.Collections.Generic;
using _WildCity.Procedual;
using AdvancedInspector;
using MiveRix;
using UnityEngine;
using RangeInt = AdvancedInspector.RangeInt;

namespace _WildCity.Enemies.Spawn
{
    /// <summary>
    /// Spawns patrolling enemies, handing each its patrol parameters. A patrolling enemy never
    /// walks out of its path, so it is taken away when the spawner's stop distance is reached.
    /// </summary>
    public class PatrolingEnemySpawner<T> : EnemySpawnerBase where T : EnemyParameters
    {
        private readonly T _parameters;
        private MovingSpawnGroup _spawnGroup;
        private GameObject _lastItem;
        private readonly List<MovingEnemyBase> _spawnedEnemies = new List<MovingEnemyBase>();

        public PatrolingEnemySpawner(T parameters)
        {
            _parameters = parameters;
        }

        public MovingSpawnGroup Group
        {
            get { return _spawnGroup; }
            set { _spawnGroup = value; }
        }

        /// <summary>
        /// Spawns one enemy that patrols for the spawner's whole life. With initWithTime its spawn
        /// waits a spawn time instead of the initial delay; spawnPause is added to the wait.
        /// </summary>
        public void Init(float direction, SectionDirection sectionDirection, RangeFloat spawnTime, int enemyPathLenght,
            float initialSpawnDelay, bool initWithTime = false, float spawnPause = 0)
        {
            float delay = (initWithTime ? UnityUtils.RandomBetween(spawnTime) : initialSpawnDelay) + spawnPause;
            Init(direction, sectionDirection, spawnTime, enemyPathLenght, delay, true, 1, new RangeInt(0, 0));
        }

        protected override List<MovingEnemyBase> Spawn()
        {
            _lastItem = _spawnGroup.GetRandomItem(_lastItem);

            Transform enemyGO = _pool.Spawn(_lastItem, _worldPosition.AsVector3, Quaternion.Euler(0f, _spawnDirection, 0f));
            MovingEnemyBase enemy = enemyGO.GetComponent<MovingEnemyBase>();
            var patrolingEnemy = enemy as PatrolingEnemy<T>;
            if (patrolingEnemy != null)
                patrolingEnemy.SetParameters(_parameters);
            enemy.SetStartDirection(_spawnDirection);
            enemy.SetSectionDirection(_sectionDirection);
            enemy.SetSpeedMultiplier(_speedMultiplier);
            enemy.SetSpawnGroupName(_spawnGroupName);
            enemy.InitAndRun(_enemyPathLenght);
            enemy.HurtPlayer = HurtPlayer;
            enemy.SpawnerId = GetPositionHash();
            _spawnedEnemies.Add(enemy);
            return new List<MovingEnemyBase> { enemy };
        }

        /// <summary>
        /// An enemy that went back to its pool may be in use by another spawner by now; only those
        /// still carrying this spawner's id are taken away.
        /// </summary>
        protected override void StopSpawn()
        {
            base.StopSpawn();
            foreach (MovingEnemyBase enemy in _spawnedEnemies)
            {
                if (enemy.isActiveAndEnabled && enemy.SpawnerId == GetPositionHash())
                    enemy.DestroyObject();
            }
            _spawnedEnemies.Clear();
        }
    }
}
