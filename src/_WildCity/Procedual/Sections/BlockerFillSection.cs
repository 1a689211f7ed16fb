/*
 * Section filled with blockers, whose length and width come from Setup. On creation it first
 * checks whether the scheduled powerup is due at or before its start. If so, it registers the
 * powerup at the first free path point and advances the schedule. It then builds GMBlockers with a
 * count taken from the easy and hard percentage ranges via DifficultyManager.GetValue, scaled by
 * the street width. The count is zero on a dash tile, and SetEmpty zeroes both ranges.
 */
using System.Collections.Generic;
using _WildCity.Data;
using _WildCity.Map;
using _WildCity.PowerUp;
using AdvancedInspector;
using MiveRix;
using UnityEngine;

namespace _WildCity.Procedual.Sections
{
    public class BlockerFillSection : Section
    {
        [SerializeField, RangeValue(0f, 100f)] private RangeFloat _easyAmountPercentOfStreetWidth = new RangeFloat(0, 10);
        [SerializeField, RangeValue(0f, 100f)] private RangeFloat _hardAmountPercentOfStreetWidth = new RangeFloat(0, 10);

        private Gameplay.GMBlockers _blockers;
        private int _length = 1;
        private int _width;

        public override int Length
        {
            get
            {
                // Length is at least 1, even when Setup passes 0 or a negative value.
                return _length > 0 ? _length : 1;
            }
        }

        public void Setup(int length, int width)
        {
            _length = length;
            _width = width;
        }

        public override int CustomStreetWidth
        {
            get { return _width; }
        }

        public void SetEmpty()
        {
            // SetEmpty only has an effect when called before OnCreateSection reads the ranges.
            _easyAmountPercentOfStreetWidth = new RangeFloat(0, 0);
            _hardAmountPercentOfStreetWidth = new RangeFloat(0, 0);
        }

        public override List<IGameplayModule> GetUsedModules()
        {
            return GameplayModulesToList(_blockers);
        }

        private void CheckPowerups(out PowerupType? powerupType)
        {
            var c = SectionMap.ContinuousParameters;

            // Uses <=, so a powerup whose position has already been passed also spawns at the
            // start of this section.
            if (c.NextPowerupLogicalPosition <= LogicalStartPosition)
            {
                powerupType = c.NextPowerup;
                var pos = GetFreePlayerPath()[0];
                if (powerupType == PowerupType.Dash && powerupType.HasValue)
                {
                    // Keeps a dash powerup's X within -2 to 1; for example, 3 becomes 1 and -5
                    // becomes -2.
                    pos.X = Mathf.Min(1, Mathf.Max(-2, pos.X));
                }
                Singleton<PowerupManager>.Instance.RegisterPowerupSpawn(GetWorldPosition(pos), c.NextPowerup, true);

                var nextPowerup = Singleton<MapManager>.Instance.SectionMap.PowerupMap.GetNextPowerup();

                if (nextPowerup != null)
                {
                    c.NextPowerupLogicalPosition = nextPowerup.first;
                    c.NextPowerup = nextPowerup.second;
                }
                else
                {
                    c.NextPowerupLogicalPosition = 100000000;
                    c.NextPowerup = PowerupType.BirdCall;
                }
            }
            else
            {
                powerupType = null;
            }

        }


        protected internal override void OnCreateSection()
        {
            PowerupType? powerupType;
            CheckPowerups(out powerupType);
            _blockers = new Gameplay.GMBlockers();

            if (powerupType == PowerupType.Dash && powerupType.HasValue) //don't put blockers on dash powerup tile
            {
                // A dash powerup tile gets no blockers.
                _blockers.OverrideAmount(new RangeInt(0,0));
            }
            else
            {
                // Each bound is a percentage of the street width. For example, if GetValue returns
                // 10 and StreetWidth is 20, the bound is round(10 / 100 * 20) = 2.
                _blockers.OverrideAmount(new RangeInt(
                    Mathf.RoundToInt(DifficultyManager.GetValue(_easyAmountPercentOfStreetWidth.min, _hardAmountPercentOfStreetWidth.min) / 100 * StreetWidth),
                    Mathf.RoundToInt(DifficultyManager.GetValue(_easyAmountPercentOfStreetWidth.max, _hardAmountPercentOfStreetWidth.max) / 100 * StreetWidth)));
            }

        }
    }
}
