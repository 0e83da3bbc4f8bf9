/*
 * Connects the game to in-app billing events. OnEnable subscribes every handler to
 * OpenIABEventManager, and OnDisable removes them. Start keeps the object across scene loads and
 * registers the SKUs and store key with GooglePay. Once billing is reported as supported, the
 * inventory is queried. Owned purchases are then consumed, and the available SKUs are stored and
 * passed to the mall panel. A successful purchase grants the item or flag for its SKU and saves
 * game data. Failures close masks and report errors to whichever panels are open.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using OnePF;


public class OpenIABHandler : MonoSingleton<OpenIABHandler> {

    /// <summary>
    /// Set only by queryInventorySucceededEvent, so GetDetails returns null until an inventory
    /// query succeeds.
    /// </summary>
    private List<SkuDetails> detailList;

    private static Action getAction;
    private static Dictionary<string, int> idDict;
    private static Action failAction;
    private static Action cancelAction;
    /// <summary>
    /// Becomes true only in billingSupportedEvent; RestorePurchase does nothing before that.
    /// </summary>
    public bool _isInitialized { get; private set; }


    #region 注册回调
    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps the static events from calling a
    /// disabled handler.
    /// </summary>
    void OnEnable()
    {
        // Listen to all events
        OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
        OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
        OpenIABEventManager.restoreFailedEvent += restoreFailedEvent;
        OpenIABEventManager.restoreSucceededEvent += restoreSucceededEvent;
        OpenIABEventManager.transactionRestoredEvent += transactionRestoredEvent;
        OpenIABEventManager.otherPurchaseEvent += otherPurchaseEvent;
    }
    void OnDisable() {
        // Remove all event handlers
        OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
        OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
        OpenIABEventManager.restoreFailedEvent -= restoreFailedEvent;
        OpenIABEventManager.restoreSucceededEvent -= restoreSucceededEvent;
        OpenIABEventManager.transactionRestoredEvent -= transactionRestoredEvent;
        OpenIABEventManager.otherPurchaseEvent -= otherPurchaseEvent;
    }

    #endregion

    #region 初始化
    void Start () {

        // Keeps this object and its event subscriptions alive across scene changes.
        DontDestroyOnLoad(gameObject);
        //初始化
        GameForPay();

    }
    private void initOpenIAB(){
        Options options = new Options();
        options.checkInventoryTimeoutMs = 20000;
        options.discoveryTimeoutMs = 10000;
        options.checkInventory = false;
        options.verifyMode = OptionsVerifyMode.VERIFY_SKIP;
        options.prefferedStoreNames = new[]{
            OpenIAB_Android.STORE_GOOGLE,
        };
        options.availableStoreNames = new[]{
            OpenIAB_Android.STORE_GOOGLE,
        };
        options.storeKeys = new Dictionary<string, string>{
            {OpenIAB_Android.STORE_GOOGLE, "YOUR_GOOGLE_PLAY_PUBLIC_KEY"},
        };
		
        options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;
		//初始化
        OpenIAB.init(options);
    }

	/// <summary>
	/// 游戏运营接入初始化方法
	/// </summary>
	private void GameForPay(string payType="")
    {
        // Maps each SKU to an identical name in the iOS store. These strings must match the cases
        // in purchaseSucceededEvent for a purchase to grant anything.
        string iOSStore = OpenIAB_iOS.STORE;
        //Map sku names for the iOS store
        GooglePay.MapSku ("fr_giftbag_1", iOSStore, "fr_giftbag_1");
        GooglePay.MapSku ("fr_giftbag_2", iOSStore, "fr_giftbag_2");
        GooglePay.MapSku ("fr_giftbag_3", iOSStore, "fr_giftbag_3");
        GooglePay.MapSku ("fr_giftbag4", iOSStore, "fr_giftbag4");
        GooglePay.MapSku ("fr_diamond_item1", iOSStore, "fr_diamond_item1");
        GooglePay.MapSku ("fr_diamond_item2", iOSStore, "fr_diamond_item2");
        GooglePay.MapSku ("fr_diamond_item3", iOSStore, "fr_diamond_item3");
        GooglePay.MapSku ("fr_diamond_item4", iOSStore, "fr_diamond_item4");

		//设置渠道接入信息
		string androidKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		GooglePay.Init(androidKey);
    }

	/// <summary>
	/// Purchases the product.
	/// </summary>
	/// <param name="SKU">Sku.</param>
	public void PurchaseProduct(string SKU){
        Debug.Log("SKU = " + SKU);
        // No result comes back here; this class learns the outcome only through the purchase
        // events it subscribes to.
        GooglePay.PurchaseProduct (SKU, string.Empty);
	}

    /// <summary>
    /// 恢复交易
    /// </summary>
    public void RestorePurchase(){
        if (_isInitialized)
        {
            OpenIAB.restoreTransactions();
        }
        else
        {
        }
    }
 
    #endregion

    #region 回调事件，不同接口的流程不同
    private void billingSupportedEvent()
    {
        _isInitialized = true;
        // The inventory query starts as soon as billing is confirmed, so the SKU list fills
        // without the mall asking for it.
        GooglePay.QueryInventory();
    }
    /// <summary>
    /// 查询库存
    /// </summary>
    public void QueryInventory()
    {
        // Sends the query straight to OpenIAB; its outcome arrives through
        // queryInventorySucceededEvent or queryInventoryFailedEvent.
        OpenIAB.queryInventory ();
    }
    /// <summary>
    /// 返回商品详细信息列表
    /// </summary>
    /// <returns>The details.</returns>
    public List<SkuDetails> GetDetails(){
        return detailList;
    }
    private void EndSuccess(List<SkuDetails> list){
        Debug.Log ("Buying Success");
        list = detailList;
    }
    private void billingNotSupportedEvent(string error)
    {
        Debug.Log("billingNotSupportedEvent: " + error);
    }
    private void queryInventorySucceededEvent(Inventory inventory)
    {
        Debug.Log("queryInventorySucceededEvent: " + inventory);
        if (inventory != null)
        {
            Debug.Log("queryInventorySucceededEvent: " + inventory.ToString());
			// Every owned purchase is consumed on each successful query, so consumable items can
			// be bought again. Consume outcomes only reach the logging handlers below.
			List<Purchase> purchases = inventory.GetAllPurchases();
			for (int i = 0; i < purchases.Count; i++) {
				OpenIAB.consumeProduct(purchases[i]);

				Debug.Log("*********="+purchases[i]);
			}
			// Replaces the stored SKU list on every successful query; the mall panel is updated
			// only if it is open.
			detailList = inventory.GetAllAvailableSkus ();
            if (Panel_Mall.Instance != null)
            {
                Panel_Mall.Instance.QuerySuccess(detailList);
            }
        }
    }

    private void queryInventoryFailedEvent(string error)
    {
        Debug.Log("queryInventoryFailedEvent: " + error);
        if (Panel_Mall.Instance != null)
        {
            Panel_Mall.Instance.CloseMask();
        }
        // The dialog's close action is empty, so only the message is shown.
        UISingleton<UIConfirmationBox>.Instance.Show("网络连接失败，请确认网络是否正常！", () =>
        {
        });
    }

    private void purchaseSucceededEvent(Purchase purchase)
    {
        Debug.Log("purchaseSucceededEvent: " + purchase);
        string productId = purchase.Sku;
        Debug.Log("productId: " + productId);
        // Every listed SKU except fr_diamond_item4 adds its item to the mall and marks the save as
        // recharged. fr_diamond_item4 only sets GiftScript.gift1001. A SKU not listed grants
        // nothing, but the save below still runs.
        switch (productId) {
            case "fr_giftbag4":
				Panel_Mall.Instance.AddItem(3074);
                DataManager.I.currData.recharged = true;
            break;
            case "fr_giftbag_3":
                Panel_Mall.Instance.AddItem(3075);
                DataManager.I.currData.recharged = true;
            break;
            case "fr_giftbag_2":
				Panel_Mall.Instance.AddItem(3076);
                DataManager.I.currData.recharged = true;
            break;
            case "fr_giftbag_1":
				Panel_Mall.Instance.AddItem(3077);
                DataManager.I.currData.recharged = true;
            break;
            case "fr_diamond_item1":
				Panel_Mall.Instance.AddItem(3078);
                DataManager.I.currData.recharged = true;
                break;
            case "fr_diamond_item2":
				Panel_Mall.Instance.AddItem(3079);
                DataManager.I.currData.recharged = true;
                break;
            case "fr_diamond_item3":
				Panel_Mall.Instance.AddItem(3080);
                DataManager.I.currData.recharged = true;
                break;
            case "fr_diamond_item4":
                GiftScript.gift1001 = true;
                break;
        }

        // Closes the mall's mask when the panel exists. It is passed to TrySaveGameData as that
        // call's callback.
        Action failAction = () =>
        {
            if (Panel_Mall.Instance != null)
            {
                Panel_Mall.Instance.CloseMask();
            }
        };

        // 保存数据
        DataManager.I.TrySaveGameData(failAction);
    }

    private void purchaseFailedEvent(int errorCode, string errorMessage)
    {
        Debug.Log("purchaseFailedEvent: " + errorMessage);
        Debug.Log("errorCode :" + errorCode);
        // The activities panel and the mall may both be open, and each one found receives the
        // store's failure message.
        if (GameObject.Find ("pnl_activities") != null) {
            Debug.Log("关闭遮罩");
            GameObject.Find ("pnl_activities").GetComponent<GiftScript> ().FailToBuy (errorMessage);
		}
        if (Panel_Mall.Instance != null) {
			Panel_Mall.Instance.FailToBuy(errorMessage);
		}
    }

    /// <summary>
    /// Consume and restore outcomes are only logged.
    /// </summary>
    private void consumePurchaseSucceededEvent(Purchase purchase)
    {
        Debug.Log("consumePurchaseSucceededEvent: " + purchase);
    }

    private void consumePurchaseFailedEvent(string error)
    {
        Debug.Log("consumePurchaseFailedEvent: " + error);
    }

    private void restoreFailedEvent(string error)
    {
        Debug.Log("restoreFailedEvent: " + error);
    }

     private void restoreSucceededEvent()
    {
        Debug.Log("restoreSucceededEvent");
    }

    private void transactionRestoredEvent(string sku)
    {
        Debug.Log("transactionRestoredEvent: " + sku);
    }

    private void otherPurchaseEvent(string code)
    {
        // Handled like a failed query: the mall mask is closed and a network error dialog is
        // shown.
        Debug.Log("购买的其他数据 =====" + code);
		Panel_Mall.Instance.CloseMask();
		UISingleton<UIConfirmationBox>.Instance.Show("网络连接失败，请确认网络是否正常！", () =>
			{
			});
    }

    #endregion

}
