/*
 * Section used after a curve. Its content comes from six serialized gameplay modules: vertical
 * cars, sidewalk monkeys, sidewalk blockers, crabs, and two horizontal gazelle modules assigned to
 * zebras and an elephant. GetUsedModules gathers them in that order.
 */
using _WildCity.Map;
using _WildCity.Procedual;
using _WildCity.Procedual.Sections.Gameplay;
using UnityEngine;
using _WildCity;
using _WildCity.Procedual.GraphicsSections;
using _WildCity.Procedual.GameplayModules;

namespace _WildCity.Procedual.Sections {

  /// <summary>
  /// contains special after curve gen modules
  /// </summary>
  public class AfterCurveCars : AfterCurveSection {

    [SerializeField]
    private GMVerticalEnemiesAfterCurve _cars;

    [SerializeField]
    private GMVerticalSidewalkEnemiesAfterCurve _monkeys;

    [SerializeField]
    private GMSidewalkBlockers _sidewalkBlockers;

    [SerializeField]
    private GMCrabs _crabs;

    [SerializeField]
    private GMGazellesHorizontal _zebras;

    [SerializeField]
    private GMGazellesHorizontal _elephant;

    public override System.Collections.Generic.List<IGameplayModule> GetUsedModules() {
      return GameplayModulesToList(_cars, _monkeys, _sidewalkBlockers, _crabs, _zebras, _elephant);
    }
  }
}
