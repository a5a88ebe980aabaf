/*
 * Runs a gold shop panel. Enabling it pauses the game, fills the gold slots from app data and
 * subscribes to offerwall placement events, and disabling it reverses this and saves user data.
 * GoldItemSelect buys an item through PurchaseHandler, or grants it directly in the editor.
 * ReteyGetGoldItem consumes an owned item to grant it again. Both purchase callbacks set the
 * item's state and refresh the slots, while the offerwall path shows placement content and, on
 * dismissal, turns the currency balance into gold.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using GooglePlayGames;

public class CreditBuy : MonoBehaviour 
{
	/// <summary>
	/// Slot i is filled from goldItemData[i] in InitDiaTab, so this array must not be longer than
	/// that list.
	/// </summary>
	public ShopGoldSlot[] goldSlot;
	public Button freeBtn;

	public TapjoyUnity.TJPlacement offerwallPlacement;
	private string placementName = "AppLaunch";

	/// <summary>
	/// Handlers are added here and removed in OnDisable, so a hidden panel ignores placement
	/// events. The free button is usable only while the manager reports a connection.
	/// </summary>
	void OnEnable() {
		TapjoyUnity.TJPlacement.OnRequestSuccess += HandlePlacementRequestSuccess;
		TapjoyUnity.TJPlacement.OnRequestFailure += HandlePlacementRequestFailure;
		TapjoyUnity.TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;

		GameControl.PauseGame();
		DCAnimation.Stop( this.gameObject );
		InitDiaTab();
		freeBtn.interactable = TapjoyManager.Instance.isConnected;
	}
	
	/// <summary>
	/// Saving here persists gold granted while the panel was open, including by ButtonAct_Buy,
	/// which never saves.
	/// </summary>
	void OnDisable() {
		TapjoyUnity.TJPlacement.OnRequestSuccess -= HandlePlacementRequestSuccess;
		TapjoyUnity.TJPlacement.OnRequestFailure -= HandlePlacementRequestFailure;
		TapjoyUnity.TJPlacement.OnContentDismiss -= HandlePlacementContentDismiss;
		
		GameControl.ResumeGame();
		DataClass.Instance.SaveUserData();
	}

	void InitDiaTab()
	{
		for (int i = 0; i < goldSlot.Length; ++i) {
			goldSlot[i].Init(DataClass.Instance.appData.goldItemData[i]);
		}
	}

	public void GoldItemSelect(GoldItemData itemData)
	{
		if (Application.isEditor) {
			// Grant is base gold plus a floored percentage bonus. Gold 1000 with bonus 10 gives
			// 1000 + 100 = 1100, and gold 333 with bonus 15 gives 333 + floor(49.95) = 382.
			DataClass.Instance.userData.GoldNum += (int)itemData.gold + Mathf.FloorToInt((int)itemData.gold * ((int)itemData.bonus / 100f));
			
			// The toast waits 0.5 seconds and is skipped when a message already sits under the
			// display anchor.
			if (ToasterMessage.Instance != null && ToasterMessage.Instance.displayAnchor.childCount == 0) {
				DCAnimation.AddWaitAnim(gameObject, 0.5f, () => {
					ToasterMessage.Instance.SetSimpleMessage(string.Format("{0} + {1:N0}", Localization.Get("gold"), itemData.gold), "pop");
				}, true, true);
			}
			
			DataClass.Instance.SaveUserData();
		}
		else if (BillingManager.isInited) {
			// The waiting screen stays up until the callback quits it, whatever the result code.
			GameObjectProvider.Instance.StartupObject("waitingScreen", null);
			PurchaseHandler _handler = PurchaseHandler.NewPurchaseHandler(itemData.GPItemID, (resultCode) => {
				GameObjectProvider.Instance.QuitObject("waitingScreen");
				// Only code 0 grants gold. Code -1 resets state to 0, -2 sets state -1, and any
				// other code leaves state unchanged.
				switch (resultCode) {
				case -1:
					itemData.state = 0;
					break;
				case -2: // 이미 산 아이템
					itemData.state = -1;
					break;
				case 0:	// 처음 사는 아이템
					itemData.state = 0;
					DataClass.Instance.userData.GoldNum += (int)itemData.gold + Mathf.FloorToInt((int)itemData.gold * ((int)itemData.bonus / 100f));
					DataClass.Instance.SaveUserData();
					GPAnalyticsManager.Instance.SendEvent("shop", "buy Gold", "gold " + itemData.gold.ToString("N0"));

					if (ToasterMessage.Instance != null && ToasterMessage.Instance.displayAnchor.childCount == 0) {
						DCAnimation.AddWaitAnim(gameObject, 0.5f, () => {
							ToasterMessage.Instance.SetSimpleMessage(string.Format("{0} + {1:N0}", Localization.Get("gold"), itemData.gold), "pop");
						}, true, true);
					}
					break;
				}
				InitDiaTab();
			});
			_handler.PurchaseItem();
		}
		else {
			AndroidMessage.Create("Billing manager Error", "Connet internet and Reopen this app");
		}
	}

	/// <summary>
	/// Consumes rather than buys, so gold is granted for an item already owned. Unlike
	/// GoldItemSelect, it shows no waiting screen and leaves state unchanged on -1.
	/// </summary>
	public void ReteyGetGoldItem(GoldItemData itemData)
	{
		if (BillingManager.isInited) {
			PurchaseHandler _handler2 = PurchaseHandler.NewPurchaseHandler(itemData.GPItemID, (resultCode) => {
				switch (resultCode) {
					case -2: // 이미 산 아이템
						itemData.state = -1;
						break;
					case 0:	// 영수증 처리 후 재 지급
						DataClass.Instance.userData.GoldNum += (int)itemData.gold + Mathf.FloorToInt((int)itemData.gold * ((int)itemData.bonus / 100f));
						DataClass.Instance.SaveUserData();
						GPAnalyticsManager.Instance.SendEvent("shop", "buy Gold", "gold " + itemData.gold.ToString("N0"));
						itemData.state = 0;
						if (ToasterMessage.Instance != null && ToasterMessage.Instance.displayAnchor.childCount == 0) {
							DCAnimation.AddWaitAnim(gameObject, 0.5f, () => {
								ToasterMessage.Instance.SetSimpleMessage(string.Format("{0} + {1:N0}", Localization.Get("gold"), itemData.gold), "pop");
							}, true, true);
						}
						break;
				}
				InitDiaTab();
			});
			_handler2.ConsumeItem();
		}
		else {
			AndroidMessage.Create("Billing manager Error", "Connet internet and Reopen this app");
		}
	}

	/// <summary>
	/// Each index adds a fixed amount, and any other index adds nothing.
	/// </summary>
	public void ButtonAct_Buy( int selectNum ) {
		UserData userData = DataClass.Instance.userData;
		switch( selectNum ) {
		case 0:
			userData.GoldNum += 100;
			break;
		case 1:
			userData.GoldNum += 600;
			break;
		case 2:
			userData.GoldNum += 15000;
			break;
		default: break;
		}
	}
	public void ButtonAct_GotoTapjoy()
	{
		GameObjectProvider.Instance.StartupObject("progressBar", null);

		// The placement is created once and reused. Each press requests content again, and the
		// progress bar stays until a success or failure handler quits it.
		if (offerwallPlacement == null) {
			offerwallPlacement = TapjoyUnity.TJPlacement.CreatePlacement(placementName);
			// Request placemnet's content from Tapjoy's server.
			offerwallPlacement.RequestContent();
		}
		else {
			offerwallPlacement.RequestContent();
		}
	}

	public void HandlePlacementRequestSuccess(TapjoyUnity.TJPlacement placement)
	{
		if (placement.IsContentReady()) {
			placement.ShowContent();
		} else {
			Debug.Log("C#: No content available for " + placement.GetName());
		}
		GameObjectProvider.Instance.QuitObject("progressBar");
	}
	
	public void HandlePlacementRequestFailure(TapjoyUnity.TJPlacement placement, string error)
	{
		Debug.Log("C#: HandlePlacementRequestFailure");
		Debug.Log("C#: Request for " + placement.GetName() + " has failed because: " + error);
		GameObjectProvider.Instance.QuitObject("progressBar");
	}
	
	public void HandlePlacementContentDismiss(TapjoyUnity.TJPlacement placement)
	{
		Debug.Log("C#: HandlePlacementContentDismiss");
		// Balance handlers are added per dismissal and removed in both response handlers, so they
		// do not pile up across dismissals.
		TapjoyUnity.Tapjoy.OnGetCurrencyBalanceResponse += HandleGetCurrencyBalanceResponse;
		TapjoyUnity.Tapjoy.OnGetCurrencyBalanceResponseFailure += HandleGetCurrencyBalanceResponseFailure;
		TapjoyUnity.Tapjoy.GetCurrencyBalance();
		GameObjectProvider.Instance.StartupObject("progressBar", null);
	}

	public void HandleGetCurrencyBalanceResponse(string currencyName, int balance)
	{
		Debug.Log("C#: HandleGetCurrencyBalanceResponse: currencyName: " + currencyName + ", balance: " + balance);
		TapjoyUnity.Tapjoy.OnGetCurrencyBalanceResponse -= HandleGetCurrencyBalanceResponse;
		TapjoyUnity.Tapjoy.OnGetCurrencyBalanceResponseFailure -= HandleGetCurrencyBalanceResponseFailure;

		// The full balance is added to gold and then spent on the server, so later queries do not
		// return the same currency. A balance of zero or less grants nothing.
		if (balance > 0) {
			ToasterMessage.Instance.SetSimpleMessage(string.Format("{0} + {1:N0}", Localization.Get("gold"), balance), "pop");
			UserData userData = DataClass.Instance.userData;
			userData.GoldNum += balance;

			// Spend all currency on the server
			TapjoyUnity.Tapjoy.SpendCurrency(balance);
		}

		GameObjectProvider.Instance.QuitObject("progressBar");
	}
	
	public void HandleGetCurrencyBalanceResponseFailure(string error)
	{
		Debug.Log("C#: HandleGetCurrencyBalanceResponseFailure: " + error);
		TapjoyUnity.Tapjoy.OnGetCurrencyBalanceResponse -= HandleGetCurrencyBalanceResponse;
		TapjoyUnity.Tapjoy.OnGetCurrencyBalanceResponseFailure -= HandleGetCurrencyBalanceResponseFailure;
		
		GameObjectProvider.Instance.QuitObject("progressBar");
	}
}
