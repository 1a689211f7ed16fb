/*
 * Shows a details popup for one animal: its localized name, level, picture, description, rarity,
 * powerup count and level bar. Below the top level it also shows the card progress and the cost of
 * the next level-up. Show fills every widget from the given level info and the config tables, then
 * restarts a coroutine that refreshes the stamina cooldown once a second. Hide closes the panel
 * and stops that coroutine. The background's raycastTarget doubles as the open flag, so Show plays
 * the open animation only from a hidden state, and a successful level-up calls Show again to
 * redraw.
 */
using System;
using System.Collections;
using System.Linq;
using _WildCity.Data;
using Google2u;
using SmartLocalization;
using MiveRix;
using UnityEngine;
using UnityEngine.UI;

public class AnimalInfoPopup : Singleton<AnimalInfoPopup>
{
    [SerializeField] private GameObject _displayParent;
    [SerializeField] private Text _title;
    [SerializeField] private Text _level;

    [SerializeField] private Image _animalImage;
    [SerializeField] private Text _animalDesc;
    [SerializeField] private Text _rarity;
    [SerializeField] private Text _powerupsAmount;

    [SerializeField] private GameObject _upgradeInfo;

    [SerializeField] private Graphic _bgImage;

    [SerializeField] private Button _runButton;
    [SerializeField] private Button _levelUpButton;
    [SerializeField] private GameObject _levelUpButtonHighlight;
    [SerializeField] private Text _levelUpCostText;
    [SerializeField] private Text _levelUpInfoText;
    [SerializeField] private GameObject _staminaCooldownParent;
    
    [SerializeField] private Image _levelBarFiller;
    [SerializeField] private Image _levelBarFillerHighlight;
    [SerializeField] private Image _levelBarFillerMax;
    [SerializeField] private GameObject _upgradeBar;
    [SerializeField] private Text _upgradeBarCardAmount;
    [SerializeField] private Image _upgradeBarFiller;
    [SerializeField] private Image _upgradeBarFillerUpgradeable;
    [SerializeField] private GameObject _upgradeBarArrow;
    [SerializeField] private AudioSource _upgradeSound;
    [SerializeField] private ParticleSystem _upgradeParticles;
    [SerializeField] private GameObject _upgradeBarArrowYellow;
    [SerializeField] private GameObject _upgradeBarHighlight;
    [SerializeField] private Text _maxLevelText;

    [SerializeField] private GameObject _cooldownParent;
    [SerializeField] private Text _cooldownText;

    [SerializeField] private Transform _powerupTooltipPosition;
    [SerializeField] private Button _powerupTooltipButton;

    /// <summary>
    /// Animal and level info from the last Show call; LevelUpOnClick, RunOnClick and the countdown
    /// all read these.
    /// </summary>
    private AnimalType _animal;
    private PlayerInventory.AnimalLevelInfo _animalInfo;
    
    private Animator _animator;

    /// <summary>
    /// Handle of the running countdown, kept so that Show and Hide can stop it before another
    /// starts; null while none runs.
    /// </summary>
    private Coroutine _countdownRoutine;

    protected override void Awake()
    {
        base.Awake();
        
        _runButton.onClick.AddListener(RunOnClick);
        _levelUpButton.onClick.AddListener(LevelUpOnClick);
        
        // The Animator sits on the display parent and receives the "show" trigger in Show.
        _animator = _displayParent.GetComponent<Animator>();
        
        _powerupTooltipButton.onClick.AddListener(() =>
        {
            Singleton<TooltipManager>.Instance.Show("Tooltip.PowerupInfoAnimalInfo", _powerupTooltipPosition.position,
                new Vector2(0.5f, 1f));
        });
    }

