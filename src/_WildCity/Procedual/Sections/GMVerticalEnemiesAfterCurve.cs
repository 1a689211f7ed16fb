using _WildCity.Map;
using _WildCity.Procedual;
using _WildCity.Procedual.GameplayModules;
using _WildCity.Procedual.GraphicsSections;
using _WildCity.Procedual.Sections;
using System;
using System.Collections.Generic;
using MiveRix;
using UnityEngine;
using Object = UnityEngine.Object;

namespace _WildCity.Procedual.Sections {

  /// <summary>
  /// variation of GMVerticalEnemies that does not use a lane
  /// </summary>
  [Serializable]
  public class GMVerticalEnemiesAfterCurve : GMVerticalEnemies {

    protected override bool SpawnAlsoOnSidewalk {
      get {
        return false;
      }
    }

    protected override bool IsAfterCurve {
      get {
        return true;
      }
    }

    /// <summary>
    /// Left empty so this variant spawns no enemies from a vertical side.
    /// </summary>
    protected override void AddSpawn(Point point, SpawnFromVertical spawnFrom, ISectionPlacement sectionPlacement) {
      // dont do anything
    }

    /// <summary>
    /// overrides to use space, that is not covered by the curve
    /// </summary>
    /// <param name="sectionPlacement"></param>
    /// <returns></returns>
    protected override List<int> GetPossibleXPositions(ISectionPlacement sectionPlacement) {
      List<int> freePositions = new List<int>();

      // Uses at most four columns around the center; example: width 8 gives X from -2 to 1.
      int width = Mathf.Min(4, _streetLayout.StreetWidth);

      for (int i = -width / 2; i < width / 2; i++) {
        freePositions.Add(i);
      }

      return freePositions;
    }
  }
}
