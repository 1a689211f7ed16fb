/*
 * Spawns snakes that patrol horizontally across the street. Each of the difficulty-based number of
 * attempts picks a random border tile on a random side. An attempt is accepted only if its row
 * passes LineIsFree and has no snake yet. A patrolling spawner is then configured with snake
 * parameters, along with a trail mesh as wide as the street, so some attempts can end up placing
 * nothing.
 */
using System.Collections.Generic;
using _WildCity.Enemies;
using _WildCity.Enemies.Snake;
using _WildCity.Enemies.Spawn;
using _WildCity.Map;
using AdvancedInspector;
using ProceduralToolkit;
using MiveRix;
using UnityEngine;

namespace _WildCity.Procedual.Sections.Gameplay
{
	[System.Serializable]
	public class GMSnake : GameplayModule<GMSnake.ParametersSnake>
	{
		[SerializeField] 
		private MovingSpawnGroup _snakeSpawnGroup;
		[SerializeField]
		private VaryingLengthMesh _trailMesh;

		private enum SpawnFrom
		{
			Left,
			Right
		}

		public override int Priority
		{
			get { return 10; }
		}

		public override void Generate(ISectionPlacement sectionPlacement)
		{
			int amount = DifficultyManager.GetRandom(_easy.Amount, _hard.Amount, _difficultyCurve);

			List<int> usedSpawnYPoints = new List<int>();
			for (int i = 0; i < amount; i++)
			{
				Point random = new Point();
				Point leftPoint = RandomE.GetRandom(_streetLayout.LeftBorderTiles);
				Point rightPoint = RandomE.GetRandom(_streetLayout.RightBorderTiles);

				SpawnFrom spawnFrom = RandomE.Chance(0.5f) ? SpawnFrom.Right : SpawnFrom.Left;
				float angle = 0f;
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

				// A snake moves at most StreetWidth-1 tiles from its start; with width 6 it covers
				// 5 steps, and the trail below is 6 tiles long.
				int maxMove = _streetLayout.StreetWidth - 1;

				float absoluteAngle = sectionPlacement.ConvertRelativeToAbsoluteDirection(angle);

				// Rejected attempts are not retried, so duplicate rows or blocked lines reduce the
				// final snake count.
				if (LineIsFree(random, sectionPlacement) && !usedSpawnYPoints.Contains(random.Y))
				{
					usedSpawnYPoints.Add(random.Y);

					float speedMutliplier = DGetValue(_easy.SpeedMultiplier, _hard.SpeedMultiplier);
					// The last argument marks whether the snake starts on the right, which flips
					// its patrol direction.
					SnakeParameters snakeParameters = new SnakeParameters(maxMove, speedMutliplier, DGetValue(_easy.PauseDuration, _hard.PauseDuration), DGetRandom(_easy.SnakeLength, _hard.SnakeLength), spawnFrom == SpawnFrom.Right);
					PatrolingEnemySpawner<SnakeParameters> spawner = new PatrolingEnemySpawner<SnakeParameters>(snakeParameters);
					spawner.Group = _snakeSpawnGroup;
					spawner.Init(absoluteAngle, sectionPlacement.SectionDirection, new RangeFloat(1, 2), int.MaxValue, 1, true, speedMutliplier, new RangeInt(0, 0));
					sectionPlacement.AddGameplayElement(random, spawner);

					//Add Graphics
					sectionPlacement.AddGraphicsElement(random, _trailMesh.GetMesh(maxMove + 1), angle.Nearly(0) ? Direction.D0 : Direction.D180);
				}
			}
		}

		[System.Serializable]
		public class ParametersSnake : Parameters
		{
			[RangeValue(1, 6)]
			public RangeFloat SnakeLength;
			public float SpeedMultiplier = 1;
			public float PauseDuration = .5f;
		}
	}
}
