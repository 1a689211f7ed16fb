/*
 * A curve-following section whose gameplay consists of one vertical bulls module set in the Unity
 * Inspector.
 */
using System.Collections; using System.Collections.Generic; using System.Linq; using UnityEngine;
using _WildCity.Procedual.Sections.Gameplay;

namespace _WildCity.Procedual.Sections
{
    public class AfterCurveBuffalos : AfterCurveSection
    {
        [SerializeField] private GMBullsVertical _bulls;

        /// <summary>
        /// Reports that module through the base class's list helper.
        /// </summary>
        public override List<IGameplayModule> GetUsedModules() => GameplayModulesToList(_bulls);
    }
}
