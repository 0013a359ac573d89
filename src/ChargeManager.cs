/*
 * Runs the purchase panel UI and handles purchase results. ShowChargePanelByIndex turns on one
 * product sub-panel plus the container, and ClosePanel turns them all off. OnPurchaseComplete
 * checks the receipt, then either passes the product id to MainMenuUI or shows a failure notice.
 * Each step logs a Google Analytics event when an instance exists, and otherwise writes a red
 * console message.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.Events;

using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

/// <summary>
/// Charge manager.
/// </summary>
public class ChargeManager : MonoBehaviour
{

	public static ChargeManager instance;

	public GameObject chargePanelObj;
	public GameObject foodChargeObj;
	public GameObject cardPackChargeObj;
	public GameObject goodChargeObj;
	public GameObject removeAdsChargeObj;

	void Awake ()
	{
		// Only the first copy becomes the singleton and makes the WTF call; later copies leave
		// instance unchanged.
		if (instance == null) {
			
			instance = this;

			IAPButton.IAPButtonStoreManager.Instance.WTF();
		} else {
			
		}
	}

	/// <summary>
	/// Shows the index of the charge panel by.
	/// </summary>
	/// <param name="indexOfChargePanel">Index of charge panel.</param>
	public void ShowChargePanelByIndex (int indexOfChargePanel)
	{
		string panelName = string.Empty;
		// Index 0 maps to food, 1 to scard, 2 to gold and 3 to removeads. Any other index opens no
		// sub-panel, but the container still shows and the label ends empty, so index 5 logs
		// "Purchase Index - ".
		switch (indexOfChargePanel) {

		case 0:
			panelName = "food";
			foodChargeObj.SetActive (true);
			break;

		case 1:
			panelName = "scard";
			cardPackChargeObj.SetActive (true);
			break;

		case 2:
			panelName = "gold";
			goodChargeObj.SetActive (true);
			break;

		case 3:
			panelName = "removeads";
			removeAdsChargeObj.SetActive (true);
			break;
		}

		chargePanelObj.SetActive (true);

		//record the analytics event
		if (GoogleAnalyticsV4.getInstance () != null) {

			GoogleAnalyticsV4.getInstance ().LogEvent (new EventHitBuilder ()
				.SetEventCategory ("Purchase Event")
				.SetEventAction ("Open Purchase Panel")
				.SetEventLabel ("Purchase Index - " + panelName)
				.SetEventValue (1));  
		} else {

			Debug.Log ("<color=red>GoogleAnalyticsV4 not found</color>");
		}
	}

	public void ChargeButton (int indexOfChargePanel)
	{
		string panelName = string.Empty;
		// Keep this mapping identical to ShowChargePanelByIndex so that open and click events
		// share labels for the same product.
		switch (indexOfChargePanel) {
			
		case 0:
			panelName = "food";
			break;
			
		case 1:
			panelName = "scard";
			break;
			
		case 2:
			panelName = "gold";
			break;
			
		case 3:
			panelName = "removeads";
			break;
		}

		//record the analytics event
		if (GoogleAnalyticsV4.getInstance () != null) {
			
			GoogleAnalyticsV4.getInstance ().LogEvent (new EventHitBuilder ()
				.SetEventCategory ("Purchase Event")
				.SetEventAction ("Click Purchase Button")
				.SetEventLabel ("Purchase Index - " + panelName)
				.SetEventValue (1));  
		} else {
			
			Debug.Log ("<color=red>GoogleAnalyticsV4 not found</color>");  
		}
	}

	public void ClosePanel ()
	{
		// All four sub-panels are hidden whichever one was opened, so stale panels never stay
		// active under the container.
		foodChargeObj.SetActive (false);
		cardPackChargeObj.SetActive (false);
		goodChargeObj.SetActive (false);
		chargePanelObj.SetActive (false);
		removeAdsChargeObj.SetActive (false);
	}

	//里面是支付成功后的逻辑。判断玩家购买的是什么商品，然后在这里写代码发放游戏中的东西
	public void OnPurchaseComplete (Product product)
	{
		bool validPurchase = true; // 预设有效购买
		// 内建IAP收据自动校验
		var validator = new CrossPlatformValidator(GooglePlayTangle.Data (), AppleTangle.Data (), Application.bundleIdentifier);
		try {		
			// 取得购买项目的所有校验结果
			var result = validator.Validate (product.receipt);
			// 遍历所有项目	
			Debug.Log ("Receipt is valid. Contents:");
			// The loop only logs. Validity depends solely on whether Validate throws
			// IAPSecurityException; a receipt that parses with zero entries still counts as valid.
			foreach (IPurchaseReceipt productReceipt in result) {
				Debug.Log (productReceipt.productID);
				Debug.Log (productReceipt.purchaseDate);
				Debug.Log (productReceipt.transactionID);
			}
		} catch (IAPSecurityException) {
			// 校验失败 无效购买
			Debug.Log ("Invalid receipt, not unlocking content");
			validPurchase = false;
		}

		//if valid
		if (validPurchase) {

			//go to buy successful function
			MainMenuUI.instance.OnPurchaseComplete (product.definition.id);

			//record the analytics event
			if (GoogleAnalyticsV4.getInstance () != null) {
			
				// The success event is logged only after MainMenuUI has handled the product id, so
				// an exception there skips analytics.
				GoogleAnalyticsV4.getInstance ().LogEvent (new EventHitBuilder ()
					.SetEventCategory ("Purchase Event")
					.SetEventAction ("Purchase Success")
					.SetEventLabel ("Goods name - " + product.definition.id)
					.SetEventValue (1));  
			} else {
			
				Debug.Log ("<color=red>GoogleAnalyticsV4 not found</color>"); 
			}
		}//if not valid 
		else {

			//go to fail function
			PopNoticeUIManager.instance.AddNoticeText ("Purchase Failed - Invalid error");

			//record the analytics event
			if (GoogleAnalyticsV4.getInstance () != null) {
			
				GoogleAnalyticsV4.getInstance ().LogEvent (new EventHitBuilder ()
					.SetEventCategory ("Purchase Event")
					.SetEventAction ("Purchase Failed - Invalid error")
					.SetEventLabel ("Goods name - " + product.definition.id)
					.SetEventValue (1));  
			} else {
			
				Debug.Log ("<color=red>GoogleAnalyticsV4 not found</color>"); 
			}
		}
	}

	//购买失败后的逻辑，判断玩家为什么购买失败，给出提示
	public void OnPurchaseFailed (Product product, PurchaseFailureReason reason)
	{
		// The callback returns at once, so dismissing the notice triggers no retry or other
		// action.
		PopNoticeUIManager.instance.AddActionNotice ("Purchase Failed - " + reason.ToString (), () => {
			
			return;	
		}); 

		//record the analytics event
		if (GoogleAnalyticsV4.getInstance () != null) {
			
			GoogleAnalyticsV4.getInstance ().LogEvent (new EventHitBuilder ()
				.SetEventCategory ("Purchase Event")
				.SetEventAction ("Purchase Failed")
				.SetEventLabel ("Failed Reason - " + reason.ToString ())
				.SetEventValue (1));  
		} else {
			
			Debug.Log ("<color=red>GoogleAnalyticsV4 not found</color>"); 
		}
	}
}
