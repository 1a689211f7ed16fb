/*
 * Shows a badge with the number of newly available items. It refreshes on inventory load, on each
 * new item, and 0.3 seconds after a switch to tab 1. The badge stays hidden while the count is
 * zero or until the animals-unlock tutorial is done.
 */
using MiveRix;
using UnityEngine;
using UnityEngine.UI;

public class NewAvailableDisplay : MonoBehaviour
{
    [SerializeField] private Text _text;

    // Use this for initialization
    private void Start()
    {
        // Replaces any serialized Text with the first Text found under this object.
        _text = GetComponentInChildren<Text>();
        Singleton<MainMenuController>.Instance.SwitchToTab += InstanceOnSwitchToTab;
        if(PlayerInventory.HasLoaded) 
            DoUpdate();
        else 
            PlayerInventory.Loaded += DoUpdate;
        // These are static inventory events, so OnDestroy must remove the handlers to stop calls
        // into a destroyed display.
        PlayerInventory.NewItemAquired += PlayerInventoryOnNewItemAquired;
    }

    private void PlayerInventoryOnNewItemAquired()
    {
        DoUpdate();
    }

    public void OnDestroy()
    {
        PlayerInventory.Loaded -= DoUpdate;
        PlayerInventory.NewItemAquired -= PlayerInventoryOnNewItemAquired;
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

    void DoUpdate()
    {
        var newAvialable = PlayerInventory.GetNewAvailable();
        _text.text = newAvialable.ToString();
        gameObject.SetActive(newAvialable > 0 && Singleton<TutorialManager>.Instance.IsDone(TutorialManager.TutorialType.AnimalsUnlockComplete));
    }
}
