/*
 * Shows a details popup for one powerup: its localized name, level, sprite, rarity, extended
 * description and level bar. Below the top level it also shows the card progress and the cost of
 * the next level-up. Show resets the level-dependent widgets and fills them from the passed level
 * info and the powerup config row. It uses the background's raycastTarget as the open flag, so the
 * open animation plays only from a hidden state. LevelUpOnClick asks PlayerInventory for a
 * level-up and, on success, redraws through Show with the stored powerup and info before playing
 * sound and particles.
 */
using _WildCity.Data;
using Google2u;
using SmartLocalization;
using MiveRix;
using UnityEngine;
using UnityEngine.UI;

public class PowerupInfoPopup : Singleton<PowerupInfoPopup>
{
	[SerializeField] private GameObject _displayParent;
	[SerializeField] private Text _title;
	[SerializeField] private Text _level;

	[SerializeField] private Image _powerupImage;
	[SerializeField] private Text _rarity;
	[SerializeField] private Text _description;

	[SerializeField] private Graphic _bgImage;

	[SerializeField] private Button _levelUpButton;
	[SerializeField] private GameObject _levelUpButtonHighlight;
	[SerializeField] private Text _levelUpCostText;
	[SerializeField] private Text _levelUpInfoText;
	[SerializeField] private AudioSource _upgradeSound;
	[SerializeField] private ParticleSystem _upgradeParticles;

	[SerializeField] private Image _levelBarFiller;
	[SerializeField] private Image _levelBarFillerHighlight;
	[SerializeField] private Image _levelBarFillerMax;
	[SerializeField] private GameObject _upgradeBar;
	[SerializeField] private Text _upgradeBarCardAmount;
	[SerializeField] private Image _upgradeBarFiller;
	[SerializeField] private Image _upgradeBarFillerUpgradeable;
	[SerializeField] private GameObject _upgradeBarArrow;
	[SerializeField] private GameObject _upgradeBarArrowYellow;
	[SerializeField] private GameObject _upgradeBarHighlight;
	[SerializeField] private Text _maxLevelText;
	
	/// <summary>
	/// Powerup and level info from the last Show call, reused by LevelUpOnClick to redraw.
	/// </summary>
	private PowerupType _powerup;
	private PlayerInventory.ItemLevelInfo _powerupInfo;

	private Animator _animator;
	
	protected override void Awake()
	{
		base.Awake();
		
		_levelUpButton.onClick.AddListener(LevelUpOnClick);
		
		_animator = _displayParent.GetComponent<Animator>();
	}

	public void Hide()
	{
		// Clearing raycastTarget marks the popup closed, so the next Show replays the open
		// animation.
		_bgImage.raycastTarget = false;
		
		_displayParent.SetActive(false);
	}

	public bool IsShown()
	{
		return _displayParent != null && _displayParent.activeInHierarchy;
	}

