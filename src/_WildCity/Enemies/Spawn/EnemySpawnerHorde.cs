/*
 * Builds the base spawner's Spawn step as a block of moving enemies laid out in lanes and rows,
 * plus optional enemies at the block's middle that do not hurt the player. Init stores the lane
 * count, the horde length range and the side before forwarding to the base Init. SetPositions then
 * derives the middle position from the lane count and the section direction. Spawn picks prefabs
 * from the group, avoiding repeats, and places each enemy on a grid cell offset from the world
 * position. When an audio prefab is given, Spawn also adds one at the middle.
 */
using AdvancedInspector;
using UnityEngine;
using System.Collections.Generic;
using MiveRix;
using _WildCity.Procedual;
using RangeInt = AdvancedInspector.RangeInt;

namespace _WildCity.Enemies.Spawn
{
    public class EnemySpawnerHorde : EnemySpawnerBase
    {
        protected MovingSpawnGroup _spawnGroup;
        protected GameObject _lastItem;
        private bool _didSpawn;
        private int _lanes;
        private RangeInt _hordeLength;
        private bool _spawnFromLeft;
        private Vector3 _prespawnPosition;
        private MovingEnemyBase _audioPrefab;

        public MovingSpawnGroup Group
        {
            get { return _spawnGroup; }
            set { _spawnGroup = value; }
        }

        public void Init(float direction, SectionDirection sectionDirection, RangeFloat spawnTime, int enemyPathLenght,
            float initialSpawnDelay, bool onlyOnce, float speedMultiplier, RangeInt spawnDistance, int lanes, RangeInt hordeLength, bool spawnFromLeft, 
            bool useTopEdgeForSpawnStop = false, float preSpawnEventTime = 0, MovingEnemyBase audioEnemyPrefab = null)
        {
            _spawnFromLeft = spawnFromLeft;
            _hordeLength = hordeLength;
            _lanes = lanes;
            // Horde fields are set before the base Init; the audio prefab is stored after it.
            Init(direction, sectionDirection, spawnTime, enemyPathLenght, initialSpawnDelay, onlyOnce, speedMultiplier, spawnDistance, useTopEdgeForSpawnStop, preSpawnEventTime);
            _audioPrefab = audioEnemyPrefab;
        }

        public override void SetPositions(Map.Point worldPos, int logicalPos)
        {
            base.SetPositions(worldPos, logicalPos);
            // Half the lane count, so 4 lanes give 2; the offset goes along x when the section
            // faces Right and along z otherwise.
            float laneOfSet = _lanes / 2f;
            Vector3 laneOffset = Vector3.zero;
            if (_sectionDirection == SectionDirection.Right)
            {
                laneOffset.x = laneOfSet;
            }
            else
            {
                laneOffset.z = laneOfSet;
            }

            // SpawnMiddle and SpawnAudio read this position, so SetPositions must run after Init
            // and before either of them.
            _prespawnPosition = _worldPosition + laneOffset;
        }

        protected override List<MovingEnemyBase> Spawn()
        {
            List<MovingEnemyBase> spawnedEnemies = new List<MovingEnemyBase>();
            Vector3 startPos = _worldPosition;
            // One row count is drawn per Spawn call and shared by all lanes.
            int hordeLenght = UnityUtils.RandomBetween(_hordeLength);

            for (int x = 0; x < _lanes; x++)
            {
                for (int z = 0; z < hordeLenght; z++)
                {
                    // With more than two lanes, the two outer lanes skip their first row; for
                    // example, 4 lanes by 3 rows give 12 − 2 = 10 enemies.
                    if (_lanes > 2)
                    {
                        if (x == 0 || x == _lanes - 1)
                        {
                            if (z == 0)
                            {
                                continue;
                            }
                        }
                    }
                    Vector3 relativPosOffset = new Vector3(x, 0f, z);
                    // Facing Right, lanes run along x and rows along z, with rows going positive
                    // when spawning from the left. Otherwise lanes run along z and rows along x,
                    // with rows going negative when spawning from the left.
                    if (_sectionDirection == SectionDirection.Right)
                    {
                        relativPosOffset.x = x;
                        if (_spawnFromLeft)
                        {
                            relativPosOffset.z = z;
                        }
                        else
                        {
                            relativPosOffset.z = -z;
                        }
                    }
                    else
                    {
                        relativPosOffset.z = x;
                        if (_spawnFromLeft)
                        {
                            relativPosOffset.x = -z;
                        }
                        else
                        {
                            relativPosOffset.x = z;
                        }
                    }

                    _lastItem = _spawnGroup.GetRandomItem(_lastItem);

                    Transform enemyGO = _pool.Spawn(_lastItem, startPos + relativPosOffset,
                        Quaternion.Euler(0, _spawnDirection, 0));
                    MovingEnemyBase enemy = enemyGO.GetComponent<MovingEnemyBase>();
                    enemy.SetStartDirection(_spawnDirection);
                    enemy.SetSectionDirection(_sectionDirection);
                    enemy.SetSpeedMultiplier(_speedMultiplier);
                    enemy.SetSpawnGroupName(_spawnGroupName);
                    enemy.InitAndRun(_enemyPathLenght);
                    enemy.HurtPlayer = HurtPlayer;
                    // A random horizontal jitter of at most 0.15 units; zeroing y keeps each enemy
                    // on its plane.
                    Vector3 graphicOffset = UnityEngine.Random.insideUnitSphere * 0.15f;
                    graphicOffset.y = 0;
                    enemy.SetGraphicOffset(graphicOffset);
                    spawnedEnemies.Add(enemy);
                    // Tags each enemy with this spawner's position hash.
                    enemy.SpawnerId = GetPositionHash();
                }
            }
            // Spawns the audio enemy once per Spawn call, after the whole block.
            SpawnAudio(_audioPrefab);

            return spawnedEnemies;
        }

        /// <summary>
        /// Spawns the given prefab at the block's middle; it never hurts the player and, unlike
        /// SpawnAudio, does no null check.
        /// </summary>
        public void SpawnMiddle(MovingEnemyBase preSpawningPrefab)
        {
            Transform enemyGO = _pool.Spawn(preSpawningPrefab.transform, _prespawnPosition, Quaternion.Euler(0, _spawnDirection, 0));
            MovingEnemyBase enemy = enemyGO.GetComponent<MovingEnemyBase>();
            enemy.SetStartDirection(_spawnDirection);
            enemy.SetSectionDirection(_sectionDirection);
            enemy.SetSpeedMultiplier(_speedMultiplier);
            enemy.SetSpawnGroupName(_spawnGroupName);
            enemy.InitAndRun(_enemyPathLenght);
            enemy.HurtPlayer = false;
        }
        private void SpawnAudio(MovingEnemyBase preSpawningPrefab)
        {
            // A null prefab means no audio enemy is spawned.
            if (preSpawningPrefab == null) return;
            Transform enemyGO = _pool.Spawn(preSpawningPrefab.transform, _prespawnPosition, Quaternion.Euler(0, _spawnDirection, 0));
            MovingEnemyBase enemy = enemyGO.GetComponent<MovingEnemyBase>();
            enemy.SetStartDirection(_spawnDirection);
            enemy.SetSectionDirection(_sectionDirection);
            enemy.SetSpeedMultiplier(_speedMultiplier);
            enemy.SetSpawnGroupName(_spawnGroupName);
            enemy.InitAndRun(_enemyPathLenght);
            enemy.HurtPlayer = false;
        }
    }
}