    public void LevelUpOnClick()
    {
        // Nothing happens when DoAnimalLevelUp returns false. On success the popup is redrawn
        // through Show, which resets the button and bar states, before the sound and effects play.
        if (PlayerInventory.DoAnimalLevelUp(_animal))
        {
            Galbezo.HapticFeedback.HapticFeedbackPlugin.ImpactOccured(Galbezo.HapticFeedback.ImpactFeedbackStyle.Light);
            
            Show(_animal, _animalInfo);
            _upgradeSound.Play();
            // Stop with Clear and then Play restarts the burst from the beginning even if the
            // previous one is still playing.
            _upgradeParticles.Stop(true);
            _upgradeParticles.Clear();
            _upgradeParticles.Play(true);

            // Show sets the highlight's fill to the new level but never its active state, so it is
            // switched on here after the redraw.
            _levelBarFillerHighlight.gameObject.SetActive(true);
        }
    }

    private void RunOnClick()
    {
        // The choice is stored before the tab switch, and hiding the popup also stops its
        // countdown.
        PlayerInventory.SelectedAnimalType = _animal;
        Hide();
        Singleton<MainMenuController>.Instance.GoToTab(2);
    }

    public void Hide()
    {
        // Clearing raycastTarget marks the popup closed, which lets the next Show play its open
        // animation.
        _bgImage.raycastTarget = false;
        
        _displayParent.SetActive(false);
        if (_countdownRoutine != null)
        {
            StopCoroutine(_countdownRoutine);
            _countdownRoutine = null;
        }
    }

    public bool IsShown()
    {
        // Unity's null check also catches a destroyed object, and activeInHierarchy is false when
        // a parent is inactive even if the panel itself is active.
        return _displayParent != null && _displayParent.activeInHierarchy;
    }
    
