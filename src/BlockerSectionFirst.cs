using MiveRix;
using UnityEngine;

using _WildCity.Map;
using _WildCity.Procedual;

/// <summary>
///  a really early section, no gameplay modules, just a single blocker on the player path
/// </summary>
public class BlockerSectionFirst : Section {

  [SerializeField]
  private BlockerPrefab _blockerPrefab;

  public override int Length {
    get {
      return 1;
    }
  }

  protected internal override void OnCreateSection() {

  }

  /// <summary>
  /// Puts one blocker on the first tile of the free player path, which must hold at least one tile.
  /// </summary>
  protected override void FillGameplayLayout() {
    base.FillGameplayLayout();

    var point = GetFreePlayerPath()[0];

    MapElementBlocker blocker = new MapElementBlocker(CurrentCurve.Biome.BiomeType, IsLocalXPositionSidewalk(point.X), true, _blockerPrefab, false);

    AddGameplayElement(point, blocker);
  }
}
