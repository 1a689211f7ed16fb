using System;
using System.Collections;
using MiveRix;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using _WildCity.Rewards;

/// <summary>
/// One reward box slot: the box's name with its open time, its remaining time while unlocking, or the
/// open mark once unlocked. Tapping an unlocked box opens it; a locked one shows the box popup, which
/// offers to start unlocking while no other box unlocks. An empty slot can not be tapped.
/// </summary>
public class RewardBoxSlotUI : MonoBehaviour
{
    [SerializeField] private int _index;
    [SerializeField] private Button _button;
    [SerializeField] private Text _name;
    [SerializeField] private Text _time;
    [SerializeField] private GameObject _openText;

    private void Awake()
    {
        _button.onClick.AddListener(OnClick);
    }

    private void OnEnable()
    {
        StartCoroutine(DoUpdate());
    }

    private IEnumerator DoUpdate()
    {
        while (true)
        {
            Refresh();
            yield return new WaitForSeconds(1);
        }
    }

    private void Refresh()
    {
        RewardBox box = RewardBoxesInventory.Instance.RewardBoxes[_index];
        _button.interactable = !box.IsEmptyBox;
        _name.text = box.IsEmptyBox ? string.Empty : LanguageManager.Instance.GetTextValue(box.NameKey);
        _time.gameObject.SetActive(!box.IsEmptyBox && !box.IsUnlocked);
        _time.text = TimeSpan.FromSeconds(box.TimeRemaining).ToReadable(box.IsUnlocking, true);
        _openText.SetActive(!box.IsEmptyBox && box.IsUnlocked);
    }

    private void OnClick()
    {
        RewardBox box = RewardBoxesInventory.Instance.RewardBoxes[_index];
        if (box.IsUnlocked)
            RewardBoxesInventory.Instance.OpenBox(box, true, _index);
        else
            Singleton<RewardBoxPopup>.Instance.Show(box, _index, null, true, !RewardBoxesInventory.Instance.IsUnlockInProgress);
        Refresh();
    }
}
