/*
 * Places patrolling crab spawners on random left or right border tiles of the street. For each
 * requested crab it picks a side and draws a path length that differs from the previous one where
 * possible, capping it to the street width. If the row is free and has no crab yet, it adds the
 * spawner and a trail mesh of that length. It also blocks the rest of the row beyond the path,
 * except tiles on the player's free path. The last length is static, so the no-repeat rule spans
 * every instance and section.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using MiveRix;

using _WildCity.Enemies.Spawn;
using _WildCity.Map;
using _WildCity.Procedual;
using ProceduralToolkit;
using AdvancedInspector;

using static _WildCity.Enemies.Crab;

namespace _WildCity.Procedual.Sections.Gameplay
{
    /// <summary>
    /// Crabs. The crabs come from the side of the street and patrol in a row.
    /// </summary>
    [Serializable]
    public class GMCrabs : GameplayModule<GMCrabs.ParametersCrabs>
    {
		
        [Serializable]
        public class ParametersCrabs : Parameters
        {
			public float SpeedMultiplier = 1.0f;
			public float PauseDuration = 0.5f;	

			[RangeValue(2,10)]
			public RangeInt PathLength = new RangeInt(2,6);
		}
        [SerializeField]
        private MovingSpawnGroup _crabSpawnGroup;
        [SerializeField]
        private VaryingLengthMesh _trailMesh;
        /// <summary>
        /// Static, so it is shared by every GMCrabs instance and persists between Generate calls.
        /// </summary>
        static int _lastLength = 0;
        protected enum SpawnFrom
        {
            Left,
            Right
        }


        public override int Priority { get { return 10; } }


        public override void Generate(ISectionPlacement sectionPlacement)
        {
            int lanes = DifficultyManager.GetRandom(_easy.Amount, _hard.Amount, _difficultyCurve); 


            List<int> placedLanes = new List<int>();
			for (int i = 0; i < lanes; i++)
			{
				Point p = new Point();
				Point left = RandomE.GetRandom (_streetLayout.LeftBorderTiles);
				Point right = RandomE.GetRandom (_streetLayout.RightBorderTiles);
				SpawnFrom spawnFrom = RandomE.Chance(0.5f) ? SpawnFrom.Right : SpawnFrom.Left;


				float rot = 0;
				switch (spawnFrom)
				{
				case SpawnFrom.Left:
					p = left;
					rot = 180;
					break;
				case SpawnFrom.Right:
					p = right;
					rot = 0;
					break;
				}
                // The tile count beyond the crab's own tile: a PathLength of 2 to 6 gives an
                // amount of 1 to 5.
                int amount = DGetRandom(_easy.PathLength, _hard.PathLength) - 1;
                
                int attempts = 0;
                // The post-increment allows at most 20 redraws, after which a repeated length is
                // kept.
                while(amount == _lastLength && attempts++ < 20)
                {
                    amount = DGetRandom(_easy.PathLength, _hard.PathLength) - 1;
                }
                // This is recorded even if the crab is later skipped because its row is taken.
                _lastLength = amount;

                
                // For example, a width of 4 caps an amount of 5 to 3, so the path stays inside the
                // street.
                if(amount>_streetLayout.StreetWidth - 1)
                {
                    amount = _streetLayout.StreetWidth - 1;
                }
				float direction = sectionPlacement.ConvertRelativeToAbsoluteDirection(rot);
				// A row that is blocked or already holds a crab is skipped without a retry, so
				// fewer crabs than requested may be placed.
				if (LineIsFree (p, sectionPlacement) && !placedLanes.Contains(p.Y))
				{
					placedLanes.Add(p.Y);
					float speed = DGetValue(_easy.SpeedMultiplier,_hard.SpeedMultiplier);
					CrabParameters crabParameters = new CrabParameters(DGetValue(_easy.PauseDuration,_hard.PauseDuration),amount);
					var spawner = new PatrolingEnemySpawner<CrabParameters>(crabParameters);

					spawner.Group = _crabSpawnGroup;

					spawner.Init(direction, sectionPlacement.SectionDirection, new RangeFloat(1, 2), int.MaxValue, 1, true, speed, new RangeInt(0, 0));

					sectionPlacement.AddGameplayElement(p, spawner, true, true);

					// The trail covers amount+1 tiles, including the start tile, and points the
					// same way as the crab.
					sectionPlacement.AddGraphicsElement(p, _trailMesh.GetMesh(amount+1),
						rot.Nearly(0f,0.001f)?Direction.D0:Direction.D180);

                    // Walks across the row from the border tile into the street: rot 0 (right
                    // side) steps toward lower X and rot 180 toward higher X. With a width of 6
                    // and an amount of 3, steps 4 and 5 get blockers unless they lie on the free
                    // player path.
                    for (int j = 0; j < _streetLayout.StreetWidth; j++)
                    {
                        Point newPos = p;
                        if (rot.Nearly(0f,0.001f))
                        {
                            newPos.X -= j;
                        }
                        if (rot.Nearly(180f, 0.001f))
                        {
                            newPos.X += j;
                        }

                        if (j > amount && !sectionPlacement.GetFreePlayerPath().Contains(newPos))
                        {
                            sectionPlacement.AddGameplayElement(newPos,
                            new Map.MapElementBlocker(sectionPlacement.CurrentCurve.Biome.BiomeType, sectionPlacement.IsLocalXPositionSidewalk(newPos.X), true), true, true);
                        }
                    }

				}
			}
        }
    }
}
