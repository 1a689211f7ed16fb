using _WildCity.Map;

namespace _WildCity.Procedual.Sections
{
    /// <summary>
    /// Base for river sections: every street tile is water, drawn as a river with wharves on both
    /// banks; the running parameters remember where the last river began.
    /// </summary>
    public abstract class WaterSectionBase : Section
    {
        public override void InitializeSection(Section prev)
        {
            base.InitializeSection(prev);
            SectionMap.ContinuousParameters.LastRiverPosition = LogicalStartPosition;
        }

        protected override void FillGameplayLayout()
        {
            foreach (StreetTileInformation tile in GetStreetTiles())
            {
                MapElementWater water = new MapElementWater();
                AddGameplayElement(tile.Position, water);
                AddCollisionObject(tile.Position, water);
            }

            base.FillGameplayLayout();
        }

        protected override void CreateSpecialVisuals()
        {
            SpecialVisuals.SpawnRiver(Point.Zero, this, Length);
        }
    }
}
