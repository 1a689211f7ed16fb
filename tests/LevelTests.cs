/*
 * Checks procedural level generation: which sections a level number yields, what the sections
 * place on the map, level length, curves, chill sections and the order of gameplay modules. Game
 * reloads the inventory and calls Generate, which loads the game scene and polls
 * LevelGenerationDone. Plan turns a section list into a string that can be compared between runs.
 * Elements and Pos read private fields of the gameplay layout and of map elements through
 * reflection, and are internal so that other test classes can use them.
 */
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
            return Generate(level);
        }

        static List<Section> Generate(int level)
        {
            Type("scene game " + level);
            // At most 100 × 0.1 = 10 s of polling, then a final half-second wait whether or not
            // generation has finished.
            for (int i = 0; i < 100 && !MapManager.Instance.LevelGenerationDone; i++)
                Type("wait 0.1");
            Type("wait 0.5");
            return Sections;
        }

        static string Plan(IEnumerable<Section> sections)
        {
            // Type name and start position for each section, joined by commas; two plans are equal
            // only if every section matches in order.
            return string.Join(",", sections.Select(s => s.GetType().Name + "@" + s.LogicalStartPosition));
        }

        /// <summary>Every element of the level: the tiles' stacks and what occupies them.</summary>
        internal static List<object> Elements(GameplayLayout layout)
        {
            // _elements maps each point to the bottom element of its stack.
            var tiles = (Dictionary<Point, MapElement>) typeof(GameplayLayout)
                .GetField("_elements", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(layout);
            var all = new List<object>();
            foreach (var bottom in tiles.Values)
            {
                // Takes what collides with the bottom element, then walks up the stack through
                // OnTopOfMe; Distinct removes any element reached more than once.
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
            // Level 0 is 100 rows long, opens with the start and first blocker sections, and ends
            // in the zoo escape at row 97 or later, with no curves.
            Assert.Equal(100, MapManager.Instance.LevelLength);
            Assert.IsType<StartSection>(zoo[0]);
            Assert.IsType<BlockerSectionFirst>(zoo[1]);
            Assert.IsType<ZooEscapeSection>(zoo.Last());
            Assert.True(zoo.Last().LogicalStartPosition >= 97);
            Assert.DoesNotContain(zoo, s => s is CurveSection);

            var first = Game(1);
            Assert.Contains(first, s => s is CurveSection);
            Assert.IsType<EndSection>(first.Last());

            var ten = Plan(Game(10));
            Assert.Equal(160, MapManager.Instance.LevelLength);
            Assert.Contains(Sections, s => s is BiomeTransitionSection);
            Assert.Contains(Sections, s => s is ChillSection);
            Assert.Contains(Sections, s => s is AfterCurveSection);
            Assert.True(CurveMap.Instance.Curves.Count > 2);
            // Generating level 10 twice gives the same plan, so the level number alone fixes the
            // layout.
            Assert.Equal(ten, Plan(Game(10)));

            var other = new SectionMap();
            // A run with other parameters into a separate map, given 3 s as a coroutine, must give
            // a different plan.
            MapManager.Instance.StartCoroutine(LevelGenerator.Generate(new ProcedualLevelParameters(10, 99, true), other, new GameplayLayout(), new GenericGraphicsLayout()));
            Type("wait 3");
            Assert.NotEqual(ten, Plan(other.Sections));
        }

        [Fact]
        public void J18_SectionsHoldBlockersSpawnersCoinsDiamondsBoxesPowerupsAndGraphics()
        {
            PlayerInventory.ClearEvents();
            PlayerInventory.Load();
            // The tiger at level 4 sets how many powerup elements the level must hold.
            PlayerInventory.GetAnimalInfo(AnimalType.Tiger).Level = 4;
            PlayerInventory.AddPowerup(PowerupType.Shield);
            PlayerInventory.AddPowerup(PowerupType.Dash);
            int powerups = PlayerInventory.GetAnimalInfo(AnimalType.Tiger).PowerupAmount;
            Generate(12);
            var all = Elements(MapManager.Instance.GameplayLayout);
            Assert.Contains(all, e => e is MapElementBlocker);
            Assert.Contains(all, e => e is PlayerKillCollisionObject);
            Assert.Contains(all, e => e is EnemySpawnerBase);
            // These numbers assume level 12 is 172 rows: coins are 20% of that, round(34.4) = 34,
            // and diamonds (themselves coins, hence excluded above) number (172 - 50) / 50 + 1 = 3
            // with integer division.
            Assert.Equal(Mathf.RoundToInt(172 * 0.2f), all.Count(e => e is MapElementCoin && !(e is MapElementDiamond)));
            Assert.Equal((172 - 50) / 50 + 1, all.Count(e => e is MapElementDiamond));
            // Each box's world position is turned into a logical row along the curved street; the
            // two sorted rows must be more than 25 apart.
            var boxes = all.OfType<MapElementBox>().Select(b => CurveMap.Instance.GetLogicalPositionForStreetWorlPos(Pos(b))).OrderBy(r => r).ToList();
            Assert.Equal(2, boxes.Count);
            Assert.True(boxes[1] - boxes[0] > 25);
            Assert.Equal(powerups, all.OfType<MapElementPowerup>().Count());
            Assert.Contains("Blocker(Clone)", Type("show ObjectsPool"));
            // Mesh names from the first 20 units along x must include street, stripes, sidewalk,
            // ground and a building or tree.
            var meshes = MapManager.Instance.GraphicsLayout.Meshes.Where(m => m.Position.x < 20).Select(m => m.Mesh.name).ToList();
            Assert.Contains(meshes, m => m.EndsWith("Street"));
            Assert.Contains("VerticalStripes", meshes);
            Assert.Contains(meshes, m => m.StartsWith("Sidewalk"));
            Assert.Contains(meshes, m => m.EndsWith("Ground"));
            Assert.Contains(meshes, m => m == "House" || m == "Shop" || m == "Tower" || m == "Office" || m == "Tree");

            Game(0);
            all = Elements(MapManager.Instance.GameplayLayout);
            // Level 0 holds no coins or boxes, while level 3 does hold boxes.
            Assert.DoesNotContain(all, e => e is MapElementCoin || e is MapElementBox);
            Game(3);
            Assert.Contains(Elements(MapManager.Instance.GameplayLayout), e => e is MapElementBox);

            // Without a blocker fill to hold them, no box is placed and nothing fails.
            var noFills = new SectionMap();
            // This level's sections without the blocker fills; spawning coins into the same layout
            // again must not change the box count.
            noFills.Sections.AddRange(Sections.Where(s => !(s is BlockerFillSection)));
            int boxCount = Elements(MapManager.Instance.GameplayLayout).Count(e => e is MapElementBox);
            CoinSpawner.Instance.SpawnCoins(MapManager.Instance.GameplayLayout, noFills, MapManager.Instance.LevelLength);
            Assert.Equal(boxCount, Elements(MapManager.Instance.GameplayLayout).Count(e => e is MapElementBox));
        }

        internal static Point Pos(MapElement element)
        {
            return (Point) typeof(MapElement).GetField("_worldPosition", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(element);
        }

        [Fact]
        public void LevelLengthGrowsWithTheLevelUpToTheHardestLevel()
        {
            // These values, and the 160 and 172 used above, fit 100 + 6 × level, held at 400 from
            // level 50.
            Assert.Equal(100, DifficultyManager.GetLevelLengthForLevel(0));
            Assert.Equal(250, DifficultyManager.GetLevelLengthForLevel(25));
            Assert.Equal(400, DifficultyManager.GetLevelLengthForLevel(50));
            Assert.Equal(400, DifficultyManager.GetLevelLengthForLevel(80));
        }

        [Fact]
        public void ACurvesRelativePositionIsTheSidewaysOffsetAndTheLogicalPosition()
        {
            foreach (var direction in new[] { SectionDirection.Right, SectionDirection.Left })
            {
                // For both directions, x must equal the sideways offset and z the logical
                // position.
                var curve = new Curve(new Point(10, 3), 100, direction, 5, null);
                var world = new Vector3(15, 0, 5);
                var relative = curve.GetRelativePosition(world);
                Assert.Equal(curve.GetHorizontalOffset(world), relative.x);
                Assert.Equal(curve.GetLogicalPositionFloat(world), relative.z);
            }
        }

        [Fact]
        public void CurvesKeepAwayFromTheLevelEndAndFromBiomeSwitches()
        {
            Game(12);
            var map = MapManager.Instance.SectionMap;
            var parameters = MapManager.Instance.Parameters;
            var biomes = ScriptableSingleton<BiomeGenerator>.Instance.CurrentBiomeMap;
            // border is the first row whose biome differs from the row before it, searched from
            // rows 1 to 171.
            int border = Enumerable.Range(1, 171).First(r => biomes.GetForPosition(r) != biomes.GetForPosition(r - 1));
            // Sets the shared ContinuousParameters to the row before CheckCurve reads them; the
            // values it leaves, such as DistanceToNextCurve, are read from the same shared object
            // afterwards.
            Func<int, bool> check = row =>
            {
                SectionMap.ContinuousParameters = new ContinuousParameters(parameters) { LogicalPosition = row };
                return CurveManager.CheckCurve(parameters, map);
            };

            // 14 rows before the end is refused and pushes the next curve past the end; 5 rows
            // before a biome switch is refused with the next curve 10 rows on; 20 rows after is
            // accepted and a CurveSection is added.
            Assert.False(check(172 - 14));
            Assert.True(SectionMap.ContinuousParameters.DistanceToNextCurve > 172);
            Assert.False(check(border - 5));
            Assert.Equal(10, SectionMap.ContinuousParameters.DistanceToNextCurve);
            Assert.True(check(border + 20));
            Assert.IsType<CurveSection>(map.Sections.Last());
            // A fresh level 12 has no curve in its last 15 rows or within 15 rows of the border.
            Assert.DoesNotContain(Game(12).Where(s => s is CurveSection), c => c.LogicalStartPosition > 172 - 15 || Math.Abs(c.LogicalStartPosition - border) < 15);
        }

        [Fact]
        public void ChillSectionsComeAtTheirDistanceAndNotNearTheEnd()
        {
            var settings = ScriptableSingleton<DifficultySettings>.Instance;
            foreach (var level in new[] { 0, 10 })
            {
                var chill = Game(level).Where(s => s is ChillSection).Select(s => s.LogicalStartPosition).ToList();
                Assert.NotEmpty(chill);
                // min is the low end of the chill distance range; the first chill starts past it,
                // each gap between neighbours is at least it (Zip pairs each start with the next),
                // and every chill starts more than 15 rows before the end.
                var min = DifficultyManager.GetRange(settings.EasyChillSectionDistance, settings.HardChillSectionDistance).min;
                Assert.True(chill[0] > min);
                Assert.All(chill.Zip(chill.Skip(1), (a, b) => b - a), gap => Assert.True(gap >= min));
                Assert.All(chill, c => Assert.True(c < MapManager.Instance.LevelLength - 15));
            }
        }

        /// <summary>
        /// Adds its Priority to a static list when generated, so the call order can be read after
        /// Fill.
        /// </summary>
        class Recorder : IGameplayModule
        {
            public static readonly List<int> Order = new List<int>();
            public int Priority { get; set; }
            public void Init(List<Point> streetTiles, int distanceToLastCurve, int streetwidth) { }
            public void Generate(ISectionPlacement sectionPlacement) { Order.Add(Priority); }
        }

        class Recorded : Section
        {
            public override int Length { get { return 1; } }
            protected override void OnCreateSection() { }
            public override List<IGameplayModule> GetUsedModules()
            {
                // Modules are listed as 500, 1, 10, deliberately not in priority order.
                return GameplayModulesToList(new Recorder { Priority = 500 }, new Recorder { Priority = 1 }, new Recorder { Priority = 10 });
            }
        }

        [Fact]
        public void ModulesGenerateLowestPriorityFirst()
        {
            Game(1);
            SectionMap.ContinuousParameters.LogicalPosition = 1000;
            var section = ScriptableObject.CreateInstance<Recorded>();
            MapManager.Instance.SectionMap.AddSection(section);
            // Cleared right before Fill, since the list is static and shared by every Recorder.
            Recorder.Order.Clear();
            section.Fill(MapManager.Instance.GameplayLayout, MapManager.Instance.GraphicsLayout);
            // Fill must have run them as 1, 10, 500, lowest priority first.
            Assert.Equal(new[] { 1, 10, 500 }, Recorder.Order);
        }
    }
}
