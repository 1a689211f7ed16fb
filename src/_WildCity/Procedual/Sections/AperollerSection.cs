/*
 * Random-length section with a single aperoller module and a straight player path.
 */
using _WildCity.Map;
using _WildCity.Procedual;
using _WildCity.Procedual.Sections.Gameplay;
using System.Collections.Generic;
using MiveRix;
using UnityEngine;
using _WildCity.Procedual.GameplayModules;

namespace _WildCity.Procedual.Sections {

  public class AperollerSection : RandomLengthSection {

    [SerializeField]
    private GMAperoller _aperollers;

    protected override bool StraightPlayerPath {
      get {
        return true;
      }
    }

    public override System.Collections.Generic.List<IGameplayModule> GetUsedModules() {
      return GameplayModulesToList(_aperollers);
    }

    public override bool IsCompatible(ContinuousParameters parameters) {
      // Rejects placement in the Park biome when the closest curve is fewer than 8 rows away, for
      // example 5 rows. Anywhere else, the base compatibility check decides.
      if (parameters.DistanceToClosestCurve < 8 && ScriptableSingleton<BiomeGenerator>.Instance.CurrentBiomeMap.GetForPosition(parameters.LogicalPosition).BiomeType == GraphicsSections.BiomeType.Park) {
        return false;
      }
      return base.IsCompatible(parameters);
    }
  }

}
