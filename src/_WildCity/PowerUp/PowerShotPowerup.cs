/*
 * On start, every live enemy that hurts the player and lies ahead of it along its running axis,
 * within the level's reach, is destroyed at once.
 */
using _WildCity.Data;
using _WildCity.Enemies;
using UnityEngine;

namespace _WildCity.PowerUp
{
    /// <summary>
    /// Destroys every enemy ahead of the player within the level's reach in tiles (LevelupValue1).
    /// </summary>
    public class PowerShotPowerup : PowerupBase
    {
        public override PowerupType Type { get { return PowerupType.PowerShot; } }

        protected override void OnStart()
        {
            HapticFeedback();
            var player = Player.Instance;
            int reach = GetValueForPowerupLevel();
            foreach (var enemy in Object.FindObjectsOfType<MovingEnemyBase>())
            {
                // The distance is measured along the axis. With reach 3, an enemy 2.5 ahead is
                // hit, and one at 0 or behind is not.
                float ahead = Vector3.Dot(enemy.transform.position - player.transform.position, player.DistanceAxis);
                if (enemy.HurtPlayer && !enemy.Destroyed && ahead > 0 && ahead <= reach)
                {
                    enemy.SetDestroyed();
                }
            }
        }
    }
}
