/*
 * Ordered set of biome zones along the level's logical positions, answering which biome covers a
 * position and how far the nearest biome switch is.
 */
namespace _WildCity.Procedual
{
    using System.Linq;
    using GraphicsSections;
    using UnityEngine;

    public struct BiomeMap
    {
        private readonly BiomeZone[] _biomes;

        public BiomeMap(params BiomeZone[] biomes)
        {
            _biomes = biomes;
        }

        public override string ToString()
        {
            var resultString = "Biomes: \n";
            if (_biomes == null || _biomes.Length == 0)
            {
                return "No Biomes";
            }

            foreach (var biome in _biomes)
            {
                resultString += string.Format("Biome Type: {0}, from {1}  \n", biome.Holder, biome.StartPosition);
            }

            return resultString;
        }


        /// <summary>
        /// Takes the last zone starting at or before the position, so zones must be in ascending
        /// start order; a position before every zone falls back to the last zone, and an empty zone
        /// array throws. With zones at 0 and 100, position 150 gives the second.
        /// </summary>
        public BiomeHolder GetForPosition(int logicalPosition)
        {
            var zone = _biomes.LastOrDefault(b => b.StartPosition <= logicalPosition);
            if (zone != null)
            {
                return zone.Holder;
            }

            return _biomes[_biomes.Length - 1].Holder;
        }

        /// <summary>
        /// returns distance to closest biome switch in any direction
        /// </summary>
        public int GetDistanceToClosestBiomeSwitch(int logicalPosition)
        {
            // With one zone this returns int.MaxValue; the first zone's start is no switch.
            int distance = int.MaxValue;
            for (int i = 1; i < _biomes.Length; i++)
            {
                distance = Mathf.Min(distance, Mathf.Abs(_biomes[i].StartPosition - logicalPosition));
            }

            return distance;
        }
    }
}
