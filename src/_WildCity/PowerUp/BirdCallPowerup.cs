/*
 * Bird-call powerup. It builds a list of waypoints from the map sections ahead of the player and
 * hands them to Player.BirdCallMove. Time never ends it; the static Finished call ends the active
 * instance instead. Progress measures horizontal distance to the last waypoint. FindNearestStop
 * builds a shorter route to the next blocker-fill or end section, and it replaces _targetPos.
 */
using System;
using System.Collections.Generic;
using _WildCity;
using _WildCity.Data;
using _WildCity.Map;
using _WildCity.PowerUp;
using _WildCity.Procedual;
using DG.Tweening;
using MiveRix;
using UnityEngine;
using Random = UnityEngine.Random;

namespace _WildCity.PowerUp
{
    class BirdCallPowerup : PowerupBase
    {
        [SerializeField]
        private AudioClip _startSound = default(AudioClip);
        
        public override PowerupType Type
        {
            get { return PowerupType.BirdCall; }
        }

        public override void Init(Action onFinishedCallback)
        {
            // An int.MaxValue duration keeps time from ending the powerup.
            Duration = int.MaxValue;
            base.Init(onFinishedCallback);
        }

        public override float TimeLeft
        {
            get { return 0; }
        }

        private float _totalDistance;
        private Vector3 _targetPos;

        protected override void OnStart()
        {
            Singleton<AudioManager>.Instance.PlayEffect(_startSound);
            var sections = Singleton<MapManager>.Instance.SectionMap.Sections;

            List<BirdCallMoves> moves = new List<BirdCallMoves>();

            Section lastSection = null;
            for (var i = 0; i < sections.Count; i++)
            {
                var section = sections[i];
                // Only curve sections starting at or after the player's logical position add
                // waypoints. Each waypoint sits at Point(0, StreetWidth / 2 - 1); for a width of 8
                // that is Point(0, 3). The waypoint carries the section's curve to turn onto.
                if (section.LogicalStartPosition >= Player.Instance.LogicalPosition)
                {
                    var ccSection = section as Procedual.Sections.CurveSection;
                    if (ccSection != null)
                    {
                        var move = new BirdCallMoves(ccSection.GetWorldPosition(new Point(0, ccSection.StreetWidth / 2 - 1)).AsVector3);
                        move.SetCurve(section.CurrentCurve);
                        moves.Add(move);
                    }
                }
                // This check is not limited by position, so lastSection can be a blocker-fill or
                // end section behind the player.
                if ((section is Procedual.Sections.BlockerFillSection || section is Procedual.Sections.EndSection))
                {


                    lastSection = section;
                    var distanceToCheck = GetValueForPowerupLevel();
                    // The route stops at the first such section at or beyond min(player + level
                    // value, LevelLength - 1). For example, player 40, value 50, length 70 gives a
                    // threshold of min(90, 69) = 69.
                    if (section.LogicalStartPosition >=
                        Mathf.Min(Player.Instance.LogicalPosition + distanceToCheck,
                            Singleton<MapManager>.Instance.LevelLength - 1))
                    {
                        AddMove(section, moves);
                        break;
                    }

                }

            }

            // With no curve waypoints and no section passing the threshold, the last blocker-fill
            // or end section seen becomes the destination.
            if (moves.Count == 0)
            {
                AddMove(lastSection, moves);
            }

            // The last waypoint is the destination. Its height is zeroed so Progress compares
            // positions on the ground plane.
            _targetPos = moves[moves.Count - 1].Target;
            _targetPos.y = 0;
            _totalDistance = Vector3.Distance(Player.Instance.transform.position, _targetPos);
            Player.Instance.BirdCallMove(moves);
        }

        private static void AddMove(Procedual.Section section, List<BirdCallMoves> moves)
        {
            // If the flight would begin on a different curve than the camera's, a first waypoint
            // at the player's current position turns onto the section's curve before moving on.
            if (moves.Count == 0 && section.CurrentCurve != CameraController.Instance.CurrentCurve)
            {
                var move = new BirdCallMoves(Player.Instance.transform.position);
                moves.Add(move);
                move.TurnCurveOnReached = section.CurrentCurve;
            }
            if (section is Procedual.Sections.EndSection)
            {
                // End sections target the second-to-last free path point. Other sections target
                // their last free path point.
                var path = section.GetFreePlayerPath();
                moves.Add(new BirdCallMoves(section.GetWorldPosition(path[path.Count - 2]).AsVector3));
            }
            else
            {
                moves.Add(new BirdCallMoves(section.GetWorldPosition(section.LastFreePlayerPathPoint).AsVector3));
            }
        }

        public override float Progress
        {
            // The player's height is dropped so it matches _targetPos. For example, a total of 20
            // with 5 remaining gives 1 - 5/20 = 0.75.
            get { return 1 - Vector3.Distance(Vector3.Scale(Player.Instance.transform.position, new Vector3(1, 0, 1)), _targetPos) / _totalDistance; }
        }

        /// <summary>
        /// Returns null when the active powerup is not a bird call.
        /// </summary>
        public static List<BirdCallMoves> FindNearestStop()
        {
            var powerupClass = Singleton<PowerupManager>.Instance.ActivePowerup as BirdCallPowerup;
            if (powerupClass != null)
            {
                return powerupClass.FindNearestStopInternal();
            }

            return null;
        }
        private List<BirdCallMoves> FindNearestStopInternal()
        {

            var sections = Singleton<MapManager>.Instance.SectionMap.Sections;

            List<BirdCallMoves> moves = new List<BirdCallMoves>();

            Section lastSection = null;
            for (var i = 0; i < sections.Count; i++)
            {
                var section = sections[i];
                // The window starts 5 units behind the player, so recently started curve sections
                // still add waypoints. The stop is the first blocker-fill or end section at or
                // after the player's position.
                if (section.LogicalStartPosition >= Player.Instance.LogicalPosition - 5)
                {
                    var ccSection = section as Procedual.Sections.CurveSection;
                    if (ccSection != null)
                    {
                        var move = new BirdCallMoves(ccSection.GetWorldPosition(new Point(0, ccSection.StreetWidth / 2 - 1)).AsVector3);
                        move.SetCurve(section.CurrentCurve);
                        moves.Add(move);
                    }
                    if ((section is Procedual.Sections.BlockerFillSection || section is Procedual.Sections.EndSection))
                    {
                   
                        lastSection = section;
                        if (section.LogicalStartPosition >= Player.Instance.LogicalPosition)
                        {
                            AddMove(section, moves);
                            break;
                        }
                    
                    }
                }

            }

            if (moves.Count == 0)
            {
                AddMove(lastSection, moves);
            }

            // Only _targetPos is replaced. _totalDistance keeps its value from OnStart, so
            // Progress afterwards mixes the new target with the old total distance.
            _targetPos = moves[moves.Count - 1].Target;
            _targetPos.y = 0;
            return moves;
        }

        /// <summary>
        /// Ends the active powerup only if it is a bird call; otherwise nothing happens.
        /// </summary>
        public static void Finished()
        {
            var powerupClass = Singleton<PowerupManager>.Instance.ActivePowerup as BirdCallPowerup;
            if (powerupClass != null)
            {
                powerupClass.End();
            }
        }

        public override void DoUpdate()
        {
        }

    }
}
