using MiveRix;
using UnityEngine;
using _WildCity;

/// <summary>
/// Keeps the cloud variables. CloudOnce holds them locally (nobody signs in), so loading means
/// handing them to the inventory, and saving writes them out.
/// </summary>
public class CloudManager : Singleton<CloudManager>
{
    /// <summary>
    /// The player's last answer to the app-rating question, as the rating popup reports it.
    /// </summary>
    public string appRatingResponse;

    void Start()
    {
        PlayerInventory.Load();
        // The saved quality is handed to Unity at start; the settings button sets it only on a click.
        QualitySettings.SetQualityLevel((int) QualityManager.CurrentQualityLevel, true);
    }

    public void Save()
    {
        PlayerPrefs.Save();
    }
}
