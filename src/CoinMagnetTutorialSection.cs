/*
 * Fill runs the base fill, then picks _amount random street tiles (12 by default) and shifts each
 * two rows back. For each tile it creates a coin element, adds it to the MapManager at that world
 * position, and calls CollisionManualEnter on it right away.
 */
using _WildCity.Map;
using UnityEngine;

using _WildCity.Procedual;
using _WildCity.Procedual.GraphicsSections;
using _WildCity.Procedual.Sections;

using MiveRix;

/// <summary>
/// triggers coin magnets to show the tutorial 
/// </summary>
public class CoinMagnetTutorialSection : Section {
  [SerializeField]
  private int _amount = 12;

  public override int Length {
    get {
      return 5;
    }
  }

  protected internal override void OnCreateSection() {
  }

  public override void Fill(_WildCity.Map.GameplayLayout gameplayLayout, GenericGraphicsLayout genericGraphicsLayout) {
    base.Fill(gameplayLayout, genericGraphicsLayout);
    var coinSpawner = Singleton<CoinSpawner>.Instance;
    var randomTiles = GetStreetTiles().GetRandomAmount(_amount);

    // A tile at local (1, 3) becomes (1, 1) before it is converted to world space.
    var playerOffset = new Point(0,-2);

    for (int index = 0; index < randomTiles.Count; index++) {
      var worldPos = GetWorldPosition(randomTiles[index].Position + playerOffset);
      // A coin that would land on the player's current map cell is skipped, so fewer than _amount
      // coins can appear.
      if (worldPos == _WildCity.Map.MapManager.GetMapPos(Singleton<_WildCity.Player>.Instance.transform)) {
        continue;
      }

      var coin = new _WildCity.Map.MapElementCoin();
      coin.SetPrefab(coinSpawner.CoinPrefab,  coinSpawner.CoinCollectSound, CurrentCurve.Direction);

      Singleton<_WildCity.Map.MapManager>.Instance.AddElement(coin, worldPos, CurveMap.Instance.GetLogicalPositionForStreetWorlPos(worldPos));
      Singleton<_WildCity.Map.MapManager>.Instance.CollisionManualEnter(coin, worldPos);
    }
  }
}
