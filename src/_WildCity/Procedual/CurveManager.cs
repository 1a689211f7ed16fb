/*
 * Decides when the procedural level places a curve section, keeping its countdown in the shared
 * SectionMap.ContinuousParameters. Initialize must run first, because it stores the level
 * parameters whose Seed GetDistanceToNextCurve reads. CheckCurve declines while
 * DistanceToNextCurve is positive, near the level end, or near a biome switch; otherwise it adds a
 * CurveSection and sets LastSectionWasCurve.
 */
using _WildCity.Map;
using System;
using UnityEngine;
using MiveRix;

using _WildCity.Procedual.GraphicsSections;
using _WildCity.Procedual.Sections;

namespace _WildCity.Procedual {
  public static class CurveManager {

    /// <summary>
    /// BigNumber is written as the curve distance to push the next curve out of reach.
    /// MinDistanceToBiomeSwitch is the gap required both to the level end and to a biome switch.
    /// </summary>
    private const int
        MinDistanceToBiomeSwitch = 15,
        BigNumber = 200000;

    private static ProcedualLevelParameters _levalParameters;

    public static void Initialize(ProcedualLevelParameters parameters) {
      _levalParameters = parameters;
      var contParams = SectionMap.ContinuousParameters;
      if (parameters.LevelHasCurves) {
        contParams.DistanceToNextCurve = GetDistanceToNextCurve();
      } else {
        contParams.DistanceToNextCurve = BigNumber;
      }
    }
    
    public static bool CheckCurve(ProcedualLevelParameters parameters, SectionMap map) {
      if (!parameters.LevelHasCurves) {
        return false;
      }
      var contParams = SectionMap.ContinuousParameters;
      
      if (contParams.DistanceToNextCurve > 0) {
        DontSpawnCurve();
        return false;
      }
      
      if (contParams.DistanceToLevelEnd < MinDistanceToBiomeSwitch) {
        DontSpawnCurve();
        contParams.DistanceToNextCurve = BigNumber;
        return false;
      }
      int biomeDistance = ScriptableSingleton<BiomeGenerator>.Instance.CurrentBiomeMap.GetDistanceToClosestBiomeSwitch(contParams.LogicalPosition);
      if (biomeDistance < MinDistanceToBiomeSwitch) {
        DontSpawnCurve();
        // Postpones the check past the switch's margin: a switch 4 rows away sets the countdown to
        // 15 - 4 = 11.
        contParams.DistanceToNextCurve = MinDistanceToBiomeSwitch - biomeDistance;
        return false;
      }
      SpawnCurve(map);
      return true;
    }

    private static void SpawnCurve(SectionMap map) {
      var section = ScriptableObject.CreateInstance<CurveSection>();
      map.AddSection(section);
      SectionMap.ContinuousParameters.LastSectionWasCurve = true;
      SectionMap.ContinuousParameters.NoMoreHorizontalLanes = false;
    }

    private static void DontSpawnCurve() {
      SectionMap.ContinuousParameters.LastSectionWasCurve = false;
    }

    public static int GetDistanceToNextCurve() {
      var contParams = SectionMap.ContinuousParameters;

      // Seeding with the level seed plus the position makes the same level produce the same curve
      // distance at the same spot.
      UnityEngine.Random.seed = _levalParameters.Seed + contParams.LogicalPosition;
      var range = DifficultyManager.CurveDistance;
      int distCurve = range.RandomBetween();
      // A curve that would fall past the level length becomes BigNumber; for example, position 180
      // plus 30 exceeds a length of 200.
      if (contParams.LogicalPosition + distCurve > DifficultyManager.LevelLength) {
        return BigNumber;
      }
      
      return distCurve;
    }

  }
}
