using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace _WildCity.Procedual
{
    /// <summary>
    /// The section assets (Resources/Sections). Sections with a probability are drawn at random
    /// for the level; the others are placed by code and looked up by type. Classes marked
    /// [CodeOnly] need no asset: they are built in code.
    /// </summary>
    public static class SectionAtlas
    {
        private const string SectionsFolder = "Sections";

        private static Section[] _assets;
        private static readonly Dictionary<Type, Section> _codeSections = new Dictionary<Type, Section>();
        private static List<Section> _levelSections = new List<Section>();
        private static int _levelNumber;

        private static Section[] Assets
        {
            get
            {
                if (_assets == null)
                {
                    _assets = Resources.LoadAll<Section>(SectionsFolder);
                }

                return _assets;
            }
        }

        /// <summary>
        /// Collects the sections that may be drawn in this level.
        /// </summary>
        public static void Initialize(ProcedualLevelParameters parameters)
        {
            _levelNumber = parameters.LevelNumber;
            _levelSections = Assets.Where(s => s.Probability > 0 && !IsCodeOnly(s.GetType()))
                .Where(s => s.IsLevelCompatible(_levelNumber)).ToList();
        }

        /// <summary>
        /// Drops this level's draw pool and the sections built in code for it.
        /// </summary>
        public static void Reset()
        {
            _levelSections = new List<Section>();
            foreach (Section section in _codeSections.Values)
            {
                Object.Destroy(section);
            }

            _codeSections.Clear();
        }

        public static T GetCodeSectionByType<T>() where T : Section
        {
            return GetCodeSectionByType(typeof(T)) as T;
        }

        /// <summary>
        /// The asset of exactly that type, or null (also for a null type).
        /// </summary>
        public static Section GetCodeSectionByType(Type type)
        {
            if (type == null)
            {
                return null;
            }

            Section section = Assets.FirstOrDefault(s => s.GetType() == type);
            if (section == null && IsCodeOnly(type) && !_codeSections.TryGetValue(type, out section))
            {
                section = (Section) ScriptableObject.CreateInstance(type);
                _codeSections.Add(type, section);
            }

            return section;
        }

        /// <summary>
        /// A random section of this level that fits the running parameters, drawn by probability;
        /// null when none fits.
        /// </summary>
        public static Section GetSection()
        {
            return Draw(_levelSections.Where(s => s.IsCompatible(SectionMap.ContinuousParameters)).ToList());
        }

        public static List<Section> GetLevelCompatibleSections(List<Section> sections)
        {
            return sections.Where(s => s != null && s.IsLevelCompatible(_levelNumber)).ToList();
        }

        public static bool HasAnySection(List<Section> sections)
        {
            return GetLevelCompatibleSections(sections).Count > 0;
        }

        /// <summary>
        /// A random one of the sections that fit the running parameters; when none does, a random
        /// one of all of them, with couldBePlaced false.
        /// </summary>
        public static Section GetPlacableSectionFromList(List<Section> sections, out bool couldBePlaced)
        {
            List<Section> placable = sections.Where(s => s.IsCompatible(SectionMap.ContinuousParameters)).ToList();
            couldBePlaced = placable.Count > 0;
            List<Section> candidates = couldBePlaced ? placable : sections;
            return candidates[Random.Range(0, candidates.Count)];
        }

        private static Section Draw(List<Section> sections)
        {
            float roll = Random.value * sections.Sum(s => s.Probability);
            for (int i = 0; i < sections.Count; i++)
            {
                roll -= sections[i].Probability;
                if (roll < 0)
                {
                    return sections[i];
                }
            }

            return sections.LastOrDefault();
        }

        private static bool IsCodeOnly(Type type)
        {
            return type.IsDefined(typeof(CodeOnlyAttribute), false);
        }
    }
}
