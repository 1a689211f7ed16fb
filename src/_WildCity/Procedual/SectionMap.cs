using System.Collections.Generic;
using _WildCity.PowerUp;
using MiveRix;

namespace _WildCity.Procedual
{
    /// <summary>
    /// The planned sections of a level, in order, with the rows that carry horizontal lanes.
    /// </summary>
    public class SectionMap
    {
        public readonly List<Section> Sections = new List<Section>();
        public readonly List<int> HorizontalBlocked = new List<int>();
        public readonly List<int> HorizontalStreetLanes = new List<int>();

        /// <summary>
        /// Running generation state of the level being built.
        /// </summary>
        public static ContinuousParameters ContinuousParameters { get; set; }

        /// <summary>
        /// The level's powerup plan, the one PowerupManager.Initialize built.
        /// </summary>
        public PowerupManager.PowerupMap PowerupMap
        {
            get { return Singleton<PowerupManager>.Instance.CurrentPowerupMap; }
        }

        /// <summary>
        /// Places the section after the last one, lets it set itself up, and moves the running
        /// logical position past it.
        /// </summary>
        public void AddSection(Section section)
        {
            section.InitializeSection(Sections.Count > 0 ? Sections[Sections.Count - 1] : null);
            section.OnCreateSection();
            Sections.Add(section);

            ContinuousParameters parameters = ContinuousParameters;
            parameters.LogicalPosition += section.Length;
            parameters.Direction = section.SectionDirection;
            parameters.WorldPosition = Section.GetWorldPosition(section.CurrentCurve, parameters.LogicalPosition, 0);
        }

        /// <summary>
        /// The section holding that row, or null outside the level.
        /// </summary>
        public Section GetSectionForLogicalPosition(int logicalPosition)
        {
            for (int i = Sections.Count - 1; i >= 0; i--)
            {
                Section section = Sections[i];
                if (logicalPosition >= section.LogicalStartPosition &&
                    logicalPosition < section.LogicalStartPosition + section.Length)
                {
                    return section;
                }
            }

            return null;
        }
    }
}
