/*
 * Places instant-death sewer holes on random street tiles. It draws an amount from the difficulty
 * range and stops if it is zero or less. It then clears the player path and both border columns in
 * the street layout before sampling. Each sampled tile that is still free gets a player-kill
 * collider with a fall-down death, a sewer mesh, and a non-street mark.
 */
using System;
using System.Collections.Generic;
using _WildCity.Map;
using AdvancedInspector;
using ProceduralToolkit;
using MiveRix;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace _WildCity.Procedual.Sections.Gameplay
{
	[Serializable]
	public class GMSewers : GameplayModule<Parameters>
	{
		[SerializeField]
		private Mesh _sewerMesh;

		public override int Priority { get { return 500; } }

		public override void Generate(ISectionPlacement sectionPlacement)
		{
			int amount = DGetRandom(_easy.Amount, _hard.Amount);

			if (amount <= 0)
			{
				return;
			}

			// These calls run before sampling AllTiles, so whatever they change in the layout is
			// already in place when the points are picked.
			_streetLayout.ClearFreePath(sectionPlacement.GetFreePlayerPath());
			_streetLayout.ClearFreePath(_streetLayout.LeftBorderTiles);
			_streetLayout.ClearFreePath(_streetLayout.RightBorderTiles);
			
			List<Point> allPoints = UnityUtils.GetRandomAmount(_streetLayout.AllTiles, amount);
			for (int i = 0; i < allPoints.Count; i++)
			{
				Point point = allPoints[i];
				// Occupied tiles are skipped without a retry, so fewer sewers than amount can
				// appear.
				if (sectionPlacement.IsFree(point))
				{
					PlayerKillCollisionObject playerKillCollisionObject = new PlayerKillCollisionObject(KillReason.Sewer);
					playerKillCollisionObject.DeathAnim = DeathAnims.FallDown;
					sectionPlacement.AddCollisionObject(point, playerKillCollisionObject);
					sectionPlacement.AddGraphicsElement(point, _sewerMesh, Direction.D0);
					sectionPlacement.MarkNonStreetPoint(point);
				}
			}
		}
	}
}
