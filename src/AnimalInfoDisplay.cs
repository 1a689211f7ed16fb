using MiveRix;
using UnityEngine;
using UnityEngine.UI;
using _WildCity.Data;

/// <summary>
/// Collection item for one animal: icon, level and a level-up marker. Its toggle opens the animal
/// info popup, only once the animal is owned (level 1 or more).
/// </summary>
public class AnimalInfoDisplay : MonoBehaviour
{
    [SerializeField] private AnimalType _animal;
    [SerializeField] private Image _icon;
    [SerializeField] private Text _level;
    [SerializeField] private GameObject _levelUpAvailableMarker;

    private Toggle _toggle;

    private void Awake()
    {
        _toggle = GetComponent<Toggle>();
        // Every tap flips the toggle; either way it opens the popup.
        _toggle.onValueChanged.AddListener(on => OnClick());
        PlayerInventory.Loaded += Refresh;
        PlayerInventory.AnimalItemsAdded += Refresh;
        PlayerInventory.AnimalLevelUp += PlayerInventoryOnAnimalLevelUp;
    }

    private void OnDestroy()
    {
        PlayerInventory.Loaded -= Refresh;
        PlayerInventory.AnimalItemsAdded -= Refresh;
        PlayerInventory.AnimalLevelUp -= PlayerInventoryOnAnimalLevelUp;
    }

    private void OnEnable()
    {
        if (PlayerInventory.HasLoaded)
            Refresh();
    }

    private void PlayerInventoryOnAnimalLevelUp(AnimalType animal, int level)
    {
        Refresh();
    }

    private void Refresh()
    {
        var info = PlayerInventory.GetAnimalInfo(_animal);
        _icon.sprite = ScriptableSingleton<AnimalPrefabSettings>.Instance.GetMenuSprite(_animal);
        _level.text = info.Level.ToString();
        _toggle.interactable = info.Level >= 1;
        _levelUpAvailableMarker.SetActive(PlayerInventory.CheckAnimalLevelUpAmountOnly(_animal));
    }

    private void OnClick()
    {
        // Seen once opened: the new-item badges count it no more.
        PlayerInventory.GetAnimalInfo(_animal).New = false;
        PlayerInventory.Save();
        Singleton<AnimalInfoPopup>.Instance.Show(_animal, PlayerInventory.GetAnimalInfo(_animal));
    }
}
