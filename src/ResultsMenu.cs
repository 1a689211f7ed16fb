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
        SpendStamina(PlayerInventory.SelectedAnimalInfo, Player.Instance.LogicalPosition);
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

    /// <summary>
    /// The rows run are taken from the animal's stamina; once it is used up, the cooldown of its
    /// level starts.
    /// </summary>
    private static void SpendStamina(PlayerInventory.AnimalLevelInfo animal, int rows)
    {
        if (animal.Stamina <= 0) return;
        animal.Stamina = Mathf.Max(0, animal.Stamina - rows);
        if (animal.Stamina == 0)
            animal.StaminaCooldownFinishTime = System.DateTime.Now.AddMinutes(Google2u.GSPowerupSystemConfig.Instance.GetRow(Google2u.GSPowerupSystemConfig.rowIds.StaminaCooldown)._PerLevel[animal.Level - 1]);
        PlayerInventory.Save();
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
