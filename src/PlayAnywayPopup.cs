using System;
using MiveRix;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tells the player something is waiting in the menu. The "play anyway" button shows only when
/// asked for; closing either way runs the close callback.
/// </summary>
public class PlayAnywayPopup : Singleton<PlayAnywayPopup>
{
    [SerializeField] private GameObject _popup;
    [SerializeField] private Text _text;
    [SerializeField] private Button _closeButton;
    [SerializeField] private Button _playAnywayButton;
    [SerializeField] private Text _playAnywayButtonText;

    private Action _onPlayAnyway;
    private Action _onClose;

    protected override void Awake()
    {
        base.Awake();
        _closeButton.onClick.AddListener(Hide);
        _playAnywayButton.onClick.AddListener(PlayAnywayOnClick);
    }

    /// <summary>
    /// An empty playAnywayButtonText keeps the button's own label.
    /// </summary>
    public void Show(string text, Action onPlayAnyway = null, string playAnywayButtonText = "", bool showPlayAnywayButton = true, Action onClose = null)
    {
        _text.text = text;
        _onPlayAnyway = onPlayAnyway;
        _onClose = onClose;
        _playAnywayButton.gameObject.SetActive(showPlayAnywayButton);
        if (!string.IsNullOrEmpty(playAnywayButtonText))
            _playAnywayButtonText.text = playAnywayButtonText;
        _popup.SetActive(true);
    }

    public void Hide()
    {
        _popup.SetActive(false);
        var onClose = _onClose;
        _onClose = null;
        if (onClose != null)
            onClose();
    }

    private void PlayAnywayOnClick()
    {
        var onPlayAnyway = _onPlayAnyway;
        _onPlayAnyway = null;
        Hide();
        if (onPlayAnyway != null)
            onPlayAnyway();
    }
}
