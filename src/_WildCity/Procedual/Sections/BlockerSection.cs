/*
 * Random-length gameplay section whose content comes from two serialized modules, blockers and
 * sewers, which GetUsedModules returns in that order through GameplayModulesToList.
 */
using _WildCity.Map;
using _WildCity.Procedual;
using _WildCity.Procedual.GraphicsSections;

using _WildCity.Procedual.Sections.Gameplay;

using System.Collections.Generic;
using UnityEngine;
using _WildCity.Procedual.GameplayModules;

namespace _WildCity.Procedual.Sections {

  /// <summary>
  /// standart gameplay section containing gameplay modules
  /// </summary>
  public class BlockerSection : RandomLengthSection {

    [SerializeField]
    private GMBlockers _blockers;

    [SerializeField]
    private GMSewers _sewers;

    public override System.Collections.Generic.List<IGameplayModule> GetUsedModules() {
      return GameplayModulesToList(_blockers, _sewers);
    }
  }
}
