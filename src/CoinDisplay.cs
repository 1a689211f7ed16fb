using MiveRix;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The coin counter on screen.
/// </summary>
public class CoinDisplay : MonoBehaviour
{
    /// <summary>
    /// Seconds the next change waits before it shows, so a coin gain animation plays first. Used once.
    /// </summary>
    public static float Delay { get; set; }

    [SerializeField] Text _text;

    void OnEnable()
    {
        PlayerInventory.CoinsAmountChanged += OnCoinsAmountChanged;
        Refresh();
    }

    void OnDisable()
    {
        PlayerInventory.CoinsAmountChanged -= OnCoinsAmountChanged;
    }

    void OnCoinsAmountChanged()
    {
        float delay = Delay;
        Delay = 0;
        if (delay > 0)
            this.DelayExec(delay, Refresh);
        else
            Refresh();
    }

    void Refresh()
    {
        _text.text = PlayerInventory.Coins.ToStringWithThousandSeperator();
    }
}
