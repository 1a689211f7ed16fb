/*
 * Builds a random-length street section, fixed at width 8, whose blocker count is a
 * difficulty-based percentage of the street width. OnCreateSection creates the nested blocker
 * module, sets its amount range (zero when the biome past the start differs from the curve's
 * biome), assigns the custom prefab and registers a horizontal lane. The nested module picks
 * blocker points from street tiles whose X is neither 2 nor -3. Fill places the configured
 * graphics section twice, and GetUsedModules returns the blocker module, so it relies on
 * OnCreateSection having run first.
 */
using System.Collections.Generic;
using System.Linq;
using _WildCity.Map;
using _WildCity.Procedual.GraphicsSections;
using _WildCity.Procedual.Sections.Gameplay;
using AdvancedInspector;
using UnityEngine;

namespace _WildCity.Procedual.Sections
{
    public class WaterBlockerFillSection : RandomLengthSection
    {
        [SerializeField] private BlockerPrefab _customBlockerPrefab;
        [SerializeField] private GraphicsSectionBehaviour _graphicsSection;
        /// <summary>
        /// Easy and hard ranges are percentages of StreetWidth, limited to 0–100 and defaulting to
        /// 0–10.
        /// </summary>
        [SerializeField, RangeValue(0, 100f)] private RangeFloat _easyAmountPercentOfStreetWidth = new RangeFloat(0.0f, 10f);
        [RangeValue(0, 100f)] [SerializeField] private RangeFloat _hardAmountPercentOfStreetWidth = new RangeFloat(0.0f, 10f);

        private int _width = 8;
        
        public WaterBlockerFillSection()
        {
        }

        public override void InitializeSection(Section prev)
        {
            // Resets the width before the base initialization runs, so each reuse starts at 8.
            _width = 8;
            base.InitializeSection(prev);
        }

        private GMWaterFillSectionBlockers _blockers;

        protected internal override void OnCreateSection()
        {
            base.OnCreateSection();
            _blockers = new GMWaterFillSectionBlockers();
            //if biomes are different dont generate blockers.
            bool bDifferentBiomes = BiomeGenerator.Instance.CurrentBiomeMap.GetForPosition(LogicalStartPosition+1)
                                    !=CurrentCurve.Biome;
            // A biome change one position past the start gives the range 0..0, so no blockers are
            // placed.
            if (bDifferentBiomes)
            {
                _blockers.OverrideAmount(new RangeInt(0,0));
            }
            else
            {
                // Each bound is the DifficultyManager value divided by 100 and scaled by
                // StreetWidth; for example, a value of 10 with StreetWidth 8 gives 0.8, which
                // rounds to 1.
                _blockers.OverrideAmount(new RangeInt(
                    Mathf.RoundToInt((DifficultyManager.GetValue(_easyAmountPercentOfStreetWidth.min,
                        _hardAmountPercentOfStreetWidth.min) / 100f) *StreetWidth),
                    Mathf.RoundToInt((DifficultyManager.GetValue(_easyAmountPercentOfStreetWidth.max,
                        _hardAmountPercentOfStreetWidth.max) / 100f) *StreetWidth)));
            }
            _blockers.SetCustomBlockerPrefab(_customBlockerPrefab);
            SectionMapGenerator.RegisterHorizontalLane(LogicalStartPosition, true);
        }

        private class GMWaterFillSectionBlockers : GMBlockers
        {
            protected override List<Point> GetBlockerPoints
                (
                ISectionPlacement sectionPlacement,
                int amount,
                out List<Point> allPossiblePoints
                ) 
            {
                // The player's free path is cleared in the layout before candidate tiles are
                // gathered.
                _streetLayout.ClearFreePath(sectionPlacement.GetFreePlayerPath());
                allPossiblePoints = new List<Point>();
                for (int i = 0; i < _streetLayout.AllTiles.Count; i++)
                {
                    var point = _streetLayout.AllTiles[i];
                    // Tiles at X 2 and X -3 are never candidates.
                    if (point.X != 2 && point.X != -3)
                    {
                        allPossiblePoints.Add(point);
                    }
                }
                var returnList = MiveRix.UnityUtils.GetRandomAmount(allPossiblePoints, amount);
                return returnList.Where(p=>p.X != 2 && p.X != -3  ).ToList();
            }
        }


        public override void Fill(GameplayLayout gameplayLayout, GenericGraphicsLayout genericGraphicsLayout)
        {
            base.Fill(gameplayLayout, genericGraphicsLayout);
            // The same graphics section is placed twice, with the two boolean flags swapped
            // between the calls.
            EnviormentGraphicsPlacer.PlaceGraphics(_graphicsSection.GraphicsSection, 
                LogicalStartPosition, CurrentCurve, true,genericGraphicsLayout,false);
            EnviormentGraphicsPlacer.PlaceGraphics(_graphicsSection.GraphicsSection, 
                LogicalStartPosition, CurrentCurve, false,genericGraphicsLayout,true);
        }

        public override bool IsLocalXPositionSidewalk(int localX)
        {
            // Every local X counts as sidewalk in this section.
            return true;
        }

        public override int CustomStreetWidth => _width;

        public override List<IGameplayModule> GetUsedModules()
        {
            // Returns the module assigned in OnCreateSection; it is null before that call.
            return GameplayModulesToList(_blockers);
        }
    }
}
