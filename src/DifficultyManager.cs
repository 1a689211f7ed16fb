using AdvancedInspector;
using MiveRix;
using UnityEngine;
using RangeInt = AdvancedInspector.RangeInt;

/// <summary>
/// Difficulty of the level being played: a factor from 0 (level 0) to 1 (from
/// DifficultySettings.MaxDifficultyInLevel on) mixes every easy and hard value, optionally through
/// a curve. The factor and level length are cached until the level changes or ClearCachedValues.
/// </summary>
public static class DifficultyManager
{
    /// <summary>
    /// When set, used as the factor whatever the level.
    /// </summary>
    public static float? DifficultyFactorEditorOverride;

    private static int _levelNumber;
    private static float? _difficultyFactor;
    private static int? _levelLength;

    private static DifficultySettings Settings
    {
        get { return ScriptableSingleton<DifficultySettings>.Instance; }
    }

    public static float DifficultyFactor
    {
        get
        {
            if (!_difficultyFactor.HasValue)
            {
                _difficultyFactor = GetDifficultyFactor(_levelNumber);
            }

            return _difficultyFactor.Value;
        }
    }

    public static int LevelLength
    {
        get
        {
            if (!_levelLength.HasValue)
            {
                _levelLength = GetLevelLengthForLevel(_levelNumber);
            }

            return _levelLength.Value;
        }
    }

    public static RangeInt CurveDistance
    {
        get { return GetRange(Settings.EasyCurveDistance, Settings.HardCurveDistance); }
    }

    public static int PlayerPathCurvinessPercent
    {
        get { return Mathf.RoundToInt(GetValue(Settings.EasyPlayerPathCurviness, Settings.HardPlayerPathCurviness)); }
    }

    public static void SetLevel(int levelNumber)
    {
        _levelNumber = levelNumber;
        ClearCachedValues();
    }

    public static void ClearCachedValues()
    {
        _difficultyFactor = null;
        _levelLength = null;
    }

    public static int GetLevelLengthForLevel(int levelNumber)
    {
        return Mathf.RoundToInt(Mathf.Lerp(Settings.EasyLevelLength, Settings.HardLevelLength, GetDifficultyFactor(levelNumber)));
    }

    /// <summary>
    /// The factor mapped through the curve, or the factor itself without one.
    /// </summary>
    public static float GetLerp(AnimationCurve difficultyCurve)
    {
        return difficultyCurve != null ? difficultyCurve.Evaluate(DifficultyFactor) : DifficultyFactor;
    }

    public static float GetValue(float easy, float hard, AnimationCurve difficultyCurve = null)
    {
        return Mathf.Lerp(easy, hard, GetLerp(difficultyCurve));
    }

    /// <summary>
    /// Each end is mixed on its own: easy (1,3) and hard (5,9) at 0.5 give (3,6).
    /// </summary>
    public static RangeInt GetRange(RangeInt easy, RangeInt hard, AnimationCurve difficultyCurve = null)
    {
        return new RangeInt(Mathf.RoundToInt(GetValue(easy.min, hard.min, difficultyCurve)),
            Mathf.RoundToInt(GetValue(easy.max, hard.max, difficultyCurve)));
    }

    public static RangeFloat GetRange(RangeFloat easy, RangeFloat hard, AnimationCurve difficultyCurve = null)
    {
        return new RangeFloat(GetValue(easy.min, hard.min, difficultyCurve), GetValue(easy.max, hard.max, difficultyCurve));
    }

    /// <summary>
    /// A random value of the mixed range, both ends included.
    /// </summary>
    public static int GetRandom(RangeInt easy, RangeInt hard, AnimationCurve difficultyCurve = null)
    {
        return GetRange(easy, hard, difficultyCurve).RandomBetween(true);
    }

    public static float GetRandom(RangeFloat easy, RangeFloat hard, AnimationCurve difficultyCurve = null)
    {
        return GetRange(easy, hard, difficultyCurve).RandomBetween();
    }

    private static float GetDifficultyFactor(int levelNumber)
    {
        return DifficultyFactorEditorOverride ?? Mathf.Clamp01(levelNumber / (float) Settings.MaxDifficultyInLevel);
    }
}
