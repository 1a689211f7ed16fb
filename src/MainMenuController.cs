using System;
using MiveRix;
using UnityEngine;

/// <summary>
/// Switches the main-menu pages. The tab buttons' toggles pick a page by index; tab 2 is the level
/// and run page.
/// </summary>
public class MainMenuController : Singleton<MainMenuController>
{
    [SerializeField] private MenuTab[] _tabs;
    [SerializeField] private MenuTabButton[] _tabButtons;
    [SerializeField] private int _startTab = 2;
    [SerializeField] private float _transitionDuration = 0.3f;

    private int _currentTab;

    public event Action<int> SwitchToTab;

    public float TransitionDuration
    {
        get { return _transitionDuration; }
    }

    protected override void Awake()
    {
        base.Awake();
        _currentTab = _startTab;
        for (int i = 0; i < _tabButtons.Length; i++)
        {
            int index = i;
            // Set before the listener is added, so the start state switches nothing.
            _tabButtons[i].Toggle.isOn = i == _currentTab;
            _tabButtons[i].Toggle.onValueChanged.AddListener(on =>
            {
                if (on)
                    GoToTab(index);
            });
        }
    }

    /// <summary>
    /// A higher index slides in from the right and the old page leaves to the left; a lower index
    /// the other way round.
    /// </summary>
    public void GoToTab(int index)
    {
        if (index == _currentTab)
            return;

        int direction = index > _currentTab ? 1 : -1;
        _tabs[_currentTab].LeaveScreen(direction);
        _tabs[index].EnterScreen(direction);
        _currentTab = index;

        // _currentTab is already set, so the toggle turning on here does not switch again.
        for (int i = 0; i < _tabButtons.Length; i++)
            _tabButtons[i].Toggle.isOn = i == index;

        if (SwitchToTab != null)
            SwitchToTab(index);
    }
}
