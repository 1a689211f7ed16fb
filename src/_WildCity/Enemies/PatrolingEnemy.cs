/*
 * Gives a moving enemy a typed parameter object, which SetParameters stores for subclasses.
 */
using UnityEngine;

using MiveRix;

namespace _WildCity.Enemies
{
	public abstract class PatrolingEnemy<T> : MovingEnemyBase where T : EnemyParameters
	{
		protected T _parameters;
		
		public void SetParameters(T parameters)
		{
			_parameters = parameters;
		}
	}
	
	public class EnemyParameters
	{
	}
}
