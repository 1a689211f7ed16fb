/*
 * Adds an ostrich chase with a peacock companion on top of the horizontal-enemy base module. For
 * each spawn the base creates, it lays a full-width trail and places a peacock map element at the
 * left street edge of that row. It hooks the spawner's events so that the peacock's pre-spawn
 * fires with the enemy's pre-spawn. The peacock's spawn trigger fires a configurable delay after
 * the enemy actually spawns.
 */
using System.Collections.Generic;
using _WildCity.Enemies;
using _WildCity.Enemies.Spawn;
using _WildCity.Map;
using MiveRix;
using MiveRix.Scripts;
using UnityEngine;
using Random = UnityEngine.Random;

namespace _WildCity.Procedual.Sections.Gameplay
{
	[System.Serializable]
	public class GMOstrichChaseHorizontal : GMHorizontalEnemies
	{
		[SerializeField]
		private VaryingLengthMesh _trailMesh;
		[SerializeField]
		private GameObject _peacockPrefab;
		[SerializeField]
		private float _afterSpawnTriggerDelay = 1f;

		private MapElementPeacock _peacockMapElement;

		protected override void AddSpawn(Point point, GMHorizontalEnemies.SpawnFrom spawnFrom, ISectionPlacement sectionPlacement, ISpawner spawner)
		{
			List<Point> allTiles = Section.GetLine(point);
			// The trail is anchored at the line's first tile and sized to the total level width,
			// matching the gazelle crossing.
			sectionPlacement.AddGraphicsElement(allTiles[0], _trailMesh.GetMesh(LevelGenerator.TotalLevelWidth.max - LevelGenerator.TotalLevelWidth.min), Direction.D180);
			_peacockMapElement = new MapElementPeacock();
			_peacockMapElement.SetRotationOffset(sectionPlacement.RotationOffset);
			_peacockMapElement.SetPrefab(_peacockPrefab, null, SectionDirection.Right);
			spawner.PreSpawn += OnSpawnerOnPreSpawn;
			spawner.Spawned += OnSpawnerOnSpawned;
			sectionPlacement.AddGameplayElement(new Point(-_streetLayout.StreetWidth / 2, point.Y), _peacockMapElement);
		}

		private void OnSpawnerOnSpawned(MovingEnemyBase movingEnemyBase)
		{
			// The delay runs through the shared update helper, so the peacock spawn is deferred by
			// _afterSpawnTriggerDelay seconds rather than fired in the same frame.
			SingletonAutoInstance<UnityUpdateHelper>.Instance.DelayExec(_afterSpawnTriggerDelay, () => { _peacockMapElement.TriggerSpawn(); }, false, false);
		}

		private void OnSpawnerOnPreSpawn()
		{
			_peacockMapElement.TriggerPreSpawn();
		}
	}
}
