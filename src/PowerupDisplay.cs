/*
 * Shows whether an animal's stamina cooldown is running: a "Cooldown" label with a countdown that
 * updates once a second, or "Power Up" with "Available!" once it's over. SetAnimal can be called
 * for any animal. With _selectedAnimal set, the display also follows the selected animal on
 * inventory load, on enable and on selection changes.
 */
using System;
using System.Collections;
using SmartLocalization;
using MiveRix;
using UnityEngine;
using UnityEngine.UI;
using _WildCity.Data;

public class PowerupDisplay : MonoBehaviour
{
    [SerializeField] private bool              _selectedAnimal;
    [SerializeField] private Transform         _powerupParent;
    [SerializeField] private Text              _countdownText;
    [SerializeField] private Text              _powerupAndCooldownText;
    private PlayerInventory.AnimalLevelInfo _animalInfo;

    public void SetAnimal(AnimalType animal)
    {
        _animalInfo        = PlayerInventory.GetAnimalInfo(animal);
        _countdownText.text = string.Empty;
        _powerupParent.gameObject.SetActive(false);
        // Stops the countdown of a previously set animal so two coroutines don't write the same
        // text.
        StopAllCoroutines();

        if(_animalInfo.StaminaCooldownFinishTime > DateTime.Now)
        {
            if(_powerupAndCooldownText != null)
                _powerupAndCooldownText.text = "Cooldown";
            // Coroutines can't start on an inactive object, so an inactive display keeps an empty
            // countdown until SetAnimal runs again.
            if(isActiveAndEnabled)
                StartCoroutine(ShowCountdown());
        }
        else
        {
            if(_powerupAndCooldownText != null)
                _powerupAndCooldownText.text = "Power Up";
            _countdownText.text = "Available!";
        }
    }

    IEnumerator ShowCountdown()
    {
        TimeSpan remaining;
        // The loop ends once the remaining time turns negative, then clears the text rather than
        // showing "Available!".
        while((remaining = _animalInfo.StaminaCooldownFinishTime.Subtract(DateTime.Now)).TotalSeconds >= 0)
        {
            _countdownText.text = remaining.ToReadable(true, true);
            yield return new WaitForSeconds(1);
        }
        _countdownText.text = string.Empty;
    }

    void Awake()
    {
        if(_selectedAnimal)
        {
            PlayerInventory.Loaded += PlayerInventoryOnLoaded;
            PlayerInventory.SelectedanimalChanged += PlayerInventoryOnSelectedanimalChanged;
        }
    }

    public void OnDestroy()
    {
        PlayerInventory.SelectedanimalChanged -= PlayerInventoryOnSelectedanimalChanged;
    }

    private void PlayerInventoryOnSelectedanimalChanged()
    {
        // Inactive displays are skipped; OnEnable brings them up to date.
        if(isActiveAndEnabled)
            SetAnimal(PlayerInventory.SelectedAnimalType);
    }

    private void PlayerInventoryOnLoaded()
    {
        // Unsubscribes itself so only the first load applies.
        PlayerInventory.Loaded -= PlayerInventoryOnLoaded;
        SetAnimal(PlayerInventory.SelectedAnimalType);
    }

    private void OnEnable()
    {
        if(_selectedAnimal)
        {
            if(PlayerInventory.HasLoaded)
                SetAnimal(PlayerInventory.SelectedAnimalType);
        }
    }
}
