/*
 * Offers to end the selected animal's stamina cooldown for coins. On enable, inventory load and
 * selection change, while a cooldown runs it shows the cost, makes the button usable and schedules
 * hiding it when the cooldown ends. With no cooldown running it hides the button. A paid click
 * clears the cooldown, hides the button and reassigns the selected animal.
 */
using System;
using GameAnalyticsSDK;
using MiveRix;
using UnityEngine;
using UnityEngine.UI;

public class ResetStaminaButton : MonoBehaviour
{
    [SerializeField] private Text                 _costText;
    private          Button                       _button;
    private          CanvasGroup                  _canvasGroup;

    protected void Awake()
    {
        _button      = GetComponent<Button>();
        _canvasGroup = GetComponent<CanvasGroup>();
        _button.onClick.AddListener(OnClick);
        if(!PlayerInventory.HasLoaded) PlayerInventory.Loaded += OnEnable;
        PlayerInventory.SelectedanimalChanged += OnEnable;
    }

    public void OnDestroy()
    {
        PlayerInventory.Loaded -= OnEnable;
        PlayerInventory.SelectedanimalChanged -= OnEnable;
    }

    void OnClick()
    {
        var perLevel = Google2u.GSPowerupSystemConfig.Instance.GetRow(Google2u.GSPowerupSystemConfig.rowIds.StaminaResetCost)._PerLevel;
        // The cost row holds a single entry for every level.
        var cost = perLevel[0];
        // Without enough coins nothing changes; UseCoins gets OnClick as its callback.
        if (!PlayerInventory.UseCoins(cost, OnClick))
            return;
        // DateTime.MinValue puts the finish time in the past, so any later check against
        // DateTime.Now treats the cooldown as over.
        PlayerInventory.SelectedAnimalInfo.StaminaCooldownFinishTime = DateTime.MinValue;
        PlayerInventory.SelectedAnimalInfo.CheckResetStamina();
        DisableButton();
        PlayerInventory.SelectedAnimalType = PlayerInventory.SelectedAnimalType;
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "Coins", cost, "Timer", "Stamina");
    }

    void DisableButton()
    {
        _costText.transform.parent.gameObject.SetActive(false);
        // Hides the button through alpha and interactable rather than deactivating it, so this
        // object stays active and can show the button again.
        _canvasGroup.alpha = 0;
        _button.interactable = false;
    }

    public void OnEnable()
    {
        if (!PlayerInventory.HasLoaded)
            return;

        var animalInfo = PlayerInventory.SelectedAnimalInfo;
        if(animalInfo.StaminaCooldownFinishTime > DateTime.Now)
        {
            var perLevel = Google2u.GSPowerupSystemConfig.Instance.GetRow(Google2u.GSPowerupSystemConfig.rowIds.StaminaResetCost)._PerLevel;
            var cost = perLevel[0];
            _costText.text = cost.ToString();
            _costText.transform.parent.gameObject.SetActive(true);
            _button.interactable = true;
            _canvasGroup.alpha = 1;
            if (isActiveAndEnabled)
                this.DelayExec((float)animalInfo.StaminaCooldownFinishTime.Subtract(DateTime.Now).TotalSeconds, DisableButton, false, true);
        }
        else
            DisableButton();
    }
}
