/*
 * A SpawnGroup subtype with no members of its own; the moving-enemy spawners draw their prefabs
 * from it.
 */
using PathologicalGames;
using UnityEngine;
using _WildCity.Enemies.Spawn;

public class MovingSpawnGroup : SpawnGroup
{
}
