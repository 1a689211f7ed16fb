/*
 * One level node on the level-selection map. Setting LevelNumber fills the number and length
 * labels and shows a reward chest when the level matches an area box unlock row. A click stores
 * the level in LevelSelectionMenu, highlights this node and switches the main menu tab. A static
 * field tracks the single highlighted button, whose highlight sprite follows the selected animal.
 * The node also lists friend avatars, mirrors the friend display by orientation and drives two
 * progress bars.
 */
using UnityEngine;
using UnityEngine.UI;
using Google2u;
using _WildCity.Rewards;
using UnityQuery;

public class LevelSelectionButton : MonoBehaviour
{
	public Text _LevelLengthText;
	public Text _LevelNumberText;

	[SerializeField] string animatorStateNormal = "WorldmapButtonNormal";
	[SerializeField] string animatorStateHighlight = "ButtonPulsing";
	[SerializeField] string animatorStateEmphasizedHighlight = "WorldMapButtonAppear";
	[SerializeField] GameObject[] _stars;
	[SerializeField] GameObject[] _highlight;
	[SerializeField] GameObject _chest;
	[SerializeField] RectTransform _facebookFriendDisplay;
	[SerializeField] Image [] _facebookFriends;
	[SerializeField] Image _progressBar;
	[SerializeField] Image _progressBarWon;

	Button _button;
	int _levelNumber;
	int _length;
	RectTransform _rectTransfrom;
	float _facebookFriendPos;
	int _facebookFriendIndex;
	Animator _animator;
	/// <summary>
	/// Shared by all instances, so highlighting one button can switch off the previous one.
	/// </summary>
	static LevelSelectionButton _highlightedButton;

	public static LevelSelectionButton HighlightedButton
	{
		get
		{
			return _highlightedButton;
		}
	}

    public RectTransform Footsteps
    {
        get;
        set;
    }

	public RectTransform RectTransfrom
	{
		get
		{
			return _rectTransfrom;
		}
	}

    public LevelSelectionMenu.HorizontalOrientation HorizontalOrientation
    {
        get;
        private set;
    }

	public bool IsEnabled
	{
		get
		{
			return _button.IsInteractable ();
		}
	}

	public int LevelNumber
	{
		get
		{
			return _levelNumber;
		}
		set
		{
			_levelNumber = value;
			InitLevelStuff ();
		}
	}

	void Awake()
	{
		_rectTransfrom = GetComponent <RectTransform>();
		_button = GetComponent <Button>();
		_button.onClick.AddListener (ButtonClicked);
		_animator = GetComponent <Animator>();
		// Removed again in OnDestroy.
		PlayerInventory.SelectedanimalChanged += PlayerInventoryOnSelectedanimalChanged;
	}

	public void OnDestroy ()
	{
		PlayerInventory.SelectedanimalChanged -= PlayerInventoryOnSelectedanimalChanged;
	}

	void PlayerInventoryOnSelectedanimalChanged()
	{
		if (_highlightedButton == this)
		{
			// _highlight has two variants: index 1 for Right orientation, index 0 otherwise.
			int i = HorizontalOrientation == LevelSelectionMenu.HorizontalOrientation.Right ? 1 : 0;
			_highlight [i].GetComponent <Image>().sprite = MiveRix.ScriptableSingleton <AnimalPrefabSettings>.Instance.GetMapIconSprite (PlayerInventory.SelectedAnimalType);
		}
	}

	public void SetStars (int count)
	{
	}

    public void SetPosition(LevelSelectionMenu.HorizontalOrientation orientation)
    {
        HorizontalOrientation = orientation;
		// The authored x is cached once it is positive, and later calls mirror from it, e.g. an
		// authored 40 gives 40 for Right and -40 otherwise; while it is not positive, the current
		// x is read again on each call.
		if (_facebookFriendPos <= 0f)
		{
			_facebookFriendPos = _facebookFriendDisplay.anchoredPosition.x;
		}
        if (orientation == LevelSelectionMenu.HorizontalOrientation.Right)
        {
			_facebookFriendDisplay.anchoredPosition = _facebookFriendDisplay.anchoredPosition.WithX (_facebookFriendPos);
        }else
        {
			_facebookFriendDisplay.anchoredPosition = _facebookFriendDisplay.anchoredPosition.WithX (-_facebookFriendPos);
        }
    }

	public void ClearFriends()
	{
		_facebookFriendIndex = 0;
		for (int i = 0; i < _facebookFriends.Length; i++)
		{
			Image im = _facebookFriends [i];
			if (im == null)
			{
				// Empty slots are logged and skipped so the remaining avatars still hide.
				Debug.LogError ("EMPTY!!!!!",this);
				continue;
			}
			im.gameObject.SetActive (false);
		}
	}

	public void AddFriend (Sprite avatar)
	{
		// Unity's null comparison makes this return once the component has been destroyed.
		if (this == null || gameObject == null)
		{
			return;
		}
		// Avatars beyond the number of slots are dropped.
		if (_facebookFriendIndex >= _facebookFriends.Length)
		{
			return;
		}
		_facebookFriends [_facebookFriendIndex].sprite = avatar;
		_facebookFriends [_facebookFriendIndex].gameObject.SetActive (true);
		_facebookFriendIndex++;
	}

