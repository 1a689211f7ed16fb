/*
 * Biome kinds as plain values, plus a flag set in which each biome owns one bit.
 */
using System;

namespace _WildCity.Procedual.GraphicsSections
{
    public enum BiomeType
    {
        City,
        Skyscrapers,
        Park,
        Zoo
    }

    /// <summary>
    /// Bits combine, e.g. City | Park is 1 + 4 = 5; None is 0.
    /// </summary>
    [Flags]
    public enum BiomeTypeFlags
    {
        None = 0,
        City = 1 << 0,
        Skyscrapers = 1 << 1,
        Park = 1 << 2,
        Zoo = 1 << 3,
    }
}
