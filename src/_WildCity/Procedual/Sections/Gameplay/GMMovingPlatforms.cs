/*
 * Fills a water section with rows of moving platforms, leaving a contiguous block of rows free at
 * either the top or the bottom. The size of the free block comes from the difficulty's fill
 * percentage. Each occupied row that is entirely water gets a single-enemy spawner placed
 * off-street. When set to Both, the spawn side alternates row by row, starting from a side derived
 * from the player path. The free rows are published through FreeLines for other modules to read.
 */
using System.Collections.Generic;
using System.Linq;
using _WildCity.Enemies;
using _WildCity.Enemies.Spawn;
using _WildCity.Map;
using AdvancedInspector;
using ProceduralToolkit;
using MiveRix;
using UnityEngine;
using Random = UnityEngine.Random;

namespace _WildCity.Procedual.Sections.Gameplay
{
	[System.Serializable]
	public class GMMovingPlatforms : GameplayModule<GMMovingPlatforms.ParametersMovingPlatforms>
	{
		[SerializeField]
		protected MovingSpawnGroup _spawnGroup;
		[SerializeField]
		protected SpawnFrom _spawnFrom;
		[SerializeField]
		protected bool _spawnOnlyOnce;
		[RangeValue(-100, 100)]
		[SerializeField]
		protected RangeInt _spawnDistance = new RangeInt(-10, 1);

		/// <summary>
		/// Tiles beyond the street edge where platforms start; the spawner's travel distance is the
		/// street width plus twice this.
		/// </summary>
		protected int _spawnDistanceFromStreet = 8;

		[System.Serializable]
		public class ParametersMovingPlatforms : Parameters
		{
			[RangeValue(0, 20)]
			public RangeFloat SpawnTime = new RangeFloat(2f, 5f);
			[RangeValue(0, 20)]
			public RangeFloat InitialSpawnDelay = new RangeFloat(0, 0);
			[RangeValue(0, 50)]
			public RangeFloat SpeedMultiplier = new RangeFloat(2, 10);
			[SerializeField]
			[RangeValue(0, 100)]
			public RangeFloat FillPercentage = new RangeFloat(100, 100);
		}

		protected enum SpawnFrom
		{
			Both,
			Left,
			Right
		}

		/// <summary>
		/// Assigned only during Generate, so it is null until this module has generated a section.
		/// It holds the free-block rows plus any row held back as a crossing spot.
		/// </summary>
		public List<int> FreeLines { get; private set; }

		public override int Priority { get { return 10; } }

		public override void Init(List<Point> streetTiles, int distanceToLastCurve, int streetwidth = 0)
		{
			base.Init(streetTiles, distanceToLastCurve, streetwidth);		
		}

