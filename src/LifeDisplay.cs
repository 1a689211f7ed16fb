using MiveRix;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The life counter on screen.
/// </summary>
public class LifeDisplay : MonoBehaviour
{
    /// <summary>
    /// Seconds the next change waits before it shows, so a life gain animation plays first. Used once.
    /// </summary>
    public static float Delay { get; set; }

    [SerializeField] Text _text;

    void OnEnable()
    {
        PlayerInventory.LifeAmountChanged += OnLifeAmountChanged;
        Refresh();
    }

    void OnDisable()
    {
        PlayerInventory.LifeAmountChanged -= OnLifeAmountChanged;
    }

    void OnLifeAmountChanged()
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
        _text.text = PlayerInventory.Lifes.ToString();
    }
}
