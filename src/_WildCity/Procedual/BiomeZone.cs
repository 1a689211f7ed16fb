/*
 * Immutable pairing of a biome holder with the logical position where that biome begins.
 */
using _WildCity.Procedual.GraphicsSections;

namespace _WildCity.Procedual
{
    public class BiomeZone
    {
        public readonly int StartPosition;
        public readonly BiomeHolder Holder;

        public BiomeZone(BiomeHolder holder, int startPosition)
        {
            Holder = holder;
            StartPosition = startPosition;
        }
    }
}
