using MiveRix;
using UnityEngine;
using UnityEngine.UI;
using _WildCity.Data;

/// <summary>
/// Collection item for one powerup: icon, level and a level-up marker. Its button opens the
/// powerup info popup, only once the powerup is owned (level 1 or more).
/// </summary>
public class PowerupInfoDisplay : MonoBehaviour
{
    [SerializeField] private PowerupType _powerup;
    [SerializeField] private Image _icon;
    [SerializeField] private Text _level;
    [SerializeField] private GameObject _levelUpAvailableMarker;

    private Button _button;

    public bool LevelUpAvailable
    {
        get { return PlayerInventory.CheckPowerupLevelUpAmountOnly(_powerup); }
    }

    private void Awake()
    {
        _button = GetComponent<Button>();
        _button.onClick.AddListener(OnClick);
        PlayerInventory.Loaded += Refresh;
        PlayerInventory.PowerupItemsAdded += Refresh;
        PlayerInventory.PowerupLevelUp += PlayerInventoryOnPowerupLevelUp;
    }

    private void OnDestroy()
    {
        PlayerInventory.Loaded -= Refresh;
        PlayerInventory.PowerupItemsAdded -= Refresh;
        PlayerInventory.PowerupLevelUp -= PlayerInventoryOnPowerupLevelUp;
    }

    private void OnEnable()
    {
        if (PlayerInventory.HasLoaded)
            Refresh();
    }

    private void PlayerInventoryOnPowerupLevelUp(PowerupType powerup, int level)
    {
        Refresh();
    }

    private void Refresh()
    {
        var info = PlayerInventory.GetPowerupInfo(_powerup);
        _icon.sprite = ScriptableSingleton<PowerupSettings>.Instance.GetSprite(_powerup);
        _level.text = info.Level.ToString();
        _button.interactable = info.Level >= 1;
        _levelUpAvailableMarker.SetActive(LevelUpAvailable);
    }

    private void OnClick()
    {
        // Seen once opened: the new-item badges count it no more.
        PlayerInventory.GetPowerupInfo(_powerup).New = false;
        PlayerInventory.Save();
        Singleton<PowerupInfoPopup>.Instance.Show(_powerup, PlayerInventory.GetPowerupInfo(_powerup));
    }
}