	public void Show(PowerupType powerup, PlayerInventory.ItemLevelInfo powerupInfo)
	{
		_powerup = powerup;
		_powerupInfo = powerupInfo;
		_displayParent.SetActive(true);
		
		// Skipped when the popup is already open, as on the redraw after a level-up.
		if (!_bgImage.raycastTarget)
		{
			_animator.SetTrigger("show");
		}
		_bgImage.raycastTarget = true;

		_upgradeBar.gameObject.SetActive(false);
		_upgradeBarFillerUpgradeable.gameObject.SetActive(false);
		_upgradeBarArrow.gameObject.SetActive(false);
		_upgradeBarHighlight.gameObject.SetActive(false);
		_upgradeBarArrowYellow.gameObject.SetActive(false);
		
		_levelUpButton.gameObject.SetActive(false);
		_levelUpButton.interactable = false;
		_levelUpButton.GetComponent<Pulsating>().enabled = false;
		_levelUpButtonHighlight.gameObject.SetActive(false);
		_levelBarFillerMax.gameObject.SetActive(false);

		_title.text = LanguageManager.Instance.GetTextValue("Powerup.Name." + powerup).ToUpper();
		_level.text = powerupInfo.Level.ToString();

		_powerupImage.sprite = ScriptableSingleton<PowerupSettings>.Instance.GetSprite(powerup);
		GSPowerupConfigRow powerupConfig = GSPowerupConfig.Instance.GetRow(powerup.ToString());
		_rarity.text = LanguageManager.Instance.GetTextValue("Menu.Label." + powerupConfig._Rarity);
		_rarity.color = PlayerInventory.GetRarityColor(powerupConfig._Rarity);

		// Keys are built from the enum name, so each powerup needs Powerup.Name,
		// Description.Powerups.<name>.Xtend and Info.Powerups.<name>.upgrade entries.
		_description.text = LanguageManager.Instance.GetTextValue("Description.Powerups." + powerup + ".Xtend");
		
		// The float cast avoids integer division: level 2 of a maximum of 5 fills 0.4 of the bar.
		float barAmount = powerupInfo.Level / (float) PlayerInventory.PowerupsMaxLevel;
		_levelBarFiller.fillAmount = barAmount;
		_levelBarFillerHighlight.fillAmount = barAmount;

		_levelUpInfoText.text =
			LanguageManager.Instance.GetTextValue("Info.Powerups." + powerup + ".upgrade");
		
		if (powerupInfo.Level < PlayerInventory.PowerupsMaxLevel)
		{
			_levelUpButton.gameObject.SetActive(true);
			_upgradeBar.gameObject.SetActive(true);
			_maxLevelText.gameObject.SetActive(false);
			_upgradeBarArrowYellow.gameObject.SetActive(true);
			
			// Cards are looked up by the current level and cost by level minus one, so Level must
			// be at least 1. The fill is clamped to 1 while the text shows the raw count, for
			// example 7/5.
			int requiredCards = PlayerInventory.LevelUpCardsRequiredPowerups[powerupInfo.Level];
			_upgradeBarCardAmount.text = powerupInfo.Amount + "/" + requiredCards;
			_upgradeBarFiller.fillAmount = Mathf.Clamp01((float) powerupInfo.Amount / requiredCards);
			_levelUpCostText.text =
				PlayerInventory.LevelUpCostsPowerups[powerupInfo.Level - 1].ToString();

			// When the check passes, the button becomes clickable and pulses, and the yellow arrow
			// gives way to the upgrade-ready visuals. Otherwise the button stays visible but not
			// interactable.
			if (PlayerInventory.CheckPowerupLevelUpAmountOnly(powerup))
			{
				_levelUpButton.interactable = true;
				_levelUpButton.GetComponent<Pulsating>().enabled = true;
				_levelUpButtonHighlight.gameObject.SetActive(true);

				_upgradeBarFillerUpgradeable.gameObject.SetActive(true);
				_upgradeBarArrow.gameObject.SetActive(true);
				_upgradeBarArrowYellow.gameObject.SetActive(false);
				
				_upgradeBarHighlight.gameObject.SetActive(true);
			}
		}
		else
		{
			_levelBarFillerMax.gameObject.SetActive(true);
			_upgradeBar.gameObject.SetActive(false);
			_maxLevelText.gameObject.SetActive(true);
		}
	}
	
	public void LevelUpOnClick()
	{
		if (PlayerInventory.DoPowerupLevelUp(_powerup))
		{
			Galbezo.HapticFeedback.HapticFeedbackPlugin.ImpactOccured(Galbezo.HapticFeedback.ImpactFeedbackStyle.Light);
			
			Show(_powerup, _powerupInfo);
			_upgradeSound.Play();
			// Stop, Clear and Play restart the effect from the beginning even if it is still
			// playing.
			_upgradeParticles.Stop(true);
			_upgradeParticles.Clear();
			_upgradeParticles.Play(true);

			// Show sets only the highlight's fill, so it is switched on here after the redraw.
			_levelBarFillerHighlight.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Chooses the per-level array by powerup type and appends its entry at index level to a
	/// localized unit label; types not listed return an empty string.
	/// </summary>
	private string getLevelInfo(int level, PowerupType powerup, PlayerInventory.ItemLevelInfo powerupInfo,
		GSPowerupConfigRow powerupConfig)
	{
		switch (powerup)
		{
			case PowerupType.SlowMotion:
			case PowerupType.CoinMagnet:
			case PowerupType.RescueRing:
			case PowerupType.Shield:
			case PowerupType.Invincibility:
				return LanguageManager.Instance.GetTextValue("Menu.Label.Seconds") + " " +
				powerupConfig._DurationPerLevel[level];
				
			case PowerupType.BirdCall:
			case PowerupType.Dash:
				return LanguageManager.Instance.GetTextValue("Menu.Label.Steps") + " " +
				powerupConfig._LevelupValue1[level];
				
			case PowerupType.HordeCall:
				return LanguageManager.Instance.GetTextValue("Menu.Label.Animals") + " " +
				powerupConfig._LevelupValue1[level];
				
			case PowerupType.PowerShot:
				return LanguageManager.Instance.GetTextValue("Menu.Label.Hits") + " " +
				powerupConfig._LevelupValue1[level];
				
			default:
				return string.Empty;
		}
	}
}
