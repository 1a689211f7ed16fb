/*
 * Cycles the quality level Low, Medium, High and back to Low on each click. The button shows the
 * localized text for the current level.
 */
using _WildCity;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class QualitySettingsButton : MonoBehaviour
{
    [SerializeField] private Text _buttonText;

    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnButtonClick);
    }

    void OnButtonClick()
    {
        switch(QualityManager.CurrentQualityLevel)
        {
            case QualityManager.QualityLevel.Low:
                QualityManager.CurrentQualityLevel = QualityManager.QualityLevel.Medium;
                break;

            case QualityManager.QualityLevel.Medium:
                QualityManager.CurrentQualityLevel = QualityManager.QualityLevel.High;
                break;

            case QualityManager.QualityLevel.High:
                QualityManager.CurrentQualityLevel = QualityManager.QualityLevel.Low;
                break;
        }
        // Reuses OnEnable to refresh the label; a level outside the three cases stays unchanged.
        OnEnable();
    }

    void OnEnable()
    {
        // The key is built from the enum name, so Medium gives "Menu.Label.Medium".
        _buttonText.text = LanguageManager.Instance.GetTextValue("Menu.Label."+QualityManager.CurrentQualityLevel);
    }
}
