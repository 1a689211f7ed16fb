/*
 * Places elephant spawners across the street from the car spawn points of a GMCarsHorizontal
 * module already used in the same section. Generate takes the first such module from the section's
 * used modules and stops if there is none. For each of that module's spawn points it rolls a
 * chance scaled by difficulty, and on a pass it mirrors the point to the other side and adds a
 * single-enemy spawner there. SpawnPoints is only filled inside GMCarsHorizontal.Generate, so
 * there are only points to mirror once that module has generated.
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


[Serializable]
public class GMCarElephant : _WildCity.Procedual.Sections.Gameplay.GameplayModule<_WildCity.Procedual.Sections.Gameplay.GMHorizontalEnemies.ParametersHorizontalEnemies> 
{
    [SerializeField]
    protected MovingSpawnGroup _spawnGroup;

	[SerializeField, RangeValue(0, 100)]
	private float _appearPercentageEasy;
	[SerializeField, RangeValue(0, 100)]
	private float _appearPercentageHard;
    [SerializeField,RangeValue(-100,100)]
    protected RangeInt _spawnDistance = new RangeInt(-10,1);
	
	protected int _spawnDistanceFromStreet = 10;

    public override int Priority { get { return 10; } }

    public override void Generate(ISectionPlacement sectionPlacement)
    {
        List<IGameplayModule> modules = sectionPlacement.GetUsedModules();
        _WildCity.Procedual.Sections.Gameplay.GMCarsHorizontal crosswalk = null;

        for (int i = 0; i < modules.Count; i++)
        {
            crosswalk = modules[i] as _WildCity.Procedual.Sections.Gameplay.GMCarsHorizontal;

            if (crosswalk != null)
            {
                break;
            }
        }

        if (crosswalk == null)
        {
            return;
        }

		// The chance is a percentage between the easy and hard values. The integer
		// Random.Range(0,100) yields 0 to 99, so a chance of 30 passes on the rolls 0 to 29, which
		// is 30 of 100. A chance of 0 never passes and a chance of 100 always passes.
		float chance = DGetValue(_appearPercentageEasy,_appearPercentageHard);
        for (int i = 0; i < crosswalk.SpawnPoints.Count; i++)
        {
            Point spawnPoint = crosswalk.SpawnPoints[i];

			if(UnityEngine.Random.Range(0,100) >= chance)
			{
				continue;
			}

            // Mirrors the car spawn point to the other side of the street; a point that lands left
            // of the centre faces 180 instead of 0.
            spawnPoint.X *= -1;
            float rot = 0;

            if (spawnPoint.X < 0)
            {
                rot = 180;
            }
            rot = sectionPlacement.ConvertRelativeToAbsoluteDirection(rot);

            //Spawner
            float speed = DGetRandom(_easy.SpeedMultiplier, _hard.SpeedMultiplier);
			// _easy and _hard are of type ParametersHorizontalEnemies, the same parameter type the
			// car modules use.
			AdvancedInspector.RangeFloat spawnRange = DGetRange(_easy.SpawnTime, _hard.SpawnTime);
            EnemySpawnerSingle spawnerSingle = new EnemySpawnerSingle();
            spawnerSingle.Group = _spawnGroup;
            // The travel length is the street width plus the spawn offset on both sides. For
            // example, a width of 6 and an offset of 10 give 26.
            spawnerSingle.Init(rot, sectionPlacement.SectionDirection,
                spawnRange, _streetLayout.StreetWidth + _spawnDistanceFromStreet * 2, DGetRandom(_easy.InitialSpawnDelay, _hard.InitialSpawnDelay), false, speed, _spawnDistance,
                false, DGetValue(_easy.PreSpawnTriggerTime,_hard.PreSpawnTriggerTime));

            sectionPlacement.AddGameplayElement(spawnPoint, spawnerSingle, true, true);

        }
        
    }


}
