/*
 * Code-only empty section whose length comes from its constructor argument. Length falls back to
 * 10 when that value is zero or negative, as with SpaceSection(0).
 */
using MiveRix;
using UnityEngine;
using _WildCity.Map;
using _WildCity.Procedual;
using _WildCity.Procedual.GraphicsSections;

namespace _WildCity.Procedual.Sections {
  /// <summary>
  /// basis for empty space -> use special visual etc
  /// </summary>
  [CodeOnly]
  public class SpaceSection : Section {

    private int _length;
    public SpaceSection(int length) {
      _length = length;
    }

    public override int Length {
      get {
        return _length > 0 ? _length : 10;
      }
    }

    protected internal override void OnCreateSection() { }

  }

}
