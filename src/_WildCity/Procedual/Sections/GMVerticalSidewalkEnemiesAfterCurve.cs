/*
 * Variant of the after-curve vertical enemy module that offers only x positions -3 and 2. It
 * offers none at all on streets six or fewer tiles wide; for example, width 6 yields an empty
 * list.
 */
using _WildCity.Map;
using _WildCity.Procedual.GameplayModules;
using _WildCity.Procedual.GraphicsSections;
using System;
using System.Collections.Generic;
using MiveRix;
using UnityEngine;

namespace _WildCity.Procedual.Sections {
  [Serializable]
  public class GMVerticalSidewalkEnemiesAfterCurve : GMVerticalEnemiesAfterCurve {

    protected override List<int> GetPossibleXPositions(ISectionPlacement sectionPlacement) {
      List<int> freePositions = new List<int>();

      if (_streetLayout.StreetWidth <= 6) {
        return freePositions;
      }

      freePositions.Add(-3);
      freePositions.Add(2);

      return freePositions;
    }
  }
}
