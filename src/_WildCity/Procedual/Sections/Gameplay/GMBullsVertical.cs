/*
 * Configures the vertical-enemy module so spawns may also go on the sidewalk and are not placed
 * after a curve; its AddSpawn override has an empty body, so each call to it adds nothing.
 */
using System;
using UnityEngine;
using _WildCity.Enemies;
using _WildCity.Map;
using MiveRix;
using ProceduralToolkit;
using _WildCity.Enemies.Spawn;
using Random = UnityEngine.Random;

namespace _WildCity.Procedual.Sections.Gameplay
{
    [Serializable]
    public class GMBullsVertical : GameplayModules.GMVerticalEnemies
    {

        protected override bool SpawnAlsoOnSidewalk
        {
            get
            {
                return true;
            }
        }

        protected override bool IsAfterCurve
        {
            get
            {
                return false;
            }
        }

        protected override void AddSpawn(Point point, SpawnFromVertical spawnFrom, ISectionPlacement sectionPlacement)
        {            
        }
    }
}
