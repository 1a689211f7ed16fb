/*
 * Builds a level's section map as a coroutine. Create places the start section and an optional
 * powerup tutorial section with an empty blocker fill. It then repeatedly draws sections, wraps
 * each in optional fill and required sections, lets the curve and chill managers react and inserts
 * biome transitions, until the logical position reaches the level length minus 3 or the atlas runs
 * dry; the end section closes the map. The map, a debug flag and a queue of pending sections are
 * static and shared by the helpers. Sections passed to SpawnNext wait in the queue and join the
 * map, in order, at the next flush.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _WildCity.Data;
using _WildCity.PowerUp;
using _WildCity.Procedual.GraphicsSections;
using _WildCity.Procedual.Sections;
using MiveRix;
using UnityEngine;
using Random = UnityEngine.Random;

namespace _WildCity.Procedual
{
    public static class SectionMapGenerator
    {
        private static Queue<Section> _sectionsToSpawn;
        private static bool _isDebug;
        private static SectionMap _sectionMap;

        internal static IEnumerator Create(SectionMap map, ProcedualLevelParameters parameters,
            List<Section> debugSections = null, List<Section> debugSectionAtlas = null,
            bool debugSectionsFillWithRandom = false)
        {
            _sectionMap = map;
            // Debug mode, set by a non-empty debug section list, lets the same section type
            // repeat.
            _isDebug = debugSections != null && debugSections.Count > 0;
            CurveManager.Initialize(parameters);
            ChillSectionManager.Initialize();
            _sectionsToSpawn = new Queue<Section>();

            var startSection = Object.Instantiate<StartSection>(SectionAtlas.GetCodeSectionByType<StartSection>());
            var powerupTutorialSection =
                Singleton<TutorialManager>.Instance.GetPowerupTutorialSectionAndActivate(startSection.Length);
            var continuousParameters = SectionMap.ContinuousParameters;
            // With a tutorial section after level 0, the running logical position is pulled back
            // by the start section's length minus 1 and its world position is recomputed from the
            // first curve; a start section of length 10 moves it back 9.
            if (powerupTutorialSection != null && parameters.LevelNumber > 0)
            {
                continuousParameters.LogicalPosition -= startSection.Length - 1;
                continuousParameters.WorldPosition =
                    CurveMap.Instance.Curves[0].GetWorldPosition(continuousParameters.LogicalPosition);
            }

            map.AddSection(startSection);
            if (powerupTutorialSection != null)
            {
                map.AddSection(Object.Instantiate(powerupTutorialSection));
                var blockerFillSection = Object.Instantiate(SectionAtlas.GetCodeSectionByType<BlockerFillSection>());
                blockerFillSection.SetEmpty();
                map.AddSection(blockerFillSection);
            }

            // Three positions are left for the end section; with a level length of 200 the loop
            // runs while the position is below 197.
            var maxLengthWithoutEndSection = DifficultyManager.LevelLength - 3;
            while (continuousParameters.LogicalPosition < maxLengthWithoutEndSection)
            {
                // Pausing only yields one frame and then continues with the same iteration.
                if (LevelGenerator.ShouldPauseGenerating())
                {
                    yield return null;
                }

                continuousParameters.LevelLengthLeft = DifficultyManager.LevelLength -
                                                       continuousParameters.LogicalPosition - 3;
                // Reseeding from seed plus position makes each position's random draws repeat for
                // the same seed.
                Random.seed = parameters.Seed + continuousParameters.LogicalPosition;
                var section = GetNextSection(map);
                // An empty atlas stops the loop early; the end section is still added.
                if (section == null)
                {
                    break;
                }

                // Order around each section: fill before, required section before, the section,
                // required section after, queued sections, fill after.
                SpawnBlockerFillSection(map, section, true);
                AddRequiredSection(section.RequiredSectionBeforeType, map);
                map.AddSection(section);
                AddRequiredSection(section.RequiredSectionAfterType, map);
                SpawnQueuedSections(map);
                SpawnBlockerFillSection(map, section, false);
                // Chill sections are only considered when the curve manager adds no curve here.
                if (!CurveManager.CheckCurve(parameters, map))
                {
                    ChillSectionManager.CheckChillSection(section);
                }


                SpawnQueuedSections(map);
                CheckSwitchBiome(map);
            }

            CheckPowerupSpawning();


            var endSection = Object.Instantiate(GetEndSection(parameters));
            map.AddSection(endSection);
            SpawnQueuedSections(map);
            SectionAtlas.Reset();
            yield return null;
        }

        private static void CheckPowerupSpawning()
        {
            if (!Singleton<PowerupManager>.Instance.AllPowerupsPlaced)
            {
                Section lastNonTutorialSection = _sectionMap.Sections[_sectionMap.Sections.Count - 1];
            }
        }

        private static Section GetEndSection(ProcedualLevelParameters parameters)
        {
            if (parameters.LevelNumber == 0)
            {
                return SectionAtlas.GetCodeSectionByType<ZooEscapeSection>();
            }

            return SectionAtlas.GetCodeSectionByType<EndSection>();
        }

        /// <summary>
        /// Checks if spawned biome is different from wanted biome. If so, a biome transition will be spawned
        /// </summary>
        private static void CheckSwitchBiome(SectionMap map)
        {
            // Compares the biome wanted at the current logical position with the last curve's
            // biome; on a mismatch it adds a short empty section, a transition to the wanted biome
            // and, if the transition offers one for the old biome type, a follow-up section.
            BiomeHolder startingBiome = ScriptableSingleton<BiomeGenerator>.Instance.CurrentBiomeMap
                .GetForPosition(SectionMap.ContinuousParameters.LogicalPosition);
            BiomeHolder lastCurveBiome = CurveMap.Instance.GetLastCurve().Biome;
            if (lastCurveBiome != startingBiome)
            {
                BiomeTransitionSection originalSectionAsset =
                    SectionAtlas.GetCodeSectionByType<BiomeTransitionSection>();

                BiomeTransitionSection switchBiomeSection =
                    Object.Instantiate<BiomeTransitionSection>(originalSectionAsset);
                BiomeTransitionSection section = switchBiomeSection;
                section.OriginalSectionAsset = originalSectionAsset;

                switchBiomeSection.SetBiome(startingBiome);
                map.AddSection(Object.Instantiate(SectionAtlas.GetCodeSectionByType(typeof(ShortEmptySection))));
                map.AddSection(section);
                Section afterTransitionSection = switchBiomeSection.GetAfterTransitionSection(lastCurveBiome.BiomeType);

                if (afterTransitionSection != null)
                {
                    Section instantiated = Object.Instantiate(afterTransitionSection);
                    instantiated.OriginalSectionAsset = afterTransitionSection;
                    map.AddSection(instantiated);
                }
            }
        }

        /// <summary>
        /// Skipped when the last section is already of the required type, so a required section is
        /// never doubled; nothing is added when the atlas has no section for the type.
        /// </summary>
        private static void AddRequiredSection(System.Type requiredSectionType, SectionMap map)
        {
            var lastSection = map.Sections.LastOrDefault();
            if (lastSection != null && lastSection.GetType() == requiredSectionType)
            {
                return;
            }

            var requiredSection = SectionAtlas.GetCodeSectionByType(requiredSectionType);
            if (requiredSection != null)
            {
                var section = Object.Instantiate(requiredSection);
                section.OriginalSectionAsset = requiredSection;
                map.AddSection(section);
            }
        }

        /// <summary>
        /// Returns without adding when that side has a required section, when the fill is optional
        /// and a 10 percent roll hits, when the last section is already a blocker fill, or when the
        /// current position plus the section's length reaches the level length minus 4. The fill
        /// goes through the queue and is flushed at once, so sections queued earlier enter the map
        /// first.
        /// </summary>
        private static void SpawnBlockerFillSection(SectionMap map, Section section, bool isBefore)
        {
            var requiresFillSection = isBefore ? section.RequiresBlockerFillBefore : section.RequiresBlockerFillAfter;
            if (isBefore && section.RequiredSectionBeforeType != null)
            {
                return;
            }

            if (!isBefore && section.RequiredSectionAfterType != null)
            {
                return;
            }

            if (!requiresFillSection && Random.value < 0.1f)
            {
                return;
            }

            if (map.Sections.LastOrDefault() is BlockerFillSection)
            {
                return;
            }

            if (SectionMap.ContinuousParameters.LogicalPosition + section.Length >=
                DifficultyManager.LevelLength - 4)
            {
                return;
            }

            var originalFillSection = SectionAtlas.GetCodeSectionByType<BlockerFillSection>();
            var fillSection = Object.Instantiate(originalFillSection);
            fillSection.OriginalSectionAsset = originalFillSection;
            // A positive custom street width on the section overrides the running street width.
            if (section.CustomStreetWidth > 0)
            {
                fillSection.Setup(1, section.CustomStreetWidth);
            }
            else
            {
                fillSection.Setup(1, SectionMap.ContinuousParameters.StreetWidth);
            }

            SpawnNext(fillSection);

            SpawnQueuedSections(map);
        }

        /// <summary>
        /// Records the position in HorizontalBlocked without duplicates; it is added to
        /// HorizontalStreetLanes only when dontSpawnStreet is true. Needs Create to have set the
        /// map.
        /// </summary>
        public static void RegisterHorizontalLane(int logicalPosition, bool dontSpawnStreet = false)
        {
            if (!_sectionMap.HorizontalBlocked.Contains(logicalPosition))
            {
                _sectionMap.HorizontalBlocked.Add(logicalPosition);
            }

            if (!dontSpawnStreet)
            {
                return;
            }

            if (!_sectionMap.HorizontalStreetLanes.Contains(logicalPosition))
            {
                _sectionMap.HorizontalStreetLanes.Add(logicalPosition);
            }
        }

        /// <summary>
        /// Returns null on an empty atlas, otherwise a clone whose OriginalSectionAsset points at
        /// the drawn atlas asset.
        /// </summary>
        private static Section GetNextSection(SectionMap map)
        {
            var section = SectionAtlas.GetSection();
            if (section == null)
            {
                return null;
            }

            var breakCounter = 0;
            // Avoids repeating the previous section type outside debug. After four redraws, or
            // when a redraw gives none, the last draw is used even if the type repeats.
            while (map.Sections.Count > 0 && !_isDebug && map.Sections.Last().GetType() == section.GetType())
            {
                var redraw = SectionAtlas.GetSection();
                if (redraw == null)
                {
                    break;
                }
                section = redraw;
                breakCounter++;
                if (breakCounter > 3)
                {
                    break;
                }
            }

            var returnSection = Object.Instantiate(section);
            returnSection.OriginalSectionAsset = section;
            return returnSection;
        }

        private static void SpawnQueuedSections(SectionMap map)
        {
            while (_sectionsToSpawn.Count > 0)
            {
                var section = _sectionsToSpawn.Dequeue();
                map.AddSection(section);
            }
        }

        /// <summary>
        /// Needs the queue set up by Create; queued sections join the map at the next flush, in the
        /// order queued.
        /// </summary>
        public static void SpawnNext(Section section)
        {
            _sectionsToSpawn.Enqueue(section);
        }

        private static Section GetRandomSection()
        {
            return SectionAtlas.GetSection();
        }
    }
}
