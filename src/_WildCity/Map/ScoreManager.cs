using MiveRix;
using UnityEngine;
using UnityEngine.UI;

namespace _WildCity.Map
{
    /// <summary>
    /// The run's tally: coins and diamonds collected, the coins the level holds, and the player's
    /// total score for the leaderboard.
    /// </summary>
    public class ScoreManager : Singleton<ScoreManager>
    {
        [SerializeField] private Text _coinsText;

        public int Coins { get; private set; }
        public int Diamonds { get; private set; }
        public int MaxCoins { get; private set; }

        /// <summary>
        /// The score saved from earlier runs plus the rows run in this one.
        /// </summary>
        public int ScoreTotal
        {
            get { return CloudOnce.CloudVariables.Highscore + Mathf.Max(0, Singleton<Player>.Instance.LogicalPosition); }
        }

        public void SetMaxCoins(int amount)
        {
            MaxCoins = amount;
        }

        public void AddCoins(int amount)
        {
            Coins += amount;
            _coinsText.text = Coins.ToString();
        }

        public void AddDiamonds(int amount)
        {
            Diamonds += amount;
        }
    }
}
