/*
 * Chooses where powerups go on a generated level. GetPlacements collects blocker fill sections
 * away from the level's start and end, blocks areas just before direction-changing curves, draws
 * the requested number of types and places each one in a free fill section. Every placement marks
 * its section as used and blocks an area around it. Draws that fail are retried with types that
 * have no special rule, first ignoring the spacing between powerups and then the curves as well.
 * The section lists and blocked areas are rebuilt on each call and shared by the helpers during
 * it.
 */
using System.Collections.Generic;
using System.Linq;
using _WildCity.Data;
using _WildCity.Map;
using _WildCity.Procedual;
using _WildCity.Procedual.Sections;
using ProceduralToolkit;
using MiveRix;
using Unitilities.Tuples;
using UnityEngine;

namespace _WildCity.PowerUp
{
    public class PoweupPlacementHelper : ScriptableSingleton<_WildCity.PowerUp.PoweupPlacementHelper>
    {
        /// <summary>
        /// Prevents spawning powerup in Section that already contains a powerup
        /// </summary>
        private List<Section> _sectionWithPowerup;

        /// <summary>
        /// Candidates need a logical start strictly between this and the level length minus
        /// _minDistanceFromEnd; with length 200 and both at 10, starts 11 to 189 qualify.
        /// </summary>
        [SerializeField] private int _minDistanceFromStart = 10;
        [SerializeField] private int _minDistanceFromEnd = 10;
        /// <summary>
        /// Length of the area ending at each direction-changing curve's start; with 10, a curve at
        /// 50 blocks section starts 40 through 50.
        /// </summary>
        [SerializeField] private int _minDistanceToCurve = 10;
        /// <summary>
        /// A placed powerup blocks section starts within this distance on either side of its own
        /// section's start.
        /// </summary>
        [SerializeField] private int _distanceBetweenItems = 10;
        [SerializeField] private int _distanceBetweenSlowmotionAndRiver = 25;

        //  All unlocked Powerups that have no special rules to spawn (besides slowmotion
        private readonly List<PowerupType> _easyPlaceablePowerups = new List<PowerupType>
        {
            PowerupType.BirdCall,
            PowerupType.CoinMagnet,
            PowerupType.Invincibility,
            PowerupType.Shield,
            PowerupType.SlowMotion,
        };

        /// <summary>
        /// Candidates for the current call; reshuffled in place before each placement attempt.
        /// </summary>
        private List<Section> _blockerFillSections;

        /// <summary>
        /// All spawning will be invalid inside these sections
        /// </summary>
        private List<BlockedArea> _blockedAreas;

        /// <summary>
        /// Can return fewer than amount pairs when the final pass still fails, and a retry may
        /// place a different type than the one that failed.
        /// </summary>
        public List<Tuple<PowerupType, Point>> GetPlacements(List<PowerupType> powerupsToPlace, int amount)
        {
            var positions = new List<Tuple<PowerupType, Point>>();


            _sectionWithPowerup = new List<Section>();
            _blockerFillSections = new List<Section>();

            //Collect sections that only contain blockerfillsection
            for (int i = 0; i < Singleton<MapManager>.Instance.SectionMap.Sections.Count; i++)
            {
                Section section = Singleton<MapManager>.Instance.SectionMap.Sections[i];
                if ((section is BlockerFillSection || section is WaterBlockerFillSection))
                {
                    if (section.LogicalStartPosition > _minDistanceFromStart 
                        && section.LogicalStartPosition < Singleton<MapManager>.Instance.LevelLength - _minDistanceFromEnd)
                    {
                        _blockerFillSections.Add(section);
                    }
                }
            }


            //Collect all blocked areas based on special rules
            _blockedAreas = new List<BlockedArea>();
            for (int i = 0; i < CurveMap.Instance.Curves.Count; i++)
            {
                Curve curve = CurveMap.Instance.Curves[i];
                if (curve.IsChangingDirection)
                {
                    // Priority 2 keeps curve areas in force through the first retry, which only
                    // honours areas of priority 2 or more.
                    _blockedAreas.Add(new BlockedArea(curve.LogicalStartPosition - _minDistanceToCurve,
                        _minDistanceToCurve,
                        "Curve", 2));
                }
            }


            RandomBucket<PowerupType> powerupBucket = new RandomBucket<PowerupType>(2,false, powerupsToPlace);
            List<PowerupType> powerupsToSpawn = new List<PowerupType>();
            for (int i = 0; i < amount; i++)
            {
                powerupsToSpawn.Add(powerupBucket.Next);
            }

            int unplaceableCounter = 0;
            foreach (PowerupType unplacedPowerup in powerupsToSpawn)
            {
                // First pass at priority 0: curve areas and spacing areas both block.
                if (!TryFindPosition(unplacedPowerup, ref positions, 0))
                {
                    unplaceableCounter++;
                }
            }

            //If there were powerups that we could not spawn because of special rules - try spawning at least those without special rules
            List<PowerupType> possiblePowerupsWithoutRules =
                powerupsToPlace.Where(s => _easyPlaceablePowerups.Contains(s)).ToList();

            // Retry types are the requested ones that are also in the easy list; with none, the
            // failed draws are just dropped.
            if (possiblePowerupsWithoutRules.Count > 0)
            {
                int unplaceableCounterRetry = 0;
                // First retry at priority 2: spacing areas no longer block, curves still do, and
                // used sections stay excluded.
                for (int i = 0; i < unplaceableCounter; i++)
                {
                    PowerupType powerupType = possiblePowerupsWithoutRules.GetRandom();

                    if (!TryFindPosition(powerupType, ref positions,2))
                    {
                        Debug.LogWarning("Could not place powerup without spawning inside curves" + powerupType);
                        unplaceableCounterRetry++;
                    }

                    
                }
                
                // Priority 3 exceeds every area created here, so only the one-powerup-per-section
                // rule remains.
                for (int i = 0; i < unplaceableCounterRetry; i++)
                {
                    PowerupType powerupType = possiblePowerupsWithoutRules.GetRandom();

                    if (!TryFindPosition(powerupType, ref positions,3))
                    {
                        Debug.LogWarning("Could not place powerup at all " + powerupType);
                    }
                }
            }
            else
            {
                Debug.LogWarning("Could not place all items because all unlocked powerups have special rules");
            }


            return positions;
        }