	public void Enable ()
	{
		// An enabled level shows the won bar full and the plain progress bar empty.
		_button.interactable = true;
		_progressBar.fillAmount = 0f;
		_progressBarWon.fillAmount = 1f;
	}

	public void Disable ()
	{
		_button.interactable = false;
		_progressBar.fillAmount = 0f;
		_progressBarWon.fillAmount = 0f;
	}

	public void SetProgress (float f)
	{
		// Shows partial progress on the plain bar only; fillAmount is clamped by Image to 0..1.
		_progressBarWon.fillAmount = 0f;
		_progressBar.fillAmount = f;
	}

	// set animation state
	public void SetHighlight (bool enable, bool emphasized = false)
	{
		// i picks the variant for this orientation and (i + 1) % 2 the other one, which is always
		// hidden.
		int i = HorizontalOrientation == LevelSelectionMenu.HorizontalOrientation.Right ? 1 : 0;
		if (enable)
		{
			// The previous button has both variants hidden and is set back to the normal
			// animation; that nested call passes false, so it goes no deeper. A button
			// highlighting itself again is reset first, then re-enabled.
			if (_highlightedButton != null)
			{
				_highlightedButton._highlight [0].SetActive (false);
				_highlightedButton._highlight [1].SetActive (false);
				_highlightedButton.SetHighlight (false);
			}
			_highlightedButton = this;
			_highlight [i].GetComponent <Image>().sprite = MiveRix.ScriptableSingleton <AnimalPrefabSettings>.Instance.GetMapIconSprite (PlayerInventory.SelectedAnimalType);
		}
		_highlight [i].SetActive (enable);
		_highlight [(i + 1) % 2].SetActive (false);
		string animation;
		if (enable)
		{
			animation = emphasized ? animatorStateEmphasizedHighlight : animatorStateHighlight;
		}else
		{
			animation = animatorStateNormal;
		}
		_animator.Play (animation);
	}

	void InitLevelStuff ()
	{
		DifficultyManager.ClearCachedValues ();
		// The difficulty factor is overridden only while this level's length is computed, e.g.
		// level 25 with a maximum of 50 gives 0.5. Clearing caches before and after keeps the
		// override out of other results.
		DifficultyManager.DifficultyFactorEditorOverride = LevelNumber / (float)MiveRix.ScriptableSingleton <DifficultySettings>.Instance.MaxDifficultyInLevel;
		_length = DifficultyManager.GetLevelLengthForLevel (LevelNumber);
		DifficultyManager.DifficultyFactorEditorOverride = null;
		DifficultyManager.ClearCachedValues ();
		// LevelNumber is zero-based and shown one-based, so level 0 reads "1".
		_LevelNumberText.text = (LevelNumber + 1).ToString ();
		_LevelLengthText.text = _length.ToString ();

		// Levels wrap with a period of the last row's _UnlockAfterLevel plus one, e.g. a value of
		// 9 gives period 10, so level 23 maps to 3; the first row equal to that value supplies the
		// chest.
		int lvl = LevelNumber % (GSAreaBoxConfig.Instance.Rows [GSAreaBoxConfig.Instance.Rows.Count - 1]._UnlockAfterLevel + 1);
		_chest.SetActive (false);
		for (int i = 0; i < GSAreaBoxConfig.Instance.Rows.Count; i++)
		{
			GSAreaBoxConfigRow row = GSAreaBoxConfig.Instance.Rows [i];
			if (row._UnlockAfterLevel == lvl)
			{
				_chest.GetComponentInChildren <Image>(true).sprite = MiveRix.ScriptableSingleton <RewardBoxSettings>.Instance
                .GetRewardBoxSprite ((GSBoxConfig.rowIds)System.Enum.Parse (typeof (GSBoxConfig.rowIds),row._BoxType));
				_chest.SetActive (true);
				// Old listeners are removed because LevelNumber can be set again on the same
				// button.
				_chest.GetComponent <Button>().onClick.RemoveAllListeners ();
				_chest.GetComponent <Button>().onClick.AddListener (() => {
					// row is declared inside the loop, so the lambda keeps the matched row's box
					// type.
					RewardBox box = RewardBoxFactory.CreateGenericRewardBox(row._BoxType);
					MiveRix.Singleton <RewardBoxPopup>.Instance.Show (box);
				});
				break;
			}
		}
	}

	void ButtonClicked ()
	{
		LevelSelectionMenu.LevelNumber = LevelNumber;
		SetHighlight (true);
		MiveRix.Singleton <MainMenuController>.Instance.GoToTab (2);
	}

	void SetColor (Color c)
	{
		ColorBlock cb = _button.colors;
		cb.normalColor = c;
		cb.highlightedColor = c;
		cb.disabledColor = c;
		_button.colors = cb;
	}
}
