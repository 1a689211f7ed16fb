/*
 * Runs the game's onboarding in two modes, main menu and in-game, chosen by _mode. Finished
 * tutorials are kept as a TutorialSettings record that Load and Save move, as base64-wrapped JSON,
 * through CloudVariables.TutorialsDone. CheckTutorialProgress is the hub: it compares the player's
 * level against the inspector thresholds, unlocks menu features and starts popups or guided
 * chains. Guided chains use ShowHand, which parks a pointer on a UI control and runs the next step
 * when that control is clicked. In-game tutorials spawn a prefab that is destroyed once a done
 * predicate holds. SetDone waits for Load, saves, and by default runs CheckTutorialProgress again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AdvancedInspector;
using CloudOnce;
using CloudOnce.Internal.Utils;
using DG.Tweening;
using ProceduralToolkit;
using SmartLocalization;
using MiveRix;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using _WildCity;
using _WildCity.Data;
using _WildCity.Map;
using _WildCity.PowerUp;
using _WildCity.Procedual;
using _WildCity.Rewards;
using _WildCity.UI;

using Facebook.Unity;

/// <summary>
/// One manager per scene, switched by _mode. OnEnable assigns _instance to itself, so the manager
/// enabled last is the one other code reaches through Instance.
/// </summary>
public class TutorialManager : MiveRix.Singleton<TutorialManager>
{
	/// <summary>
	/// Selects which branch runs in Awake, OnEnable and CheckTutorialProgress. The Inspect
	/// conditions on IsMenu hide the fields that belong to the other mode.
	/// </summary>
	[SerializeField] [Inspect(Priority = -1000)]
	TutorialManagerMode _mode;
	[SerializeField]
	bool _debugUnlockAll;
	[SerializeField]
	bool _forceShowTutorial;
	/// <summary>
	/// Section returned by GetPowerupTutorialSectionAndActivate in place of a powerup section when
	/// the level number is 0.
	/// </summary>
	[SerializeField]
	Section _blockerTutorialSection;
	/// <summary>
	/// Hidden at the start of the animal unlock chain and of both upgrade chains.
	/// </summary>
	[SerializeField]
	GameObject _slotmachineParent;

	enum TutorialManagerMode
	{
		Menu,
		Ingame,
	}

	/// <summary>
	/// Values are stored in the saved TutorialsDone list, and JsonUtility writes enums as integers.
	/// Reordering or inserting members would change what existing saves mean. Swipe also serves as
	/// the ActiveTutorial marker while the tap reminder is shown.
	/// </summary>
	public enum TutorialType
	{
		None, //no tutorial running
		Tap, //tapping JUMP
		Swipe,
		BoxesSlots, //reward boxes intro
		Lives,
		DoubleCoin,
		NotificationRequest1,
		NotificationRequest2,
		SlotmachineUnlock,
		AnimalsUnlockStarted,
		AnimalsUnlockComplete,
		SecondAnimal,
		ShopUnlock,
		DiamondChestUnlocked,
		AnimalLevelup,
		PowerupLevelup,
		PowerupBoxPointer,
		FreeBoxesUnlock,
		FreeBoxPointer,
		Diamond,
		OpenAllButton,
		ItemUse,
		RewardBoxIntro,
		StaminaIntro,
		ShopFirstOpen,
		CollectionFirstOpen,
		LeaderboardFirstOpen,
		CameraLooseCondition,
		FBBenefits,
		SlotmachineFirstOpen,
		LockedBoxUnlock,
	}

	/// <summary>
	/// Saved state, written and read with JsonUtility. NotificationRequestTime holds a
	/// DateTime.ToBinary value that CheckNotificationPopupFreeBox records and
	/// CheckNotificationPopupStartUnlockingBox measures from.
	/// </summary>
	[Serializable]
	class TutorialSettings
	{
		public List<TutorialType> TutorialsDone = new List<TutorialType>();
		public List<PowerupType> PowerupTutorialsShown = new List<PowerupType>();
		public long NotificationRequestTime;
	}

	/// <summary>
	/// A closed, non-generic subclass, which is the form Unity's serializer needs for a generic
	/// base.
	/// </summary>
	[Serializable]
	class PowerupTutorialSectionDict : UDictionary<PowerupType, Section>
	{
	}

	/// <summary>
	/// Read by GetPowerupTutorialSectionAndActivate. A powerup with no entry logs an error and gets
	/// no section.
	/// </summary>
	[Group("Powerup Tutorial")]
	[SerializeField]
	[Inspect("IsMenu", Condition = false)]
	PowerupTutorialSectionDict _powerupSectionMapping = new PowerupTutorialSectionDict();

	[Group("Powerup Tutorial")]
	[Inspect("IsMenu", Condition = false)]
	[SerializeField]
	Button _powerupButton;

	[Group("Powerup Tutorial")]
	[Inspect("IsMenu", Condition = false)]
	[SerializeField]
	GameObject _powerupButtonMask;
	
	[SerializeField]
	[Inspect("IsMenu", Condition = false)]
	[Group("Powerup Tutorial")]
	GameObject _rescueRingTapPrefab;

	[Inspect("IsMenu", Condition = false)]
	[Group("Tap Tutorial")]
	[SerializeField]
	GameObject _tapTutorialPrefab;

	/// <summary>
	/// A 1-based level, compared with Parameters.LevelNumber + 1, so the default 1 means the first
	/// level.
	/// </summary>
	[Group("Tap Tutorial")]
	[SerializeField]
	[Inspect("IsMenu", Condition = false)]
	int _tapTutorialInLevel = 1;

	/// <summary>
	/// Seconds without a jump before ShowTapReminder spawns the tap prefab again.
	/// </summary>
	[Group("Tap Tutorial")]
	[SerializeField]
	[Inspect("IsMenu", Condition = false)]
	int _showTapReminderAfterSeconds = 5;

	[Group("Swipe Tutorial")]
	[SerializeField]
	[Inspect("IsMenu", Condition = false)]
	GameObject _swipeTutorialPrefab;

	[Group("Swipe Tutorial")]
	[SerializeField]
	[Inspect("IsMenu", Condition = false)]
	int _swipeTutorialInLevel = 2;

	[Group("Swipe Tutorial")]
	[Inspect("IsMenu", Condition = false)]
	[SerializeField]
	GameObject[] _pauseMenuButton;

	[Group("Boxen Slots")]
	[SerializeField]
	[Inspect("IsMenu", Condition = true)]
	GameObject _boxesParent;

	[Group("Boxen Slots")]
	[Inspect("IsMenu", Condition = true)]
	[SerializeField]
	Selectable _leftBox;

	/// <summary>
	/// Compared with levelReached, which is CloudVariables.LevelReached + 1.
	/// </summary>
	[Group("Boxen Slots")]
	[SerializeField]
	[Inspect("IsMenu", Condition = true)]
	int _unlockBoxesAfterLevel = 2;

	[Group("Boxen Slots")]
	[SerializeField]
	[Inspect("IsMenu", Condition = true)]
	Selectable _startUnlockButton;
	
	[SerializeField]
	[Group("Coins Tutorial")]
	[Inspect("IsMenu", Condition = false)]
	GameObject _coinsParent;

	[SerializeField]
	[Group("Coins Tutorial")]
	[Inspect("IsMenu", Condition = false)]
	GameObject _coinsParentResults;

	[SerializeField]
	[Group("Coins Tutorial")]
	[Inspect("IsMenu", Condition = false)]
	Sprite _coinSprite;

	[SerializeField]
	[Group("Coins Tutorial")]
	int _coinsTutorialInLevel;

	[Group("Double Coin Popup")]
	[Inspect("IsMenu", Condition = false)]
	[SerializeField]
	int _doubleCoinInLevel = 3;
	
	[Group("Lifes Tutorial")]
	[Inspect("IsMenu", Condition = false)]
	[SerializeField]
	GameObject _lifesParent;

	[SerializeField]
	[Group("Lifes Tutorial")]
	[Inspect("IsMenu", Condition = false)]
	Sprite _lifesSprite;

	[Group("Lifes Tutorial")]
	[SerializeField]
	int _lifesTutorialInLevel;

	[Group("Lifes Tutorial")]
	[SerializeField]
	[Inspect("IsMenu", Condition = true)]
	Button _freeLifesButton;

	[Group("Double Coin Popup")]
	[Inspect("IsMenu", Condition = false)]
	[SerializeField]
	string _doubleCoinTextKey;

	[Group("Notification Request")]
	[SerializeField]
	GameObject _notificationRequestPopup;

	[Group("Notification Request")]
	[SerializeField]
	int _notificationRequestInLevel = 3;

	[Group("Slotmachine Unlock")]
	[SerializeField]
	[Inspect("IsMenu", Condition = true)]
	GameObject _slotmachineButton;

	[Group("Slotmachine Unlock")]
	[SerializeField]
	[Inspect("IsMenu", Condition = true)]
	int _slotmachineIntroAfterLevel = 3;

	[SerializeField]
	[Inspect("IsMenu", Condition = false)]
	[Group("Diamond Tutorial")]
	GameObject _diamondUIParentResults;
	
	[Group("Diamond Tutorial")]
	[SerializeField]
	[Inspect("IsMenu", Condition = false)]
	int _diamondTutorialInLevel = 7;


	[Group("Animals Lock")]
	[SerializeField]
	[Inspect("IsMenu", Condition = true)]
	GameObject _animalsLock;

	[Group("Animals Lock")]
	[Inspect("IsMenu", Condition = true)]
	[SerializeField]
	Toggle _animalsButton;

	[Group("Animals Lock")]
	[Inspect("IsMenu", Condition = true)]
	[SerializeField]
	Transform _animalsButtonsParent;

	[Group("Animals Lock")]
	[Inspect("IsMenu", Condition = true)]
	[SerializeField]
	Button _slotmachineBackButton;

	/// <summary>
	/// Used in two ways. BoxOpened needs lastlevel to equal it, while CheckTutorialProgress needs
	/// levelReached to be at least this value.
	/// </summary>
	[Group("Animals Lock")]
	[SerializeField]
	[Inspect("IsMenu", Condition = true)]
	int _unlockAnimalsAfterLevel = 4;

	[Group("Animals Lock")]
	[SerializeField]
	[Inspect("IsMenu", Condition = true)]
	Toggle _mainMenuNavRunButton;

	[Group("Animals Lock")]
	[SerializeField]
	[Inspect("IsMenu", Condition = true)]
	Button _animalInfoPopupRunButton;
	
	[Group("Animals Lock")]
	[SerializeField]
	[Inspect("IsMenu", Condition = true)]
	GameObject _animalsButtonMask;

	/// <summary>
	/// Gates both the SecondAnimal flag and the StaminaIntro popup on an exact match with
	/// lastlevel.
	/// </summary>
	[Group("Second Animal Tutorial")]
	[SerializeField]
	[Inspect("IsMenu", Condition = true)]
	int _secondAnimalTutorialAfterLevel = 4;

	[SerializeField]
	[Inspect("IsMenu", Condition = true)]
	[Group("Slotmachine Reset")]
	GameObject _slotmachineRerollButton;


	[Group("Slotmachine Reset")]
	[SerializeField]
	[Inspect("IsMenu", Condition = true)]
	int _slotmachineResetAfterLevel = 5;

	[Group("Shop Lock")]
	[SerializeField]
	[Inspect("IsMenu", Condition = true)]
	GameObject _shopLock;

	[Group("Shop Lock")]
	[Inspect("IsMenu", Condition = true)]
	[SerializeField]
	Toggle _shopButton;

	[Group("Shop Lock")]
	[SerializeField]
	[Inspect("IsMenu", Condition = true)]
	int _unlockShopAfterLevel = 6;

	[Group("Shop Lock")]
	[Inspect("IsMenu", Condition = true)]
	[SerializeField]
	ScrollRect _shopScrollView;

	[Inspect("IsMenu", Condition = true)]
	[Group("Shop Lock")]
	[SerializeField]
	GameObject _coinsPlusParent;

	[Group("Shop Lock")]
	[Inspect("IsMenu", Condition = true)]
	[SerializeField]
	GameObject _lifesPlusParent;

	/// <summary>
	/// Read by ShopBoxesEnabled and by CheckTutorialProgress when it makes the shop box and starter
	/// pack groups interactable.
	/// </summary>
	[Group("Shop Lock")]
	[Inspect("IsMenu", Condition = true)]
	[SerializeField]
	int _enableShopBoxesAfterLevel = 6;

	[Inspect("IsMenu", Condition = true)]
	[Group("Shop Lock")]
	[SerializeField]
	CanvasGroup _shopBoxesGroup;

	[Group("Shop Lock")]
	[Inspect("IsMenu", Condition = true)]
	[SerializeField]
	CanvasGroup _starterPackGroup;

	[Inspect("IsMenu", Condition = true)]
	[Group("Diamond Chest Unlock")]
	[SerializeField]
	GameObject _diamondChestParent;

	[Group("Diamond Chest Unlock")]
	[SerializeField]
	[Inspect("IsMenu", Condition = true)]
	int _unlockDiamondChestAfterLevel = 7;

	[Group("Free Chest Unlock")]
	[SerializeField]
	[Inspect("IsMenu", Condition = true)]
	GameObject _freeChestParent;

	[Group("Free Chest Unlock")]
	[SerializeField]
	[Inspect("IsMenu", Condition = true)]
	int _freeChestAfterLevel = 9;

	[SerializeField]
	[Inspect("IsMenu", Condition = true)]
	[Group("Free Chest Unlock")]
	Button _freeChestUnlockButton;

	[Inspect("IsMenu", Condition = true)]
	[Group("Powerup Box Unlock")]
	[SerializeField]
	Button _powerupChestUnlockButton;

	[Group("Animal Levelup Tutorial")]
	[SerializeField]
	[Inspect("IsMenu", Condition = true)]
	Button _animalLevelupButton;

	[SerializeField]
	[Inspect("IsMenu", Condition = true)]
	[Group("Animal Levelup Tutorial")]
	int _animalLevelupTutorialAfterLevel = 10;

	[Group("Powerup Levelup Tutorial")]
	[SerializeField]
	[Inspect("IsMenu", Condition = true)]
	Transform _powerupButtonsParent;

	[Group("Powerup Levelup Tutorial")]
	[SerializeField]
	[Inspect("IsMenu", Condition = true)]
	Button _powerupLevelupButton;

	[Group("Powerup Levelup Tutorial")]
	[SerializeField]
	[Inspect("IsMenu", Condition = true)]
	Button _powerupInfoPopupCloseButton;

	[Inspect("IsMenu", Condition = true)]
	[Group("Powerup Levelup Tutorial")]
	[SerializeField]
	ScrollRect _animalScrollView;

	[Group("Powerup Levelup Tutorial")]
	[Inspect("IsMenu", Condition = true)]
	[SerializeField]
	GameObject _runButtonMask;
	
	[Group("Powerup Levelup Tutorial")]
	[Inspect("IsMenu", Condition = true)]
	[SerializeField]
	int _powerupLevelupTutorialAfterLevel = 13;

	[Inspect("IsMenu", Condition = false)]
	[Group("Shield Powerup Tutorial")]
	[SerializeField]
	AudioMixerSnapshot _normalSnapshot;

	[Inspect("IsMenu", Condition = false)]
	[Group("Shield Powerup Tutorial")]
	[SerializeField]
	AudioMixerSnapshot _durnigTutorialSnapshot;

	/// <summary>
	/// Shared pointer. ShowHand reparents it under each target in turn, so it marks one control at
	/// a time. HandButtonOnClick hides it and detaches it again.
	/// </summary>
	[SerializeField]
	RectTransform _hand;

	/// <summary>
	/// Alternative pointer chosen by ShowHand when useBottomHand is true. HandButtonOnClick hides
	/// it together with _hand.
	/// </summary>
	[SerializeField]
	RectTransform _handBottom;

	[Group("Facebook Login Reminder Tutorial")]
	[SerializeField]
	[Inspect("IsMenu", Condition = true)]
	int _showBenefitsAfterLevel;

	[SerializeField]
	GameObject _pauseButton;

	/// <summary>
	/// Replaced wholesale by Load. Until then it is an empty record, so IsDone returns false for
	/// every type.
	/// </summary>
	TutorialSettings _settings = new TutorialSettings();

	/// <summary>
	/// The listener that ShowHand or HighlightButton attached to each selectable, kept so the click
	/// handler can remove exactly that delegate. There is at most one entry per selectable.
	/// </summary>
	Dictionary<Selectable, UnityAction> _activeShowHandButtonCallbacks = new Dictionary<Selectable, UnityAction>();
	Dictionary<Selectable, UnityAction<bool>> _activeShowHandToggleCallbacks = new Dictionary<Selectable, UnityAction<bool>>();

	bool _diamondRegistered;

	/// <summary>
	/// In-game marker for the prefab tutorial that is showing. Done predicates that test it end
	/// their prefab as soon as another value is set.
	/// </summary>
	public TutorialType ActiveTutorial { get; private set; }

	/// <summary>
	/// Set by CheckPowerupTutorial and read when the level section is chosen and by
	/// ShowTapReminder, which stays quiet while it is set.
	/// </summary>
	PowerupType? _powerupTutorialActive;
	bool _showingPowerupTutorial;
	/// <summary>
	/// These guard flags stay set for the life of the component and keep each chain from starting
	/// twice in a menu session.
	/// </summary>
	bool _animalUnlockStartedInternal;
	bool _animalUpgradeStartedInternal;
	bool _powerupUpgradeStartedInternal;
	/// <summary>
	/// Jumps into a blocker since the last PlayerJumped. PlayerJumpAgainstBlocker acts only when
	/// the count reaches exactly 3.
	/// </summary>
	int _blockerJump;
	Coroutine _tapReminderCoroutine;
	/// <summary>
	/// False until Load runs and reset by OnDisable. While it is false, SetDone,
	/// SetPowerupTutorialDone and the OnOpen handlers defer themselves with DelayUntil, and Save
	/// writes nothing.
	/// </summary>
	bool _loaded;

	[SerializeField]
	bool _forcePowerupTutorial;

	[SerializeField]
	PowerupType _debugTutorialPowerup;

	EventSystem _eventSystem;
	bool _wonLastLevel;
	bool _firstStartOfferPopupChecked;

	/// <summary>
	/// In menu mode, hides the locked features at startup. CheckTutorialProgress turns each one
	/// back on from the saved flags.
	/// </summary>
	protected override void Awake()
	{
		if (_mode == TutorialManagerMode.Menu)
		{
			_animalsLock.SetActive(false);
			_slotmachineButton.SetActive(false);
			_freeChestParent.SetActive(false);
			_diamondChestParent.SetActive(false);
			_shopBoxesGroup.interactable = false;
		}

		_eventSystem = EventSystem.current;
	}

	public void OnEnable()
	{
		_instance = this;

		if (_mode == TutorialManagerMode.Ingame)
		{
			Load();
		}
		else
		{
			if (_mode == TutorialManagerMode.Menu)
			{
				if (!PlayerInventory.HasLoaded)
				{
					// Once the inventory arrives, the handler loads progress and runs the first
					// progress check.
					PlayerInventory.Loaded += PlayerInventoryOnLoaded;
				}
				else
				{
					// Inventory is already loaded, so the saved progress is read now and the handler
					// runs on the next frame instead of waiting for the event.
					Load();
					this.DelayExec(0, PlayerInventoryOnLoaded);
				}
			}
		}
	}

	public void OnDisable()
	{
		_loaded = false;
	}

	void Start()
	{
		// The level number MapManager builds from; its Parameters are only set in its own Start.
		if (_mode == TutorialManagerMode.Ingame && LevelSelectionMenu.LevelNumber == 0)
		{
			// Level 0 is the scripted zoo escape. The coroutine marks Swipe done and stages the
			// end of the level.
			StartCoroutine(DoZooEscapeTutorial());
			// The intro plays once the level and the player stand.
			this.DelayUntil(() => MapManager.Instance.LevelGenerationDone, CutsceneManager.Instance.PlayIntro);
		}
	}

	public PowerupType? PowerupTutorialActive
	{
		get
		{
			return _powerupTutorialActive;
		}
	}

	public bool ShowingPowerupTutorial
	{
		get
		{
			return _showingPowerupTutorial;
		}
	}

	/// <summary>
	/// Called after a reward box is opened. lastlevel is 1-based: a LastPlayedLevel of 0 gives 1,
	/// which is the only level where the ItemUse popup can appear. Confirming that popup marks it
	/// done and, 0.05 s later, points the hand at the start button.
	/// </summary>
	public void BoxOpened()
	{
		var lastlevel = MapManager.LastPlayedLevel + 1;
		Debug.Log(IsDone(TutorialType.ItemUse) + " - " + lastlevel);
		if (!IsDone(TutorialType.ItemUse) && lastlevel == 1 && !PlayerInventory.HasUpgradedPowerups)
		{
			PopupManager.Instance.DoPopupWindow(LanguageManager.Instance.GetTextValue("Tutorial.PowerupIntro"), null, () =>
			{
				SetDone(TutorialType.ItemUse);
				var button = MiveRix.Singleton<StartGameButton>.Instance.GetComponent<Button>();
				this.DelayExec(0.05f, () =>
				{
					ShowHand(button, () => { });
				});
			}, false);
		}

		// SetDone already reruns CheckTutorialProgress when it records the flag. The explicit call
		// that follows cannot start the unlock chain twice, because _animalUnlockStartedInternal
		// is set on the first start.
		if (!IsDone(TutorialType.AnimalsUnlockComplete) && lastlevel == _unlockAnimalsAfterLevel)
		{
			SetDone(TutorialType.AnimalsUnlockStarted);
			CheckTutorialProgress();
		}

		// The else-if offers at most one upgrade tutorial per opened box, with animals ahead of
		// powerups.
		if (!IsDone(TutorialType.AnimalLevelup) && PlayerInventory.CanUpgradeAnimal && !PlayerInventory.HasUpgradedAnimals)
		{
			DoAnimalsUpgradeTutorial();
		}
		else if (!IsDone(TutorialType.PowerupLevelup) && PlayerInventory.CanUpgradePowerup && !PlayerInventory.HasUpgradedPowerups)
		{
			DoPowerupUpgradeTutorial();
		}
	}

	/// <summary>
	/// Takes the player's position as it is now. The swipe prefab stays until the player moves,
	/// another tutorial replaces Swipe, or the player dies, and then Swipe is saved as done.
	/// </summary>
	public void PlayerInfrontOfBlocker()
	{
		if (!IsDone(TutorialType.Swipe))
		{
			var currentPlayerPosition = Player.Instance.transform.position;
			ActiveTutorial = TutorialType.Swipe;
			Func<bool> doneFunc = () => Player.Instance.transform.position != currentPlayerPosition || ActiveTutorial != TutorialType.Swipe || Player.Instance.IsDead;
			SpawnTutorialPrefab(_swipeTutorialPrefab, doneFunc, () =>
			{
				ActiveTutorial = TutorialType.None;
				SetDone(TutorialType.Swipe);
			});
		}
	}

	/// <summary>
	/// this == null uses Unity's overloaded equality, which is true once the component is destroyed
	/// even though the Loaded event still holds this handler.
	/// </summary>
	void PlayerInventoryOnLoaded()
	{
		if(this == null || gameObject == null)
		{
			return;
		}
		Load();
		CheckTutorialProgress();
	}

	/// <summary>
	/// levelReached is the highest level reached and lastlevel the one last played, both 1-based.
	/// For example, a LevelReached of 5 gives 6. Several SetDone(…, true) calls re-enter this
	/// method before the current pass finishes. The IsDone guards let each flag be added only once,
	/// so the recursion ends.
	/// </summary>
	public void CheckTutorialProgress()
	{
		var levelReached = (CloudVariables.LevelReached + 1);
		var lastlevel = (MapManager.LastPlayedLevel + 1);

		switch (_mode)
		{
			case TutorialManagerMode.Menu:
				// Returns before _wonLastLevel is cleared at the end. The flag therefore survives
				// to the next call, where the starter pack check reads it.
				if (LevelSelectionMenu.WonLastLevel)
				{
					_wonLastLevel = true;
					return;
				}
				var appeared = false;

				// Feature unlocks are only flags here. The SetActive calls further down show the
				// features.
				if (!IsDone(TutorialType.FreeBoxesUnlock) && levelReached >= _freeChestAfterLevel)
				{
					SetDone(TutorialType.FreeBoxesUnlock, true);
				}

				if (!IsDone(TutorialType.DiamondChestUnlocked) && lastlevel >= _unlockDiamondChestAfterLevel)
				{
					SetDone(TutorialType.DiamondChestUnlocked, true);
				}

				if (!IsDone(TutorialType.SlotmachineUnlock) && levelReached >= _slotmachineIntroAfterLevel)
				{
					SetDone(TutorialType.SlotmachineUnlock, true);
				}

				if (!IsDone(TutorialType.SecondAnimal) && lastlevel == _secondAnimalTutorialAfterLevel)
				{
					SetDone(TutorialType.SecondAnimal, true);
				}

				// The unlock chain needs AnimalsUnlockStarted, which only BoxOpened sets. Reaching
				// the level alone does not start it.
				if (IsDone(TutorialType.AnimalsUnlockStarted) && levelReached >= _unlockAnimalsAfterLevel && !IsDone(TutorialType.AnimalsUnlockComplete) && !_animalUnlockStartedInternal)
				{
					_animalUnlockStartedInternal = true;
					DoAnimalsUnlockTutorial();
					appeared = true;
				}

				if (!IsDone(TutorialType.AnimalLevelup) && PlayerInventory.CanUpgradeAnimal && !PlayerInventory.HasUpgradedAnimals)
				{
					DoAnimalsUpgradeTutorial();
					appeared = true;
				}

				if (!IsDone(TutorialType.PowerupLevelup) && PlayerInventory.CanUpgradePowerup && !PlayerInventory.HasUpgradedPowerups)
				{
					DoPowerupUpgradeTutorial();
					appeared = true;
				}

				if (!IsDone(TutorialType.StaminaIntro) && lastlevel == _secondAnimalTutorialAfterLevel)
				{
					PopupManager.Instance.DoPopupWindow(LanguageManager.Instance.GetTextValue("Tutorial.StaminaIntro"), null, null, false);
					SetDone(TutorialType.StaminaIntro);
					appeared = true;
				}

				// Offered only when the player has no lives left and the free lives time has
				// passed.
				if (!IsDone(TutorialType.Lives) && levelReached >= _lifesTutorialInLevel && PlayerInventory.Lifes == 0 && DateTime.Now >= CloudVariables.FreeLifesAvailable)
				{
					DoFreeLivesTutorial();
					appeared = true;
				}

				if (!IsDone(TutorialType.BoxesSlots) && levelReached >= _unlockBoxesAfterLevel && RewardBoxesInventory.Instance.RewardBoxes[0].IsUnlocked)
				{
					DoBoxIntroTutorial();
					appeared = true;
				}

				// Applies from _unlockBoxesAfterLevel up to level 9, with the default of 2 giving
				// levels 2 through 9. The first box must hold a box that is neither unlocked nor
				// selected, and its TotalOpenTime must exceed 10.
				if (!IsDone(TutorialType.LockedBoxUnlock) && levelReached >= _unlockBoxesAfterLevel && levelReached < 10 && !RewardBoxesInventory.Instance.RewardBoxes[0].IsEmptyBox && RewardBoxesInventory.Instance.SelectedBoxIndex < 0 && !RewardBoxesInventory.Instance.RewardBoxes[0].IsUnlocked && RewardBoxesInventory.Instance.RewardBoxes[0].TotalOpenTime > 10)
				{
					DoLockedBoxIntroTutorial();
					appeared = true;
				}


				// Uses an exact match, so a player who skips past this level never triggers it. It
				// is marked done whether or not a login happens.
				if (!IsDone(TutorialType.FBBenefits) && levelReached == _showBenefitsAfterLevel)
				{
					if (!FB.IsLoggedIn)
					{
						FacebookHandler.Instance.Login(true);
					}
					SetDone(TutorialType.FBBenefits);

					appeared = true;
				}

				// Re-applied on every menu pass from the saved flags, which undoes the hiding done
				// in Awake.
				_slotmachineButton.SetActive(IsDone(TutorialType.SlotmachineUnlock));
				_freeChestParent.SetActive(IsDone(TutorialType.FreeBoxesUnlock));
				_diamondChestParent.SetActive(IsDone(TutorialType.DiamondChestUnlocked));
				if (levelReached >= _enableShopBoxesAfterLevel)
				{
					_shopBoxesGroup.interactable = true;
					_starterPackGroup.interactable = true;
				}


				// The rating popup and offers are considered only when no tutorial appeared in
				// this pass.
				if (!appeared)
				{
					if (AppRatePopup.Instance.MayAppear)
					{
						AppRatePopup.Instance.Show();
						appeared = true;
					}
					else
					{
						Debug.Log("[TutorialManager]: Rating pop-up not appeared... (last question: " + CloudVariables.LastAppRatingQuestion + ", rating response: " + CloudManager.Instance.appRatingResponse + ")");
						// _firstStartOfferPopupChecked is set at the end of the first pass that
						// does not return early, so the random offer is considered only on that
						// pass.
						if (CloudVariables.LevelReached > 0 && ShopBoxesEnabled && !_firstStartOfferPopupChecked)
						{
							var randomOffer = ScriptableSingleton<ShopPackages>.Instance.GetRandomValidOffer();

							if (randomOffer != ShopPackages.Packages.none)
							{
								StarterPackPopup.Instance.Show(randomOffer);
							}
						}
					}

					// Example: with lastlevel 20 and a stored 10, the pack shows and 20 is stored.
					// A later pass with lastlevel 20 fails the less-than test, so the pack shows
					// at most once per multiple of ten.
					if (_wonLastLevel && !ShopPackages.IsPackBoughtCloud(ShopPackages.Packages.starterPackage) && !ShopPackages.IsPackBoughtShop(ShopPackages.Packages.starterPackage) && lastlevel % 10 == 0 && PlayerPrefs.GetInt("spsl", 0) < lastlevel)
					{
						PlayerPrefs.SetInt("spsl", lastlevel);
						StarterPackPopup.Instance.Show(ShopPackages.Packages.starterPackage);
					}
				}

				_firstStartOfferPopupChecked = true;
				break;
			case TutorialManagerMode.Ingame:
				// A 1-based level taken from the generated map, not from CloudVariables.
				var currentLevelIngame = MapManager.Instance.Parameters.LevelNumber + 1;


				ShowTapTutorial();

				if (currentLevelIngame == 1)
				{
					_coinsParent.SetActive(false);
					_lifesParent.SetActive(false);
				}

				// The popup shows when the stored count is 15 or more. The count is set back to 1
				// after the check on every in-game pass.
				if (PlayerPrefs.GetInt("swipeForward", 0) >= 15)
				{
					PopupManager.Instance.DoPopupWindow(LanguageManager.Instance.GetTextValue("Tutorial.Popup.SwipeMoveForward"), null, null, false);
				}
				PlayerPrefs.SetInt("swipeForward", 1);

				// Starts the tap reminder timer for the level.
				PlayerJumped();

				break;
		}

		_wonLastLevel = false;
	}

	public bool ShopBoxesEnabled
	{
		get
		{
			return CloudVariables.LevelReached + 1 >= _enableShopBoxesAfterLevel;
		}
	}

	/// <summary>
	/// The prefab ends when the player leaves Player.StartingPosition, another tutorial takes over,
	/// or the player dies. Confirming the intro popup makes the player jump, which moves them and
	/// ends the prefab.
	/// </summary>
	public void ShowTapTutorial()
	{
		var currentLevelIngame = MapManager.Instance.Parameters.LevelNumber + 1;
		if (!IsDone(TutorialType.Tap) && currentLevelIngame == _tapTutorialInLevel)
		{
			Debug.Log("-------------------------> Intro finished, show tap tutorial!");
			ActiveTutorial = TutorialType.Tap;
			SpawnTutorialPrefab(_tapTutorialPrefab, () => Player.Instance.transform.position != Player.StartingPosition || ActiveTutorial != TutorialType.Tap || Player.Instance.IsDead, () =>
			{
				SetDone(TutorialType.Tap);
				ActiveTutorial = TutorialType.None;
			});

			PopupManager.Instance.DoPopupWindow(LanguageManager.Instance.GetTextValue("Tutorial.Popup.Intro"), null, () => { Player.Instance.DoJump(); }, false);
		}
	}

	public bool IsHandActive()
	{
		return _hand != null && _hand.gameObject.activeInHierarchy;
	}

	/// <summary>
	/// Parents the pointer to the target at zero offset. After 0.1 s, CustomTouchInputModule is
	/// told to let only this object receive input. With useSelectable false, only the pointer is
	/// shown and onFinishedAction is never called. Otherwise, a click runs HandButtonOnClick, which
	/// hides the pointer, removes the listener and then runs onFinishedAction. That action is often
	/// another ShowHand, which is how the multi-step chains advance.
	/// </summary>
	void ShowHand(Selectable button, Action onFinishedAction = null, bool useSelectable = true, bool useBottomHand = false)
	{
		var finishedAction = onFinishedAction;
		this.DelayExec(0.1f, () => { CustomTouchInputModule.Instance.ForceOnlyInteractWithThisObject = button.gameObject; }, true);
		var hand = _hand;
		if (useBottomHand)
		{
			hand = _handBottom;
		}
		hand.transform.SetParent(button.transform);
		hand.transform.localPosition = Vector3.zero;
		hand.transform.localScale = Vector3.one;
		hand.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
		hand.gameObject.SetActive(true);
		if (!useSelectable)
		{
			return;
		}
		var b = button as Button;
		if (b != null)
		{
			UnityAction action = () => { HandButtonOnClick(finishedAction, b, null); };
			// A second hand on the same button before it is clicked joins the stored callback, so
			// one click finishes both and removes the one listener.
			if (!_activeShowHandButtonCallbacks.ContainsKey(b))
			{
				_activeShowHandButtonCallbacks.Add(b, action);
			}
			else
			{
				b.onClick.RemoveListener(_activeShowHandButtonCallbacks[b]);
				action = _activeShowHandButtonCallbacks[b] = _activeShowHandButtonCallbacks[b] + action;
			}
			b.onClick.AddListener(action);
		}
		var t = button as Toggle;
		if (t != null)
		{
			// Only a toggle switching on counts as the tap, and switching off is ignored.
			UnityAction<bool> action = o =>
			{
				if (!o)
				{
					return;
				}
				HandButtonOnClick(finishedAction, null, t);
			};
			// As for buttons, a second hand on the same toggle joins the stored callback.
			if (!_activeShowHandToggleCallbacks.ContainsKey(t))
			{
				_activeShowHandToggleCallbacks.Add(t, action);
			}
			else
			{
				t.onValueChanged.RemoveListener(_activeShowHandToggleCallbacks[t]);
				action = _activeShowHandToggleCallbacks[t] = _activeShowHandToggleCallbacks[t] + action;
			}
			t.onValueChanged.AddListener(action);
		}
	}

	/// <summary>
	/// Same listener pattern as ShowHand, but with a mask in place of the pointer. It uses
	/// Dictionary.Add, so the selectable must not already hold a ShowHand or HighlightButton entry,
	/// or Add throws ArgumentException.
	/// </summary>
	void HighlightButton(GameObject mask, Selectable button, Action onFinishedAction = null, bool useSelectable = true)
	{
		mask.SetActive(true);
		var finishedAction = onFinishedAction;
		this.DelayExec(0.1f, () => { CustomTouchInputModule.Instance.ForceOnlyInteractWithThisObject = button.gameObject; }, true);
		if (!useSelectable)
		{
			return;
		}
		var b = button as Button;
		if (b != null)
		{
			UnityAction action = () => { HighlightButtonOnClick(mask, finishedAction, b, null); };
			_activeShowHandButtonCallbacks.Add(b, action);
			b.onClick.AddListener(action);
		}
		var t = button as Toggle;
		if (t != null)
		{
			UnityAction<bool> action = o =>
			{
				if (!o)
				{
					return;
				}
				HighlightButtonOnClick(mask, finishedAction, null, t);
			};
			_activeShowHandToggleCallbacks.Add(t, action);
			t.onValueChanged.AddListener(action);
		}
	}

	/// <summary>
	/// Removes the stored delegate before hiding the mask, so the finished action may highlight the
	/// same control again.
	/// </summary>
	void HighlightButtonOnClick(GameObject mask, Action finishedAction, Button b = null, Toggle t = null)
	{
		if (b != null)
		{
			b.onClick.RemoveListener(_activeShowHandButtonCallbacks[b]);
			_activeShowHandButtonCallbacks.Remove(b);
		}
		if (t != null)
		{
			t.onValueChanged.RemoveListener(_activeShowHandToggleCallbacks[t]);
			_activeShowHandToggleCallbacks.Remove(t);
		}
		mask.SetActive(false);
		if (finishedAction != null)
		{
			finishedAction();
		}
	}

	/// <summary>
	/// Hides both pointers whichever one was used. The ContainsKey checks skip a selectable whose
	/// entry is already gone. The finished action runs last, so a following ShowHand reparents a
	/// pointer that is already hidden.
	/// </summary>
	void HandButtonOnClick(Action finishedAction, Button b = null, Toggle t = null)
	{
		_hand.gameObject.SetActive(false);
		_hand.SetParent(null);
		if (_handBottom != null)
		{
			_handBottom.gameObject.SetActive(false);
			_handBottom.SetParent(null);
		}
		if (b != null && _activeShowHandButtonCallbacks.ContainsKey(b))
		{
			b.onClick.RemoveListener(_activeShowHandButtonCallbacks[b]);
			_activeShowHandButtonCallbacks.Remove(b);
		}
		if (t != null && _activeShowHandToggleCallbacks.ContainsKey(t))
		{
			t.onValueChanged.RemoveListener(_activeShowHandToggleCallbacks[t]);
			_activeShowHandToggleCallbacks.Remove(t);
		}
		if (finishedAction != null)
		{
			finishedAction();
		}
	}

	/// <summary>
	/// Instantiates the prefab at the world origin. DelayUntil waits until doneFunction returns
	/// true, then destroys the instance before running finishedAction.
	/// </summary>
	void SpawnTutorialPrefab(GameObject spawnPrefab, Func<bool> doneFunction, Action finishedAction = null)
	{
		var spawned = Instantiate(spawnPrefab, Vector3.zero, Quaternion.identity);
		this.DelayUntil(doneFunction, () =>
		{
			Destroy(spawned);
			if (finishedAction != null)
			{
				finishedAction();
			}
		});
	}

	/// <summary>
	/// Places the pointer without a click listener. It is hidden and FreeBoxPointer is saved only
	/// when the PlayAnyway popup's callback runs.
	/// </summary>
	public void ShowOpenFreeBoxTutorial()
	{
		if (!IsDone(TutorialType.FreeBoxPointer))
		{
			var hand = _hand;
			hand.transform.SetParent(_freeChestUnlockButton.transform);
			hand.transform.localPosition = Vector3.zero;
			hand.transform.localScale = Vector3.one;
			hand.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
			hand.gameObject.SetActive(true);
			PlayAnywayPopup.Instance.Show(LanguageManager.Instance.GetTextValue("Menu.Popup.PlayAnyway.FreeBoxAvailable"), null, string.Empty, false, () =>
			{
				hand.gameObject.SetActive(false);
				SetDone(TutorialType.FreeBoxPointer);
			});
		}
	}

	public void ShowOpenPowerupBoxTutorial()
	{
		if (!IsDone(TutorialType.PowerupBoxPointer))
		{
			var hand = _hand;
			hand.transform.SetParent(_powerupChestUnlockButton.transform);
			hand.transform.localPosition = Vector3.zero;
			hand.transform.localScale = Vector3.one;
			hand.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
			hand.gameObject.SetActive(true);
			PlayAnywayPopup.Instance.Show(LanguageManager.Instance.GetTextValue("Menu.Popup.PlayAnyway.PowerupBoxAvailable"), null, string.Empty, false, () =>
			{
				hand.gameObject.SetActive(false);
				SetDone(TutorialType.PowerupBoxPointer);
			});
		}
	}

	/// <summary>
	/// Chain: animals nav button with the bottom pointer, then the child at index 2 of the animal
	/// buttons after scrolling it into view, then the info popup's run button, then the start
	/// button. AnimalsUnlockComplete is saved as soon as the animal toggle is clicked.
	/// </summary>
	void DoAnimalsUnlockTutorial()
	{
		_slotmachineParent.SetActive(false);
		_animalsButtonMask.SetActive(true);
		ShowHand(_animalsButton, () =>
		{
			_animalsButtonMask.SetActive(false);
			var secondAnimalToggle = _animalsButtonsParent.GetChild(2).GetComponent<Toggle>();
			UnityUtils.ForceScrollTo(_animalScrollView, secondAnimalToggle.transform, -450);
			this.DelayExec(0.3f, () =>
			{
				ShowHand(secondAnimalToggle, () =>
				{
					SetDone(TutorialType.AnimalsUnlockComplete);
					this.DelayExec(0.3f, () =>
					{
						ShowHand(_animalInfoPopupRunButton, () =>
						{
							var button = MiveRix.Singleton<StartGameButton>.Instance.GetComponent<Button>();
							this.DelayExec(0.3f, () =>
							{
								ShowHand(button, () => { });
							});
						});
					});
				});
			});
		}, true, true);
	}

	/// <summary>
	/// Chain: animals button, then the child at index 1, then the level-up button, at which point
	/// AnimalLevelup is saved, then the run button, then the start button.
	/// </summary>
	void DoAnimalsUpgradeTutorial()
	{
		// One upgrade tutorial per menu session: CheckTutorialProgress re-enters itself and
		// BoxOpened asks again, and two hand chains would overlap on the same toggle.
		if (_animalUpgradeStartedInternal || _powerupUpgradeStartedInternal)
		{
			return;
		}
		_animalUpgradeStartedInternal = true;
		_slotmachineParent.SetActive(false);
		_animalsButtonMask.SetActive(true);
		ShowHand(_animalsButton, () =>
		{
			_animalsButtonMask.SetActive(false);
			var firstAnimalToggle = _animalsButtonsParent.GetChild(1).GetComponent<Toggle>();
			UnityUtils.ForceScrollTo(_animalScrollView, firstAnimalToggle.transform, -450);
			this.DelayExec(0f, () =>
			{
				ShowHand(firstAnimalToggle, () =>
				{
					this.DelayExec(0.3f, () =>
					{
						ShowHand(_animalLevelupButton, () =>
						{
							SetDone(TutorialType.AnimalLevelup);
							this.DelayExec(0.3f, () =>
							{
								ShowHand(_animalInfoPopupRunButton, () =>
								{
									var button = MiveRix.Singleton<StartGameButton>.Instance.GetComponent<Button>();
									this.DelayExec(0.3f, () =>
									{
										ShowHand(button, () => { });
									});
								});
							});
						});
					});
				});
			});
		}, true, true);
	}

	/// <summary>
	/// Chain: animals button, then the first powerup display reporting LevelUpAvailable, then the
	/// level-up button, at which point PowerupLevelup is saved, then the info close button, the nav
	/// run button and the start button. First throws InvalidOperationException when no display
	/// reports it. Callers start this only after PlayerInventory.CanUpgradePowerup.
	/// </summary>
	[Inspect]
	void DoPowerupUpgradeTutorial()
	{
		// One upgrade tutorial per menu session, as in DoAnimalsUpgradeTutorial.
		if (_powerupUpgradeStartedInternal || _animalUpgradeStartedInternal)
		{
			return;
		}
		_powerupUpgradeStartedInternal = true;
		_slotmachineParent.SetActive(false);
		_animalsButtonMask.SetActive(true);
		ShowHand(_animalsButton, () =>
		{
			_animalsButtonMask.SetActive(false);
			var powerupInfos = _powerupButtonsParent.GetComponentsInChildren<PowerupInfoDisplay>();
			var powerupButton = powerupInfos.First(o => o.LevelUpAvailable).GetComponent<Button>();
			UnityUtils.ForceScrollTo(_animalScrollView, powerupButton.transform, -900);
			this.DelayExec(0f, () =>
			{
				ShowHand(powerupButton, () =>
				{
					this.DelayExec(0.2f, () =>
					{
						ShowHand(_powerupLevelupButton, () =>
						{
							SetDone(TutorialType.PowerupLevelup);
							this.DelayExec(0.2f, () =>
							{
								ShowHand(_powerupInfoPopupCloseButton, () =>
								{
									this.DelayExec(0f, () =>
									{
										_runButtonMask.SetActive(true);
										ShowHand(_mainMenuNavRunButton, () =>
										{
											_runButtonMask.SetActive(false);
											this.DelayExec(0.2f, () =>
											{
												var button = MiveRix.Singleton<StartGameButton>.Instance.GetComponent<Button>();
												this.DelayExec(0.2f, () =>
												{
													ShowHand(button, () => { });
												});
											});
										}, true, true);
									});
								});
							});
						});
					});
				}, true, false);
			});
		}, true, true);
	}

	/// <summary>
	/// Before Load, the call reschedules itself until _loaded is true. A type that is already
	/// present is ignored, with no save and no recheck. Otherwise it is added and saved, and with
	/// checkAgain CheckTutorialProgress runs again, which may call SetDone recursively.
	/// </summary>
	public void SetDone(TutorialType tutorialType, bool checkAgain = true)
	{
		if (!_loaded)
		{
			this.DelayUntil(() => _loaded, () => { SetDone(tutorialType, checkAgain); });
			return;
		}
		if (!_settings.TutorialsDone.Contains(tutorialType))
		{
			_settings.TutorialsDone.Add(tutorialType);
			Save();
			if (checkAgain)
			{
				CheckTutorialProgress();
			}
		}
	}

	public bool IsDone(TutorialType tutorialType)
	{
		return _settings.TutorialsDone.Contains(tutorialType);
	}

	/// <summary>
	/// An empty CloudVariables.TutorialsDone keeps the current settings. The null check makes
	/// _settings always usable afterwards.
	/// </summary>
	void Load()
	{
		if (!string.IsNullOrEmpty(CloudVariables.TutorialsDone))
		{
			_settings = JsonUtility.FromJson<TutorialSettings>(CloudOnceUtils.FromBase64StringToString(CloudVariables.TutorialsDone));
		}

		if (_settings == null)
		{
			_settings = new TutorialSettings();
		}

		_loaded = true;
	}

	/// <summary>
	/// Writes nothing before Load, while LevelReached is negative, or while no tutorial is done, so
	/// an empty record never overwrites stored progress.
	/// </summary>
	void Save()
	{
		if (!_loaded || CloudVariables.LevelReached < 0 || _settings.TutorialsDone.Count == 0)
		{
			return;
		}

		CloudVariables.TutorialsDone = CloudOnceUtils.ToBase64String(JsonUtility.ToJson(_settings));
		CloudVariables.AccountValue += 1;
		// The game scene has no CloudManager; the value stays in CloudVariables, as in PlayerInventory.Save.
		if (CloudManager.Instance != null)
			CloudManager.Instance.Save();
	}

	/// <summary>
	/// Read by the Inspect conditions to show or hide mode-specific fields.
	/// </summary>
	bool IsMenu()
	{
		return _mode == TutorialManagerMode.Menu;
	}

	public bool IsPowerupTutorialDone(PowerupType powerup)
	{
		return _settings.PowerupTutorialsShown.Contains(powerup);
	}

	/// <summary>
	/// The pause button is shown again immediately, even when recording the powerup is deferred
	/// until Load.
	/// </summary>
	public void SetPowerupTutorialDone(PowerupType powerup)
	{
		if (_pauseButton != null)
		{
			_pauseButton.SetActive(true);
		}
		if (!_loaded)
		{
			this.DelayUntil(() => _loaded, () => { SetPowerupTutorialDone(powerup); });
			return;
		}
		if (!_settings.PowerupTutorialsShown.Contains(powerup))
		{
			_settings.PowerupTutorialsShown.Add(powerup);
			Save();
		}
	}

	/// <summary>
	/// Picks the powerup for the coming level and remembers it, or clears it, for
	/// GetPowerupTutorialSectionAndActivate and ShowTapReminder.
	/// </summary>
	public PowerupType? CheckPowerupTutorial()
	{
		PowerupType powerup;
		if (NeedsPowerupTutorial(out powerup))
		{
			_powerupTutorialActive = powerup;
			return powerup;
		}
		_powerupTutorialActive = null;
		return null;
	}

	/// <summary>
	/// Level number 0 gets the blocker section and no powerup tutorial. Otherwise DoPowerupTutorial
	/// is scheduled for when level generation finishes. That scheduling happens before the mapping
	/// lookup, so it also happens when no section is found.
	/// </summary>
	public Section GetPowerupTutorialSectionAndActivate(int startSectionLength)
	{
		if (MapManager.Instance.Parameters.LevelNumber == 0)
		{
			return _blockerTutorialSection;
		}
		if (_powerupTutorialActive == null)
		{
			return null;
		}
		this.DelayUntil(() => MapManager.Instance.LevelGenerationDone, () => { StartCoroutine(DoPowerupTutorial(_powerupTutorialActive.Value)); });
		if (!_powerupSectionMapping.ContainsKey(_powerupTutorialActive.Value))
		{
			Debug.LogError("Missing Powerup Tutorial Section setting for powerup " + _powerupTutorialActive.Value);
			return null;
		}
		return _powerupSectionMapping[_powerupTutorialActive.Value];
	}

	/// <summary>
	/// When it returns false, the out value is SlowMotion and means nothing. The forced debug
	/// powerup skips every other test. Otherwise it picks at random among unlocked powerups whose
	/// tutorial has not been shown, and returns false when the selected animal has no stamina.
	/// </summary>
	bool NeedsPowerupTutorial(out PowerupType powerupType)
	{
		powerupType = PowerupType.SlowMotion;
		if (_forcePowerupTutorial)
		{
			powerupType = _debugTutorialPowerup;
			return true;
		}
		if (PlayerInventory.GetAnimalInfo(PlayerInventory.SelectedAnimalType).Stamina <= 0)
		{
			return false;
		}
		var possiblePowerups = PlayerInventory.UnlockedPowerupTypes();

		if (possiblePowerups.Count == 0)
		{
			return false;
		}
		var unlockedPowerups = possiblePowerups;
		var validPowerups = new List<PowerupType>();

		for (var i = 0; i < unlockedPowerups.Count; i++)
		{
			var powerup = unlockedPowerups[i];
			if (!TutorialManager.Instance.IsPowerupTutorialDone(powerup))
			{
				validPowerups.Add(powerup);
			}
		}
		if (validPowerups.Count == 0)
		{
			return false;
		}
		powerupType = validPowerups.GetRandom();

		return true;
	}

	/// <summary>
	/// For HordeCall and Shield, input is blocked for one second. Time is then frozen until the
	/// popup's callback jumps the player and restores a timeScale of 1. IgnoreSwipe is cleared and
	/// the powerup recorded as soon as the popup call returns, not when it is confirmed.
	/// </summary>
	IEnumerator DoPowerupTutorial(PowerupType powerup)
	{
		Player.Instance.IgnoreSwipe = true;
		if (powerup == PowerupType.HordeCall || powerup == PowerupType.Shield)
		{
			Player.Instance.BlockInput = true;
			yield return new WaitForSeconds(1f);
			Player.Instance.BlockInput = false;
			Time.timeScale = 0f;
			PopupManager.Instance.DoPowerupTutorialPopup(powerup, () =>
			{
				Player.Instance.DoJump();
				Time.timeScale = 1;
			}, false);
		}
		else
		{
			PopupManager.Instance.DoPowerupTutorialPopup(powerup, () => { Player.Instance.DoJump(); }, false);
		}

		Player.Instance.IgnoreSwipe = false;
		SetPowerupTutorialDone(powerup);

		yield return null;
	}

	/// <summary>
	/// Places the pointer on the free lives button. Confirming the popup hides and detaches it and
	/// saves Lives.
	/// </summary>
	public void DoFreeLivesTutorial()
	{
		var hand = _hand;
		hand.transform.SetParent(_freeLifesButton.transform);
		hand.transform.localPosition = Vector3.zero;
		hand.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
		hand.gameObject.SetActive(true);

		PopupManager.Instance.DoPopupWindow(LanguageManager.Instance.GetTextValue("Menu.Popup.FreeLives"), null, () =>
		{
			_hand.gameObject.SetActive(false);
			_hand.SetParent(null);
			SetDone(TutorialType.Lives);
		}, false);
	}

	/// <summary>
	/// After the popup is confirmed, clicking the left box saves BoxesSlots.
	/// </summary>
	public void DoBoxIntroTutorial()
	{
		PopupManager.Instance.DoPopupWindow(LanguageManager.Instance.GetTextValue("Tutorial.BoxIntro"), null, () =>
		{
			ShowHand(_leftBox, () =>
			{
				SetDone(TutorialType.BoxesSlots);
			});
		}, false);
	}

	/// <summary>
	/// Two steps: the left box, then the start unlock button. LockedBoxUnlock is saved after the
	/// second click.
	/// </summary>
	public void DoLockedBoxIntroTutorial()
	{
		PopupManager.Instance.DoPopupWindow(LanguageManager.Instance.GetTextValue("Tutorial.LockedBoxIntro"), null, () =>
		{
			ShowHand(_leftBox, () =>
			{
				ShowHand(_startUnlockButton, () =>
				{
					SetDone(TutorialType.LockedBoxUnlock);
				});
			});
		}, false);
	}

	/// <summary>
	/// Waits until the player is within 4.9 of the level end. With a LevelLength of 100, the loop
	/// exits at 95.1. Setting IsDead stops the player and also ends any tap or swipe prefab whose
	/// predicate tests it. The gate then closes and a Dash powerup spawns at LevelLength - 3 in the
	/// player's rounded z lane. Confirming the popup revives the player and jumps.
	/// </summary>
	public static IEnumerator DoZooEscapeTutorial()
	{
		yield return new WaitForSeconds(1f);
		// Marked without a new progress check, which would start the tap tutorial during the intro.
		if (!TutorialManager.Instance.IsDone(TutorialType.Swipe))
		{
			TutorialManager.Instance.SetDone(TutorialType.Swipe, false);
		}

		while (Player.Instance.LogicalPositionFloat < MapManager.Instance.LevelLength - 4.9f)
		{
			yield return null;
		}

		Player.Instance.IsDead = true;
		ZooGateMesh.Instance.CloseGate();
		PowerupManager.Instance.SpawnPowerup(new Point(MapManager.Instance.LevelLength - 3, Mathf.RoundToInt(Player.Instance.transform.position.z)), PowerupType.Dash, false);

		yield return new WaitForSeconds(0.5f);
		PopupManager.Instance.DoPopupWindow(LanguageManager.Instance.GetTextValue("Tutorial.ZooEscapePopup"), null, () =>
		{
			Player.Instance.IsDead = false;
			Player.Instance.DoJump();
		}, false);
	}

	/// <summary>
	/// Records the request time before SetDone saves, so the time is written with the flag.
	/// </summary>
	public void CheckNotificationPopupFreeBox()
	{
		if (!IsDone(TutorialType.NotificationRequest1))
		{
			_settings.NotificationRequestTime = DateTime.Now.ToBinary();
			GameSettings.Instance.AllowNotifications = true;

			SetDone(TutorialType.NotificationRequest1);
		}
	}

	/// <summary>
	/// Adds ShopUnlock without saving, runs a progress pass that sees it as done, and removes it
	/// again. It is saved only after the third child path in the shop content is scrolled to and
	/// its button clicked.
	/// </summary>
	void DoShopUnlockTutorial()
	{
		ShowHand(_shopButton, () =>
		{
			_settings.TutorialsDone.Add(TutorialType.ShopUnlock);
			CheckTutorialProgress();
			_settings.TutorialsDone.Remove(TutorialType.ShopUnlock);
			this.DelayExec(0.3f, () =>
			{
				var lifeButton = _shopScrollView.content.GetChild(2).GetChild(1).GetChild(0);
				UnityUtils.ForceScrollTo(_shopScrollView, lifeButton, -900);
				this.DelayExec(0f, () => { ShowHand(lifeButton.GetComponentInChildren<Button>(), () => { SetDone(TutorialType.ShopUnlock); }); });
			});
		});
	}

	public void OnBoxOpenReady()
	{
	}

	/// <summary>
	/// The popup appears 0.1 s later, but ShopFirstOpen is saved immediately, so closing the shop
	/// in that time still counts as seen.
	/// </summary>
	public void OnOpenShop()
	{
		if (!_loaded)
		{
			this.DelayUntil(() => _loaded, OnOpenShop);
			return;
		}

		if (!IsDone(TutorialType.ShopFirstOpen))
		{
			this.DelayExec(0.1f, () =>
			{
				PopupManager.Instance.DoPopupWindow(LanguageManager.Instance.GetTextValue("Tutorial.ShopIntro"), null, null, false);
			});
			SetDone(TutorialType.ShopFirstOpen);
		}
	}

	public void OnOpenCollection()
	{
		if (!_loaded)
		{
			this.DelayUntil(() => _loaded, OnOpenCollection);
			return;
		}

		// Skipped while the animal unlock chain runs, and not marked done then, so the intro can
		// still appear on a later opening.
		if (!IsDone(TutorialType.CollectionFirstOpen) && !_animalUnlockStartedInternal)
		{
			this.DelayExec(0.1f, () =>
			{
				PopupManager.Instance.DoPopupWindow(LanguageManager.Instance.GetTextValue("Tutorial.CollectionIntro"), null, null, false);
			});
			SetDone(TutorialType.CollectionFirstOpen);
		}
	}

	public void OnOpenLeaderboard()
	{
		if (!_loaded)
		{
			this.DelayUntil(() => _loaded, OnOpenLeaderboard);
			return;
		}

		if (!IsDone(TutorialType.LeaderboardFirstOpen))
		{
			this.DelayExec(0.1f, () =>
			{
				PopupManager.Instance.DoPopupWindow(LanguageManager.Instance.GetTextValue("Tutorial.LeaderboardIntro"), null, null, false);
			});
			SetDone(TutorialType.LeaderboardFirstOpen);
		}
	}

	/// <summary>
	/// All of these must hold: notifications are still off, the box takes more than 1140 (60 * 19),
	/// and 24 hours have passed since NotificationRequestTime. If NotificationRequest1 never ran,
	/// the stored 0 decodes to DateTime.MinValue and the time test passes.
	/// </summary>
	public void CheckNotificationPopupStartUnlockingBox(RewardBox box)
	{
		if (!IsDone(TutorialType.NotificationRequest2))
		{
			if (!GameSettings.Instance.AllowNotifications)
			{
				if (box.TotalOpenTime > 60 * 19)
				{
					if (DateTime.Now.Subtract(DateTime.FromBinary(_settings.NotificationRequestTime)).TotalHours >= 24)
					{
						GameSettings.Instance.AllowNotifications = true;

						SetDone(TutorialType.NotificationRequest2);
					}
				}
			}
		}
	}

	public void OnOpenSlotmachine()
	{
		if (!_loaded)
		{
			this.DelayUntil(() => _loaded, OnOpenSlotmachine);
			return;
		}

		if (!IsDone(TutorialType.SlotmachineFirstOpen))
		{
			this.DelayExec(0.1f, () =>
			{
				PopupManager.Instance.DoPopupWindow(LanguageManager.Instance.GetTextValue("Tutorial.SlotmachineIntro"), null, null, false);
			});
			SetDone(TutorialType.SlotmachineFirstOpen);
		}
	}

	/// <summary>
	/// Hides and detaches the pointer. Any click listeners that ShowHand registered stay in place.
	/// </summary>
	public void StartGameClicked()
	{
		if (_hand != null)
		{
			_hand.gameObject.SetActive(false);
			_hand.SetParent(null);
		}
	}

	/// <summary>
	/// Only the third consecutive blocked jump with no tutorial running shows the swipe prefab.
	/// Later blocked jumps do nothing until PlayerJumped resets the count, and Swipe is not saved
	/// here.
	/// </summary>
	public void PlayerJumpAgainstBlocker()
	{
		_blockerJump++;
		if (_blockerJump == 3 && ActiveTutorial == TutorialType.None)
		{
			var currentPlayerPosition = Player.Instance.transform.position;
			ActiveTutorial = TutorialType.Swipe;
			Func<bool> doneFunc = () => Player.Instance.transform.position != currentPlayerPosition || ActiveTutorial != TutorialType.Swipe || Player.Instance.IsDead;
			SpawnTutorialPrefab(_swipeTutorialPrefab, doneFunc, () => { ActiveTutorial = TutorialType.None; });
		}
	}

	/// <summary>
	/// Each jump restarts the reminder timer, so the reminder appears only after
	/// _showTapReminderAfterSeconds without jumping.
	/// </summary>
	public void PlayerJumped()
	{
		_blockerJump = 0;
		if (_tapReminderCoroutine != null)
		{
			StopCoroutine(_tapReminderCoroutine);
		}
		_tapReminderCoroutine = StartCoroutine(ShowTapReminder());
	}

	/// <summary>
	/// Shows the tap prefab with Swipe as the ActiveTutorial marker. Its predicate ignores
	/// ActiveTutorial, so only movement or death removes it.
	/// </summary>
	IEnumerator ShowTapReminder()
	{
		yield return new WaitForSeconds(_showTapReminderAfterSeconds);
		if (PowerupTutorialActive != null)
		{
			yield break;
		}
		if (ActiveTutorial == TutorialType.None)
		{
			ActiveTutorial = TutorialType.Swipe;
			var currentPlayerPosition = Player.Instance.transform.position;
			SpawnTutorialPrefab(_tapTutorialPrefab, () => Player.Instance.transform.position != currentPlayerPosition || Player.Instance.IsDead, () => { ActiveTutorial = TutorialType.None; });
		}
	}
}
