
using _WildCity.Procedual;
using _WildCity.Procedual.GraphicsSections;

namespace _WildCity.Procedual.Sections {
  /// <summary>
  /// basis for empty space -> use special visual etc
  /// </summary>
  public class ShortEmptySection : Section {

    public override int Length {
      get {
        return 1;
      }
    }

    protected internal override void OnCreateSection() { }

  }

}
