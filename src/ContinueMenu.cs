/*
 * Shows a revive offer after the player fails a run. Show either goes straight to the results
 * screen or starts a coroutine. After one real-time second the coroutine pauses the game, draws
 * the level progress bar and runs a countdown clock. Continue spends `_try` lives to revive. If
 * lives are short, it offers a life pack for coins, and if coins are short too, a real-money coin
 * pack. Purchases finish later through LifesBought and CoinsBought, which act only while the
 * matching waiting flag is set. Cancel, the close button or the clock running out hands control to
 * ResultsMenu.
 */
using DG.Tweening;
using GameAnalyticsSDK;
using Google2u;
using System;
using System.Collections;
using MiveRix;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using SIS;
using SmartLocalization;
using _WildCity;
using _WildCity.Map;

public class ContinueMenu : _WildCity.Menu.MenuBase<ContinueMenu>
{
    /// <summary>
    /// Length of the countdown in real seconds; the clock image fills from 0 to 1 over this time.
    /// </summary>
    [SerializeField]private float _continueTime;
    [SerializeField]private Image _clockImage;
    [SerializeField]private Image _distanceBar;
    [SerializeField] private LayoutElement _distanceBarParent;
    [SerializeField] private RectTransform _distanceBarChest;
    [SerializeField] private RectTransform _distanceBarPlayer;
    
    
    
    [SerializeField] private Button[] _skipButtons;


    [SerializeField] private Button _continueButton;
    [SerializeField] private Text _lifeCostText;
    [SerializeField] private GameObject _continuePanel;
    
    [SerializeField] private GameObject _useCoinsPanel;
    [SerializeField] private GameObject _useMoneyPanel;

    [SerializeField] private Button _buyLifesCoinsButton;
    [SerializeField] private Button _buyLifesMoneyButton;
    [SerializeField] private Text _coinsCostText;
    [SerializeField] private Text _totalCoins;
    [SerializeField] private Text _coinsAmountBuyText;
    [SerializeField] private Text _moneyCostText;
    [SerializeField] private Text _plusLifesAmount;
    [SerializeField] private Image _moneyPackImage;

    [SerializeField] private Button _closeButton;

    [SerializeField] private Text _lifePackTitle;
    [SerializeField] private Text _coinPackTitle;



    private int _tries;
    /// <summary>
    /// Lives one revive costs; starts at 1 and grows by one per revive through IncreaseTry.
    /// </summary>
    private int _try = 1;

    private int coinCount;
    private int diamondCount;

    private bool _isTutorial;

    private float _showTime;

    /// <summary>
    /// Set by Continue; the countdown loop checks it each frame and stops when it is set.
    /// </summary>
    private bool _continued;

    private Animator _animator;

    private int _amount;
    private GSShopConfig.rowIds _coinPackId;

    private int _cost;
    private GSShopConfig.rowIds _lifePackId;
    
    /// <summary>
    /// Set only while a store purchase started here is pending; LifesBought and CoinsBought ignore
    /// callbacks while their flag is clear, and Cancel clears both.
    /// </summary>
    private bool _waitingForLifes;
    private bool _waitingForCoins;

    private bool _closeClicked;

    protected override void Awake()
    {
        base.Awake();
        // The one animator replays its "show" trigger whenever the screen switches to another
        // panel.
        _animator = GetComponentInChildren<Animator>();
    }

    private void Start()
    {
        _tries = 0;
        _continueButton.onClick.AddListener(Continue);
        foreach (Button skipButton in _skipButtons)
        {
            skipButton.onClick.AddListener(Cancel);             
        }
        
        _buyLifesCoinsButton.onClick.AddListener(BuyLifesCoins);
        _buyLifesMoneyButton.onClick.AddListener(BuyLifesMoney);

        _closeButton.onClick.AddListener(OnCloseClick);
    }

    private void OnCloseClick()
    {
        // Within Cancel's tap guard the close tap is ignored like a skip tap.
        _closeClicked = Time.unscaledTime >= _showTime + 1.0f;
    }

    private void BuyLifesCoins()
    {
        // Not enough coins for the chosen life pack, so the money panel offers a coin pack that
        // covers the shortfall instead.
        if (PlayerInventory.Coins < _cost) //use Money
        {
            _useCoinsPanel.SetActive(false);
            _useMoneyPanel.SetActive(true);
            _animator.SetTrigger("show");
            ChooseGoldpack(_cost);
            _coinsAmountBuyText.text = _amount.ToStringWithThousandSeperator();
            string localizedTitle = "SIS." + _coinPackId + ".title";
            // The title is looked up under "SIS.<pack id>.title", and a literal backslash-n in the
            // text becomes a real line break.
            _coinPackTitle.text = LanguageManager.Instance.GetTextValue(localizedTitle).Replace("\\n", Environment.NewLine);
            Product m_goldpack_product = null;
            if (IAPManager.controller != null && IAPManager.controller.products != null)
                m_goldpack_product = IAPManager.controller.products.WithID(_coinPackId.ToString());
            // The store's localized price is used when the product is loaded, with non-breaking
            // spaces turned into plain ones; otherwise the configured realPrice of the IAP object
            // is shown.
            if (m_goldpack_product != null)
            {
                _moneyCostText.text = m_goldpack_product.metadata.localizedPriceString.Replace("\u00A0", " ");
            }
            else
            {
                IAPObject m_goldpack_iapObject = IAPManager.GetIAPObject(_coinPackId.ToString());
                _moneyCostText.text = m_goldpack_iapObject.realPrice;            
            }

        }
        else
        {
            // Marks the purchase as this menu's, so LifesBought will spend the lives and revive
            // once the store reports success.
            _waitingForLifes = true;
            IAPManager.PurchaseProduct(_lifePackId.ToString());
        }
    }

