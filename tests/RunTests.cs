/*
 * Plays the game scene through taps, swipes and direct calls and checks hopping, coins, the camera
 * following and turning at a curve, the end of a level, deaths by blockers, kill tiles, enemies
 * and water, and how enemies spawn, move, queue, collide, patrol and go back to their pool. Game
 * loads a level and waits for its map to be generated, Step sends one input and waits for the hop,
 * and WalkTo hops ahead row by row along the free path. Map points use X along the run and Y
 * across it, matching world x and z. Spawn and Spawner place enemies or spawners directly through
 * the pool and MapManager.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AdvancedInspector;
using UnityEngine;
using _WildCity;
using _WildCity.Enemies;
using _WildCity.Enemies.Spawn;
using _WildCity.Map;
using _WildCity.Procedual;
using _WildCity.Procedual.Sections;
using Xunit;

namespace Tests
{
    public class RunTests : GameTest
    {
        static Player Player
        {
            // The property shares its type's name, so Player.Instance inside it still binds to the
            // type's static member.
            get { return Player.Instance; }
        }

        static Point Tile
        {
            // The tile under the player, from MapManager.GetMapPos.
            get { return MapManager.GetMapPos(Player.transform); }
        }

        /// <summary>The level with a fresh inventory: no power-ups on the way.</summary>
        static void Game(int level)
        {
            PlayerInventory.ClearEvents();
            PlayerInventory.Load();
            Type("scene game " + level);
            // Waits at most 100 × 0.1 s = 10 s for generation; if it never ends the test carries
            // on and fails in its asserts.
            for (int i = 0; i < 100 && !MapManager.Instance.LevelGenerationDone; i++)
                Type("wait 0.1");
            Type("wait 0.5");
        }

        static void Step(string line)
        {
            Type(line);
            // 0.2 s lets the hop finish before the next input or assert.
            Type("wait 0.2");
        }

        /// <summary>The player's column in the section of its row.</summary>
        static int Column(Section section)
        {
            // Tries each section-local x in the player's row until its world tile equals Tile;
            // First throws when none matches.
            return section.GetAllXPositions().First(x => section.GetWorldPosition(new Point(x, Player.LogicalPosition - section.LogicalStartPosition)) == Tile);
        }

        /// <summary>Hops along the sections' free player path until the row is reached, stepping aside
        /// where the path runs into a blocker.</summary>
        static void WalkTo(int row)
        {
            // At most 3 × row steps, so a walk that keeps swiping sideways still ends; it also
            // stops once the row is reached or the player dies.
            for (int steps = 0; steps < 3 * row && Player.LogicalPosition < row && !Player.IsDead; steps++)
            {
                var section = MapManager.Instance.SectionMap.GetSectionForLogicalPosition(Player.LogicalPosition);
                var ahead = MapManager.Instance.GetElementAt(MapManager.GetMapPos(Player.transform.position + Player.DistanceAxis));
                // Keeps the free path points in the player's row, counted from the section start;
                // outside any section the path is empty and column 0 is assumed.
                var path = section == null ? new Point[0] : section.GetFreePlayerPath().Where(p => p.Y == Player.LogicalPosition - section.LogicalStartPosition).ToArray();
                int column = path.Length == 0 ? 0 : Column(section);
                // If the path's last point in this row is in another column the player swipes
                // towards it; otherwise it taps forward, or swipes right when the tile ahead is
                // not walkable.
                if (path.Length > 0 && path.Last().X != column)
                    Step(path.Last().X > column ? "swipe right" : "swipe left");
                else
                    Step(ahead != null && !ahead.TopMost.IsWalkable ? "swipe right" : "tap");
            }
        }

        [Fact]
        public void J19_TapAndSwipeHop_CoinsCount_CameraFollowsAndTurns_TheEndFinishesTheRun()
        {
            Game(1);
            var camera = Camera.main.transform.position;
            Step("tap");
            // The first tap lands on tile (0,0), row 0; a left swipe moves to Y 1 and a right one
            // back.
            Assert.Equal(new Point(0, 0), Tile);
            Assert.Equal(0, Player.LogicalPosition);
            Step("swipe left");
            Assert.Equal(new Point(0, 1), Tile);
            Step("swipe right");

            var coin = new MapElementCoin();
            MapManager.Instance.AddElement(coin, new Point(1, 0));
            // CollisionManualEnter registers the coin on its tile, so the next hop onto (1,0)
            // collects it and the run counter shows 1.
            MapManager.Instance.CollisionManualEnter(coin, new Point(1, 0));
            Step("tap");
            Assert.Equal(1, ScoreManager.Instance.Coins);
            Assert.Equal("1", GameObject.Find("Canvas/RunCoins").GetComponent<UnityEngine.UI.Text>().text);

            var curve = CurveMap.Instance.Curves[1];
            WalkTo(curve.LogicalStartPosition);
            // Walking to the curve has carried the camera more than 30 units along x.
            Assert.True(Camera.main.transform.position.x > camera.x + 30);
            // Swipes left, at most 10 times, until the player is two rows past the curve's start;
            // then the camera follows that curve and hops go along z.
            for (int i = 0; i < 10 && Player.LogicalPosition <= curve.LogicalStartPosition + 1; i++)
                Step("swipe left");
            Assert.Same(curve, CameraController.Instance.CurrentCurve);
            Assert.Equal(Vector3.forward, Player.DistanceAxis);
            Type("wait 1");
            // A second later the camera's yaw is 10 degrees, to one decimal place.
            Assert.Equal(10f, Camera.main.transform.eulerAngles.y, 1);

            WalkTo(MapManager.Instance.LevelLength - 1);
            Type("wait 0.2");
            Assert.False(Player.IsDead);
            var end = Tile;
            // On the last row a tap does not move the player; it ends the run and level 1 counts
            // as reached.
            Step("tap");
            Assert.Equal(end, Tile);
            Assert.Equal(1, CloudOnce.CloudVariables.LevelReached);
        }

        [Fact]
        public void J19_BlockersStop_KillTilesKill()
        {
            Game(1);
            Step("tap");
            // A blocker on (1,0) keeps the tap from moving the player off (0,0).
            MapManager.Instance.AddElement(new MapElementBlocker(_WildCity.Procedual.GraphicsSections.BiomeType.City, false), new Point(1, 0));
            Step("tap");
            Assert.Equal(new Point(0, 0), Tile);
            // A kill object with reason Sewer on (0,1) kills the player on landing there, and the
            // player stays on that tile.
            MapManager.Instance.CollisionManualEnter(new PlayerKillCollisionObject(KillReason.Sewer), new Point(0, 1));
            Step("swipe left");
            Assert.True(Player.IsDead);
            Assert.Equal(new Point(0, 1), Tile);
        }

        [Fact]
        public void J19_AnEnemyKillsThePlayer()
        {
            Game(1);
            Step("tap");
            var spawner = new EnemySpawnerSingle();
            spawner.Group = Resources.Load<MovingSpawnGroup>("SpawnGroups/Cars");
            spawner.Init(180, SectionDirection.Right, new RangeFloat(9, 9), 20, 0, true, 4, new RangeInt(-100, 100));
            MapManager.Instance.AddElement(spawner, new Point(0, 3));
            Type("wait 2");
            // Within 2 s a car from the spawner at (0,3) reaches the player on (0,0) and kills it.
            Assert.True(Player.IsDead);
        }

        static T Spawn<T>(string prefab, Point tile, float direction) where T : MovingEnemyBase
        {
            // Takes an instance from the "Enemies" pool, sets its direction and double speed, and
            // only then starts it with InitAndRun(20).
            var enemy = PathologicalGames.PoolManager.Pools["Enemies"].Spawn(Resources.Load<GameObject>("Enemies/" + prefab), tile.AsVector3, Quaternion.identity).GetComponent<T>();
            enemy.SetStartDirection(direction);
            enemy.SetSpeedMultiplier(2);
            enemy.InitAndRun(20);
            return enemy;
        }

        static EnemySpawnerSingle Spawner(string group, Point tile, float direction, float every)
        {
            var spawner = new EnemySpawnerSingle();
            spawner.Group = Resources.Load<MovingSpawnGroup>("SpawnGroups/" + group);
            // RangeFloat(every, every) gives a fixed spawn interval of every seconds.
            spawner.Init(direction, SectionDirection.Right, new RangeFloat(every, every), 30, 0, false, 4, new RangeInt(-100, 100));
            MapManager.Instance.AddElement(spawner, tile);
            return spawner;
        }

        [Fact]
        public void J20_EnemiesSpawnAndRun_APlatformCarriesThePlayerOverTheRiverAndReleasesIt()
        {
            Game(20);
            // Level 20 supplies the enemy mix: after walking to row 10 a snake, a horde and an
            // ostrich exist, and the horde and ostrich move within half a second.
            WalkTo(10);
            Type("wait 1");
            var enemies = Object.FindObjectsOfType<MovingEnemyBase>().ToList();
            var start = enemies.ToDictionary(e => e, e => e.transform.position);
            Assert.Contains(enemies, e => e is _WildCity.Enemies.Snake.Snake);
            Assert.Contains(enemies, e => e.name.StartsWith("Horde("));
            Assert.Contains(enemies, e => e.name.StartsWith("Ostrich("));
            Type("wait 0.5");
            Assert.All(enemies.Where(e => e.name.StartsWith("Horde(") || e.name.StartsWith("Ostrich(")), e => Assert.NotEqual(start[e], e.transform.position));

            Game(13);
            // In level 13 row 16 is a river; the player waits on the row before it.
            var river = MapManager.Instance.SectionMap.GetSectionForLogicalPosition(16);
            Assert.IsType<RiverSection>(river);
            WalkTo(river.LogicalStartPosition - 1);
            Assert.Contains(Object.FindObjectsOfType<MovingEnemyBase>(), e => e is Aperoller);
            var ahead = Player.transform.position + Vector3.right;
            MovingPlatform platform = null;
            // Polls every 0.05 s, at most 200 times or 10 s, for a platform within 0.3 of the tile
            // ahead.
            for (int i = 0; i < 200 && platform == null; i++)
            {
                Type("wait 0.05");
                platform = Object.FindObjectsOfType<MovingPlatform>().FirstOrDefault(p => Vector3.Distance(p.transform.position, ahead) < 0.3f);
            }
            Step("tap");
            Assert.False(Player.IsDead);
            Assert.True(Player.SamePlatform(platform));
            // The z offset to the platform stays the same to three decimals half a second later,
            // so the player rides along, and its z has left the tile it jumped to.
            var carried = Player.transform.position.z - platform.transform.position.z;
            Type("wait 0.5");
            Assert.Equal(carried, Player.transform.position.z - platform.transform.position.z, 3);
            Assert.NotEqual(ahead.z, Player.transform.position.z, 1);
            // Swiping down hops off the platform back onto the row before the river.
            Step("swipe down");
            Assert.False(Player.SamePlatform(platform));
            Assert.Equal(river.LogicalStartPosition - 1, Player.LogicalPosition);
        }

        [Fact]
        public void CarsStopAtAStopZoneAndQueueBehindEachOther()
        {
            Game(1);
            // A stop zone at x 5 and a spawner at (5,5) sending a car every second towards it.
            new GameObject("StopZone", typeof(CarStopZone)).transform.position = new Vector3(5, 0, 0);
            Spawner("Cars", new Point(5, 5), 180, 1);
            Type("wait 4");
            var cars = Object.FindObjectsOfType<Car>().OrderBy(c => c.transform.position.z).ToList();
            Assert.True(cars.Count >= 3);
            Assert.All(cars.Take(3), c => Assert.True(c.Destroyed));
            // After 4 s the three cars with lowest z wait one tile apart at z 0, 1 and 2, and the
            // queue makes (5,1) unwalkable.
            Assert.Equal(new[] { 0f, 1f, 2f }, cars.Take(3).Select(c => Mathf.Round(c.transform.position.z)).ToArray());
            Assert.False(MapManager.Instance.GetElementAt(new Point(5, 1)).TopMost.IsWalkable);
        }

        [Fact]
        public void HeavierDestroysLighter_SameSpawnGroupPasses_ABlockerRefusesLighterEnemies()
        {
            Game(1);
            var crab = Spawn<Crab>("Crab", new Point(3, 0), 0);
            crab.SetParameters(new Crab.CrabParameters(0.5f, 2));
            var car = Spawn<Car>("Car", new Point(3, 3), 0);
            crab.SetSpawnGroupName("one");
            car.SetSpawnGroupName("one");
            // With the same spawn group name the crab lets the car pass and survives; with
            // different names it returns false and is destroyed, while the car entering the crab
            // is not.
            Assert.True(crab.CollisionObjectEntered(car));
            Assert.False(crab.Destroyed);
            car.SetSpawnGroupName("two");
            Assert.False(crab.CollisionObjectEntered(car));
            Assert.True(crab.Destroyed);
            Assert.True(car.CollisionObjectEntered(crab));
            Assert.False(car.Destroyed);

            var blocker = new MapElementBlocker(_WildCity.Procedual.GraphicsSections.BiomeType.City, false);
            MapManager.Instance.AddElement(blocker, new Point(4, 2));
            blocker.Activate();
            var monkey = Spawn<Car>("Monkey", new Point(4, 4), 0);
            // A lighter enemy entering an active blocker's tile is destroyed and not left on the
            // tile.
            MapManager.Instance.CollisionManualEnter(monkey, new Point(4, 2));
            Assert.True(monkey.Destroyed);
            Assert.DoesNotContain(monkey, MapManager.Instance.GetElementAt(new Point(4, 2)).CollisionObjectsOnMe);
            var elephant = Spawn<Car>("Elephant", new Point(4, 4), 0);
            MapManager.Instance.CollisionManualEnter(elephant, new Point(4, 2));
            // For the heavier elephant the assert passes either when the blocker's instance has
            // been switched off or when nothing is left on top of the tile.
            Assert.Null(blocker._blockerPrefabInstance != null && !blocker._blockerPrefabInstance.gameObject.activeSelf ? null : MapManager.Instance.GetElementAt(new Point(4, 2)).OnTopOfMe);
        }

        [Fact]
        public void ACrabPatrolsItsPathAndTurnsBack_HidesWhenHit()
        {
            Game(1);
            var spawner = new PatrolingEnemySpawner<Crab.CrabParameters>(new Crab.CrabParameters(0.2f, 3));
            spawner.Group = Resources.Load<MovingSpawnGroup>("SpawnGroups/Crabs");
            spawner.Init(0, SectionDirection.Right, new RangeFloat(1, 1), int.MaxValue, 0, true, 2, new RangeInt(-100, 100));
            // The crab starts from side -3 with parameters 0.2 and 3 and a one-second spawn
            // interval.
            MapManager.Instance.AddElement(spawner, new Point(8, -3));
            Type("wait 0.5");
            var crab = Object.FindObjectOfType<Crab>();
            float far = -3;
            for (int i = 0; i < 40; i++)
            {
                Type("wait 0.1");
                far = Mathf.Max(far, crab.transform.position.z);
            }
            // Over four seconds the farthest z reached is 0, three tiles from the start, and by
            // then the crab is back below -0.5.
            Assert.Equal(0f, far, 0);
            Assert.True(crab.transform.position.z < -0.5f);
            crab.SetDestroyed();
            Assert.True(crab.Destroyed);
            // A hit hides the crab, and 1.2 s later it is no longer Destroyed.
            Type("wait 1.2");
            Assert.False(crab.Destroyed);
        }

        [Fact]
        public void APausedCrabStaysStillWhenItsSpeedChanges()
        {
            Game(1);
            var crab = Spawn<Crab>("Crab", new Point(8, -3), 0);
            crab.SetParameters(new Crab.CrabParameters(1, 2));
            // Waits until the crab reaches z -1, at most 40 × 0.05 s, then 0.1 s more, into its
            // pause there.
            for (int i = 0; i < 40 && crab.transform.position.z < -1; i++)
                Type("wait 0.05");
            Type("wait 0.1");
            crab.SetSpeedMultiplier(2);
            Type("wait 0.5");
            // Doubling the speed during the pause must not move it off z -1.
            Assert.Equal(-1f, crab.transform.position.z, 2);
        }

        [Fact]
        public void AStartOffsetShortensOnlyTheFirstHop_APooledCarForgetsItsStop_AWalkableTileMovesWithItsEnemy()
        {
            Game(1);
            var car = PathologicalGames.PoolManager.Pools["Enemies"].Spawn(Resources.Load<GameObject>("Enemies/Car"), new Vector3(3, 0, 0.3f), Quaternion.identity).GetComponent<Car>();
            car.SetStartTimeOffset(0.3f);
            car.SetStartDirection(0);
            car.SetSpeedMultiplier(2);
            car.InitAndRun(20);
            Type("wait 1");
            // Starting at z 0.3 with a 0.3 offset, the car is expected between z 3 and 6 after one
            // second, the offset shortening its first hop only.
            Assert.InRange(car.transform.position.z, 3, 6);

            car.EnterStopZone();
            Type("wait 0.5");
            Assert.True(car.Destroyed);
            // DestroyObject returns the car to the pool, so the next spawn gives back the same
            // instance, which must start without its old stop.
            car.DestroyObject();
            var again = Spawn<Car>("Car", new Point(3, 0), 0);
            Assert.Same(car, again);
            Type("wait 0.5");
            Assert.False(again.Destroyed);

            int walkable = LevelTests.Elements(MapManager.Instance.GameplayLayout).OfType<MapElementWalkable>().Count();
            var crab = Spawn<Crab>("Crab", new Point(8, -3), 0);
            crab.SetParameters(new Crab.CrabParameters(1, 3));
            // _placeWalkable is private and set through reflection on the crab's
            // CollisionPlaceHelper; the crab's movement then adds exactly one walkable element to
            // the layout.
            typeof(CollisionPlaceHelper).GetField("_placeWalkable", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(crab.GetComponentInChildren<CollisionPlaceHelper>(), true);
            Type("wait 1.5");
            Assert.Equal(walkable + 1, LevelTests.Elements(MapManager.Instance.GameplayLayout).OfType<MapElementWalkable>().Count());
        }

        [Fact]
        public async Task AConvoySpawnsWhereItsTimerRanOut_ASingleRunShorterThanThePathEndsItsPrespawn()
        {
            Game(1);
            var spawned = new List<float>();
            var zebras = Resources.Load<MovingSpawnGroup>("SpawnGroups/Zebras");
            var convoy = new EnemySpawnerConvoy { Group = zebras };
            convoy.Init(0, SectionDirection.Right, new RangeInt(2, 2), 3, new RangeFloat(1, 1), 1, 0, true, 2, new RangeInt(100, 100));
            MapManager.Instance.AddElement(convoy, new Point(8, -3));
            // Each spawned enemy's z is recorded; null reports are skipped.
            convoy.Spawned += e => { if (e != null) spawned.Add(e.transform.position.z); };
            convoy.StartSpawningFromCurve();
            Type("wait 3");
            Assert.Equal(3, spawned.Count);
            // Three zebras in 3 s, each within 0.2 of the spawner's side of -3.
            Assert.All(spawned, z => Assert.InRange(z, -3, -2.8f));

            var single = new EnemySpawnerConvoy { Group = zebras };
            single.Init(0, SectionDirection.Right, new RangeInt(2, 2), 30, new RangeFloat(1, 1), 1, 0, true, 2, new RangeInt(100, 100));
            MapManager.Instance.AddElement(single, new Point(9, -3));
            // The second convoy's prespawn runs on a pool thread; if it has not returned within 5
            // s, WhenAny yields the delay and the assert fails.
            var prespawn = Task.Run(() => single.StartSpawningFromCurve());
            Assert.Same(prespawn, await Task.WhenAny(prespawn, Task.Delay(5000)));
        }

        [Fact]
        public void ADestroyedMoneyVanLeavesCoins()
        {
            Game(1);
            var van = Spawn<MoneyVan>("MoneyVan", new Point(6, 0), 0);
            int before = LevelTests.Elements(MapManager.Instance.GameplayLayout).OfType<MapElementCoin>().Count();
            van.SetDestroyed();
            // Destroying the van adds at least two coins to the layout.
            Assert.True(LevelTests.Elements(MapManager.Instance.GameplayLayout).OfType<MapElementCoin>().Count() >= before + 2);
        }

        [Fact]
        public void InvincibilitySavesThePlayer_AndTheEnemyIsDestroyedInstead_OpenWaterDrowns()
        {
            Game(1);
            Step("tap");
            // With 0.5 s of respawn invincibility the car's kill is refused, and the car hitting
            // the player is destroyed instead.
            Player.SetInvincibility(0.5f, InvincibilityType.Respawn);
            var car = Spawn<Car>("Car", new Point(3, 0), 0);
            Assert.False(Player.Die(KillReason.Car, DeathAnims.Generic));
            Assert.True(car.CollisionObjectEntered(Player));
            Assert.True(car.Destroyed);
            // Once the invincibility is over, a tap into open water at (1,0) drowns the player.
            Type("wait 0.5");
            var water = new MapElementWater();
            MapManager.Instance.AddElement(water, new Point(1, 0));
            MapManager.Instance.CollisionManualEnter(water, new Point(1, 0));
            Step("tap");
            Assert.True(Player.IsDead);
        }
    }
}