		public override void Generate(ISectionPlacement sectionPlacement)
		{
			float fillPercentage = DGetRandom(_easy.FillPercentage, _hard.FillPercentage);
			SpawnFrom spawnFrom = _spawnFrom;
			// Example: fill 75 on an 8-row section gives round(25*8/100) = 2 free rows. These are
			// rows 0–1 if the coin picks the top, or 6–7 if it picks the bottom.
			int freeLength = Mathf.RoundToInt(((100 - fillPercentage) * sectionPlacement.Length) / 100f);
			List<int> freePatches = new List<int>();
			int current = Random.Range(0, 2) == 0 ? 0 : sectionPlacement.Length - freeLength;
			bool isFromTop = (current == 0) ? true : false;
			// patchEnd is 0 when the free block is at the top, otherwise the first free row. The
			// bottom case uses it below to find the row just before the block.
			int patchEnd = current;
			for (int i = 0; i < freeLength; i++)
			{
				freePatches.Add(current++);
			}
			FreeLines = freePatches;

			for (int i = 0; i < sectionPlacement.Length; i++)
			{
				if (freePatches.Contains(i))
				{
					//Free Patch
					continue;
				}
				else
				{
					Point random = new Point(0, i);
					//Is no free patch
					SpawnFrom innerSpawnFrom = _spawnFrom;
					List<Point> freePlayerPath = sectionPlacement.GetFreePlayerPath();
					// spawnFrom persists across loop iterations and is flipped on every occupied
					// row. With Both, successive platform rows therefore come from opposite sides.
					if (_spawnFrom == SpawnFrom.Both)
					{
						//Select new spawnfrom only at top of spawnpatch (loop)
						if (spawnFrom == SpawnFrom.Both)
						{
							//Join on correct side
							Point point = freePlayerPath[freeLength];//One after last free path
							// The player-path point at index freeLength seeds the first side. If
							// its X is 1, spawnFrom becomes Left, so the first row spawns from the
							// right and the next from the left.
							bool isFromleft = point.X >= 0;
							spawnFrom = (isFromleft) ? SpawnFrom.Left : SpawnFrom.Right;
						}
						innerSpawnFrom = (spawnFrom == SpawnFrom.Left) ? SpawnFrom.Right : SpawnFrom.Left;
						spawnFrom = innerSpawnFrom;
					}
					
					float angle = 0f;
					switch (innerSpawnFrom)
					{
						case SpawnFrom.Left:
							random.X -= _spawnDistanceFromStreet + _streetLayout.StreetWidth / 2;
							angle = 180;
							break;
						case SpawnFrom.Right:
							random.X += _spawnDistanceFromStreet + _streetLayout.StreetWidth / 2;
							angle = 0;
							break;
					}

					// When the free block is at the bottom, the last occupied row may be skipped.
					// This happens when its spawn side differs from the side matching the player
					// path at the block's first row. The skipped row is added to FreeLines so it
					// stays open.
					if (!isFromTop)
					{
						if (i == patchEnd - 1 && freePatches.Count > 0)
						{
							//Only add slot here if it is coming from the other side
							Point point = freePlayerPath[patchEnd];
							SpawnFrom patchStart = (point.X >= 0) ? SpawnFrom.Left : SpawnFrom.Right;
							if (patchStart != innerSpawnFrom)
							{
								FreeLines.Add(i);
								continue;//Leave this one free as a spot
							}
						}
					}

					angle = sectionPlacement.ConvertRelativeToAbsoluteDirection(angle);
					// A row containing any non-water element gets no spawner, and an error is
					// logged instead.
					if (WaterLineIsFree(random, sectionPlacement))
					{
						EnemySpawnerSingle spawner = new EnemySpawnerSingle();
						spawner.Group = _spawnGroup;
						spawner.Init(angle, sectionPlacement.SectionDirection, DGetRange(_easy.SpawnTime, _hard.SpawnTime), _spawnDistanceFromStreet * 2 + _streetLayout.StreetWidth, DGetRandom(_easy.InitialSpawnDelay, _hard.InitialSpawnDelay), _spawnOnlyOnce, DGetRandom(_easy.SpeedMultiplier, _hard.SpeedMultiplier), _spawnDistance);
						// These are the innermost street columns, for example -2 and 1 at width 6.
						// SpawnerOnSpawned widens them by the platform's dive offset.
						Point divePointLeft = new Point(-_streetLayout.StreetWidth / 2 + 1, i);
						Point divePointRight = new Point(_streetLayout.StreetWidth / 2 - 2, i);
						spawner.Spawned += o =>
						{
							SpawnerOnSpawned(o, sectionPlacement, divePointLeft, divePointRight);
						};
						sectionPlacement.AddGameplayElement(random, spawner);
					}
					else
					{
						Debug.LogError("Line is not water MovingPlatform!");
					}
				}
			}

			
		}

		/// <summary>
		/// Only spawned objects that are MovingPlatform receive dive points; other enemy types pass
		/// through untouched. The left point moves further left and the right point further right
		/// by DiveOffset, then both are converted to world positions.
		/// </summary>
		private void SpawnerOnSpawned(MovingEnemyBase movingEnemyBase, ISectionPlacement sectionPlacement, Point divePointLeft, Point divePointRight)
		{
			MovingPlatform movingPlatform = movingEnemyBase as MovingPlatform;
			if (movingPlatform != null)
			{
				divePointLeft.X -= movingPlatform.DiveOffset;
				divePointRight.X += movingPlatform.DiveOffset;
				movingPlatform.setDivePoints(sectionPlacement.GetWorldPosition(divePointLeft), sectionPlacement.GetWorldPosition(divePointRight));
			}
		}

		private bool WaterLineIsFree(Point random, ISectionPlacement sectionPlacement)
		{
			// Scans street columns -W/2 through W/2-1 on the row. Empty cells pass, and only a
			// non-water topmost element fails the row.
			for (int i = -_streetLayout.StreetWidth / 2; i < _streetLayout.StreetWidth / 2; i++)
			{
				MapElement mapElement = sectionPlacement.GetElementAtPoint(new Point(i, random.Y));
				if (mapElement != null)
				{
					MapElement topMost = mapElement.TopMost;

					if (!(topMost is MapElementWater))
					{
						return false;
					}
				}
			}

			return true;
		}
	}
}