    private void BuyLifesMoney()
    {
        // After the coin pack arrives, CoinsBought chains into buying `_lifePackId`, the pack
        // chosen earlier in Continue.
        _waitingForCoins = true;
        IAPManager.PurchaseProduct(_coinPackId.ToString());
    }

    private void IncreaseTry()
    {
        // Caps the revive cost at the hugeLifePack amount (150 in the config), the largest pack,
        // so a cost of 150 stays at 150.
        if (_try < GSShopConfig.Instance.GetRow(GSShopConfig.rowIds.hugeLifePack)._Amount)
        {
            _try++;
        }
    }
    
    public void Show(int coinCount, int diamondCount)
    {
        _continued = false;
        _closeClicked = false;
        this.coinCount = coinCount;
        this.diamondCount = diamondCount;
        _lifeCostText.text = _try + "x";
        // Very early deaths skip the offer: either the first level is being played with
        // LevelReached at -1, or the player is under 10 units in.
        if ((CloudOnce.CloudVariables.LevelReached == -1 && MapManager.Instance.Parameters.LevelNumber == 00) ||
            Player.Instance.LogicalPosition < 10)
        {
            ResultsMenu.Instance.Show(false, coinCount, diamondCount, true);
            return;
        }
        // The coroutine runs on this menu, which stays active, so Cancel's StopAllCoroutines ends it.
        StartCoroutine(DoContinueScreen(false));
    }

