/*
 * A random-length section whose only gameplay is the serialized snake module, returned as the
 * single entry of GetUsedModules.
 */
using System.Collections.Generic;
using _WildCity.Procedual.Sections.Gameplay;
using UnityEngine;

namespace _WildCity.Procedual.Sections
{
    /// <summary>
    /// Snakes patrolling across the street.
    /// </summary>
    public class SnakeSection : RandomLengthSection
    {
        [SerializeField] private GMSnake _snakes;

        public override List<IGameplayModule> GetUsedModules()
        {
            return GameplayModulesToList(_snakes);
        }
    }
}
