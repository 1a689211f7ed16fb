/*
 * Shows one badge whose number is new items plus available level-ups. It is hidden while that sum
 * is zero or before the animals-unlock tutorial is done. The count refreshes on inventory load, on
 * new items, on animal or powerup level-ups and item additions, and 0.3 seconds after a switch to
 * tab 1.
 */
using MiveRix;
using UnityEngine;
using UnityEngine.UI;
using _WildCity.Data;

public class NewUpgradeAvailableCombinedDisplay : MonoBehaviour
{
    private int _lastTab = -1;
    [SerializeField] private Text  _text;

    // Use this for initialization
    private void Start()
    {
        _text = GetComponentInChildren<Text>();
        Singleton<MainMenuController>.Instance.SwitchToTab += InstanceOnSwitchToTab;
        PlayerInventory.AnimalLevelUp += PlayerInventoryOnAnimalLevelUp;
        PlayerInventory.PowerupLevelUp += PlayerInventoryOnPowerupLevelUp;
        PlayerInventory.AnimalItemsAdded += DoUpdate;
        PlayerInventory.PowerupItemsAdded += DoUpdate;

        if(PlayerInventory.HasLoaded)
            DoUpdate();
        else
            PlayerInventory.Loaded += DoUpdate;
        PlayerInventory.NewItemAquired += PlayerInventoryOnNewItemAquired;
    }

    private void PlayerInventoryOnNewItemAquired()
    {
        DoUpdate();
    }

    public void OnDestroy()
    {
        // Removes every inventory handler added in Start, since these static events would
        // otherwise keep calling into a destroyed display.
        PlayerInventory.Loaded -= DoUpdate;
        PlayerInventory.NewItemAquired -= PlayerInventoryOnNewItemAquired;
        PlayerInventory.AnimalLevelUp -= PlayerInventoryOnAnimalLevelUp;
        PlayerInventory.PowerupLevelUp -= PlayerInventoryOnPowerupLevelUp;
        PlayerInventory.AnimalItemsAdded -= DoUpdate;
        PlayerInventory.PowerupItemsAdded -= DoUpdate;
    }

    private void InstanceOnSwitchToTab(int index)
    {
        if(index == 1)
        {
            this.DelayExec(0.3f, () =>
            {
                DoUpdate();
            });
        }
    }

    /// <summary>
    /// Which powerup or level changed doesn't matter; the whole count is recomputed.
    /// </summary>
    private void PlayerInventoryOnPowerupLevelUp(PowerupType powerupType, int i)
    {
        DoUpdate();
    }

    private void PlayerInventoryOnAnimalLevelUp(AnimalType animalType, int i)
    {
        DoUpdate();
    }

    void DoUpdate()
    {
        var newAvialable = PlayerInventory.GetNewAvailable();
        var available = PlayerInventory.GetLevelupsAvailable();
        // For example, 2 new items and 3 level-ups show 5.
        var overall = newAvialable + available;
        _text.text = overall.ToString();
        gameObject.SetActive(overall > 0 && Singleton<TutorialManager>.Instance.IsDone(TutorialManager.TutorialType.AnimalsUnlockComplete));
    }
}
