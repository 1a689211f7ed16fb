/*
 * Bursts a crate the first time the player enters its tile: it plays a sound and break particles,
 * takes itself off the map, then scatters coins and banana blockers over randomly chosen free
 * tiles ahead. Amounts are drawn between the easy and hard box settings of the coin spawner, and
 * each item hops from the crate's tile to its own. Items are placed only while free tiles remain,
 * so a crowded street gets fewer than were drawn, and no two items share a tile.
 */
using System.Collections.Generic;
using _WildCity.Procedual;
using MiveRix;
using PathologicalGames;
using ProceduralToolkit;
using UnityEngine;

namespace _WildCity.Map
{
    /// <summary>
    /// A crate on the player's path. When the player enters it, it bursts: coins and bananas hop
    /// out onto free tiles 2 to 4 rows ahead, more bananas the harder the level.
    /// </summary>
    public class MapElementBox : MapElementPrefabSpawnable, ICollisionObject
    {
        private GameObject _bananaPrefab;
        private AudioClip _coinCollectSound;
        private bool _opened;

        public CollisionObjectType CollisionObjectType
        {
            get { return CollisionObjectType.Coin; }
        }

        public void SetBananaPrefab(GameObject bananaPrefab)
        {
            _bananaPrefab = bananaPrefab;
        }

        public void SetCoinCollectSound(AudioClip coinCollectSound)
        {
            _coinCollectSound = coinCollectSound;
        }

        public bool CollisionObjectEntered(ICollisionObject other)
        {
            // _opened keeps a second entry from bursting the box again.
            if (other.CollisionObjectType == CollisionObjectType.Player && !_opened)
            {
                _opened = true;
                Open();
            }
            return true;
        }

        private void Open()
        {
            CoinSpawner spawner = CoinSpawner.Instance;
            CoinSpawner.BoxSpawningSettings settings = spawner.BoxSpawnSettings;
            Singleton<AudioManager>.Instance.PlayEffect(_collectionSound);
            if (settings.BoxDestroyParticlePrefab != null)
            {
                PoolManager.Pools["Particles"].Spawn(settings.BoxDestroyParticlePrefab, _worldPosition.AsVector3,
                    settings.BoxDestroyParticlePrefab.transform.rotation).Play();
            }

            // The prefab goes back to its pool, and the box leaves collisions and its tile before
            // any loot is placed.
            Despawn();
            MapManager.Instance.CollisionManualLeave(this, _worldPosition);
            MapManager.Instance.RemoveElement(this, _worldPosition);

            List<Point> freePoints = GetFreePointsAhead();
            int coins = DifficultyManager.GetRandom(spawner.EasyBoxSettings.CoinAmount, spawner.HardBoxSettings.CoinAmount);
            int bananas = DifficultyManager.GetRandom(spawner.EasyBoxSettings.BananaAmount,
                spawner.HardBoxSettings.BananaAmount, spawner.BoxBananaDifficultyCurve);

            for (int i = 0; i < coins && freePoints.Count > 0; i++)
            {
                Point point = TakeRandom(freePoints);
                var coin = new MapElementCoin();
                // The coin takes the crate's street direction. AnimateFrom is set before the coin
                // is on the map, so its hop starts once its prefab spawns.
                coin.SetPrefab(spawner.CoinPrefab, _coinCollectSound, _direction);
                coin.AnimateFrom(_worldPosition);
                MapManager.Instance.AddElement(coin, point);
                MapManager.Instance.CollisionManualEnter(coin, point);
                SpawnFlyParticles(settings.CoinFlyParticlePrefab);
            }

            for (int i = 0; i < bananas && freePoints.Count > 0; i++)
            {
                Point point = TakeRandom(freePoints);
                var banana = new BananaBlocker(_bananaPrefab.GetComponent<BlockerPrefab>());
                MapManager.Instance.AddElement(banana, point);
                // Bananas only register their removal, so the prefab is shown here.
                banana.Activate();
                // The hop runs as a coroutine on the map manager and moves the banana's blocker
                // prefab from the crate to its tile; it ends early if that prefab is deactivated.
                MapManager.Instance.StartCoroutine(Jump(banana.GetBlockerPrefab().transform, _worldPosition.AsVector3,
                    point.AsVector3));
                SpawnFlyParticles(settings.BananaFlyParticlePrefab);
            }
        }

        /// <summary>
        /// Free street tiles 2 to 4 rows ahead of the box.
        /// </summary>
        private List<Point> GetFreePointsAhead()
        {
            var freePoints = new List<Point>();
            SectionMap sectionMap = MapManager.Instance.SectionMap;
            // Rows 2, 3 and 4 past the box; rows with no section are skipped.
            for (int row = _logicalPositionAbsolute + 2; row < _logicalPositionAbsolute + 5; row++)
            {
                Section section = sectionMap.GetSectionForLogicalPosition(row);
                if (section == null)
                    continue;
                // Columns run across the street centred on zero, from -width/2 up to but not
                // including width/2. A width of 6 gives -3 to 2, and a width of 5 gives -2 to 1,
                // since integer division truncates toward zero.
                for (int x = -section.StreetWidth / 2; x < section.StreetWidth / 2; x++)
                {
                    // Section coordinates are the column and the row relative to the section's
                    // first row, converted to a world tile.
                    Point point = section.GetWorldPosition(new Point(x, row - section.LogicalStartPosition));
                    if (MapManager.Instance.IsFree(point))
                        freePoints.Add(point);
                }
            }
            return freePoints;
        }

        private static Point TakeRandom(List<Point> points)
        {
            Point point = points.GetRandom();
            // Removing the chosen point keeps it from being handed out twice.
            points.Remove(point);
            return point;
        }

        private void SpawnFlyParticles(ParticleSystem prefab)
        {
            if (prefab != null)
                PoolManager.Pools["Particles"].Spawn(prefab, _worldPosition.AsVector3, prefab.transform.rotation).Play();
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
