using System.Collections.Generic;
using _WildCity.Procedual.Sections.Gameplay;
using UnityEngine;

namespace _WildCity.Procedual.Sections
{
    /// <summary>
    /// Blockers and sewers that open and close in turn.
    /// </summary>
    public class TimedSection : RandomLengthSection
    {
        [SerializeField] private GMBlockersTimed _blockers;
        [SerializeField] private GMSewersTimed _sewers;

        public override List<IGameplayModule> GetUsedModules()
        {
            return GameplayModulesToList(_blockers, _sewers);
        }
    }
}
