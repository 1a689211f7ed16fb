/*
 * Places blockers that alternate between a safe and a blocking state on random street tiles off
 * the player's free path. Each chosen tile that the section reports as walkable gets its own
 * blocker. Its safe time, block time, shake time and shake strength range are set between the easy
 * and hard settings by difficulty. The blocker is added both as a gameplay element and as a
 * collision object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using _WildCity.Map;
using _WildCity.Procedual.GraphicsSections;
using ProceduralToolkit;
using MiveRix;

namespace _WildCity.Procedual.Sections.Gameplay
{
    [Serializable]
    public class GMBlockersTimed : GameplayModule<GMBlockersTimed.ParametersBlockersTimes>
    {
        [Serializable]
        public class ParametersBlockersTimes : Parameters
        {
            /// <summary>
            /// The RangeValue attributes keep these ranges within 0..20 in the inspector.
            /// </summary>
            [AdvancedInspector.RangeValue(0f, 20f)]
            public AdvancedInspector.RangeFloat SafeTime = new AdvancedInspector.RangeFloat(1f, 5f);
            [AdvancedInspector.RangeValue(0f, 20f)]
            public AdvancedInspector.RangeFloat BlockTime = new AdvancedInspector.RangeFloat(1f, 5f);
            public float ShakeTime = 1f;
            [AdvancedInspector.RangeValue(0f, 20f)]
            public AdvancedInspector.RangeFloat ShakeStrength = new AdvancedInspector.RangeFloat(1f, 2f);
        }

        public override int Priority
        {
            get
            {
                return 500;
            }
        }
        [SerializeField]
        private GameObject _blockerSafePrefab;
        [SerializeField]
        private GameObject _blockerBlockingPrefab;

        public override void Generate(ISectionPlacement sectionPlacement)
        {
            int amount = DGetRandom(_easy.Amount, _hard.Amount);

            _streetLayout.ClearFreePath(sectionPlacement.GetFreePlayerPath());

            List<Point> points = _streetLayout.AllTiles.GetRandomAmount(amount);

            for (int i = 0; i < points.Count; i++)
            {
                Point p = points[i];
                // Unlike GMBlockers, this check requires the tile to be walkable rather than free.
                // Tiles that fail it are skipped, so fewer blockers than amount may be placed.
                if (sectionPlacement.IsWalkable(p))
                {
                    var blocker = new MapElementBlockerTimed(_blockerBlockingPrefab, _blockerSafePrefab, DGetRandom(_easy.SafeTime, _hard.SafeTime), DGetRandom(_easy.BlockTime, _hard.BlockTime), DGetValue(_easy.ShakeTime, _hard.ShakeTime), DGetRange(_easy.ShakeStrength, _hard.ShakeStrength));
                    sectionPlacement.AddGameplayElement(p, blocker, true, true);
                    sectionPlacement.AddCollisionObject(p, blocker);
                }
            }
        }
    }
}
