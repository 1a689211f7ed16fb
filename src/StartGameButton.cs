using MiveRix;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The run button: starts the level held in LevelSelectionMenu.LevelNumber by loading the game
/// scene behind the loading overlay, which opens again once the scene is loaded.
/// </summary>
public class StartGameButton : Singleton<StartGameButton>
{
    protected override void Awake()
    {
        base.Awake();
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        Singleton<TutorialManager>.Instance.StartGameClicked();
        Singleton<LoadingManager>.Instance.Show(() =>
        {
            SceneManager.LoadScene("game");
            Singleton<LoadingManager>.Instance.Hide();
        });
    }
}
