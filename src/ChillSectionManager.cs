using _WildCity.Map;
using _WildCity.Procedual;
using _WildCity.Procedual.GraphicsSections;
using _WildCity.Procedual.Sections;

using MiveRix;
using UnityEngine;

/// <summary>
/// spawns a ChillSection from time to time, but not after a curve or a vertical section and not near the end of the level
/// </summary>
public static class ChillSectionManager {
  /// <summary>
  /// Logical position after which the next chill section may be spawned.
  /// </summary>
  private static int _nextChillSectionPosition;

  public static void Initialize() {
    _nextChillSectionPosition = GetChillSectionDistance();
  }

  /// <summary>
  /// When the due position has passed and more than 15 rows remain, spawns a chill section unless
  /// the last one was vertical or after a curve; either way the next due position is rescheduled.
  /// </summary>
  public static void CheckChillSection(Section lastSection) {

    if (_nextChillSectionPosition < SectionMap.ContinuousParameters.LogicalPosition
          && SectionMap.ContinuousParameters.DistanceToLevelEnd > 15) {
      if (lastSection is VerticalSectionBase || lastSection is AfterCurveSection) {
        // cant spawn in those cases
      } else {
        SectionMapGenerator.SpawnNext(Object.Instantiate(SectionAtlas.GetCodeSectionByType<ChillSection>()));
      }
      _nextChillSectionPosition = SectionMap.ContinuousParameters.LogicalPosition + GetChillSectionDistance();
    }
  }

  private static int GetChillSectionDistance() {
    return DifficultyManager.GetRandom(ScriptableSingleton<DifficultySettings>.Instance.EasyChillSectionDistance,
                                       ScriptableSingleton<DifficultySettings>.Instance.HardChillSectionDistance);
  }
}
