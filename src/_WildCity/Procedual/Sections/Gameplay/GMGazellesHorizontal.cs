/*
 * Adds a gazelle crossing on top of the horizontal-enemy base module. Each spawn the base places
 * records its row and lays a trail mesh across the total level width. After the base generation,
 * sections on curves wider than 4 tiles also get a warning sign. The sign goes at the street edge
 * of the topmost spawn row, on the side the enemies enter from.
 */
using System.Collections.Generic;
using System.Linq;
using _WildCity.Enemies.Spawn;
using _WildCity.Map;
using ProceduralToolkit;
using MiveRix;
using UnityEngine;

namespace _WildCity.Procedual.Sections.Gameplay
{
	[System.Serializable]
	public class GMGazellesHorizontal : GMHorizontalEnemies
	{
		[SerializeField]
		private VaryingLengthMesh _trailMesh;
		[SerializeField]
		private Mesh _signMesh;

		private int _leftX;
		private int _rightX;
		private List<int> _trailYs = new List<int>();

		public virtual void Init(List<Point> streetTiles, int distanceToLastCurve, int streetwidth = 0)
		{
			base.Init(streetTiles, distanceToLastCurve, streetwidth);

			// For a street width of 6 this gives -3 and 2, the outermost street columns on each
			// side of a centre-split street.
			_leftX = -streetwidth / 2;
			_rightX = streetwidth / 2 - 1;
		}

		protected override void AddSpawn(Point point, GMHorizontalEnemies.SpawnFrom spawnFrom, ISectionPlacement sectionPlacement, ISpawner spawner)
		{
			_trailYs.Add(point.Y);

			List<Point> allTiles = Section.GetLine(point);
			if (_trailMesh != null)
			{
				// The trail is anchored at the first tile of the spawn line and sized to the full
				// level width, so one mesh spans the entire crossing.
				sectionPlacement.AddGraphicsElement(allTiles[0], _trailMesh.GetMesh(LevelGenerator.TotalLevelWidth.max - LevelGenerator.TotalLevelWidth.min), Direction.D180);
			}
		}

		public override void Generate(ISectionPlacement sectionPlacement)
		{
			base.Generate(sectionPlacement);

			// This runs after base.Generate because the sign reads the spawn points the base just
			// filled.
			if (sectionPlacement.CurrentCurve.Width > 4)
			{
				PlaceSign(sectionPlacement);
			}
		}

		private void PlaceSign(ISectionPlacement sectionPlacement)
		{
			if (_spawnPoints.Count == 0)
			{
				return;
			}
			//Select topmost spawnpoint
			Point spawnPoint = _spawnPoints[0];
			for (int i = 0; i < _spawnPoints.Count; i++)
			{
				// The smallest Y counts as topmost, so the sign marks the first crossing row.
				if (_spawnPoints[i].Y < spawnPoint.Y)
				{
					spawnPoint = _spawnPoints[i];
				}
			}
			//Select correct point
			Point newPoint;
			// A positive X means the spawn lies right of centre; with width 8 the sign lands at X
			// 2, or at -3 for a left spawn.
			if (spawnPoint.X > 0)
			{
				//Enemies come from right
				newPoint = new Point(_streetLayout.StreetWidth / 2 - 2, spawnPoint.Y);
			}
			else
			{
				//Enemies come from left
				newPoint = new Point(-_streetLayout.StreetWidth / 2 + 1, spawnPoint.Y);
			}
			sectionPlacement.AddGraphicsElement(newPoint, _signMesh, Direction.D0);
		}
	}
}
