using AdvancedInspector;
using MiveRix;

/// <summary>
/// How levels grow harder: values run from the easy to the hard setting as the level number goes
/// from 0 to MaxDifficultyInLevel.
/// </summary>
public class DifficultySettings : ScriptableSingleton<DifficultySettings>
{
    public int MaxDifficultyInLevel = 50;

    public int EasyLevelLength = 100;
    public int HardLevelLength = 400;

    [RangeValue(1, 500)] public RangeInt EasyCurveDistance = new RangeInt(40, 70);
    [RangeValue(1, 500)] public RangeInt HardCurveDistance = new RangeInt(25, 45);

    [RangeValue(1, 500)] public RangeInt EasyChillSectionDistance = new RangeInt(25, 40);
    [RangeValue(1, 500)] public RangeInt HardChillSectionDistance = new RangeInt(50, 80);

    /// <summary>
    /// Chance in percent that the player path steps sideways in a row.
    /// </summary>
    [RangeValue(0, 100)] public int EasyPlayerPathCurviness = 20;
    [RangeValue(0, 100)] public int HardPlayerPathCurviness = 50;
}
