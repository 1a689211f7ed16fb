/*
 * Offers a button to switch to another animal while the selected one's stamina is on cooldown. A
 * coroutine, started on each enable, inventory load, selection change or animal level-up, checks
 * once a second whether the selected animal is cooling down and whether GetNextFreeAnimal offers a
 * different one. The button shows only when both hold. Clicking selects that animal and hides the
 * button.
 */
using System;
using System.Collections;
using MiveRix;
using UnityEngine;
using UnityEngine.UI;
using _WildCity.Data;

public class NextFreeAnimalButton : MonoBehaviour
{
    [SerializeField] private Button _button;
    private AnimalType? _nextFreeAnimal;

    // Use this for initialization
    protected void Awake()
    {
        _button.onClick.AddListener(OnClick);
        // Loaded is subscribed only while loading is pending; otherwise the coroutine finds the
        // data already loaded.
        if(!PlayerInventory.HasLoaded) PlayerInventory.Loaded += OnEnable;
        PlayerInventory.SelectedanimalChanged += OnEnable;
        PlayerInventory.AnimalLevelUp += PlayerInventoryOnAnimalLevelUp;
    }

    private void PlayerInventoryOnAnimalLevelUp(AnimalType animalType, int i)
    {
        OnEnable();
    }

    public void OnDestroy()
    {
        PlayerInventory.Loaded -= OnEnable;
        PlayerInventory.SelectedanimalChanged -= OnEnable;
        PlayerInventory.AnimalLevelUp -= PlayerInventoryOnAnimalLevelUp;
    }

    private void OnClick()
    {
        // The button is shown only after _nextFreeAnimal was found to hold a value different from
        // the selection.
        PlayerInventory.SelectedAnimalType = (AnimalType)_nextFreeAnimal;
        _button.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        StartCoroutine(Refresh());
    }

    IEnumerator Refresh()
    {
        while(true)
        {
            if(PlayerInventory.HasLoaded)
            {
                var animalInfo = PlayerInventory.GetAnimalInfo(PlayerInventory.SelectedAnimalType);
                if(animalInfo.StaminaCooldownFinishTime > DateTime.Now)
                {
                    _nextFreeAnimal = PlayerInventory.GetNextFreeAnimal();
                    if(_nextFreeAnimal.HasValue && _nextFreeAnimal != PlayerInventory.SelectedAnimalType)
                    {
                        _button.gameObject.SetActive(true);
                        _button.interactable = true;
                        // When the cooldown ends, the button stays visible but stops responding;
                        // the next once-a-second check then hides it.
                        if(isActiveAndEnabled)
                            this.DelayExec((float)animalInfo.StaminaCooldownFinishTime.Subtract(DateTime.Now).TotalSeconds, () =>
                                                                          {
                                                                              _button.interactable = false;
                                                                          }, false, true);
                    }
                    else
                        _button.gameObject.SetActive(false);
                }
                else
                    _button.gameObject.SetActive(false);
            }
            // The loop never exits, so the check repeats every second while the object is active.
            yield return new WaitForSeconds(1);
        }
    }
}