        /// <summary>
        /// Takes the first shuffled candidate that is unused, unblocked and allowed by the type's
        /// rule, and uses a random free player path point in it. It then marks the section used and
        /// adds a priority 0 area twice _distanceBetweenItems long; with start 100 and 10 that is
        /// 90 through 110.
        /// </summary>
        private bool TryFindPosition(PowerupType powerupType, ref List<Tuple<PowerupType, Point>> positions,int minPriority)
        {
            //Randomize the order of the section-bucket
            _blockerFillSections.Shuffle();
            //Try to find a section to spawn a powerup in
            for (int j = 0; j < _blockerFillSections.Count; j++)
            {
                Section fillSection = _blockerFillSections[j];
                if (!_sectionWithPowerup.Contains(fillSection) //Not yet a powerup in that section
                    && !IsBlockedByOtherPowerup(fillSection,minPriority) //Not blocked area
                    && FitsPowerupRequirements(fillSection, powerupType)) //Can this powerup be placed in this section
                {
                    //Get the path points that each player could theoratically use to pick up the powerup
                    Point point = fillSection.GetFreePlayerPath().GetRandom();
                    //Get world position
                    Point pos = fillSection.GetWorldPosition(point);
                    positions.Add(new Tuple<PowerupType, Point>(powerupType, pos));
                    _blockedAreas.Add(new BlockedArea(fillSection.LogicalStartPosition - _distanceBetweenItems,
                        _distanceBetweenItems*2, "powerup: " + powerupType, 0));
                    _sectionWithPowerup.Add(fillSection);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Only rescue ring, slow motion and dash have extra checks; other types fit any candidate.
        /// </summary>
        private bool FitsPowerupRequirements(Section fillSection, PowerupType powerupType)
        {
            switch (powerupType)
            {
                case PowerupType.RescueRing:
                    return CheckRescueRingPlacement(fillSection);
                case PowerupType.SlowMotion:
                    return CheckSlowmoPlacement(fillSection, powerupType);
                case PowerupType.Dash:
                    return CheckDashPlacement(fillSection);
            }

            return true;
        }

        /// <summary>
        /// Only the section start and the point 15 positions on are compared, so a switch and a
        /// switch back within that span still pass.
        /// </summary>
        private bool CheckDashPlacement(Section fillSection)
        {
            BiomeMap biomeMap = ScriptableSingleton<BiomeGenerator>.Instance.CurrentBiomeMap;
            int position = fillSection.LogicalStartPosition;
            //if it is not close to a biome switch
            return biomeMap.GetForPosition(position) == biomeMap.GetForPosition(position + 15);

        }

        /// <summary>
        /// Needs a water fill section directly followed by a water section.
        /// </summary>
        private static bool CheckRescueRingPlacement(Section fillSection)
        {
            return fillSection is WaterBlockerFillSection && fillSection.NextSection is WaterSectionBase;
        }

        /// <summary>
        /// Adds up visited section lengths from the fill section onward until they reach
        /// _distanceBetweenSlowmotionAndRiver; a water section on the way rejects, while a section
        /// without successor accepts before being tested. With lengths of 10 and a limit of 25,
        /// three sections are checked.
        /// </summary>
        private bool CheckSlowmoPlacement(Section fillSection, PowerupType powerupType)
        {
            int count = 0;
            Section nextSection = fillSection;

            //go througt all next sections until one of them blocks the path
            while (count < _distanceBetweenSlowmotionAndRiver)
            {
                if (nextSection.NextSection == null)
                {
                    return true;
                }

                if (nextSection is WaterSectionBase)
                {
                    return false;
                }

                count += nextSection.Length;
                nextSection = nextSection.NextSection;
            }

            return true;
        }

        /// <summary>
        /// Blocks when the area's priority is at least minPriority and the section start lies
        /// within StartPosition to StartPosition plus Length, inclusive.
        /// </summary>
        private bool IsBlockedByOtherPowerup(Section blockerFillSection, int minPriority)
        {
            for (int i = 0; i < _blockedAreas.Count; i++)
            {
                BlockedArea area = _blockedAreas[i];
                if (area.Priority >= minPriority && blockerFillSection.LogicalStartPosition >= area.StartPosition &&
                    blockerFillSection.LogicalStartPosition <= area.StartPosition + area.Length)
                {
                    return true;
                }
            }


            return false;
        }

        /// <summary>
        /// Reason is a label; the checks here read only start, length and priority.
        /// </summary>
        private struct BlockedArea
        {
            public readonly int Length;
            public readonly int Priority;
            public readonly string Reason;
            public readonly int StartPosition;

            public BlockedArea(int startPosition, int length, string reason, int priority)
            {
                StartPosition = startPosition;
                Length = length;
                Reason = reason;
                Priority = priority;
            }
        }
    }
}
