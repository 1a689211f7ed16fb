using System;

namespace _WildCity.Procedual
{
    /// <summary>
    /// What a level is built from: its number (0-based) and seed; the same pair always gives the
    /// same level.
    /// </summary>
    [Serializable]
    public class ProcedualLevelParameters
    {
        public int LevelNumber;
        public int Seed;
        public bool LevelHasCurves;

        public ProcedualLevelParameters(int levelNumber, int seed, bool levelHasCurves)
        {
            LevelNumber = levelNumber;
            Seed = seed;
            LevelHasCurves = levelHasCurves;
        }
    }
}
