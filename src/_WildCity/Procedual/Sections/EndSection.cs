/*
 * Level-end section with a fixed length of 3. It places the biome's level-end graphics when they
 * exist and registers horizontal lanes. It then places a level-filling tile just past its end. Its
 * OnCreateSection does nothing.
 */
using _WildCity.Procedual.GraphicsSections;
using UnityEngine;

namespace _WildCity.Procedual.Sections
{
    public class EndSection : Section
    {
        public override int Length { get{ return 3; } }
        protected override void CreateSpecialVisuals()
        {
            var behaviour = CurrentCurve.Biome.LevelendSection;
            if (behaviour != null)
            {
                var gs = behaviour.GraphicsSection;
                GraphicsSections.EnviormentGraphicsPlacer.PlaceGraphics(gs, SectionStartPosition, CurrentCurve, true, _genericGraphicsLayout, false);
            }
            // Registers 13 positions from the section start. The flag is true for the 10 positions
            // that lie past the section's length.
            for (int i = 0; i < Length + 10; i++)
            {
                SectionMapGenerator.RegisterHorizontalLane(LogicalStartPosition + i, i >= Length);
            }
            SpecialVisuals.PlaceLevelFillingTile(LogicalStartPosition + Length, CurrentCurve, 25, CurrentCurve.Biome.DefaultGroundMesh);
        }

        protected internal override void OnCreateSection()
        {

        }
    }
}
