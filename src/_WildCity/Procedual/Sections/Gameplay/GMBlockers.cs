/*
 * Scatters static blockers over a section's street tiles while leaving the player's free path
 * untouched. Generate takes the amount from an override range when one has been set, otherwise
 * from difficulty. It then asks GetBlockerPoints for that many random tiles and places a blocker
 * on each one the section still reports as free.
 */
using System;
using System.Collections.Generic;
using AdvancedInspector;
using UnityEngine;
using _WildCity.Map;
using _WildCity.Procedual.GraphicsSections;
using MiveRix;

namespace _WildCity.Procedual.Sections.Gameplay
{


    [Serializable]
    public class GMBlockers : GameplayModule<Parameters>
    {

        private RangeInt? _overrideAmount = null;
        private BlockerPrefab _custtomBlockerPrefab;


        public override int Priority
        {
            get { return 1; }
        }

        /// <summary>
        /// Once this is set, every later Generate uses this range instead of the easy and hard
        /// Amount values.
        /// </summary>
        public void OverrideAmount(RangeInt amount)
        {
            _overrideAmount = amount;
        }
        public void SetCustomBlockerPrefab(BlockerPrefab _blockerPrefab)
        {
            _custtomBlockerPrefab = _blockerPrefab;
        }
        public override void Generate(ISectionPlacement sectionPlacement)
        {

            int amount = _overrideAmount.HasValue ? UnityUtils.RandomBetween(_overrideAmount.Value) : DGetRandom(_easy.Amount, _hard.Amount);
            if (amount <= 0)
                return;

            List<Point> allPoints;
            List<Point> points = GetBlockerPoints(sectionPlacement, amount, out allPoints);

            for (int i = 0; i < points.Count; i++)
            {
                Point p = points[i];
                if (sectionPlacement.IsFree(p))
                {
                    MapElementBlocker blocker = new MapElementBlocker(sectionPlacement.CurrentCurve.Biome.BiomeType, sectionPlacement.IsLocalXPositionSidewalk(p.X), true, _custtomBlockerPrefab, false);
                    
                    sectionPlacement.AddGameplayElement(p, blocker, true, true);
                }
            }
        }

        /// <summary>
        /// Requires Init to have built _streetLayout with a positive street width. Clearing the
        /// free path replaces the layout's tile lists, so path tiles stay excluded in later calls
        /// on the same layout. The out list receives the remaining tiles.
        /// </summary>
        protected virtual List<Point> GetBlockerPoints(ISectionPlacement sectionPlacement, int amount,
            out List<Point> allPossiblePoints)
        {
            List<Point> freePath = sectionPlacement.GetFreePlayerPath();
            _streetLayout.ClearFreePath(freePath);

            allPossiblePoints = _streetLayout.AllTiles;

            return _streetLayout.AllTiles.GetRandomAmount(amount);
        }
    }
}
