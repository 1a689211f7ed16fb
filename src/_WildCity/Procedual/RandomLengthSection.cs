/*
 * Base for sections whose length is drawn between an easy range and a hard range through
 * DifficultyManager. OnCreateSection picks the value once and stores it in _length, which Length
 * returns, so Length reads 0 until OnCreateSection has run. LengthRange reports the range for the
 * current difficulty.
 */
using _WildCity.Map;
using UnityEngine;
using AdvancedInspector;
using _WildCity.Procedual.GameplayModules;
using RangeInt = AdvancedInspector.RangeInt;

namespace _WildCity.Procedual {
  /// <summary>
  /// Base for gameplay sections, that have different length depending on the difficulty
  /// </summary>
  [CodeOnly]
  public abstract class RandomLengthSection : Section {

    [SerializeField, RangeValue(1, 50), UnityEngine.Serialization.FormerlySerializedAs("LengthRange")]
    protected RangeInt LengthEasy = new RangeInt(1, 5);
    [SerializeField, RangeValue(1, 50)]
    protected RangeInt LengthHard = new RangeInt(1, 5);

    protected int _length;

    #region abstract Section
    public override int Length {
      get {
        return _length;
      }
    }

    #endregion

    protected override RangeInt LengthRange {
      get {
        return DifficultyManager.GetRange(LengthEasy, LengthHard);
      }
    }

    protected internal override void OnCreateSection() {
      // random number

      _length = DifficultyManager.GetRandom(LengthEasy, LengthHard);

    }

  }
}
