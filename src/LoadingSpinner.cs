using MiveRix;
using UnityEngine;

/// <summary>
/// The modal busy spinner shown while loading or purchasing.
/// </summary>
public class LoadingSpinner : Singleton<LoadingSpinner>
{
    [SerializeField] GameObject _spinner;

    public static void Show()
    {
        SetShown(true);
    }

    public static void Hide()
    {
        SetShown(false);
    }

    /// <summary>
    /// Scenes without a spinner have nothing to show.
    /// </summary>
    static void SetShown(bool shown)
    {
        if (Instance != null)
            Instance._spinner.SetActive(shown);
    }
}
