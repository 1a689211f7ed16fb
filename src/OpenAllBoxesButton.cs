/*
 * Offers a paid button that unlocks every non-empty reward box at once. Once the OpenAllButton
 * tutorial step is done, SetButtonState shows the button while any box is still locked, not
 * counting tutorial boxes. Before that step, the first time three or more non-empty boxes are held
 * marks the step done and shows the button. OpenAll charges coins, unlocks and saves the boxes,
 * hides the button and plays the unlock effects.
 */
using System.Linq;
using GameAnalyticsSDK;
using MiveRix;
using UnityEngine;
using UnityEngine.UI;
using _WildCity.Rewards;

public class OpenAllBoxesButton : Singleton<OpenAllBoxesButton>
{
    [SerializeField] private Button       _button;
    [SerializeField] private GameObject   _buttonParent;
    [SerializeField] private GameObject   _lines;
    [SerializeField] private Text         _costText;
    [SerializeField] private int          _openAllCost = 5000;
    [SerializeField] private ParticleSystem _particles;
    [SerializeField] private Animator _boxSlotsAnim;

    public int OpenAllCost
    {
        get { return _openAllCost; }
    }

    protected override void Awake()
    {
        base.Awake();
        // The lambda drops OpenAll's bool result, which a click listener can't return.
        _button.onClick.AddListener(() => OpenAll());
        _buttonParent.SetActive(false);
        _lines.SetActive(false);
        if(!PlayerInventory.HasLoaded)
            PlayerInventory.Loaded += SetButtonState;
        else
            SetButtonState();
    }

    void OnEnable()
    {
        RewardBoxesInventory.Instance.BoxOpenedFromInventory += SetButtonState;
        if(PlayerInventory.HasLoaded) SetButtonState();
        _costText.text = _openAllCost.ToStringWithThousandSeperator();
    }

    void SetButtonState()
    {
        if(Singleton<TutorialManager>.Instance.IsDone(TutorialManager.TutorialType.OpenAllButton))
        {
            _buttonParent.SetActive(!RewardBoxesInventory.Instance.RewardBoxes.TrueForAll(b => (b == null || b.IsEmptyBox || b.IsUnlocked || b.BoxType==Google2u.GSBoxConfig.rowIds.Tutorial)));
        }
        else
        {
            _buttonParent.SetActive(false);
            if(RewardBoxesInventory.Instance.RewardBoxes.Count(b => b != null && !b.IsEmptyBox) >= 3)
            {
                Singleton<TutorialManager>.Instance.SetDone(TutorialManager.TutorialType.OpenAllButton);
                _buttonParent.SetActive(true);
            }
        }
        // The divider lines follow the button's own active flag, so they appear exactly when it
        // does.
        _lines.SetActive(_buttonParent.activeSelf);
    }

    public void OnDisable()
    {
        RewardBoxesInventory.Instance.BoxOpenedFromInventory -= SetButtonState;
    }

    public bool OpenAll()
    {
        // This check, unlike the display check, does not exclude tutorial boxes.
        if(RewardBoxesInventory.Instance.RewardBoxes.TrueForAll(b => (b == null || b.IsEmptyBox || b.IsUnlocked)))
            return false;

        // A false result leaves every box locked and the button unchanged; UseCoins gets OpenAll
        // itself as its callback.
        if(!PlayerInventory.UseCoins(_openAllCost, () => OpenAll()))
            return false;

        for (int i = 0; i < RewardBoxesInventory.Instance.RewardBoxes.Count; i++)
        {
            var box = RewardBoxesInventory.Instance.RewardBoxes[i];
            // Null and empty slots are skipped; all other boxes end up unlocked.
            if(box != null && !box.IsEmptyBox)
                box.IsUnlocked = true;
        }
        RewardBoxesInventory.Instance.Save();
        _buttonParent.SetActive(false);
        _lines.SetActive(false);
        // Records the coins spent as a sink with item type and id "Timer".
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "Coins", _openAllCost, "Timer", "Timer");
        if(_particles != null)
            _particles.Play();
        _boxSlotsAnim.SetTrigger("start");
        return true;
    }
}
