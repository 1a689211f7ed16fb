/*
 * Asset that decides which biomes each level uses and keeps the result in CurrentBiomeMap, which
 * sections query by logical position. Level 0 always uses the zoo biome, and level 1 always uses
 * the level-two biome. Other levels get a random sequence of zones from the configuration chosen
 * by GetBiomeNumber. Later configurations cycle from _loopForm onward once the list runs out.
 */
using System;
using System.Collections.Generic;
using _WildCity.Procedual.GraphicsSections;
using AdvancedInspector;
using MiveRix;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Random = System.Random;

namespace _WildCity.Procedual
{
    public class BiomeGenerator : ScriptableSingleton<BiomeGenerator>
    {
        [Expandable(false), SerializeField] private BiomeHolder _zooBiomeHolder;
        [SerializeField, Expandable(false)] private BiomeHolder _level2BiomeHolder;
        [Expandable(false), SerializeField] private BiomeHolder _cityBiomeHolder;
        [Serializable]
        private class BiomeCollection
        {
            [SerializeField]public List<BiomeHolder> _biomes = new List<BiomeHolder>();

            /// <summary>
            /// Lists the biome names, with NULL for empty slots.
            /// </summary>
            public override string ToString()
            {
                var str = string.Empty;
                foreach (var biomeHolder in _biomes)
                {
                    if (biomeHolder != null)
                        str += biomeHolder.name + " ";
                    else
                        str += "NULL ";
                }

                return str;
            }
        }
        [SerializeField] private List<BiomeCollection> _biomeConfigurations;
        [SerializeField] private int _loopForm = 5;
        [SerializeField] private BiomeHolder _debugBiomeHolder;
        [SerializeField, RangeValue(1, 500)] private RangeInt _biomeLength;
        [ReadOnly]
        public BiomeMap CurrentBiomeMap;

        public BiomeMap BuildMap(ProcedualLevelParameters parameters)
        {
            if (parameters.LevelNumber == 0)
            {
                // A single zone starting at Int32.MinValue covers every position.
                CurrentBiomeMap = new BiomeMap(new BiomeZone(_zooBiomeHolder, Int32.MinValue));
            }
            else if (parameters.LevelNumber == 1)
            {
                // Called here only for its effects. In the branch below, its HasValue decides
                // whether the city biome goes first.
                MiveRix.Singleton<TutorialManager>.Instance.CheckPowerupTutorial();
                CurrentBiomeMap = new BiomeMap(new BiomeZone(_level2BiomeHolder, Int32.MinValue));
            }
            else
            {
                CurrentBiomeMap = GenerateRandomBiomeMap(parameters, MiveRix.Singleton<TutorialManager>.Instance.CheckPowerupTutorial().HasValue);
            }

            return CurrentBiomeMap;

        }

        private BiomeMap GenerateRandomBiomeMap(ProcedualLevelParameters parameters, bool requirePowerupTutorialBiome)
        {



            List<BiomeHolder> allBiomes = GetBiomesToUse(parameters.LevelNumber);
            var randomBucket = new RandomBucket<BiomeHolder>(3, true, allBiomes);

            if (allBiomes.Count == 0)
            {
                // An empty configuration falls back to one zoo zone, and a single biome gives one
                // zone. Both start at -100.
                return new BiomeMap(new BiomeZone(_zooBiomeHolder, -100));
            }
            if (allBiomes.Count == 1)
            {
                 return new BiomeMap(new BiomeZone(randomBucket.Next, -100));
            }
            List<BiomeZone> biomeZones = new List<BiomeZone>();
            int lastBiomeDistance = 0;

            var maxSectionLength = DifficultyManager.GetLevelLengthForLevel(parameters.LevelNumber);

            // For example, with a level length of 300 and zone lengths near 100, zones start at 0,
            // about 100 and about 200. The loop stops once 300 is reached. Max(1, ...) guarantees
            // progress even if the range yields 0.
            while (lastBiomeDistance < maxSectionLength)
            {
                var nextBiome = randomBucket.Next;

                if (lastBiomeDistance == 0 && requirePowerupTutorialBiome)
                {
                    // When the powerup tutorial is required, the first zone is forced to the city
                    // biome.
                    nextBiome = _cityBiomeHolder;
                }

                // A null pick ends generation early, leaving fewer zones.
                if (nextBiome == null)
                    break;

                biomeZones.Add(new BiomeZone(nextBiome, lastBiomeDistance));

                lastBiomeDistance += Mathf.Max(1, UnityUtils.RandomBetween(_biomeLength, true));
            }

            return new BiomeMap(biomeZones.ToArray());
        }
        



        public List<BiomeHolder> GetBiomesToUse(int levelNumber)
        {
            if (levelNumber == 6)
            {
                // Level 6 uses only the city biome.
                return new List<BiomeHolder> {_cityBiomeHolder};
            }

            var biomeNumber = GetBiomeNumber(levelNumber);
            if (biomeNumber < _biomeConfigurations.Count)
            {
                return _biomeConfigurations[biomeNumber]._biomes;
            }

            // Indexes past the list cycle through entries _loopForm and later. For example, with 8
            // entries and _loopForm 5, number 9 becomes (9 - 5) % 3 = 1, which is index 6.
            biomeNumber -= _loopForm;
            biomeNumber %= _biomeConfigurations.Count - _loopForm;
            return _biomeConfigurations[biomeNumber + _loopForm]._biomes; //loop between the later biome configurations
        }

        public BiomeTypeFlags GetBiomeFlagsForLevel(int levelNumber)
        {
            var flags = BiomeTypeFlags.None;
            // Flags for level 6 are taken from level 5's biome list, not from the city-only list.
            if (levelNumber == 6)
            {
                //lvl 6 is a special level
                levelNumber = 5;
            }
            var allBiomes = GetBiomesToUse(levelNumber);
            for (var i = 0; i < allBiomes.Count; i++)
            {
                // Each biome sets the bit at its type's enum value; for example, type 2 sets bit
                // value 4.
                flags |= (BiomeTypeFlags) (1 << (int) allBiomes[i].BiomeType);
            }
            return flags;
        }

        public int GetBiomeNumber(int levelNumber)
        {
            // Levels 0 to 3 give 0, levels 4 to 8 give 1, and level 9 gives 2.
            return (levelNumber + 1) / 5;
        }
    }
}