    public void Show(AnimalType animal, PlayerInventory.AnimalLevelInfo animalInfo)
    {
        _animal = animal;
        _animalInfo = animalInfo;
        _displayParent.SetActive(true);
        
        // raycastTarget is still true when Show is called on an open popup, for example after a
        // level-up, so the open animation is not replayed.
        if (!_bgImage.raycastTarget)
        {
            _animator.SetTrigger("show");
        }
        _bgImage.raycastTarget = true;
        
        // Every level-dependent widget is first switched off, and the branches below turn back on
        // only what applies.
        _upgradeInfo.gameObject.SetActive(false);
        
        _upgradeBar.gameObject.SetActive(false);
        _upgradeBarFillerUpgradeable.gameObject.SetActive(false);
        _upgradeBarArrow.gameObject.SetActive(false);
        _upgradeBarHighlight.gameObject.SetActive(false);
        _upgradeBarArrowYellow.gameObject.SetActive(false);
        
        _levelUpButton.gameObject.SetActive(false);
        _levelUpButton.GetComponent<Pulsating>().enabled = false;
        _levelUpButton.interactable = false;
        _levelUpButtonHighlight.gameObject.SetActive(false);
        _levelBarFillerMax.gameObject.SetActive(false);

        // Localization keys are built from the enum name, so each animal needs Animal.Name and
        // Animal.Info entries under its exact name.
        _title.text = LanguageManager.Instance.GetTextValue("Animal.Name." + animal).ToUpper();
        _level.text = animalInfo.Level.ToString();
        
        _animalImage.sprite = ScriptableSingleton<AnimalPrefabSettings>.Instance.GetMenuSprite(animal);
        _animalDesc.text = LanguageManager.Instance.GetTextValue("Animal.Info." + animal);
        GSAnimalConfigRow animalConfig = GSAnimalConfig.Instance.GetRow(animal.ToString());
        string rarity = animalConfig._Rarity;
        _rarity.text = LanguageManager.Instance.GetTextValue("Menu.Label." + rarity);
        _rarity.color = PlayerInventory.GetRarityColor(rarity);

        // First throws InvalidOperationException if no rarity row matches the animal's rarity
        // string.
        int powerupStartAmount =
            GSRarityConfig.Instance.Rows.First(r => r._Rarerity == rarity)._AnimalStartPowerupAmount;
        // Each level past 1 adds one powerup: a start amount of 2 at level 3 shows 4.
        int powerupAmount = powerupStartAmount + animalInfo.Level - 1;
        _powerupsAmount.text = powerupAmount.ToString();
        
        // The float cast avoids integer division: level 3 of a maximum of 10 fills 0.3 of the bar,
        // and the maximum level fills it fully.
        float barAmount = animalInfo.Level / (float) PlayerInventory.AnimalsMaxLevel;
        _levelBarFiller.fillAmount = barAmount;
        _levelBarFillerHighlight.fillAmount = barAmount;

        _levelUpInfoText.text =
            LanguageManager.Instance.GetTextValue("Menu.Label.AnimalUpgradeInfo");
        if (animalInfo.Level < PlayerInventory.AnimalsMaxLevel)
        {
            _levelUpButton.gameObject.SetActive(true);
            _upgradeBar.gameObject.SetActive(true);
            _maxLevelText.gameObject.SetActive(false);
            _upgradeBarArrowYellow.gameObject.SetActive(true);
            
            // The card table is indexed by the current level and the cost table by level minus
            // one, so Level must be at least 1 here.
            int requiredCards = PlayerInventory.LevelUpCardsRequiredAnimals[_animalInfo.Level];
            _upgradeBarCardAmount.text = _animalInfo.Amount + "/" + requiredCards;
            // The text shows the raw counts while the fill is clamped: 5 of 10 cards fills half,
            // and 12 of 10 shows "12/10" and fills fully.
            _upgradeBarFiller.fillAmount = Mathf.Clamp01((float) _animalInfo.Amount / requiredCards);
            _levelUpCostText.text =
                PlayerInventory.LevelUpCostsAnimals[animalInfo.Level - 1].ToString();

            // Below the top level the button is always visible, but it is only clickable and
            // pulsing when this check passes. In that case the yellow arrow gives way to the
            // upgrade-ready arrow, filler and highlight.
            if (PlayerInventory.CheckAnimalLevelUpAmountOnly(animal))
            {
                _upgradeInfo.gameObject.SetActive(true);
                _levelUpButton.interactable = true;
                _levelUpButton.GetComponent<Pulsating>().enabled = true;
                _levelUpButtonHighlight.gameObject.SetActive(true);

                _upgradeBarFillerUpgradeable.gameObject.SetActive(true);
                _upgradeBarArrow.gameObject.SetActive(true);
                _upgradeBarHighlight.gameObject.SetActive(true);
                _upgradeBarArrowYellow.gameObject.SetActive(false);
            }
        }
        else
        {
            // At the top level the level-up button stays hidden from the reset above, and the
            // maximum-level filler and text replace the upgrade bar.
            _levelBarFillerMax.gameObject.SetActive(true);
            _upgradeBar.gameObject.SetActive(false);
            _maxLevelText.gameObject.SetActive(true);
        }
        
        // Stopping the old routine first keeps a single countdown running when Show is called
        // again.
        if (_countdownRoutine != null)
            StopCoroutine(_countdownRoutine);
        _countdownRoutine = StartCoroutine(UpdateAnimalInfoPopupCountdown());
    }

    private IEnumerator UpdateAnimalInfoPopupCountdown()
    {
        while (true)
        {
            // DateTime.Now is compared with the finish time stored in the info passed to Show;
            // once that time is reached, both cooldown objects are hidden.
            if (_animalInfo.StaminaCooldownFinishTime > DateTime.Now)
            {
                _staminaCooldownParent.SetActive(true);
                _cooldownParent.SetActive(true);
                _cooldownText.text = UnityUtils.ToReadable(_animalInfo.StaminaCooldownFinishTime.Subtract(DateTime.Now), true, true);
            }
            else
            {
                _staminaCooldownParent.SetActive(false);
                _cooldownParent.SetActive(false);
            }

            // WaitForSeconds runs on scaled time, so the text stops updating while Time.timeScale
            // is 0.
            yield return new WaitForSeconds(1);
        }
    }
}
