/*
 * Badge showing how many level-ups are available. It recomputes on inventory load, on any animal
 * or powerup level-up and when items are added. It stays active only when the count is above zero
 * and the AnimalsUnlockComplete tutorial is done.
 */
using UnityEngine;
using UnityEngine.UI;
using MiveRix;
using _WildCity.Data;

public class LevelupAvailableDisplay : MonoBehaviour
{
	[SerializeField] Text _text;
	
	void Start()
	{
		// Replaces the serialized reference with the first Text among itself and its children.
		_text = GetComponentInChildren <Text>();
		PlayerInventory.AnimalLevelUp += PlayerInventoryOnAnimalLevelUp;
		PlayerInventory.PowerupLevelUp += PlayerInventoryOnPowerupLevelUp;
		PlayerInventory.AnimalItemsAdded += DoUpdate;
		PlayerInventory.PowerupItemsAdded += DoUpdate;
		if (PlayerInventory.HasLoaded)
		{
			DoUpdate();
		}else
		{
			PlayerInventory.Loaded += DoUpdate;
		}
	}
	
	public void OnDestroy()
	{
		// Removes all five subscriptions made in Start.
		PlayerInventory.Loaded -= DoUpdate;
		PlayerInventory.AnimalLevelUp -= PlayerInventoryOnAnimalLevelUp;
		PlayerInventory.PowerupLevelUp -= PlayerInventoryOnPowerupLevelUp;
		PlayerInventory.AnimalItemsAdded -= DoUpdate;
		PlayerInventory.PowerupItemsAdded -= DoUpdate;
	}
	
	void PlayerInventoryOnPowerupLevelUp(PowerupType powerupType, int i)
	{
		DoUpdate();
	}
	
	void PlayerInventoryOnAnimalLevelUp(AnimalType animalType, int i)
	{
		DoUpdate();
	}
	
	void DoUpdate()
	{
		int lvlUps = PlayerInventory.GetLevelupsAvailable();
		_text.text = lvlUps.ToString ();

		// Deactivating the badge keeps its subscriptions, which are removed only in OnDestroy, so
		// it can turn itself back on when the count rises.
		gameObject.SetActive (lvlUps > 0 && Singleton <TutorialManager>.Instance.IsDone (TutorialManager.TutorialType.AnimalsUnlockComplete));
	}
}
