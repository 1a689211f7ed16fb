using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MiveRix;
using UnityEngine;
using _WildCity.Data;
using _WildCity.Enemies.Spawn;
using _WildCity.Map;
using _WildCity.Procedual;
using _WildCity.Procedual.Sections;
using _WildCity.Procedual.Sections.Gameplay;
using Xunit;

namespace Tests
{
    public class LevelTests : GameTest
    {
        static List<Section> Sections
        {
            get { return MapManager.Instance.SectionMap.Sections; }
        }

        static List<Section> Game(int level)
        {
            PlayerInventory.ClearEvents();
            PlayerInventory.Load();
            Type("scene game " + level);
            Type("wait 1");
            Assert.True(MapManager.Instance.LevelGenerationDone);
            return Sections;
        }

        static string Plan(IEnumerable<Section> sections)
        {
            return string.Join(",", sections.Select(s => s.GetType().Name + "@" + s.LogicalStartPosition));
        }

        /// <summary>Every element of the level: the tiles' stacks and what occupies them.</summary>
        internal static List<object> Elements(GameplayLayout layout)
        {
            var tiles = (Dictionary<Point, MapElement>) typeof(GameplayLayout)
                .GetField("_elements", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(layout);
            var all = new List<object>();
            foreach (var bottom in tiles.Values)
            {
                all.AddRange(bottom.CollisionObjectsOnMe);
                for (var e = bottom; e != null; e = e.OnTopOfMe)
                    all.Add(e);
            }
            return all.Distinct().ToList();
        }

        [Fact]
        public void J17_LevelIsBuiltFromItsNumber_TutorialZooCurvesBiomesChillAndEnd_SameSeedSameLevel()
        {
            var zoo = Game(0);
            Assert.Equal(100, MapManager.Instance.LevelLength);
            Assert.IsType<StartSection>(zoo[0]);
            Assert.IsType<BlockerSectionFirst>(zoo[1]);
            Assert.IsType<ZooEscapeSection>(zoo.Last());
            Assert.True(zoo.Last().LogicalStartPosition >= 97);
            Assert.DoesNotContain(zoo, s => s is CurveSection);

            var first = Game(1);
            Assert.Contains(first, s => s is CurveSection);
            Assert.IsType<EndSection>(first.Last());

            var twelve = Plan(Game(12));
            Assert.Equal(172, MapManager.Instance.LevelLength);
            Assert.Contains(Sections, s => s is BiomeTransitionSection);
            Assert.Contains(Sections, s => s is ChillSection);
            Assert.Contains(Sections, s => s is AfterCurveSection);
            Assert.True(CurveMap.Instance.Curves.Count > 2);
            Assert.Equal(twelve, Plan(Game(12)));

            var other = new SectionMap();
            MapManager.Instance.StartCoroutine(LevelGenerator.Generate(new ProcedualLevelParameters(12, 99, true), other, new GameplayLayout()));
            Type("wait 1");
            Assert.NotEqual(twelve, Plan(other.Sections));
        }

        [Fact]
        public void J18_SectionsHoldBlockersSpawnersCoinsDiamondsBoxesPowerupsAndGraphics()
        {
            PlayerInventory.ClearEvents();
            PlayerInventory.Load();
            PlayerInventory.GetAnimalInfo(AnimalType.Tiger).Level = 4;
            PlayerInventory.GetAnimalInfo(AnimalType.Tiger).Stamina = 5;
            PlayerInventory.AddPowerup(PowerupType.Shield);
            PlayerInventory.AddPowerup(PowerupType.Dash);
            Type("scene game 12");
            Type("wait 1");
            var all = Elements(MapManager.Instance.GameplayLayout);
            Assert.Contains(all, e => e is MapElementBlocker);
            Assert.Contains(all, e => e is PlayerKillCollisionObject);
            Assert.Contains(all, e => e is EnemySpawnerBase);
            Assert.Equal(Mathf.RoundToInt(172 * 0.2f), all.Count(e => e is MapElementCoin && !(e is MapElementDiamond)));
            Assert.Equal((172 - 50) / 50 + 1, all.Count(e => e is MapElementDiamond));
            var boxes = all.OfType<MapElementBox>().Select(b => CurveMap.Instance.GetLogicalPositionForStreetWorlPos(Pos(b))).OrderBy(r => r).ToList();
            Assert.Equal(2, boxes.Count);
            Assert.True(boxes[1] - boxes[0] > 25);
            Assert.Equal(PlayerInventory.GetAnimalInfo(AnimalType.Tiger).PowerupAmount, all.OfType<MapElementPowerup>().Count());
            Assert.Contains("Blocker(Clone)", Type("show ObjectsPool"));

            Game(0);
            all = Elements(MapManager.Instance.GameplayLayout);
            Assert.DoesNotContain(all, e => e is MapElementCoin || e is MapElementBox);
            Game(3);
            Assert.Contains(Elements(MapManager.Instance.GameplayLayout), e => e is MapElementBox);
        }

        static Point Pos(MapElement element)
        {
            return (Point) typeof(MapElement).GetField("_worldPosition", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(element);
        }

        [Fact]
        public void LevelLengthGrowsWithTheLevelUpToTheHardestLevel()
        {
            Assert.Equal(100, DifficultyManager.GetLevelLengthForLevel(0));
            Assert.Equal(250, DifficultyManager.GetLevelLengthForLevel(25));
            Assert.Equal(400, DifficultyManager.GetLevelLengthForLevel(50));
            Assert.Equal(400, DifficultyManager.GetLevelLengthForLevel(80));
        }
    }
}
