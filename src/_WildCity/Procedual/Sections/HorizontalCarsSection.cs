/*
 * A random-length section whose gameplay comes from two serialized modules, the horizontal cars
 * and the elephants.
 */
using System.Collections.Generic;
using _WildCity.Procedual.Sections.Gameplay;
using UnityEngine;

namespace _WildCity.Procedual.Sections
{
    /// <summary>
    /// Crossing streets with cars, and elephants facing them.
    /// </summary>
    public class HorizontalCarsSection : RandomLengthSection
    {
        [SerializeField] private GMCarsHorizontal _cars;
        [SerializeField] private GMCarElephant _elephants;

        public override List<IGameplayModule> GetUsedModules()
        {
            // Both modules go back in one list, cars first.
            return GameplayModulesToList(_cars, _elephants);
        }
    }
}
