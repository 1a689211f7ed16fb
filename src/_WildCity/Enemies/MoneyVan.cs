/*
 * A Car that drops coins around itself when destroyed, before normal destruction. SetDestroyed
 * picks a count from the easy and hard ranges through DifficultyManager and collects every street
 * tile in the rows near the van. It then picks random tiles repeatedly, spawning an animated coin
 * on each free one.
 */
using System.Collections.Generic;
using _WildCity.Map;
using _WildCity.Procedual;
using AdvancedInspector;
using ProceduralToolkit;
using UnityEngine;

namespace _WildCity.Enemies
{
    public class MoneyVan : Car
    {
        [SerializeField] [RangeValue(0, 10)]
        private AdvancedInspector.RangeInt _coinAmountEasy = new AdvancedInspector.RangeInt(0, 3);

        [SerializeField] [RangeValue(0, 10)]
        private AdvancedInspector.RangeInt _cointAmountHard = new AdvancedInspector.RangeInt(0, 3);

        public override void SetDestroyed()
        {
            var amount = DifficultyManager.GetRandom(_coinAmountEasy, _cointAmountHard);
            var tries = 0;
            var pos = MapManager.GetMapPos(transform);
            var logicalPos = MapManager.Instance.CurveMap.GetLogicalPositionForStreetWorlPos(pos);
            var availablePoints = new List<Point>();
            CoinSpawner spawnr = CoinSpawner.Instance;
            AudioManager.Instance.PlayEffect(spawnr.CoinCollectSound);

            // Five rows, from logicalPos - 2 to logicalPos + 2; with street width 4, the columns
            // are -2..1, giving 20 candidate tiles.
            for (var i = logicalPos - 2; i < logicalPos + 3; i++)
            {
                var section = MapManager.Instance.SectionMap.GetSectionForLogicalPosition(i);
                
                for (var j = -section.StreetWidth / 2; j < section.StreetWidth / 2; j++)
                {
                    availablePoints.Add(section.GetWorldPosition(new Point(j, (i - section.LogicalStartPosition))));
                }
            }
            
            Debug.Log ("Money Van, coin amount we want to spawn: " + amount + " - available points count: " +
                        availablePoints.Count);
            
            // Occupied picks add to tries and a spawned coin resets it, so the loop gives up after
            // 100 occupied picks in a row.
            while (amount > 0 && tries < 100)
            {
                var coinPoint = availablePoints.GetRandom();
                
                if (MapManager.Instance.IsFree(coinPoint))
                {
                    amount--;
                    tries = 0;
                    var coin = new MapElementCoin();
                    // Every coin faces SectionDirection.Right, whatever the street's direction.
                    coin.SetPrefab(spawnr.CoinPrefab, spawnr.CoinCollectSound, SectionDirection.Right);
                    coin.AnimateFrom(pos);
                    MapManager.Instance.AddElement(coin, coinPoint, CurveMap.Instance.GetLogicalPositionForStreetWorlPos(coinPoint));
                    MapManager.Instance.CollisionManualEnter(coin, coinPoint);
                    
                    Debug.Log("Money Van, spawned Coin!");
                }
                else
                {
                    tries += 1;
                }
            }

            // The van is marked destroyed only after all coins have spawned.
            base.SetDestroyed();
        }
    }
}
