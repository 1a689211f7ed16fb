/*
 * Vertical car module that uses street positions only, waits for the curve to become active before
 * spawning, and adds nothing extra at each spawn point.
 */
using UnityEngine;
using MiveRix;

using _WildCity.Enemies.Spawn;
using _WildCity.Map;
using _WildCity.Procedual;
using AdvancedInspector;


namespace _WildCity.Procedual.Sections.Gameplay
{
	[System.Serializable]
	public class GMCarsVertical : GameplayModules.GMVerticalEnemies
	{
        protected override bool SpawnAlsoOnSidewalk { get { return false; } }
		protected override bool IsAfterCurve {get{return true;}}

        protected override void AddSpawn(Point point, SpawnFromVertical spawnFrom, ISectionPlacement sectionPlacement)
        {
        }
	}
}
