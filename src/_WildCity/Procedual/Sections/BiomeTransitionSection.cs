/*
 * Zero-length water section that starts a new biome. SetBiome must be called before
 * OnCreateSection, which builds a Curve with that biome's default width, registers it in CurveMap,
 * makes it the current curve and sets the shared street width.
 */
using _WildCity.Map;
using _WildCity.Procedual;
using _WildCity.Procedual.GraphicsSections;
using _WildCity.Procedual.Sections.Gameplay;
using MiveRix;
using UnityEngine;
using _WildCity.Procedual.GameplayModules;

namespace _WildCity.Procedual.Sections {
  /// <summary>
  /// seperates two biomes
  /// </summary>
  public class BiomeTransitionSection : WaterSectionBase {

    private BiomeHolder _biome;

    public override int Length {
      get {
        return 0;
      }
    }

    public void SetBiome(BiomeHolder biome) {
      _biome = biome;
    }

    protected internal override void OnCreateSection() {
      var curve = new Curve(StartPosition, LogicalStartPosition, this.SectionDirection, _biome.DefaultLevelWidth, _biome);
      CurveMap.Instance.AddCurve(curve);
      CurrentCurve = curve;
      SectionMap.ContinuousParameters.StreetWidth = _biome.DefaultLevelWidth;
      SectionMap.ContinuousParameters.StreetWidth = _biome.DefaultLevelWidth;

      // The start row is also registered with FriendScoreSpawner as a bridge position.
      Singleton<FriendScoreSpawner>.Instance.RegisterBridgePosition(LogicalStartPosition);
    }

    public override void Fill(GameplayLayout gameplayLayout, GenericGraphicsLayout genericGraphicsLayout) {
      // With Length fixed at 0, this loop registers no lanes.
      for (int i = 0; i < Length; i++) {
        SectionMapGenerator.RegisterHorizontalLane(LogicalStartPosition + i, false);
      }
      base.Fill(gameplayLayout, genericGraphicsLayout);
    }

    /// <summary>
    /// Returns the ParkEntranceSection template when either the new biome or the previous one is
    /// Park; otherwise it returns null.
    /// </summary>
    public Section GetAfterTransitionSection(GraphicsSections.BiomeType lastBiome) {
      if (_biome.BiomeType == BiomeType.Park || lastBiome == BiomeType.Park) {
        return SectionAtlas.GetCodeSectionByType<ParkEntranceSection>();
      }
      return null;
    }

  }
}
