using MiveRix;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One tooltip bubble for the menu. Show places it at a world position with the given pivot; a tap
/// on the full-screen close button hides it again.
/// </summary>
public class TooltipManager : Singleton<TooltipManager>
{
    [SerializeField] private RectTransform _tooltip;
    [SerializeField] private Text _text;
    [SerializeField] private Button _closeButton;

    protected override void Awake()
    {
        base.Awake();
        _closeButton.onClick.AddListener(Hide);
        Hide();
    }

    public void Show(string locKey, Vector3 worldPos, Vector2 pivot)
    {
        _text.text = LanguageManager.Instance.GetTextValue(locKey);
        _tooltip.pivot = pivot;
        _tooltip.position = worldPos;
        _tooltip.gameObject.SetActive(true);
        _closeButton.gameObject.SetActive(true);
    }

    public void Hide()
    {
        _tooltip.gameObject.SetActive(false);
        _closeButton.gameObject.SetActive(false);
    }
}
