using CloudOnce;
using MiveRix;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using _WildCity;
using _WildCity.Map;
using _WildCity.Rewards;

/// <summary>
/// End of a run: shows whether the level was won and what was collected, books the coins and
/// the progress, and leads back to the menu.
/// </summary>
public class ResultsMenu : _WildCity.Menu.MenuBase<ResultsMenu>
{
    [SerializeField] private GameObject _wonPanel;
    [SerializeField] private GameObject _lostPanel;
    [SerializeField] private Text _coinsText;
    [SerializeField] private Text _diamondsText;
    [SerializeField] private Button _menuButton;
    [SerializeField] private float _showDelay = 1f;

    private void Start()
    {
        _menuButton.onClick.AddListener(BackToMenu);
    }

    /// <summary>
    /// With delay the results wait a moment, so the end of the run stays visible first.
    /// </summary>
    public void Show(bool won, int coins, int diamonds, bool delay)
    {
        var level = MapManager.Instance.Parameters.LevelNumber;
        PlayerInventory.AddCoins(coins, false);
        PerDistanceBoxes.CheckRewardBox(level, Player.Instance.LogicalPosition, won);
        if (won)
        {
            CloudVariables.LevelReached = Mathf.Max(CloudVariables.LevelReached, level);
            LevelSelectionMenu.WonLastLevel = true;
        }

        _wonPanel.SetActive(won);
        _lostPanel.SetActive(!won);
        _coinsText.text = coins.ToStringWithThousandSeperator();
        _diamondsText.text = diamonds.ToString();
        if (delay)
        {
            this.DelayExec(_showDelay, () => ChangeCanvasState(true));
        }
        else
        {
            ChangeCanvasState(true);
        }
    }

    public void Hide()
    {
        ChangeCanvasState(false);
    }

    private void BackToMenu()
    {
        // The continue screen may have left the game paused. The overlay opens again once the menu
        // is loaded, as after the run button.
        Time.timeScale = 1;
        Singleton<LoadingManager>.Instance.Show(() =>
        {
            SceneManager.LoadScene("menu");
            Singleton<LoadingManager>.Instance.Hide();
        });
    }
}
