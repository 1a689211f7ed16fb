/*
 * Turns successful store purchases into in-game rewards: coins, lives, reward boxes and one-time
 * packages, each picked by product id. OnEnable subscribes the handlers to IAPManager and
 * ShopManager events, and OnDisable removes the same handlers. Coin packs also log a business
 * event, and real-money receipts are forwarded to the analytics and attribution services. Packages
 * open a reward box, and a static queue makes sure only one package box opens at a time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameAnalyticsSDK;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using Google2u;
using MiveRix;
using _WildCity.Map;
using _WildCity.Rewards;
using com.adjust.sdk;
using Galbezo.Tracking.Adjust;

namespace SIS{
	public class IAPListener : MonoBehaviour {
		[SerializeField] Animator _coinsAnimator;
		[SerializeField] Animator _livesAnimator;
		[SerializeField] float _coinLifeCountAnimDelay = 1.5f;

		/// <summary>
		/// Set in OnEnable, so it refers to the listener that was enabled most recently.
		/// </summary>
		public static IAPListener Instance{ get; private set;}

		[Serializable]
		class IAPPurchaseReceipt
		{
			public string Store;
			public string TransactionID;
			public string Payload;
		}

		[Serializable]
		class IAPGooglePlayPayload
		{
			public string json;
			public string signature;
		}

		//------------------------------------------------------------//
		//	INIT
		//------------------------------------------------------------//
		static bool _init;

		/// <summary>
		/// Sets the static flag, which all listeners share, on the first call; every later call
		/// returns at once.
		/// </summary>
		public void Init()
		{
			if ( _init )
			{
				return;
			}
			_init = true;
		}

		/// <summary>
		/// OnDisable removes each of these subscriptions again, so a disabled listener gets no
		/// purchase callbacks.
		/// </summary>
		public void OnEnable(){

			Instance = this;

			//Listens to all the IAPManager events
			IAPManager.inventoryRequestFailedEvent += HandleFailedInventory;	
			IAPManager.purchaseSucceededEvent += HandleSuccessfulPurchase;
			IAPManager.purchaseFailedEvent += HandleFailedPurchase;

			//Listens to the IAPItem events
			ShopManager.itemSelectedEvent += HandleSelectedItem;
			ShopManager.itemDeselectedEvent += HandleDeselectedItem;
		}
		
		public void OnDisable(){
			
			IAPManager.inventoryRequestFailedEvent -= HandleFailedInventory;
			
			IAPManager.purchaseSucceededEvent -= HandleSuccessfulPurchase;
			IAPManager.purchaseFailedEvent -= HandleFailedPurchase;
			
			ShopManager.itemSelectedEvent -= HandleSelectedItem;
			ShopManager.itemDeselectedEvent -= HandleDeselectedItem;
		}

		/// <summary>
		/// Copies only the animators that are set, so the target keeps its own reference wherever
		/// this listener has none.
		/// </summary>
		public void CopyAnimatorsTo(IAPListener copyTo)
		{
			if (_coinsAnimator != null)
			{
				copyTo._coinsAnimator = _coinsAnimator;
			}

			if (_livesAnimator != null)
			{
				copyTo._livesAnimator = _livesAnimator;
			}
		}
		
		/// <summary>
		/// The spinner is hidden and the coin display refreshed for every id; the rewards come only
		/// from the matching case in the switch, and ids with no case get nothing more.
		/// </summary>
		public void HandleSuccessfulPurchase(string id){

			if(IAPManager.isDebug)
				UnityEngine.Debug.Log("HandleSuccessfulPurchase: " + id);

			IAPObject current = IAPManager.GetIAPObject (id);

			Product product = IAPManager.controller.products.WithID(id);

			IAPItem prefab = null;

			if (ShopManager.GetInstance ()) {

				prefab = ShopManager.GetIAPItem (id);

			}
			
			// The item is marked as bought only for non-consumables that exist in the open shop;
			// consumable items stay purchasable.
			if (prefab != null && current != null && current.type != ProductType.Consumable) {
			
				prefab.Purchased(true);
			
			}

			LoadingSpinner.Hide ();
			// A product paid in coins took them from the funds directly.
			PlayerInventory.UpdateCoins ();

			int tempCoins = 0;
			// Becomes false when the no-funds popup handles the bought product, which skips the
			// coin animation for that purchase.
			bool log = true;
		
			switch(id){
			
			case "starterPackage":
				// The package is applied only if the cloud list does not already contain it and
				// the tutorial has enabled shop boxes; otherwise nothing is granted and no
				// business event is sent.
				if (!ShopPackages.IsPackBoughtCloud (ShopPackages.Packages.starterPackage) && TutorialManager.Instance.ShopBoxesEnabled)
				{
					UnityEngine.Debug.Log("HandleSuccessfulPurchase for starterPackage");

					//Apply the benefits of the package
					ApplyPackage(ShopPackages.Packages.starterPackage);

					//create a new business event to not forget to send the event data!
					CreateNewBusinessEvent(id, product, "ItemPack");
				}
				break;
				case "winterpackage":
				if (!ShopPackages.IsPackBoughtCloud (ShopPackages.Packages.winterpackage) && TutorialManager.Instance.ShopBoxesEnabled)
				{
					UnityEngine.Debug.Log("HandleSuccessfulPurchase for winterPackage");

					//Apply the benefits of the package
					ApplyPackage(ShopPackages.Packages.winterpackage);

					//create a new business event to not forget to send the event data!
					CreateNewBusinessEvent(id, product, "ItemPack");
				}
				break;

			case "coinpack_small":
				
				// The number of coins comes from the shop config row keyed by the product id
				// itself.
				tempCoins = GSShopConfig.Instance.GetRow( id )._Amount;
				
				CreateNewBusinessEvent (id, product, "CoinPack");
				
				if(ContinueMenu.Instance != null){
					
					ContinueMenu.Instance.CoinsBought ();
					
				}
				
				if(NoFundsPopup.Instance != null){
					
					// The popup's return value decides whether this listener plays its own coin
					// animation.
					if(NoFundsPopup.Instance.OnProductBought(id)){
						
						log = false;
						
					}				
				}
				
				if(log){
					
					ShowMessage("Shop.Message.BuyCoinSmall", id);
					
				}
				
				// When no map is loaded, MenuCountCoins is set to the bought amount before the
				// coins are added.
				if(MapManager.Instance == null){
					
					PlayerInventory.MenuCountCoins = tempCoins;
					
				}
				
				PlayerInventory.AddCoins( tempCoins, true, id );
				
				break;
				
			case "coinpack_medium":
				
				tempCoins = GSShopConfig.Instance.GetRow( id )._Amount;
				
				CreateNewBusinessEvent (id, product, "CoinPack");
				
				if(ContinueMenu.Instance != null){
					
					ContinueMenu.Instance.CoinsBought ();
					
				}
				
				if(NoFundsPopup.Instance != null){
					
					if(NoFundsPopup.Instance.OnProductBought(id)){
						
						log = false;
						
					}				
				}
				
				if(log){
					
					ShowMessage("Shop.Message.BuyCoinMedium", id);
					
				}
				
				if(MapManager.Instance == null){
					
					PlayerInventory.MenuCountCoins = tempCoins;
					
				}
				
				PlayerInventory.AddCoins( tempCoins, true, id );
				
				break;
				
			case "coinpack_huge":
				
				tempCoins = GSShopConfig.Instance.GetRow( id )._Amount;
				
				CreateNewBusinessEvent (id, product, "CoinPack");
				
				if(ContinueMenu.Instance != null){
					
					ContinueMenu.Instance.CoinsBought ();
					
				}
				
				if(NoFundsPopup.Instance != null){
					
					if(NoFundsPopup.Instance.OnProductBought(id)){
						
						log = false;
						
					}				
				}
				
				if(log){
					
					ShowMessage("Shop.Message.BuyCoinHuge", id);
					
				}
				
				if(MapManager.Instance == null){
					
					PlayerInventory.MenuCountCoins = tempCoins;
					
				}
				
				PlayerInventory.AddCoins( tempCoins, true, id);
				
				break;			
				
			case "coinpack_mega":
				
				// The mega, supermega and extreme packs follow the same steps as the smaller
				// packs, except that they do not call ContinueMenu.CoinsBought.
				tempCoins = GSShopConfig.Instance.GetRow( id )._Amount;
				
				CreateNewBusinessEvent (id, product, "CoinPack");
				
				if(NoFundsPopup.Instance != null){
					
					if(NoFundsPopup.Instance.OnProductBought(id)){
						
						log = false;
						
					}				
				}
				
				if(log){
					
					ShowMessage("Shop.Message.BuyCoinMega", id);
					
				}
				
				if(MapManager.Instance == null){
					
					PlayerInventory.MenuCountCoins = tempCoins;
					
				}
				
				PlayerInventory.AddCoins( tempCoins, true, id);
				
				break;		

				case "coinpack_supermega":
				
				tempCoins = GSShopConfig.Instance.GetRow( id )._Amount;
				
				CreateNewBusinessEvent (id, product, "CoinPack");
				
				if(NoFundsPopup.Instance != null){
					
					if(NoFundsPopup.Instance.OnProductBought(id)){
						
						log = false;
						
					}				
				}
				
				if(log){
					
					// ShowMessage chooses the animation only from the id prefix, so this call
					// still plays the coin animation.
					ShowMessage("Shop.Message.BuyCoinSuperMega", "coinpack_mega");
					
				}
				
				if(MapManager.Instance == null){
					
					PlayerInventory.MenuCountCoins = tempCoins;
					
				}
				
				PlayerInventory.AddCoins( tempCoins, true, id);
				
				break;		

				case "coinpack_extreme":
				
				tempCoins = GSShopConfig.Instance.GetRow( id )._Amount;
				
				CreateNewBusinessEvent (id, product, "CoinPack");
				
				if(NoFundsPopup.Instance != null){
					
					if(NoFundsPopup.Instance.OnProductBought(id)){
						
						log = false;
						
					}				
				}
				
				if(log){
					
					ShowMessage("Shop.Message.BuyCoinExtreme", id);
					
				}
				
				if(MapManager.Instance == null){
					
					PlayerInventory.MenuCountCoins = tempCoins;
					
				}
				
				PlayerInventory.AddCoins( tempCoins, true, id);
				
				break;		
				
				
			case "bigRewardBox":
			
				
				// The first virtual price entry is logged as a coin sink. As the comment above
				// says, the coins were already taken from the funds.
				GameAnalytics.NewResourceEvent( GAResourceFlowType.Sink, "Coins", IAPManager.GetIAPObject (id).virtualPrice [0].amount, "Box", "Big" );

				// A generic box of the named size is opened at once, with nothing else granted.
				RewardBoxesInventory.Instance.OpenBox(RewardBoxFactory.CreateGenericRewardBox ("Big", 0, false), true);
			
				break;
			
			case "giantRewardBox":

				GameAnalytics.NewResourceEvent( GAResourceFlowType.Sink, "Coins", IAPManager.GetIAPObject (id).virtualPrice [0].amount, "Box", "Giant" );
				
				RewardBoxesInventory.Instance.OpenBox(RewardBoxFactory.CreateGenericRewardBox ("Giant", 0, false), true);
				
				break;

			case "ultraRewardBox":

				GameAnalytics.NewResourceEvent( GAResourceFlowType.Sink, "Coins", IAPManager.GetIAPObject (id).virtualPrice [0].amount, "Box", "Ultra" );
				
				RewardBoxesInventory.Instance.OpenBox(RewardBoxFactory.CreateGenericRewardBox ("Ultra", 0, false), true);
				
				break;
						
			
			case "miniLifePack":

				// The mini and very small life packs add lives and notify the continue menu, but
				// they play no life animation, unlike the small, medium and huge packs.
				GameAnalytics.NewResourceEvent( GAResourceFlowType.Sink, "Coins", IAPManager.GetIAPObject (id).virtualPrice [0].amount, "Box", "miniLifePack" );

				PlayerInventory.AddLifes(GSShopConfig.Instance.GetRow( GSShopConfig.rowIds.miniLifePack )._Amount, "Life Box Mini", false);

				if(ContinueMenu.Instance != null){
					
					ContinueMenu.Instance.LifesBought();
					
				}
				
				break;

			case "verySmallLifePack":

				GameAnalytics.NewResourceEvent( GAResourceFlowType.Sink, "Coins", IAPManager.GetIAPObject (id).virtualPrice [0].amount, "Box", "verySmallLifePack" );

				PlayerInventory.AddLifes(GSShopConfig.Instance.GetRow( GSShopConfig.rowIds.verySmallLifePack )._Amount, "Life Box Very Small", false);

				if(ContinueMenu.Instance != null){
					
					ContinueMenu.Instance.LifesBought();
					
				}
				
				break;
				
			case "smallLifePack":
				
				ShowMessage("Shop.Message.BuyLifeSmall", id);
				
				GameAnalytics.NewResourceEvent( GAResourceFlowType.Sink, "Coins", IAPManager.GetIAPObject (id).virtualPrice [0].amount, "Box", "smallLifePack" );
				
				// The number of lives comes from the config row named in rowIds, not from the
				// product id.
				PlayerInventory.AddLifes(GSShopConfig.Instance.GetRow( GSShopConfig.rowIds.smallLifePack )._Amount, "Life Box 1", false);
				
				if(ContinueMenu.Instance != null){
					
					ContinueMenu.Instance.LifesBought();
					
				}
				
				break;
				
			case "mediumLifePack":
				
				ShowMessage("Shop.Message.BuyLifeMedium", id);
				
				GameAnalytics.NewResourceEvent( GAResourceFlowType.Sink, "Coins", IAPManager.GetIAPObject (id).virtualPrice [0].amount, "Box", "mediumLifePack" );
				
				PlayerInventory.AddLifes(GSShopConfig.Instance.GetRow( GSShopConfig.rowIds.mediumLifePack )._Amount, "Life Box 2", false);
				
				if(ContinueMenu.Instance != null){
					
					ContinueMenu.Instance.LifesBought();
					
				}
				
				break;
				
			case "hugeLifePack":
				
				ShowMessage("Shop.Message.BuyLifeHuge", id);
				
				GameAnalytics.NewResourceEvent( GAResourceFlowType.Sink, "Coins", IAPManager.GetIAPObject (id).virtualPrice [0].amount, "Box", "hugeLifePack" );
				
				PlayerInventory.AddLifes(GSShopConfig.Instance.GetRow( GSShopConfig.rowIds.hugeLifePack )._Amount, "Life Box 3", false);
				
				if(ContinueMenu.Instance != null){
					
					ContinueMenu.Instance.LifesBought();
					
				}
				
				break;
			}
			
		}

		//Packages bought while another package box is still being opened are queued and applied afterwards
		static List<ShopPackages.Packages> _packesToApply = new List<ShopPackages.Packages>();
		/// <summary>
		/// True from the moment one package's box starts opening until its completion has been
		/// handled; any package bought in that time waits in _packesToApply.
		/// </summary>
		static bool _applyStillActive;

		/// <summary>
		/// For example, if winterpackage is bought while the starterPackage box is still opening,
		/// it is queued. When the starter box finishes, that pack is marked as bought, the flag is
		/// cleared, and winterpackage is taken from the front of the queue and applied the same
		/// way.
		/// </summary>
		public static void ApplyPackage(ShopPackages.Packages package)
		{
			if (_applyStillActive)
			{
				_packesToApply.Add(package);
				return;
			}
			_applyStillActive = true;
			RewardBox box = RewardBoxFactory.CreateTutorialBox(ShopPackages.Instance.GetPackBoxName(package));
			
			//Add reward to user!
			RewardBoxesInventory.Instance.OpenBox(box, true, -1, () =>
			{
				//Mark pack as being bought in the cloud, as we are showing the opening animation to the user
				Debug.Log("Mark pack " +package + " as being bought in the cloud");
				// The pack is recorded only when the opening finishes, so IsPackBoughtCloud stays
				// false while the box is still animating.
				ShopPackages.SetPackBought(package);
				// Scheduled through LoadingManager with zero delay. It clears the flag and applies
				// only the oldest queued package, so queued packages open one per finished box, in
				// the order they were bought.
				LoadingManager.Instance.DelayExec(0,
					() =>
					{
						_applyStillActive = false;
						if (_packesToApply.Count > 0)
						{
							ShopPackages.Packages packToApply = _packesToApply[0];
							_packesToApply.RemoveAt(0);
							ApplyPackage(packToApply);
						}
					}, false, false);
			});
		}
		
		/// <summary>
		/// With a store receipt, the revenue goes to Adjust and a receipt-backed Google Play
		/// business event goes to GameAnalytics. Without a receipt, only a plain GameAnalytics
		/// business event is sent.
		/// </summary>
		static void CreateNewBusinessEvent(string id, Product product, string itemType)
		{
			if (product.hasReceipt)
			{
				AdjustEvent adjustEvent = AdjustTracking.NewEvent("Purchase.CoinPack");
				adjustEvent.setRevenue(Convert.ToDouble(product.metadata.localizedPrice), product.metadata.isoCurrencyCode);
				AdjustTracking.Track(adjustEvent);
				//We log the receipt so that its shown as sales in the dashboard
				IAPPurchaseReceipt receipt = JsonUtility.FromJson<IAPPurchaseReceipt>(product.receipt);
				// The receipt is JSON whose Payload field is itself JSON holding the Google Play
				// purchase data and its signature, so it is parsed in two steps.
				IAPGooglePlayPayload gplayReceipt = JsonUtility.FromJson<IAPGooglePlayPayload>(receipt.Payload);
				// The price is sent in minor units: a localized price of 4.99 times 100 gives 499
				// when cast to int.
				GameAnalytics.NewBusinessEventGooglePlay(
					product.metadata.isoCurrencyCode,
					(int)(product.metadata.localizedPrice * 100),
					itemType,
					id,
					"shop",
					gplayReceipt.json,
					gplayReceipt.signature);
			}
			else
			{
				//Due to design decissions we spend soft currency in some occassions.
				//Track Spending of soft currency sink.
				GameAnalytics.NewBusinessEvent(
					product.metadata.isoCurrencyCode,
					(int)(product.metadata.localizedPrice * 100),
					itemType,
					id,
					"shop");
				//Don't track the adjust event, as no revenue has been generated for the firm.
			}
		}
		
		//------------------------------------------------------------//
		//	SHOW MESSAGES
		//------------------------------------------------------------//
		
		void ShowMessage(string key, string id){

			// Ids starting with coinpack play the coin animation and ids ending with LifePack play
			// the life animation. Each one first sets its display's Delay to
			// _coinLifeCountAnimDelay (1.5 s by default). Any other id does nothing, and nothing
			// happens when the matching animator is missing.
			if( id.StartsWith( "coinpack" ) ){

				if(_coinsAnimator != null)
				{
					CoinDisplay.Delay = _coinLifeCountAnimDelay;
					PlayCoinGainAnim();
				}
			}
			else if( id.EndsWith( "LifePack" ) ){
				
				if(_livesAnimator != null)
				{
					LifeDisplay.Delay = _coinLifeCountAnimDelay;
					PlayLifesGainAnim();
				}
			}			
		}				
		
		public void PlayLifesGainAnim(){
			if(_livesAnimator != null)
			{
				_livesAnimator.SetTrigger("show");
			}
		}
		
		/// <summary>
		/// Uses the showFree trigger instead of show; nothing in this class calls it.
		/// </summary>
		public void PlayLifesGainAnimFree(){
			if(_livesAnimator != null)
			{
				_livesAnimator.SetTrigger("showFree");
			}
		}
		
		public void PlayCoinGainAnim(){
			if(_coinsAnimator != null)
			{
				_coinsAnimator.SetTrigger("show");
			}
		}
		
		//------------------------------------------------------------//
		//	IAP MANAGER HANDLERS
		//------------------------------------------------------------//
		
		void HandleFailedInventory(string error){
			
		}		

		
		/// <summary>
		/// Only hides the loading spinner; rewards and shop state stay as they were.
		/// </summary>
		void HandleFailedPurchase(string error){
			LoadingSpinner.Hide ();
		}
		
		/// <summary>
		/// Logs only when IAPManager debug mode is on, in this handler and in HandleDeselectedItem.
		/// </summary>
		void HandleSelectedItem(string id){		
			if(IAPManager.isDebug)
				UnityEngine.Debug.Log("Selected: " + id);
		}

		void HandleDeselectedItem(string id){
			if(IAPManager.isDebug)
				UnityEngine.Debug.Log("Deselected: " + id);
		}
				
	}
}
