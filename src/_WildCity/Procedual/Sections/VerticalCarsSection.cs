using System.Collections.Generic;
using _WildCity.Procedual.Sections.Gameplay;
using UnityEngine;

namespace _WildCity.Procedual.Sections
{
    /// <summary>
    /// Cars driving down the street towards the player.
    /// </summary>
    public class VerticalCarsSection : VerticalSectionBase
    {
        [SerializeField] private GMCarsVertical _cars;

        public override List<IGameplayModule> GetUsedModules()
        {
            return GameplayModulesToList(_cars);
        }
    }
}
