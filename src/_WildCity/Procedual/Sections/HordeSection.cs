using System.Collections.Generic;
using _WildCity.Procedual.Sections.Gameplay;
using UnityEngine;

namespace _WildCity.Procedual.Sections
{
    /// <summary>
    /// A horde running across the whole section.
    /// </summary>
    public class HordeSection : RandomLengthSection
    {
        [SerializeField] private GMHorizontalHorde _horde;

        public override List<IGameplayModule> GetUsedModules()
        {
            return GameplayModulesToList(_horde);
        }
    }
}
