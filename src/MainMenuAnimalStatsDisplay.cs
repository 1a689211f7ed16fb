/*
 * Shows either a stamina cooldown countdown or the powerup count of the selected animal. While
 * enabled, a coroutine rechecks every second, and a change of selected animal triggers an
 * immediate check. The powerup button opens a tooltip.
 */
using Google2u;
using MiveRix;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuAnimalStatsDisplay : MonoBehaviour
{
    [SerializeField]
	GameObject _countdown;
    [SerializeField]
    Text _powerupAmount;
    [SerializeField]
    Button _powerupParent;
	[SerializeField]
	Transform _powerupTooltipPosition;

	void Awake()
	{
		_powerupParent.onClick.AddListener (() => {
			Singleton <TooltipManager>.Instance.Show ("Tooltip.PowerupInfoMain",_powerupTooltipPosition.position,new Vector2 (0.5f,1f));
		});
	}

    void OnEnable()
    {
        StartCoroutine(RunCheckStats());
        // Removed in OnDisable, so each enable adds one subscription.
        PlayerInventory.SelectedanimalChanged += CheckStats;
    }

    void OnDisable()
    {
        PlayerInventory.SelectedanimalChanged -= CheckStats;
    }

    void CheckStats()
    {
        // The check goes to DelayUntil with HasLoaded as its condition, so stats are not read
        // before the inventory loads.
        this.DelayUntil(()=>PlayerInventory.HasLoaded, ()=>
        {
            // A finish time later than local DateTime.Now means the animal is still cooling down.
            if (PlayerInventory.SelectedAnimalInfo.StaminaCooldownFinishTime > System.DateTime.Now)
            {
                _powerupParent.gameObject.SetActive(false);
                _countdown.SetActive(true);
            }
            else
            {
                _countdown.SetActive(false);
                _powerupParent.gameObject.SetActive(true);
                _powerupAmount.text = PlayerInventory.SelectedAnimalInfo.PowerupAmount.ToString();
            }
        });
    }

    System.Collections.IEnumerator RunCheckStats()
    {
        // The loop stops once the object is inactive; OnEnable starts a new one each time.
        while (gameObject.activeInHierarchy)
        {
            CheckStats();
            yield return new WaitForSeconds(1f);
        }
    }
}
