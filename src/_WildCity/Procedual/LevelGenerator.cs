using System.Collections;
using System.Linq;
using _WildCity.Map;
using _WildCity.PowerUp;
using _WildCity.Procedual.GraphicsSections;
using MiveRix;
using UnityEngine;
using RangeInt = AdvancedInspector.RangeInt;
using Random = UnityEngine.Random;

namespace _WildCity.Procedual
{
    /// <summary>
    /// Builds a level from its parameters: biomes, powerup plan, curves and sections first, then
    /// every section is laid into the gameplay and graphics layouts, followed by street graphics,
    /// coins and powerups. Every step is seeded from the level seed, so a seed always gives the
    /// same level.
    /// </summary>
    public static class LevelGenerator
    {
        /// <summary>
        /// Generation gives the frame back after this many seconds of a frame.
        /// </summary>
        private const float MaxGenerationTimePerFrame = 0.03f;

        private static readonly RangeInt _totalLevelWidth = new RangeInt(-10, 10);

        private static int _frame = -1;
        private static float _frameStartTime;

        /// <summary>
        /// The lateral range, in section X, that the level spans.
        /// </summary>
        public static RangeInt TotalLevelWidth
        {
            get { return _totalLevelWidth; }
        }

        /// <summary>
        /// True once generation has used its share of the current frame.
        /// </summary>
        public static bool ShouldPauseGenerating()
        {
            if (Time.frameCount != _frame)
            {
                _frame = Time.frameCount;
                _frameStartTime = Time.realtimeSinceStartup;
                return false;
            }

            return Time.realtimeSinceStartup - _frameStartTime > MaxGenerationTimePerFrame;
        }

        /// <summary>
        /// Coroutine. The level starts at logical position 0 on a right-running street whose
        /// centre is the world origin.
        /// </summary>
        public static IEnumerator Generate(ProcedualLevelParameters parameters, SectionMap sectionMap,
            GameplayLayout gameplayLayout, GenericGraphicsLayout genericGraphicsLayout)
        {
            Random.InitState(parameters.Seed);
            DifficultyManager.SetLevel(parameters.LevelNumber);
            SectionAtlas.Initialize(parameters);
            BiomeHolder startBiome = ScriptableSingleton<BiomeGenerator>.Instance.BuildMap(parameters).GetForPosition(0);

            new CurveMap().AddCurve(new Curve(Point.Zero, 0, SectionDirection.Right, startBiome.DefaultLevelWidth, startBiome));
            ContinuousParameters continuousParameters = new ContinuousParameters(parameters);
            continuousParameters.StreetWidth = startBiome.DefaultLevelWidth;
            continuousParameters.Direction = SectionDirection.Right;
            SectionMap.ContinuousParameters = continuousParameters;

            Singleton<PowerupManager>.Instance.Initialize(DifficultyManager.LevelLength);
            var firstPowerup = sectionMap.PowerupMap.GetNextPowerup();
            if (firstPowerup != null)
            {
                continuousParameters.NextPowerupLogicalPosition = firstPowerup.first;
                continuousParameters.NextPowerup = firstPowerup.second;
            }
            else
            {
                continuousParameters.NextPowerupLogicalPosition = 100000000;
            }

            yield return SectionMapGenerator.Create(sectionMap, parameters);
            Debug.Log("Level " + parameters.LevelNumber + " seed " + parameters.Seed + ": " + string.Join(", ",
                sectionMap.Sections.Select(s => s.GetType().Name + "@" + s.LogicalStartPosition + "+" + s.Length).ToArray()));

            SpecialVisuals.Initialize(genericGraphicsLayout);
            ScriptableSingleton<StreetGraphicsManager>.Instance.Initialize();
            for (int i = 0; i < sectionMap.Sections.Count; i++)
            {
                if (ShouldPauseGenerating())
                {
                    yield return null;
                }

                Section section = sectionMap.Sections[i];
                Random.InitState(parameters.Seed + section.LogicalStartPosition);
                section.Fill(gameplayLayout, genericGraphicsLayout);
            }

            ScriptableSingleton<StreetGraphicsManager>.Instance.PlaceGraphics(genericGraphicsLayout, sectionMap);
            Section last = sectionMap.Sections[sectionMap.Sections.Count - 1];
            PlaceSideGraphics(genericGraphicsLayout, last.LogicalStartPosition + last.Length);
            Debug.Log("Level graphics: " + genericGraphicsLayout.Meshes.Count + " meshes");
            Random.InitState(parameters.Seed);
            Singleton<CoinSpawner>.Instance.SpawnCoins(gameplayLayout, sectionMap, DifficultyManager.LevelLength);
            Singleton<PowerupManager>.Instance.SpawnPowerups();
        }

        /// <summary>
        /// Both sides of every curve's stretch get its biome's pieces, the side it turns to the inner
        /// ones; before a turn the curve piece comes last.
        /// </summary>
        private static void PlaceSideGraphics(GenericGraphicsLayout layout, int levelEnd)
        {
            foreach (Curve curve in CurveMap.Instance.Curves)
            {
                Curve next = CurveMap.Instance.GetNextCurve(curve);
                int end = next != null ? next.LogicalStartPosition : levelEnd;
                foreach (bool inner in new[] {true, false})
                {
                    int position = curve.LogicalStartPosition;
                    int nextPosition;
                    foreach (GraphicsSection piece in curve.Biome.GetSections(end - position, position, next, inner,
                        next != null && next.IsChangingDirection, out nextPosition))
                    {
                        EnviormentGraphicsPlacer.PlaceGraphics(piece, position, curve, inner, layout, !inner);
                        position += piece.Length;
                    }
                }
            }
        }
    }
}
