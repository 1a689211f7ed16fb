using System;
using CloudOnce;
using MiveRix;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks the player to rate the app: from a given level on, at most once per interval, and never
/// again once the player rated or declined for good. The answer is kept in PlayerPrefs and handed
/// to CloudManager.appRatingResponse.
/// </summary>
public class AppRatePopup : Singleton<AppRatePopup>
{
    private const string ResponseKey = "appRatingResponse";
    private const string Rated = "rated";
    private const string Later = "later";
    private const string Never = "never";

    [SerializeField] private GameObject _popup;
    [SerializeField] private Button _rateButton;
    [SerializeField] private Button _laterButton;
    [SerializeField] private Button _neverButton;
    [SerializeField] private string _storeUrl;
    [SerializeField] private int _fromLevel = 5;
    [SerializeField] private int _daysBetweenQuestions = 3;

    protected override void Awake()
    {
        base.Awake();
        Singleton<CloudManager>.Instance.appRatingResponse = PlayerPrefs.GetString(ResponseKey, string.Empty);
        _rateButton.onClick.AddListener(() =>
        {
            Answer(Rated);
            Application.OpenURL(_storeUrl);
        });
        _laterButton.onClick.AddListener(() => Answer(Later));
        _neverButton.onClick.AddListener(() => Answer(Never));
    }

    public bool MayAppear
    {
        get
        {
            string response = PlayerPrefs.GetString(ResponseKey, string.Empty);
            return response != Rated && response != Never
                   && CloudVariables.LevelReached + 1 >= _fromLevel
                   && DateTime.Now >= CloudVariables.LastAppRatingQuestion.AddDays(_daysBetweenQuestions);
        }
    }

    public void Show()
    {
        CloudVariables.LastAppRatingQuestion = DateTime.Now;
        Singleton<CloudManager>.Instance.Save();
        _popup.SetActive(true);
    }

    private void Answer(string response)
    {
        PlayerPrefs.SetString(ResponseKey, response);
        Singleton<CloudManager>.Instance.appRatingResponse = response;
        _popup.SetActive(false);
    }
}
