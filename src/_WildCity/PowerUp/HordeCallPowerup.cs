using System.Linq;
using _WildCity.Data;
using _WildCity.Enemies;
using UnityEngine;

namespace _WildCity.PowerUp
{
    /// <summary>
    /// The called horde destroys the enemies ahead of the player, the nearest first, as many as the
    /// level gives (LevelupValue1).
    /// </summary>
    public class HordeCallPowerup : PowerupBase
    {
        public override PowerupType Type { get { return PowerupType.HordeCall; } }

        protected override void OnStart()
        {
            HapticFeedback();
            var player = Player.Instance.transform.position;
            var axis = Player.Instance.DistanceAxis;
            var enemies = Object.FindObjectsOfType<MovingEnemyBase>()
                .Where(e => e.HurtPlayer && !e.Destroyed && Vector3.Dot(e.transform.position - player, axis) > 0)
                .OrderBy(e => Vector3.Distance(e.transform.position, player))
                .Take(GetValueForPowerupLevel())
                .ToList();
            foreach (var enemy in enemies)
            {
                enemy.SetDestroyed();
            }
        }
    }
}
