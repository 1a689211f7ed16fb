using _WildCity.Map;
using _WildCity.Procedual;
using UnityEngine;
using _WildCity;
using _WildCity.Procedual.GraphicsSections;
using _WildCity.Procedual.GameplayModules;
using _WildCity.Procedual.Sections.Gameplay;

namespace _WildCity.Procedual.Sections {
  /// <summary>
  /// Base for vertical sections, remembers where the last vertical section ended
  /// </summary>
  public class VerticalSectionBase : RandomLengthSection {

    /// <summary>
    /// Records the row right after this section so later generation can measure the distance from
    /// it.
    /// </summary>
    protected internal override void OnCreateSection() {
      base.OnCreateSection();

      SectionMap.ContinuousParameters.LastVerticalSectionPosition = LogicalStartPosition + Length;
    }

  }
}
