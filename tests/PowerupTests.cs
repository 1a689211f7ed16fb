/*
 * Plays level 3 with chosen power-ups unlocked and checks how they are taken from the map, how
 * long they last by level, how a new one replaces or waits for the active one, which deaths each
 * absorbs, the slow motion time scale and the plan that spreads power-ups over a run. Game writes
 * the tutorial flags and inventory to storage before loading the game scene, which reads them
 * again on load. Most tests call PowerupManager.LaunchPowerUp directly, follow ActivePowerup and
 * cancel one still running at the end. Dispose puts the physics step back after each test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using _WildCity;
using _WildCity.Data;
using _WildCity.Map;
using _WildCity.PowerUp;
using _WildCity.Procedual;
using Xunit;

namespace Tests
{
    public class PowerupTests : GameTest, IDisposable
    {
        /// <summary>Slow motion's end sets the physics step from the game's base of 0.03; the stand-in
        /// starts at 0.02, and the other tests count on it.</summary>
        public new void Dispose()
        {
            Time.fixedDeltaTime = 0.02f;
            base.Dispose();
        }

        static PowerupManager Manager
        {
            get { return PowerupManager.Instance; }
        }

        /// <summary>Level 3 for a Tiger with stamina and these power-ups unlocked at that level, their
        /// tutorials seen (saved, as the game scene loads the inventory again).</summary>
        static void Game(int powerupLevel, params PowerupType[] types)
        {
            // For Shield alone this gives
            // {"TutorialsDone":["Tap","Swipe"],"PowerupTutorialsShown":["Shield"]} before the
            // Base64 encoding, so no tutorial interrupts the run.
            var shown = string.Join(",", types.Select(t => "\"" + t + "\""));
            CloudOnce.CloudVariables.TutorialsDone = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(
                "{\"TutorialsDone\":[\"Tap\",\"Swipe\"],\"PowerupTutorialsShown\":[" + shown + "]}"));
            CloudOnce.CloudVariables.LevelReached = 3;
            PlayerInventory.ClearEvents();
            // The inventory is reloaded after the saved flags change, then the power-ups are added
            // to it.
            PlayerInventory.Load();
            foreach (var type in types)
            {
                PlayerInventory.AddPowerup(type);
                // The level is set after AddPowerup and before Save so the stored info carries it.
                PlayerInventory.GetPowerupInfo(type).Level = powerupLevel;
            }
            PlayerInventory.Save();
            Type("scene game 3");
            Type("wait 1");
        }

        static bool Die(KillReason reason)
        {
            // Die returns false when the death was absorbed.
            return Player.Instance.Die(reason, DeathAnims.Generic);
        }

        [Fact]
        public void J21_HoppingOntoAPlacedPowerupLaunchesItShowsItsIconUntilItEndsAndCountsForTheBox()
        {
            Game(1, PowerupType.Shield);
            var placed = LevelTests.Elements(MapManager.Instance.GameplayLayout).OfType<MapElementPowerup>().ToList();
            // Level 3 places two power-ups on its map; the first one is used.
            Assert.Equal(2, placed.Count);
            var tile = LevelTests.Pos(placed[0]);

            // What the player's hop does when it reaches the tile.
            MapManager.Instance.CollisionMove(Player.Instance, MapManager.GetMapPos(Player.Instance.transform), tile);
            Assert.IsType<ShieldPowerup>(Manager.ActivePowerup);
            Assert.DoesNotContain(placed[0], LevelTests.Elements(MapManager.Instance.GameplayLayout));
            // Taking a power-up from the map counts as one use.
            Assert.Equal(1, CloudOnce.CloudVariables.PowerupsUsed);
            Type("wait 0.5");
            var ui = GameObject.Find("PowerupUI").GetComponent<CanvasGroup>();
            // "show PowerupUI" lists the panel's contents; while the shield runs its icon is there
            // and the panel is fully visible.
            Assert.Contains("Icon  [ShieldIcon]", Type("show PowerupUI"));
            Assert.Equal(1f, ui.alpha);

            // Three and a half seconds after launch the level 1 shield has ended and the panel has
            // faded out.
            Type("wait 3");
            Assert.Null(Manager.ActivePowerup);
            Assert.Equal(0f, ui.alpha);
        }

        [Fact]
        public void DurationComesFromThePowerupsLevel_LevelsPastTheListUseItsLastEntry()
        {
            Game(2, PowerupType.Shield);
            Manager.LaunchPowerUp(PowerupType.Shield);
            var shield = Manager.ActivePowerup;
            // At level 2 the shield lasts 4.5 s: still active at 4.3 s and gone by 4.7 s.
            Assert.Equal(4.5f, shield.Duration);
            Type("wait 4.3");
            Assert.Same(shield, Manager.ActivePowerup);
            Type("wait 0.4");
            Assert.Null(Manager.ActivePowerup);

            // Level 9 lies past the list of durations, so its last entry, 9 s, applies.
            PlayerInventory.GetPowerupInfo(PowerupType.Shield).Level = 9;
            Manager.LaunchPowerUp(PowerupType.Shield);
            Assert.Equal(9f, Manager.ActivePowerup.Duration);
            // Cancel ends it so no power-up outlives the test.
            Manager.ActivePowerup.Cancel();
        }

        [Fact]
        public void ANewPowerupCancelsTheActiveOne_DuringADashItWaitsForTheDashToEnd()
        {
            Game(1, PowerupType.Shield, PowerupType.SlowMotion, PowerupType.Dash);
            Manager.LaunchPowerUp(PowerupType.SlowMotion);
            Type("wait 1");
            // Launching Dash cancels the running slow motion, which puts timeScale back to 1.
            Manager.LaunchPowerUp(PowerupType.Dash);
            Assert.IsType<DashPowerup>(Manager.ActivePowerup);
            Assert.Equal(1f, Time.timeScale);

            var start = Player.Instance.transform.position;
            Manager.LaunchPowerUp(PowerupType.Shield);
            // A launch during a dash does not replace it; the shield is held back.
            Assert.IsType<DashPowerup>(Manager.ActivePowerup);
            Type("wait 2.2");
            // The dash carried the player exactly 5 tiles along x before the held-back shield took
            // over.
            Assert.Equal(start + Vector3.right * 5, Player.Instance.transform.position);
            Assert.IsType<ShieldPowerup>(Manager.ActivePowerup);
            // All three launches count, the held-back one included.
            Assert.Equal(3, CloudOnce.CloudVariables.PowerupsUsed);
            Manager.ActivePowerup.Cancel();
        }

        [Fact]
        public void ShieldTakesExactlyOneHit_RescueRingOneFallIntoWater_InvincibilityEveryHit()
        {
            Game(1, PowerupType.Shield, PowerupType.RescueRing, PowerupType.Invincibility);
            Manager.LaunchPowerUp(PowerupType.Invincibility);
            // Invincibility absorbs a car and water alike and stays active.
            Assert.False(Die(KillReason.Car));
            Assert.False(Die(KillReason.Water));
            Assert.IsType<InvincibilityPowerup>(Manager.ActivePowerup);

            Manager.LaunchPowerUp(PowerupType.RescueRing);
            // The rescue ring absorbs one fall into water and then ends.
            Assert.False(Die(KillReason.Water));
            Assert.Null(Manager.ActivePowerup);

            Manager.LaunchPowerUp(PowerupType.Shield);
            // The shield absorbs one car hit and ends, so the next hit kills.
            Assert.False(Die(KillReason.Car));
            Assert.Null(Manager.ActivePowerup);
            Assert.False(Player.Instance.IsDead);
            // The death itself goes on to the continue menu, which is not this test's part.
            Record.Exception(() => Die(KillReason.Car));
            Assert.True(Player.Instance.IsDead);
        }

        [Fact]
        public void ARescueRingOnTheMapIsFollowedByARiver_ItSavesOneFallIntoTheWater()
        {
            Game(1, PowerupType.RescueRing);
            // Takes the first placed power-up whose next row lies in a RiverSection.
            var tile = LevelTests.Elements(MapManager.Instance.GameplayLayout).OfType<MapElementPowerup>().Select(LevelTests.Pos)
                .First(p => MapManager.Instance.SectionMap.GetSectionForLogicalPosition(CurveMap.Instance.GetLogicalPositionForStreetWorlPos(p) + 1) is _WildCity.Procedual.Sections.RiverSection);
            MapManager.Instance.CollisionMove(Player.Instance, MapManager.GetMapPos(Player.Instance.transform), tile);
            Assert.IsType<RescueRingPowerup>(Manager.ActivePowerup);

            // Range(-3, 7) scans sides -3 to 3 on the river row, keeping open water with no moving
            // platform on it.
            var water = Enumerable.Range(-3, 7).Select(z => new Point(tile.X + 1, z)).Where(p =>
            {
                var element = MapManager.Instance.GetElementAt(p);
                return element.TopMost is MapElementWater && !element.CollisionObjectsOnMe.OfType<_WildCity.Enemies.MovingPlatform>().Any();
            }).ToList();
            MapManager.Instance.CollisionMove(Player.Instance, tile, water[0]);
            // The first fall is absorbed and uses the ring up; the second one kills, and the
            // continue menu is open 1.1 s later.
            Assert.False(Player.Instance.IsDead);
            Assert.Null(Manager.ActivePowerup);
            MapManager.Instance.CollisionMove(Player.Instance, water[0], water[1]);
            Assert.True(Player.Instance.IsDead);
            Type("wait 1.1");
            Assert.True(GameObject.Find("ContinueMenu").activeInHierarchy);
        }

        [Fact]
        public void SlowMotionSlowsTimeAndRestoresItAtTheEnd()
        {
            Game(1, PowerupType.SlowMotion);
            Manager.LaunchPowerUp(PowerupType.SlowMotion);
            Type("wait 2");
            // Two seconds in, time runs at about 0.3 of normal speed.
            Assert.InRange(Time.timeScale, 0.29f, 0.31f);
            // By 15 s the effect has ended and timeScale is back at 1.
            Type("wait 13");
            Assert.Null(Manager.ActivePowerup);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void ThePlanSpreadsTheAnimalsPowerupsEvenlyBetweenTheStartAndEndDistances()
        {
            Game(1, PowerupType.Shield);
            var tiger = PlayerInventory.GetAnimalInfo(AnimalType.Tiger);
            Func<List<int>> plan = () =>
            {
                // A fresh PowerupMap is built on each call, so it reflects the Tiger's current
                // level and stamina; GetNextPowerup returns null once the plan is used up and
                // first holds each power-up's row.
                var map = new PowerupManager.PowerupMap(200, 15, 20);
                var rows = new List<int>();
                for (var next = map.GetNextPowerup(); next != null; next = map.GetNextPowerup())
                    rows.Add(next.first);
                return rows;
            };
            tiger.Level = 4;
            // At Tiger level 4 five power-ups sit 41 rows apart, from 15 to 15 + 4 × 41 = 179; at
            // level 0 a single one sits at 97, the middle of that span, and no stamina means none
            // at all.
            Assert.Equal(new[] {15, 56, 97, 138, 179}, plan());
            tiger.Level = 0;
            Assert.Equal(new[] {97}, plan());
            tiger.Stamina = 0;
            Assert.Empty(plan());
        }
    }
}
