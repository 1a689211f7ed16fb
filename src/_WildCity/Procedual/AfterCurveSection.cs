/*
 * Abstract section placed after a curve, with a random length taken from _lengthRange. On creation
 * it records its end as the last vertical section position. If the next scheduled powerup falls
 * inside its span, it registers a spawn on the free player path, then advances the schedule from
 * the PowerupMap. IsCompatible refuses placement when the start and either possible end differ in
 * whether they lie in a park biome.
 */
using _WildCity.Data;
using _WildCity.Map;
using _WildCity.PowerUp;
using AdvancedInspector;
using MiveRix;
using UnityEngine;
using UnityEngine.Serialization;

namespace _WildCity.Procedual
{
    [CodeOnly]
    public abstract class AfterCurveSection : Section
    {
        private int _length;
        [UnityEngine.Serialization.FormerlySerializedAs("LengthRange")]
        [SerializeField, RangeValue(1, 50)] private RangeInt _lengthRange = new RangeInt(1, 5);

        public override int Length { get { return _length; } }
        protected override RangeInt LengthRange { get { return _lengthRange; } }

        protected internal override void OnCreateSection()
        {
            // _length must be set before the next line reads Length to compute the section's end.
            _length = UnityUtils.RandomBetween(LengthRange, true);
            SectionMap.ContinuousParameters.LastVerticalSectionPosition = LogicalStartPosition + Length;

            CheckPowerupSpawn();
        }

        private void CheckPowerupSpawn()
        {
            var c = SectionMap.ContinuousParameters;
            // For example, start 100 and length 4 cover positions 100 to 103. A powerup due at 102
            // maps to local Y 2. A powerup scheduled before the start gives a negative Y that
            // matches no path point, so the spawn is skipped but the schedule still advances.
            if (c.NextPowerupLogicalPosition < LogicalStartPosition + Length)
            {
                var position = c.NextPowerupLogicalPosition - LogicalStartPosition;
                Point? point = new Point?();
                var path = GetFreePlayerPath();
                // If several path points share that Y, the last one wins.
                for (var i = 0; i < path.Count; i++)
                {
                    if (position == path[i].Y)
                    {
                        point = path[i];
                    }
                }
                var powerUpType = Singleton<PowerupManager>.Instance.GetAfterCurveSectionPowerup(c.NextPowerup);
                if (point != null)
                {
                    Singleton<PowerupManager>.Instance.RegisterPowerupSpawn(GetWorldPosition(point.Value), powerUpType, false);

                }

                var nextPowerup = Singleton<MapManager>.Instance.SectionMap.PowerupMap.GetNextPowerup();

                if (nextPowerup != null)
                {
                    c.NextPowerupLogicalPosition = nextPowerup.first;
                    c.NextPowerup = nextPowerup.second;
                }
                else
                {
                    // When the map has no more powerups, the next position is pushed far out so
                    // this check stops triggering. BirdCall only fills the type field.
                    c.NextPowerupLogicalPosition = 100000000;
                    c.NextPowerup = PowerupType.BirdCall;
                }

            }
        }

        public override bool IsCompatible(ContinuousParameters parameters)
        {
            bool res = base.IsCompatible(parameters);
            if (!res)
                return false;

            // Only the minimum and maximum possible end are compared with the start; positions in
            // between are not checked.
            if( (GetBiome(parameters.LogicalPosition).BiomeType == Procedual.GraphicsSections.BiomeType.Park) != (GetBiome(parameters.LogicalPosition + LengthRange.min).BiomeType == Procedual.GraphicsSections.BiomeType.Park))
                return false;

            if ((GetBiome(parameters.LogicalPosition).BiomeType == Procedual.GraphicsSections.BiomeType.Park) != (GetBiome(parameters.LogicalPosition + LengthRange.max).BiomeType == Procedual.GraphicsSections.BiomeType.Park))
                return false;

            return true;
        }

        private Procedual.GraphicsSections.BiomeHolder GetBiome(int logicalPosition)
        {
            return ScriptableSingleton<BiomeGenerator>.Instance.CurrentBiomeMap.GetForPosition(logicalPosition);
        }
    }
}
