/*
 * Builds a horde crossing that sweeps one lane-wide band horizontally across the section. Generate
 * picks a side, or flips a coin when set to Both. It creates one horde spawner placed off-street
 * on that side, with timing, speed and horde size drawn from the easy/hard parameter pairs. It
 * then paints the band with trail meshes, marking every row as a horizontal lane for the map
 * generator. A pre-spawn callback on the spawner places one extra enemy ahead of the horde.
 */
using _WildCity.Enemies;
using _WildCity.Enemies.Spawn;
using _WildCity.Map;
using AdvancedInspector;
using MiveRix;
using UnityEngine;
using Random = UnityEngine.Random;

namespace _WildCity.Procedual.Sections.Gameplay
{
	[System.Serializable]
	public class GMHorizontalHorde : GameplayModule<GMHorizontalHorde.ParametersHorizontalHorde>
	{
		[SerializeField]
		protected MovingSpawnGroup _spawnGroup;
		[SerializeField]
		protected SpawnFrom _spawnFrom;
		[RangeValue(-100, 100)]
		[SerializeField]
		protected RangeInt _spawnDistance = new RangeInt(-10, 1);

		[SerializeField]
		private MovingEnemyBase _preSpawningPrefab;
		[SerializeField]
		private MovingEnemyBase _audioEnemyPrefab;

		[SerializeField]
		private Mesh _trailMesh;
		[SerializeField]
		private Mesh _trailBorderMesh;


		private EnemySpawnerHorde _spawner;
		[SerializeField] 
		private float _preSpawnOffset = 1;
		/// <summary>
		/// Distance in tiles beyond the street edge where the horde starts; the spawner's travel
		/// distance is the street width plus twice this value.
		/// </summary>
		private int _spawnDistanceFromStreet = 10;

		protected enum SpawnFrom
		{
			Both,
			Left,
			Right
		}

		public override int Priority { get { return 10; } }

		public override int MinDistanceLastCurve { get { return 10; } }

		/// <summary>
		/// Sections without left border tiles get no horde.
		/// </summary>
		public override void Generate(ISectionPlacement sectionPlacement)
		{
			if (_streetLayout.LeftBorderTiles.Count == 0)
			{
				return;
			}
			Point random = new Point();
			// With street width 6 the left start is X -13 and the right start is X 12, each 10
			// tiles outside the street.
			Point leftPoint = new Point(-_spawnDistanceFromStreet - _streetLayout.StreetWidth / 2, 0);
			Point rightPoint = new Point(_spawnDistanceFromStreet + _streetLayout.StreetWidth / 2 - 1, 0);

			SpawnFrom spawnFrom = _spawnFrom;
			if (spawnFrom == SpawnFrom.Both)
			{
				spawnFrom = ProceduralToolkit.RandomE.Chance(0.5f) ? SpawnFrom.Right : SpawnFrom.Left;
			}
			float angle = 0f;
			// Both has already been resolved above, so exactly one case applies. The angle points
			// the horde toward the far side: 180 when it comes from the left, 0 from the right.
			switch (spawnFrom)
			{
				case SpawnFrom.Left:
					random = leftPoint;
					angle = 180;
					break;
				case SpawnFrom.Right:
					random = rightPoint;
					angle = 0;
					break;
			}

			// The angle is relative to the section until converted here to an absolute world
			// direction for the spawner.
			angle = sectionPlacement.ConvertRelativeToAbsoluteDirection(angle);

			_spawner = new EnemySpawnerHorde();
			_spawner.Group = _spawnGroup;
			float speedMultiplier = DGetRandom(_easy.SpeedMultiplier, _hard.SpeedMultiplier);
			_spawner.Init(angle, sectionPlacement.SectionDirection, DGetRange(_easy.SpawnTime, _hard.SpawnTime), _streetLayout.StreetWidth + _spawnDistanceFromStreet * 2, DGetRandom(_easy.InitialSpawnDelay, _hard.InitialSpawnDelay), false, speedMultiplier, _spawnDistance, sectionPlacement.Length, DGetRange(_easy.HordeLength, _hard.HordeLength), spawnFrom == SpawnFrom.Left, false, _preSpawnOffset, _audioEnemyPrefab);
			// The pre-spawn hook drops a single enemy in the middle ahead of this section's horde.
			EnemySpawnerHorde spawner = _spawner;
			_spawner.PreSpawn += () => SpawnerOnPreSpawn(spawner);
			sectionPlacement.AddGameplayElement(random, _spawner);

			//Add Graphics
			for (int i = 0; i < sectionPlacement.Length; i++)
			{
				// The first row gets a border piece facing one way and the last row a border
				// facing the other, with plain trail in between. A one-row section gets only the
				// first border.
				if (i == 0)
				{
					sectionPlacement.AddGraphicsElement(new Point(0, i), _trailBorderMesh, Direction.D0);
				}
				else if (i == sectionPlacement.Length - 1)
				{
					sectionPlacement.AddGraphicsElement(new Point(0, i), _trailBorderMesh, Direction.D180);
				}
				else
				{
					sectionPlacement.AddGraphicsElement(new Point(0, i), _trailMesh, Direction.D0);
				}
				// Lanes are registered by absolute row, offset by where the section starts in the
				// level.
				SectionMapGenerator.RegisterHorizontalLane(i + sectionPlacement.SectionStartPosition);
			}
		}

		private void SpawnerOnPreSpawn(EnemySpawnerHorde spawner)
		{
			spawner.SpawnMiddle(_preSpawningPrefab);
		}
		#region Module Parameters
		[System.Serializable]
		public class ParametersHorizontalHorde : ParametersBase
		{
			/// <summary>
			/// Each field is a range given for the easy and hard parameter sets. Generate feeds the
			/// pairs to DGetRandom or DGetRange.
			/// </summary>
			[RangeValue(0, 20)]
			public RangeFloat SpawnTime = new RangeFloat(2f, 5f);
			[RangeValue(0, 20)]
			public RangeFloat InitialSpawnDelay = new RangeFloat(0, 0);
			[RangeValue(0, 50)]
			public RangeFloat SpeedMultiplier = new RangeFloat(2, 10);
			[RangeValue(0, 15)]
			public RangeInt HordeLength = new RangeInt(3, 6);
		}
		#endregion
	}
}
