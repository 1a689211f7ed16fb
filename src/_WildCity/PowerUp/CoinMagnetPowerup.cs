/*
 * Each frame while the power-up runs, every coin on the tiles of a square around the player's map
 * tile is collected as if the player had stepped onto it.
 */
using System.Linq;
using _WildCity.Data;
using _WildCity.Map;
using UnityEngine;

namespace _WildCity.PowerUp
{
    /// <summary>
    /// While active, coins lying within _reach tiles of the player come to it and are collected.
    /// </summary>
    public class CoinMagnetPowerup : PowerupBase
    {
        [SerializeField] private int _reach = 2;

        public override PowerupType Type { get { return PowerupType.CoinMagnet; } }

        protected override void OnStart()
        {
            HapticFeedback();
        }

        protected override void OnUpdate()
        {
            var center = MapManager.GetMapPos(Player.Instance.transform);
            // With _reach 2 the square is 5 by 5 tiles, x and y each running from -2 to 2.
            for (int x = -_reach; x <= _reach; x++)
            {
                for (int y = -_reach; y <= _reach; y++)
                {
                    var tile = MapManager.Instance.GetElementAt(center + new Point(x, y));
                    if (tile == null)
                        continue;
                    // The coins are copied first so the loop is not broken if a collected coin
                    // leaves the tile's list.
                    foreach (var coin in tile.CollisionObjectsOnMe.OfType<MapElementCoin>().ToArray())
                    {
                        coin.CollisionObjectEntered(Player.Instance);
                    }
                }
            }
        }
    }
}