    private void Continue()
    {
        _continued = true;
        // With enough lives, time resumes, the lives are spent and logged as an analytics sink,
        // and the cost for the next revive goes up before reviving.
        if (PlayerInventory.Lifes >= _try)
        {
            Time.timeScale = 1;
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "Lifes", _try, "Revive", "Revive");

            PlayerInventory.UseLifes(_try); 
            IncreaseTry();
            Player.Instance.Revive();
            ResultsMenu.Instance.Hide();
            ChangeCanvasState(false);
        }
        else
        {
            // Picks the first pack, from smallest to largest, that brings the player up to `_try`
            // lives. Example: 0 lives and `_try` 12 gives 5 and 10 too few, then 25 is enough, so
            // smallLifePack. smallLifePack stays if nothing fits.
            _lifePackId = GSShopConfig.rowIds.smallLifePack;

            if (PlayerInventory.Lifes + GSShopConfig.Instance.GetRow(GSShopConfig.rowIds.miniLifePack)._Amount >= _try)
            {
                _lifePackId = GSShopConfig.rowIds.miniLifePack;
            }
            else if (PlayerInventory.Lifes + GSShopConfig.Instance.GetRow(GSShopConfig.rowIds.verySmallLifePack)._Amount >= _try)
            {
                _lifePackId = GSShopConfig.rowIds.verySmallLifePack;
            }
            else if (PlayerInventory.Lifes + GSShopConfig.Instance.GetRow(GSShopConfig.rowIds.smallLifePack)._Amount >= _try)
            {
                _lifePackId = GSShopConfig.rowIds.smallLifePack;
            }
            else if (PlayerInventory.Lifes + GSShopConfig.Instance.GetRow( GSShopConfig.rowIds.mediumLifePack)._Amount >= _try)
            {
                _lifePackId = GSShopConfig.rowIds.mediumLifePack;
            }
            else if (PlayerInventory.Lifes + GSShopConfig.Instance.GetRow(GSShopConfig.rowIds.hugeLifePack)._Amount >= _try)
            {
                _lifePackId = GSShopConfig.rowIds.hugeLifePack;
            }
             
            // The coin price is the first virtual price entry of the pack's IAP object, not the
            // PriceInCoins column of the config.
            _cost = IAPManager.GetIAPObject(_lifePackId.ToString()).virtualPrice[0].amount;

            _continuePanel.SetActive(false);
        
            _coinsCostText.text = _cost.ToStringWithThousandSeperator();
            _totalCoins.text = PlayerInventory.Coins.ToString();
            _plusLifesAmount.text = "+" + GSShopConfig.Instance.GetRow(_lifePackId)._Amount;
            string localizedTitle = "SIS." + _lifePackId + ".title";
            _lifePackTitle.text = LanguageManager.Instance.GetTextValue(localizedTitle).Replace("\\n", Environment.NewLine);

            _useCoinsPanel.SetActive(true);
            _animator.SetTrigger("show");
        }
        
    }

    private void Cancel()
    {
        // Taps within one real second of the screen appearing are ignored, and tutorial runs can't
        // be cancelled.
        if (Time.unscaledTime < _showTime + 1.0f)
            return;
        
        if (_isTutorial)
        {
            return;
        }
        // Clearing both flags means a purchase that completes after cancelling won't revive the
        // player.
        _waitingForCoins = false;
        _waitingForLifes = false;

        StopAllCoroutines();
        ResultsMenu.Instance.Show(false, coinCount, diamondCount, false);
        ChangeCanvasState(false);
    }

    IEnumerator DoContinueScreen(bool isTutorial)
    {
       
        Debug.Log("Continue screen isTutorial" + isTutorial);

        if (!isTutorial)
        {
            // A one-second real-time pause before showing; realtime is needed because the game may
            // already be slowed or paused.
            yield return new WaitForSecondsRealtime(1.0f);
        }

        _isTutorial = isTutorial;
        
        // Game time stops here, so the countdown below must add unscaled delta time.
        Time.timeScale = 0f;    
        ChangeCanvasState(true);
        // The reference point for Cancel's one-second tap guard: the moment the screen shows.
        _showTime = Time.unscaledTime;
        _animator.SetTrigger("show");

        _continuePanel.SetActive(true);
        _useCoinsPanel.SetActive(false);
        _useMoneyPanel.SetActive(false);
        float time = 0;

        // Example: position 300 on a level 1200 long gives a fill of 0.25; with a bar 400 wide,
        // the player marker sits at x = 100.
        float fillAmount = (float) Player.Instance.LogicalPosition / MapManager.Instance.LevelLength;
        _distanceBar.fillAmount =  fillAmount;
 
        float playerPos = _distanceBarParent.preferredWidth * fillAmount;

        _distanceBarPlayer.anchoredPosition = new Vector2(playerPos, 0f);

        int distance = _WildCity.Rewards.PerDistanceBoxes.DistanceToNextBox();
 
        // The chest marker sits where the next reward box lies and is hidden when that point is
        // past the end of the level (factor above 1).
        float factor = (float) (Player.Instance.LogicalPosition + distance) / MapManager.Instance.LevelLength;
        if (factor <= 1f)
        {
            _distanceBarChest.gameObject.SetActive(true);
            float chestPos = _distanceBarParent.preferredWidth * factor;
            _distanceBarChest.anchoredPosition = new Vector2(chestPos, 0f);
        }
        else
        {
            _distanceBarChest.gameObject.SetActive(false);
        }

        while (time < _continueTime)
        {
            // In the tutorial the clock stops advancing at half, so the loop never times out and
            // waits for Continue.
            if ( _isTutorial)
            {
                if (time/_continueTime < 0.5f)
                    time += Time.unscaledDeltaTime;
            }
            else
            {
                time += Time.unscaledDeltaTime;
            }
            _clockImage.fillAmount = time/_continueTime;
            
            if (_continued )
            {
                yield break;
            }
       
            if (_closeClicked)
            {
                Cancel();
                yield break;
            }

            yield return null;
        }

        // One more frame passes before timing out, then the screen cancels unless Continue was
        // pressed in that frame.
        yield return null;
        
        if (!_continued )
        {
            Cancel();
        }
    }

     /// <summary>
     /// Each matching pack overwrites the previous one, so the last match wins: the smallest of
     /// huge, medium and small that covers the cost. Example: 10000 coins and cost 20000 give huge
     /// and medium matching but small (18000) not, so medium.
     /// </summary>
     private void ChooseGoldpack(int cost)
        {
            CheckSpecificGoldPack(cost, GSShopConfig.rowIds.coinpack_huge);
            CheckSpecificGoldPack(cost, GSShopConfig.rowIds.coinpack_medium);
            CheckSpecificGoldPack(cost, GSShopConfig.rowIds.coinpack_small);
        }

    private void CheckSpecificGoldPack(int cost, GSShopConfig.rowIds inRowId)
        {
            if (PlayerInventory.Coins + GSShopConfig.Instance.GetRow(inRowId)._Amount >= cost)
            {
                _coinPackId = inRowId;
                _amount = GSShopConfig.Instance.GetRow(inRowId)._Amount;
            }
        }

    public void LifesBought()
    {
        if (!_waitingForLifes)
            return;
        _waitingForLifes = false;
        
        // Runs after the life pack purchase succeeds; it spends `_try` and revives just as
        // Continue does.
        PlayerInventory.UseLifes(_try);
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "Lifes", _try, "Revive", "Revive");
        Time.timeScale = 1;
        IncreaseTry();
        Player.Instance.Revive();
        ResultsMenu.Instance.Hide();
        ChangeCanvasState(false);
    }

    public void CoinsBought()
    {
        if (!_waitingForCoins)
            return;
        _waitingForCoins = false;
        // The coin purchase goes on directly to buying the life pack, through DelayExec with zero
        // delay instead of from inside the store callback.
        _waitingForLifes = true;
        this.DelayExec(0f, () => IAPManager.PurchaseProduct(_lifePackId.ToString()));
    }
}
