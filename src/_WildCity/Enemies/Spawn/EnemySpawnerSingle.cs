/*
 * Spawns one enemy per Spawn call at the spawner's world position, facing the spawn direction,
 * chosen from its moving spawn group. SetFixedPrespawnDistance switches on fixed-distance
 * prespawning and stores the distance, the maximum speed and the distance from the street in the
 * inherited fields.
 */
using UnityEngine;
using System.Collections.Generic;

namespace _WildCity.Enemies.Spawn
{
    public class EnemySpawnerSingle : EnemySpawnerBase
    {
        protected MovingSpawnGroup _spawnGroup;
        protected GameObject _lastItem;
        private bool _didSpawn;

        public MovingSpawnGroup Group
        {
            get { return _spawnGroup; }
            set { _spawnGroup = value; }
        }
        protected override List<MovingEnemyBase> Spawn()
        {
            // Passing the previous prefab stops entries marked NoDoubleSpawn from being chosen
            // twice in a row.
            _lastItem = _spawnGroup.GetRandomItem(_lastItem);

            Transform enemyGO = _pool.Spawn(_lastItem, _worldPosition.AsVector3, Quaternion.Euler(0f, _spawnDirection, 0f));
            MovingEnemyBase enemy = enemyGO.GetComponent<MovingEnemyBase>();
            enemy.SetStartDirection(_spawnDirection);
            enemy.SetSectionDirection(_sectionDirection);
            enemy.SetSpeedMultiplier(_speedMultiplier);
            enemy.SetSpawnGroupName(_spawnGroupName);
            enemy.InitAndRun(_enemyPathLenght);
            // Takes the spawner's HurtPlayer setting, and tags the enemy with the position hash,
            // as the horde spawner does.
            enemy.HurtPlayer = HurtPlayer;
            enemy.SpawnerId = GetPositionHash();
            // Returns a one-element list, matching the base Spawn's list return type.
            return new List<MovingEnemyBase>() { enemy };
        }
        public void SetFixedPrespawnDistance(int prespawnDistance, float maxSpeed, float distanceFromStreet)
        {
            _prespawnFixedDistance = true;
            _prespawnDistance = prespawnDistance;
            _speedMultiplierMax = maxSpeed;
            _distanceFromStreet = distanceFromStreet;
        }
    }
}
