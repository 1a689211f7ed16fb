using System.Collections.Generic;
using _WildCity.Procedual.Sections.Gameplay;
using UnityEngine;

namespace _WildCity.Procedual.Sections
{
    /// <summary>
    /// Ostriches chasing across the street, announced by a peacock.
    /// </summary>
    public class OstrichChaseSection : RandomLengthSection
    {
        [SerializeField] private GMOstrichChaseHorizontal _ostriches;

        public override List<IGameplayModule> GetUsedModules()
        {
            return GameplayModulesToList(_ostriches);
        }
    }
}
