/*
 * In-game mall panel. It shows eight item groups in four NGUI tables, a purchase dialog, and a
 * store-purchase path for the diamond-recharge group. A tab click or a Show call ends in
 * ShowPanel. ShowPanel sets tableFlag, creates item rows on a group's first visit and fills them
 * from MallManager. A buy click is resolved to a Mall record in ClickBuy, which opens the dialog.
 * On confirm, ConfirmBuyGoods grants items or starts a store purchase, then deducts diamonds or
 * gold. The static Instance is set in Awake and OnEnable and cleared in Close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using OnePF;
using UnityEngine;
using TDTK;


public class Panel_Mall : MonoBehaviour
{
    /// <summary>
    /// Texture group id released from TextureMgr in Close; icon textures for the panel are expected
    /// to be loaded under this id.
    /// </summary>
    public const int IconGroupId = 3333;

    /// <summary>
    /// True only after the PreferentialActivities tab is clicked; every other tab handler, entry
    /// Show method and ClickClose sets it back to false.
    /// </summary>
    public static bool openbg = false;
    /// <summary>
    /// Raises "OnClick" on the boutique tab button through SendMessage, which also reaches the
    /// UIEventListener hooked in Awake; no error is raised when nothing receives it.
    /// </summary>
    public void OnClickBtnSelectedExquisiteGoods()
    {
        btn_SelectedExquisiteGoods.SendMessage("OnClick",null,SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Fluent setter: the next ClickClose calls Panel_Main.TryFolding(true) once and then clears
    /// the flag.
    /// </summary>
    public Panel_Mall ShowMainPageWhenClose()
    {
        showMainPageWhenClose = true;
        return this;
    }

    #region NGUI object

    public UIScrollView scrollView;
    public GameObject rootPanel;
    public GameObject btn_SuperGiftPackage;
    public GameObject btn_SelectedExquisiteGoods;
    public GameObject btn_DiamondRecharge;
    public GameObject btn_Selected4;
    public GameObject btn_Fuzhu;
    public GameObject btn_CheapGoods;
    public GameObject btn_Card;
    /// <summary>
    /// Exactly one selectPan is active after each entry point: 1 for the tab groups, 2 for cheap
    /// goods, 3 for skill books and 4 for diamond recharge.
    /// </summary>
    public GameObject selectPan1;
    public GameObject selectPan2;
    public GameObject selectPan3;
    public GameObject selectPan4;
    /// <summary>
    /// Each scroll view pairs with the table of the same number; scrollView and item_table serve
    /// tableFlag 1, and the numbered ones serve flags 2 to 4.
    /// </summary>
    public UIScrollView scrollView3;
    public MyUITable item_table3;
    public UIScrollView scrollView2;
    public MyUITable item_table2;
    public UIScrollView scrollView4;
    public MyUITable item_table4;
    public GameObject btn_back;
    public MyUITable item_table;
    /// <summary>
    /// Row template cloned into a table by SetSelectItems; it must carry a UIMallItem component
    /// with a btn_buy object.
    /// </summary>
    public GameObject prefab;

    // ShowTips ui object
    public GameObject tipsPanel;
    public GameObject tipsConfirm;
    public GameObject tipsCancel;
    public UILabel labTipsConfirm;
    public UILabel labTipsContent;

    //buy mask
    public GameObject panel_Mask;
    public UILabel lab_mask;


    // BuyTips ui object
    public GameObject tipsPanel_Buy;
    public GameObject tipsPanel_Buy_Confirm;
    public GameObject tipsPanel_Buy_Cancel;
    public UILabel labTipsBuy_Name;
    public UILabel labTipsBuy_Des;
    public UILabel labTipBuy_payCount;
    public UISprite sp_BuyGoodsIcon;
    public UISprite sp_payIcon;
    public UILabel lab_DiamondBuy;
    public UILabel lab_x;
    public UILabel lab_num;
    public UILabel lab_down;
    
    //buy success
    public GameObject tipsPanel_AfterBuy;
    public GameObject tipsPanel_AfterBuy_Confirm;
    public UILabel labTipsAfterBuy;


    #endregion

    #region item list

    /// <summary>
    /// Row lists, one per group. Each is created on the group's first visit and survives Close, so
    /// reopening the mall reuses the same rows.
    /// </summary>
    private List<UIMallItem> giftPackagelist;

    private List<UIMallItem> cheapGoodsList;

    private List<UIMallItem> boutiqueList;

    private List<UIMallItem> diamondRechargeList;

    private List<UIMallItem> preferentialList;

    private List<UIMallItem> skillBookList;

    private List<UIMallItem> fuzhuList;

    private List<UIMallItem> cardList;

    /// <summary>
    /// Icon names kept parallel to the row lists by index. Close sets them to null, and the next
    /// visit rebuilds them from the group's items.
    /// </summary>
    private List<string> giftPackageString;

    private List<string> cheapGoodsString;

    private List<string> boutiqueString;

    private List<string> diamondRechargeString;

    private List<string> preferentialString;

    private List<string> skillBookString;

    private List<string> fuzhuString;

    private List<string> cardString;

    #endregion

    /// <summary>
    /// Group shown last; ClickBuy uses it to decide which row list the pressed buy button belongs
    /// to.
    /// </summary>
    private Mall.GroupType currentSelectType;
    /// <summary>
    /// Mall record of the row whose buy button was pressed last. The dialog confirm and both tip
    /// helpers read it, and Close clears it.
    /// </summary>
    private Mall currentBuyMallItem;
    /// <summary>
    /// Shortage recorded by ClickBuy. ClickTipsConfirm uses it to jump to the diamond-recharge or
    /// gift-package tab.
    /// </summary>
    private NotEnoughType notEnough;
    /// <summary>
    /// Sprites of the seven tab buttons, reset together by ChangeColorForBtn.
    /// </summary>
    private List<UISprite> btnSps;
    private bool isOpenThisInOtherPanel;
    /// <summary>
    /// Tab currently highlighted; pressing the same tab again returns early from its handler.
    /// </summary>
    private GameObject currentBtn;
    private AudioManager am;
    
    public static Panel_Mall Instance { get; private set; }

    /// <summary>
    /// Table selector from 1 to 4. SetTableFalg writes it before SetSelectItems and RepositionTable
    /// read it, so that order inside ShowPanel must be kept.
    /// </summary>
    private int tableFlag = 1;
    /// <summary>
    /// Store product details. When null, diamond-recharge prices fall back to the Mall record's HK
    /// price.
    /// </summary>
    private List<SkuDetails> listDetail;
    private bool showMainPageWhenClose;
    private List<MallShowString> mallShowList;

    public UILabel timeLbel;
    public UILabel netLbel;

    #region public method

    /// <summary>
    /// Runs on every enable. It re-registers Instance, hides the mask, shows the root, and opens
    /// the PreferentialActivities tab unless isOpenMallInOtherPanel is set, in which case the
    /// caller picks the tab.
    /// </summary>
    private void OnEnable()
    {
        Instance = this;
        panel_Mask.SetActive(false);
        rootPanel.SetActive(true);

        scrollView.ResetPosition();
        if (!DataManager.I.currData.isOpenMallInOtherPanel)
        {
            Show(Mall.GroupType.PreferentialActivities,false);
        }
    }

    /// <summary>
    /// Caches the audio manager and the current store details, builds the tab sprite list once, and
    /// binds every button handler before any click can arrive.
    /// </summary>
    private void Awake()
    {
        Instance = this;

        am = ResourceMgr<AudioClip,AudioManager>.Instance;

        listDetail = MonoSingleton<OpenIABHandler>.Instance.GetDetails();

        // The guard keeps the sprite list from being rebuilt, and entries from doubling, if Awake
        // logic runs with the list already filled.
        if (btnSps == null || btnSps.Count == 0)
        {
            btnSps = new List<UISprite>();
            btnSps.Add(btn_SelectedExquisiteGoods.GetComponent<UISprite>());
            btnSps.Add(btn_SuperGiftPackage.GetComponent<UISprite>());
            btnSps.Add(btn_Selected4.GetComponent<UISprite>());
            btnSps.Add(btn_Fuzhu.GetComponent<UISprite>());
            btnSps.Add(btn_CheapGoods.GetComponent<UISprite>());
            btnSps.Add(btn_Card.GetComponent<UISprite>());
            btnSps.Add(btn_DiamondRecharge.GetComponent<UISprite>());
        }

        UIEventListener.Get(btn_SuperGiftPackage).onClick = ClickSuperGiftPackage;
        UIEventListener.Get(btn_SelectedExquisiteGoods).onClick = ClickExquisiteGoods;
        UIEventListener.Get(btn_DiamondRecharge).onClick = ClickDiamondRecharge;
        UIEventListener.Get(btn_Selected4).onClick = ClickSelected4;
        UIEventListener.Get(btn_Fuzhu).onClick = ClickFuzhu;
        UIEventListener.Get(btn_CheapGoods).onClick = ClickCheapGoods;
        UIEventListener.Get(btn_Card).onClick = ClickCard;
        UIEventListener.Get(btn_back).onClick = ClickClose;
        UIEventListener.Get(tipsCancel).onClick = ClickTipsCancel;
        UIEventListener.Get(tipsConfirm).onClick = ClickTipsConfirm;
        UIEventListener.Get(tipsPanel_Buy_Confirm).onClick = ClickTipsPanel_Buy_Confirm;
        UIEventListener.Get(tipsPanel_Buy_Cancel).onClick = ClickTipsPanel_Buy_Cancel;
        UIEventListener.Get(tipsPanel_AfterBuy_Confirm).onClick = ClickAfterBuyConfirm;
        // Passes the current account to TDGAAccount before any charge request is reported.
        TDGAAccount.SetAccount(GameData.currentAcc);
    }

    /// <summary>
    /// All three dialogs start hidden; the buy dialog opens only through ShowPanel_Buy.
    /// </summary>
    private void Start()
    {
        tipsPanel.SetActive(false);
        tipsPanel_AfterBuy.SetActive(false);
        tipsPanel_Buy.SetActive(false);
        
    }

    /// <summary>
    /// Every tab sprite goes to "a12", then the given button, if not null, goes to "a13". A null
    /// button leaves all tabs unhighlighted.
    /// </summary>
    private void ChangeColorForBtn(GameObject btn)
    {
        foreach (var b in btnSps)
        {
            b.spriteName = "a12";
        }

        if (btn != null)
        {
            btn.GetComponent<UISprite>().spriteName = "a13";
        }
    }

    #endregion

    #region private method

    #region button event

    /// <summary>
    /// Closes the buy dialog together with the after-buy dialog.
    /// </summary>
    private void ClickAfterBuyConfirm(GameObject go)
    {
        am.ClickPlay(SoundType.Click);
        tipsPanel_Buy.SetActive(false);
        tipsPanel_AfterBuy.SetActive(false);
    }

    /// <summary>
    /// Every tab handler follows the same steps: play the click sound, ignore a repeat click,
    /// highlight the tab, show the group, then set openbg and message Panel_ComputationTime.
    /// GameObject.Find needs that object to exist in the scene.
    /// </summary>
    private void ClickDiamondRecharge(GameObject go)
    {
        am.ClickPlay(SoundType.Click);
        if (go == currentBtn) return;
        currentBtn = go;
        ChangeColorForBtn(go);
        ShowPanel(Mall.GroupType.DiamondRecharge);

        openbg = false;
        GameObject.Find("Panel_ComputationTime").SendMessage("activebg2");

    }

    /// <summary>
    /// The preferential tab also activates the "root/select_panel/Lb" child and sends "activebg" to
    /// Countdown instead of "activebg2".
    /// </summary>
    private void ClickSelected4(GameObject go)
    {
        am.ClickPlay(SoundType.Click);
        if (go == currentBtn) return;
        currentBtn = go;

        ChangeColorForBtn(go);
        ShowPanel(Mall.GroupType.PreferentialActivities);

        this.transform.Find("root/select_panel/Lb").gameObject.SetActive(true);
        openbg = true;
        Countdown.Instance.transform.SendMessage("activebg");


    }

    private void ClickFuzhu(GameObject go)
    {
        am.ClickPlay(SoundType.Click);
        if (go == currentBtn) return;
        currentBtn = go;

        ChangeColorForBtn(go);
        ShowPanel(Mall.GroupType.Fuzhu);


        openbg = false;
        GameObject.Find("Panel_ComputationTime").SendMessage("activebg2");
    }

    private void ClickCheapGoods(GameObject go)
    {
        am.ClickPlay(SoundType.Click);
        if (go == currentBtn) return;
        currentBtn = go;
        ChangeColorForBtn(go);
        ShowPanel(Mall.GroupType.CheapGoods);
        openbg = false;
        GameObject.Find("Panel_ComputationTime").SendMessage("activebg2");

    }

    /// <summary>
    /// Public, unlike the other tab handlers; it can be called with the card tab button from
    /// outside.
    /// </summary>
    public void ClickCard(GameObject go)
    {
        am.ClickPlay(SoundType.Click);
        if (go == currentBtn) return;
        currentBtn = go;
        ChangeColorForBtn(go);
        ShowPanel(Mall.GroupType.Card);
        openbg = false;
        GameObject.Find("Panel_ComputationTime").SendMessage("activebg2");

    }

    private void ClickSuperGiftPackage(GameObject go)
    {
        am.ClickPlay(SoundType.Click);
        if (go == currentBtn) return;
        currentBtn = go;
        ChangeColorForBtn(go);
        ShowPanel(Mall.GroupType.GiftPackage);

        openbg = false;
        GameObject.Find("Panel_ComputationTime").SendMessage("activebg2");

    }

    private void ClickExquisiteGoods(GameObject go)
    {
        am.ClickPlay(SoundType.Click);
        if (go == currentBtn) return;
        currentBtn = go;
        ChangeColorForBtn(go);
        ShowPanel(Mall.GroupType.Boutique);
        
        openbg = false;
        GameObject.Find("Panel_ComputationTime").SendMessage("activebg2");
    }

    /// <summary>
    /// The balance is checked again at confirm time, since it may have changed after the dialog
    /// opened. On success, a None buy type and the DiamondRecharge and GiftPackage groups show
    /// nothing here; other groups show an award tip with the amount and icon. ConfirmBuyGoods
    /// returns false only on the recharge path, and then k8255 is shown with the item name.
    /// </summary>
    private void ClickTipsPanel_Buy_Confirm(GameObject go)
    {
        am.ClickPlay(SoundType.Click);
        // Diamond purchases are refused with k8229 and gold purchases with k8230, before anything
        // is granted.
        if (currentBuyMallItem.buyType == Mall.TypeForBuy.Diamond)
        {
            if (DataManager.I.currData.GetDiamond() < currentBuyMallItem.payAmount)
            {
                ShowUITipsPanel(Localization.Get("k8229"));
                return;
            }
        }
        else if (currentBuyMallItem.buyType == Mall.TypeForBuy.Gold)
        {
            if (DataManager.I.currData.GetGold() < currentBuyMallItem.payAmount)
            {
                ShowUITipsPanel(Localization.Get("k8230"));
                return;
            }
        }

        if (ConfirmBuyGoods())
        {
            if (currentBuyMallItem.buyType == Mall.TypeForBuy.None)
                return;

            if(currentBuyMallItem.group == Mall.GroupType.DiamondRecharge || currentBuyMallItem.group == Mall.GroupType.GiftPackage)
                return;
            var item = currentBuyMallItem.GetItem();

            ShowUITipsPanel((int)currentBuyMallItem.amount, item.database.icon,item.GetName());
        }
        else
        {
            if(currentBuyMallItem.buyType == Mall.TypeForBuy.None)
                return;
            ShowUITipsPanel(string.Format(Localization.Get("k8255"), currentBuyMallItem.GetItem().GetName()));
            
        }
        
    }

    /// <summary>
    /// Both tip helpers also refresh lab_num with the owned amount of the current item, so
    /// currentBuyMallItem must be set when they are called.
    /// </summary>
    private void ShowUITipsPanel(string text)
    {
        MonoSingleton<GetAwardsManager>.Instance.SetMallTips(text);
        lab_num.text = DataManager.I.currData.GetItemAmount(currentBuyMallItem.itemId).ToString();
    }
    private void ShowUITipsPanel(int amount, string icon, string name,int hashId = 0)
    {
        MonoSingleton<GetAwardsManager>.Instance.SetAwardsItem(amount, icon,name, hashId);
        lab_num.text = DataManager.I.currData.GetItemAmount(currentBuyMallItem.itemId).ToString();
    }
    
    /// <summary>
    /// Cancel closes the dialog through ClosePanel_Buy, which also blanks its texts and sprites.
    /// </summary>
    private void ClickTipsPanel_Buy_Cancel(GameObject go)
    {
        am.ClickPlay(SoundType.Click);
        ClosePanel_Buy();
    }

    /// <summary>
    /// 点击buy之后出现的选择对话框中, 取消按钮事件
    /// </summary>
    /// <param name="go"> 取消按钮</param>
    private void ClickTipsCancel(GameObject go)
    {
        // Only hides the shortage panel; notEnough keeps its value until the next shortage or
        // Close.
        am.ClickPlay(SoundType.Click);
        tipsPanel.SetActive(false);
    }

    /// <summary>
    /// Confirming a shortage switches to the tab where more currency can be bought: diamond
    /// recharge for diamonds, gift package for gold. currentBtn is left unchanged here.
    /// </summary>
    private void ClickTipsConfirm(GameObject go)
    {
        am.ClickPlay(SoundType.Click);
        if (notEnough == NotEnoughType.Diamond)
        {
            ChangeColorForBtn(btn_DiamondRecharge);
            ShowPanel(Mall.GroupType.DiamondRecharge);
        }
        else if (notEnough == NotEnoughType.Gold)
        {
            ChangeColorForBtn(btn_SuperGiftPackage);
            ShowPanel(Mall.GroupType.GiftPackage);
        }
        tipsPanel.SetActive(false);
    }

    #endregion

    #region buy ,use item method
    
    /// <summary>
    /// Hides every row of all eight groups; lists not yet created are skipped by ClearSelectItem.
    /// </summary>
    private void ClearAllSelectItem()
    {
        ClearSelectItem(giftPackagelist);
        ClearSelectItem(cheapGoodsList);
        ClearSelectItem(boutiqueList);
        ClearSelectItem(diamondRechargeList);
        ClearSelectItem(preferentialList);
        ClearSelectItem(skillBookList);
        ClearSelectItem(fuzhuList);
        ClearSelectItem(cardList);
    }
    private void ClearSelectItem(List<UIMallItem> mallList)
    {
        if(mallList != null && mallList.Count > 0)
        {
            for (int i = 0; i < mallList.Count; i++)
            {
                mallList[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 购买判断
    /// </summary>
    /// <returns></returns>
    private bool ConfirmBuyGoods()
    {
        // Grants the purchase by group, then deducts its price. Inventory groups add the amount to
        // the bag. PreferentialActivities uses the item, and GiftPackage uses it through AddItem's
        // use path. DiamondRecharge starts a store purchase and always returns before the
        // deduction step.
        var buyItem = currentBuyMallItem.GetItem();
       
        switch (currentBuyMallItem.group)
        {
            case Mall.GroupType.Boutique:
            case Mall.GroupType.CheapGoods:
            case Mall.GroupType.SkillBook:
            case Mall.GroupType.Fuzhu:
            case Mall.GroupType.Card:
                // These five groups add the Mall amount directly to the inventory through the
                // non-use AddItem overload.
                AddItem(buyItem.database.hashId, (int)(currentBuyMallItem.amount));
                break;
            case Mall.GroupType.PreferentialActivities:
                // mallShowList is reset so that a non-null value after ApplyUsingByMallPanel means
                // a result list was handed in through ShowAfterBuyToUseInMallPanel. With no list,
                // the item is added to the inventory instead.
                mallShowList = null;
                buyItem.ApplyUsingByMallPanel();
                if(mallShowList == null)
                {
                    DataManager.I.currData.UpdateItemAmount(buyItem.database.hashId, (int)(currentBuyMallItem.amount));
                }
                else 
                {
                    // Once the player confirms k4004, each listed result is pushed to the award
                    // tips.
                    UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k4004"), delegate 
                    {
                        for(int i = 0;i < mallShowList.Count;i++)
                        { 
                             ShowUITipsPanel(mallShowList[i].amount,mallShowList[i].icon,mallShowList[i].name);
                        }
                    });
                    // The awards panel is loaded if it is not open yet, otherwise its display
                    // coroutine is restarted.
                    if (Panel_GetAwards.Instance == null)
                    {
                        GameUIControl.Instance.LoadUINoMaskNP(GameUIType.Panel_GetAwards, go =>
                        {
                            go.GetComponent<Panel_GetAwards>().ShowCoroutine();
                        });
                    }
                    else
                    {
                        Panel_GetAwards.Instance.ShowCoroutine();
                    }



                }
                break;
            
            case Mall.GroupType.GiftPackage:
                AddItem(buyItem.database.hashId, (int)(currentBuyMallItem.amount),true);
                break;
            case Mall.GroupType.DiamondRecharge:
                string type = GetTypeString(currentBuyMallItem.itemId);
                orderID = DateTimeHelper.GetTimeStamp();
                double price = Convert.ToDouble(currentBuyMallItem.price_Android_HK);
                double paycount = Convert.ToDouble(System.Text.RegularExpressions.Regex.Replace(labTipsBuy_Des.text, @"\D+", string.Empty));
                print(price + "asd" + paycount);
                // The charge request is reported before JudgeBuy, so it is sent even when the cap
                // check then refuses the purchase.
                TDGAVirtualCurrency.OnChargeRequest(orderID, labTipsBuy_Des.text, price, AppConst.currencyType, paycount, AppConst.paymentType);

                // If JudgeBuy fails (the cap would be exceeded, or the sku is unknown), k4002 is
                // shown and false is returned with no currency change.
                if (JudgeBuy(type) == false)
                {
                    {
                        UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k4002"), null);
                    }
                    Debug.LogWarning("Diamond or Gold was out of range ");
                    return false;
                }

                // A known sku shows the mask with k900043 and starts the store purchase. The
                // method returns true at once, and the granted goods arrive outside this method.
                if (type != string.Empty)
                {
                    panel_Mask.SetActive(true);
                    lab_mask.text = Localization.Get("k900043");
                    MonoSingleton<OpenIABHandler>.Instance.PurchaseProduct(type);
                    return true;
                }
                else
                {
                    Debug.LogWarning("The GetTypeString method is retun Empty, please check this method ");
                    return false;
                }
            case Mall.GroupType.None:
                break;


        }
        // Deduction runs for every group except DiamondRecharge; payAmount is cast to int and
        // subtracted, and None costs nothing.
        switch (currentBuyMallItem.buyType)
        {
            case Mall.TypeForBuy.Diamond:
                DataManager.I.currData.ChangeDiamond(-(int)currentBuyMallItem.payAmount);
                break;
            case Mall.TypeForBuy.Gold:
                DataManager.I.currData.ChangeGold(-(int)currentBuyMallItem.payAmount);
                break;
            default: break;
        }

        return true;
    }

    /// <summary>
    /// Adds the fixed amounts that the sku grants to the current balances and accepts only if the
    /// results stay at or under 9999999. Example for "fr_giftbag4": 9996000 diamonds plus 1640 plus
    /// 1788 gives 9999428, which is accepted. "fr_giftbag_3" also checks gold plus 100000. Any
    /// other string, including empty, returns false.
    /// </summary>
    private bool JudgeBuy(string type)
    {
        int diamond = DataManager.I.currData.GetDiamond(),
           gold = DataManager.I.currData.GetGold();
        switch (type)
        {
            case "fr_giftbag4":
                diamond += (1640 + 1788);
                if (9999999 >= diamond)
                    return true;
                return false;

            case "fr_giftbag_3":
                diamond += (8 + 2080);
                gold += 100000;
                if (9999999 >= diamond && 9999999 >= gold)
                    return true;
                return false;
             
            case "fr_giftbag_2":
                diamond += (8 + 1360);
                if (9999999 >= diamond)
                    return true;
                return false;
            case "fr_giftbag_1":
                diamond += (8 + 700);
                if (9999999 >= diamond)
                    return true;
                return false;

            case "fr_diamond_item1":
                diamond += 68;
                if (9999999 >= diamond)
                    return true;
                return false;

            case "fr_diamond_item2":
                diamond += 128;
                if (9999999 >= diamond)
                    return true;
                return false;

            case "fr_diamond_item3":
                diamond += 328;
                if (9999999 >= diamond)
                    return true;
                return false;
        }

        return false;
    }

    /// <summary>
    /// Maps exactly the seven hash ids 3074 to 3080 to sku strings. Any other id gives an empty
    /// string, which ConfirmBuyGoods refuses and GetDetail cannot match.
    /// </summary>
    private string GetTypeString(int hashId)
    {
        switch (hashId)
        {
            case 3074:
                return "fr_giftbag4";
            case 3075:
                return "fr_giftbag_3";
            case 3076:
                return "fr_giftbag_2";
            case 3077:
                return "fr_giftbag_1";
            case 3078:
                return "fr_diamond_item1";
            case 3079:
                return "fr_diamond_item2";
            case 3080:
                return "fr_diamond_item3";
                

        }

        return string.Empty;
    }
    /// <summary>
    /// show message list in awardspanel after buy
    /// </summary>
    /// <param name="callBack"></param>
    public void ShowAfterBuyToUseInMallPanel(Func<List<MallShowString>> callBack)
    {
        // Stores the list produced by callBack for the code that just called
        // ApplyUsingByMallPanel; callBack must not be null.
        mallShowList = callBack();
    }
    /// <summary>
    /// will use
    /// </summary>
    /// <param name="hashId"></param>
    public void AddItem(int hashId)
    {
        // Same reset-and-check pattern as the use path of the private overload, with one addition:
        // the charge for the static orderID is reported as successful. With no result list only
        // k4003 is shown, otherwise k4004 plus the awards panel.
        mallShowList = null;
        var item = MonoSingleton<ItemMgr>.Instance.GetItem(hashId);
        item.ApplyUsingByMallPanel();
        TDGAVirtualCurrency.OnChargeSuccess(orderID);
        if (mallShowList == null)
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k4003"), null);
        }
        else
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k4004"), delegate 
            {
                // An empty list passes the null check, so k4004 and the awards panel still appear
                // with nothing pushed.
                if (mallShowList.Count > 0)
                {
                    for (int i = 0; i < mallShowList.Count; i++)
                    {
                        ShowUITipsPanel(mallShowList[i].amount,mallShowList[i].icon,mallShowList[i].name);
                    }
                }
            });

            if (Panel_GetAwards.Instance == null)
            {
                GameUIControl.Instance.LoadUINoMaskNP(GameUIType.Panel_GetAwards, go =>
                {
                    go.GetComponent<Panel_GetAwards>().ShowCoroutine();
                });
            }
            else
            {
                Panel_GetAwards.Instance.ShowCoroutine();
            }
            
            
        }
        
    }
    /// <summary>
    /// if use item will not update database.
    /// </summary>
    /// <param name="hashId"></param>
    /// <param name="amount"></param>
    /// <param name="isUse"></param>
    private void AddItem(int hashId, int amount, bool isUse = false)
    {
        // With isUse set, the item is applied and its results are shown as in the public overload.
        // Otherwise the amount is added to an existing stack, or a new ItemData with this hash id
        // and amount is stored.
        if (isUse)
        {
            mallShowList = null;
            var item = MonoSingleton<ItemMgr>.Instance.GetItem(hashId);
            item.ApplyUsingByMallPanel();
            if (mallShowList == null)
            {
                {
                    UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k4003"), null);
                }
            }
            else
            {
                UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k4004"), delegate 
                {
                    for(int i = 0;i < mallShowList.Count;i++)
                    {
                        ShowUITipsPanel(mallShowList[i].amount,mallShowList[i].icon,mallShowList[i].name);
                    }
                });
                if (Panel_GetAwards.Instance == null)
                {
                    GameUIControl.Instance.LoadUINoMaskNP(GameUIType.Panel_GetAwards, go =>
                    {
                        go.GetComponent<Panel_GetAwards>().ShowCoroutine();
                    });
                }
                else
                {
                    Panel_GetAwards.Instance.ShowCoroutine();
                }
                
            }
        }
        else
        {
            if (DataManager.I.currData.HasItem(hashId))
            {
                DataManager.I.currData.UpdateItemAmount(hashId, amount);
            }
            else
            {
                var itemData = new ItemData();
                itemData.hashId = hashId;
                itemData.amount = amount;
                DataManager.I.currData.AddItem(itemData);
            }
        }
    }
    /// <summary>
    /// Package kinds used to pick the target type in AsPackage.
    /// </summary>
    public enum GoosType
    {
        GoldPackage,
        ExpPackage,
        SpecialTemperPackage,
        ExclusiveTemperPackage
    }

    /// <summary>
    /// Casts with "as", so an item of another type, or an unknown kind, yields null.
    /// </summary>
    private object AsPackage(Item item, GoosType type)
    {
        switch (type)
        {
            case GoosType.ExpPackage:
                return item as ExpPackage;
            case GoosType.GoldPackage:
                return item as GoldPackage;
            case GoosType.SpecialTemperPackage:
                return item as SpecialTemperPackage;
            case GoosType.ExclusiveTemperPackage:
                return item as ExclusiveTemperPackage;
            default:
                return null;
        }
    }

    #endregion

    #region mask
    /// <summary>
    /// Keeps the new details only when the list is non-null. The mask is hidden either way.
    /// </summary>
    public void QuerySuccess(List<SkuDetails> list)
    {
        if(list != null)
        {
            listDetail = list;
        }
        else
        {
            Debug.Log("Querry success, but SkuDetail list is null!");
        }
        panel_Mask.SetActive(false);
    }
    /// <summary>
    /// Hands the current details to callBack, then selects and shows the diamond-recharge tab. With
    /// a null callBack only the mask is hidden.
    /// </summary>
    public void QuerySuccess(Action<List<SkuDetails>> callBack)
    {
        if (callBack != null)
        {
            callBack(listDetail);

            currentBtn = btn_DiamondRecharge;
            ChangeColorForBtn(currentBtn);
            ShowPanel(Mall.GroupType.DiamondRecharge);
        }
        panel_Mask.SetActive(false);
    }
    /// <summary>
    /// A failed query hides every row, so the recharge tab stays empty until it is shown again.
    /// </summary>
    public void QueryLose()
    {
        Debug.LogWarning("Query lose");
        panel_Mask.SetActive(false);
        ClearAllSelectItem();

    }
    public void FailToBuy(string tips)
    {
         // The mask shows the text for 1.2 s through BuyTips, then CloseMask hides it.
         StartCoroutine(BuyTips(tips));
    }

    private IEnumerator BuyTips(string tips)
    {
        panel_Mask.SetActive(true);
        lab_mask.text = tips;
        yield return new WaitForSeconds(1.2f);
        CloseMask();

    }

    public void CloseMask()
    {
        panel_Mask.SetActive(false);
    }

#endregion
    #endregion

#region notifity the other panel

    /// <summary>
    /// Cheap-goods entry point: selectPan2 is shown, the cheap-goods tab is highlighted, and the
    /// money bar is turned on.
    /// </summary>
    public void Show()
    {
        selectPan1.SetActive(false);
        selectPan2.SetActive(true);

        selectPan3.SetActive(false);
        selectPan4.SetActive(false);
        currentBtn = btn_CheapGoods;
        ChangeColorForBtn(btn_CheapGoods);
        openbg = false;
        GameObject.Find("Panel_ComputationTime").SendMessage("activebg2");
        UISingleton<Panel_Money>.Instance.Show(true);
        ShowPanel(Mall.GroupType.CheapGoods);
    }
    //增加书籍
    public void ShowPanelSkillBook()
    {
        // Skill-book entry point: selectPan3 is shown and currentBtn becomes null.
        // ChangeColorForBtn is not called, so the tab sprites keep their previous look.
        selectPan1.SetActive(false);
        selectPan2.SetActive(false);
        selectPan3.SetActive(true);
        selectPan4.SetActive(false);
        currentBtn = null;
        openbg = false;
        GameObject.Find("Panel_ComputationTime").SendMessage("activebg2");
        UISingleton<Panel_Money>.Instance.Show(true);
        ShowPanel(Mall.GroupType.SkillBook);
    }
    //Diamond
    public void ShowPanelDiamondRecharge()
    {
        // Diamond-recharge entry point: currentBtn is set without recolouring, and the group is
        // shown in table 4.
        selectPan1.SetActive(false);
        selectPan2.SetActive(false);
        selectPan3.SetActive(false);
        selectPan4.SetActive(true);
        currentBtn = btn_DiamondRecharge;
        openbg = false;
        GameObject.Find("Panel_ComputationTime").SendMessage("activebg2");
        UISingleton<Panel_Money>.Instance.Show(true);
        ShowPanel(Mall.GroupType.DiamondRecharge);
    }

    /// <summary>
    /// 打开对应的panel
    /// </summary>
    /// <param name="type">具体那个Panel, 可以根据Mall.GroupType这个枚举找到</param>
    public void Show(Mall.GroupType type, bool isOpenThisInOtherPanel = false)
    {
       
        // SkillBook, DiamondRecharge and CheapGoods each go through their own entry method. Every
        // other group uses selectPan1 with the matching tab highlighted. None returns after
        // switching panels, with nothing filled.
        if (type == Mall.GroupType.SkillBook)
        {
            ShowPanelSkillBook();
            return;
        }
        else if (type == Mall.GroupType.DiamondRecharge)
        {
            ShowPanelDiamondRecharge();
            return;
        }
        else if (type == Mall.GroupType.CheapGoods)
        {
            Show();
            return;
        }

        selectPan1.SetActive(true);
        selectPan2.SetActive(false);
        selectPan3.SetActive(false);
        selectPan4.SetActive(false);

        switch (type)
        {
            case Mall.GroupType.Boutique:
                currentBtn = btn_SelectedExquisiteGoods;
                break;
            case Mall.GroupType.GiftPackage:
                currentBtn = btn_SuperGiftPackage;
                break;
            
            case Mall.GroupType.PreferentialActivities:
                currentBtn = btn_Selected4;
                break;
            
            case Mall.GroupType.Fuzhu:
                currentBtn = btn_Fuzhu;
                break;
            case Mall.GroupType.None:
                return;
        }
        ChangeColorForBtn(currentBtn);
        ShowPanel(type);
    }


    public void ShowInOtherPanel(Mall.GroupType type)
    {
        // Marks the mall as opened from another panel, so ClickClose leaves the money bar visible.
        isOpenThisInOtherPanel = true;
        Show(type, false);
    }

    /// <summary>
    /// Collects icon names in list order and skips null items, so after a null item the later names
    /// sit one index lower than their items.
    /// </summary>
    private List<string> GetItemIconName(List<Item> list)
    {
        var temp = new List<string>();
        string iconName;
        for (int i = 0, j = list.Count; i < j; i++)
        {
            var item = list[i];

            if(item != null)
            {
                iconName = item.database.icon;
                temp.Add(iconName);
            }
           
        }

        return temp;
    }

    /// <summary>
    /// Routes a group to its own row and name fields through SetPageList, then hands those same
    /// list objects back through the ref parameters. None leaves both parameters null.
    /// </summary>
    private bool SetItemList(Mall.GroupType selectType, ref List<UIMallItem> mallList, ref List<string> texs, List<Item> itemList)
    {
        bool isBreak = false;
        switch (selectType)
        {
            case Mall.GroupType.Boutique:
                isBreak = SetPageList(ref boutiqueList, itemList,ref boutiqueString);
                texs = boutiqueString;
                mallList = boutiqueList;
                break;
            case Mall.GroupType.CheapGoods:
                isBreak = SetPageList(ref cheapGoodsList, itemList, ref cheapGoodsString);
                texs = cheapGoodsString;
                mallList = cheapGoodsList;
                break;
            case Mall.GroupType.DiamondRecharge:
                isBreak = SetPageList(ref diamondRechargeList, itemList, ref diamondRechargeString);
                texs = diamondRechargeString;
                mallList = diamondRechargeList;
                break;
            case Mall.GroupType.GiftPackage:
                isBreak = SetPageList(ref giftPackagelist, itemList, ref giftPackageString);
                texs = giftPackageString;
                mallList = giftPackagelist;
                break;
            case Mall.GroupType.PreferentialActivities:
                
                isBreak = SetPageList(ref preferentialList, itemList, ref preferentialString);
                texs = preferentialString;
                mallList = preferentialList;
                break;
            case Mall.GroupType.SkillBook:
                
                isBreak = SetPageList(ref skillBookList, itemList, ref skillBookString);
                texs = skillBookString;
                mallList = skillBookList;
                break;
            case Mall.GroupType.Fuzhu:
                isBreak = SetPageList(ref fuzhuList, itemList, ref fuzhuString);
                texs = fuzhuString;
                mallList = fuzhuList;
                break;
            case Mall.GroupType.Card:
                isBreak = SetPageList(ref cardList, itemList, ref cardString);
                texs = cardString;
                mallList = cardList;
                break;
            case Mall.GroupType.None:
                break;
        }

        return isBreak;
    }

    /// <summary>
    /// Rows are created only when the row list is null or empty, sized to the item count at that
    /// moment. The names are rebuilt under the same condition. The returned flag reflects only the
    /// name check, because the second if overwrites the first result.
    /// </summary>
    private bool SetPageList(ref List<UIMallItem> mallItemList,List<Item> itemList,ref List<string> strList)
    {
        bool isBreak = false;

        if (mallItemList == null || mallItemList.Count == 0)
        {
            mallItemList = SetSelectItems(itemList.Count);
            isBreak = false;
        }
        else
        {
            isBreak = true;
        }

        if (strList == null || strList.Count == 0)
        {
            strList = GetItemIconName(itemList);
            isBreak = false;
        }
        else
        {
            isBreak = true;
        }

        return isBreak;
    }

    private void ShowPanel(Mall.GroupType type)
    {
        // The flag must be set before SetItemList, since SetSelectItems reads it to choose the
        // table for new rows.
        SetTableFalg(type);
        currentSelectType = type;
        ClearAllSelectItem();
        var itemList = MonoSingleton<MallManager>.Instance.GetItemsByGroup(type);
        
        List<string> texs = null;
        List<UIMallItem> mallList = null;

        SetItemList(type, ref mallList, ref texs, itemList);
        

        for (int i = 0; i < itemList.Count; i++)
        {
            // Non-recharge groups, and the recharge group when no store details exist, take their
            // prices from the Mall record. The recharge group with details takes prices from the
            // store.
            if ((type != Mall.GroupType.DiamondRecharge) || listDetail == null)
            {
                if (type == Mall.GroupType.DiamondRecharge)
                {

                    // With no store details, the recharge price is shown as "HK$" followed by
                    // price_Android_HK.
                    mallList[i].SetPayAmount("HK$" + MonoSingleton<MallManager>.Instance.GetMallByItemId(itemList[i].database.hashId).price_Android_HK);
                }
                else
                {
                    mallList[i].SetPayAmount(MonoSingleton<MallManager>.Instance.GetMallByItemId(itemList[i].database.hashId).payAmount);
                }

                mallList[i].SetItemDes(itemList[i].GetDesc());
                mallList[i].SetItemName(itemList[i].GetName());
                int number = MonoSingleton<MallManager>.Instance.GetMallByItemId(itemList[i].database.hashId).amount;
                // The bottom amount label is shown only for Mall amounts above 1.
                if (number > 1)
                {
                    mallList[i].SetDownLab(true, number);
                }
                else
                {
                    mallList[i].SetDownLab(false, number);
                }

                mallList[i].SetPayTypeIcon(MonoSingleton<MallManager>.Instance.GetMallByItemId(itemList[i].database.hashId).buyType);
                mallList[i].HashId = itemList[i].database.hashId;
                mallList[i].SetLabBuy(Localization.Get("k8231"));
            }
            else
            {
                // If any recharge item has no matching store detail, every row is hidden and the
                // method returns before the rows are shown or the table repositioned.
                var sd = GetDetail(itemList[i].database.hashId);
                if (sd != null)
                {

                    mallList[i].SetItemDes(itemList[i].GetDesc());
                    mallList[i].SetItemName(itemList[i].GetName());

                    // CNY shows "￥" plus PriceValue. HKD and TWD add "HK" or "NT" only when the
                    // store string lacks it, so "$68.00" becomes "HK$68.00". Other currencies show
                    // Price as given.
                    if (sd.CurrencyCode == "CNY")
                    {
                        mallList[i].SetPayAmount("￥" + sd.PriceValue);
                    }
                    else if (sd.CurrencyCode == "HKD")
                    {
                        if (sd.Price.Contains("HK"))
                        {
                            mallList[i].SetPayAmount(sd.Price);
                        }
                        else
                        {
                            mallList[i].SetPayAmount("HK" + sd.Price);
                        }
                    }
                    else if (sd.CurrencyCode == "TWD")
                    {
                        if (sd.Price.Contains("NT"))
                        {
                            mallList[i].SetPayAmount(sd.Price);
                        }
                        else
                        {
                            mallList[i].SetPayAmount("NT" + sd.Price);
                        }
                    }
                    else
                    {
                        mallList[i].SetPayAmount(sd.Price);
                    }

                    mallList[i].SetPayTypeIcon(MonoSingleton<MallManager>.Instance.GetMallByItemId(itemList[i].database.hashId).buyType);
                    mallList[i].HashId = itemList[i].database.hashId;
                    mallList[i].SetLabBuy(Localization.Get("k8231"));
                }
                else
                {
                    ClearAllSelectItem();
                    return;
                }
            }

            // The icon is taken from the name list at the same index, which relies on the two
            // lists lining up.
            mallList[i].SetIconToSp(texs[i]);
        }

        // Every row of the group is shown, including rows beyond the current item count if the
        // group once had more items.
        for (int i = 0; i < mallList.Count; i++)
        {
            mallList[i].gameObject.SetActive(true);
        }


        RepositionTable();
    }

    /// <summary>
    /// CheapGoods and Card use table 2, SkillBook table 3, DiamondRecharge table 4, and every other
    /// group table 1.
    /// </summary>
    private void SetTableFalg(Mall.GroupType type)
    {
        tableFlag = 1;
        if (type == Mall.GroupType.CheapGoods || type == Mall.GroupType.Card)
        {
            tableFlag = 2;
        }
        else if (type == Mall.GroupType.SkillBook)
        {
            tableFlag = 3;
        }
        else if (type == Mall.GroupType.DiamondRecharge)
        {
            tableFlag = 4;
        }
    }

    private void RepositionTable()
    {
        // Resets the scroll position before repositioning, so each group opens at the top of its
        // table.
        switch (tableFlag)
        {
            case 1:
                scrollView.ResetPosition();
                item_table.Reposition();
                break;
            case 2:
                scrollView2.ResetPosition();
                item_table2.Reposition();
                break;
            case 3:
                scrollView3.ResetPosition();
                item_table3.Reposition();
                break;
            case 4:
                scrollView4.ResetPosition();
                item_table4.Reposition();
                break;
            default: break;
        }
    }

    /// <summary>
    /// Looks up the store detail whose sku, trimmed, equals the trimmed sku for this hash id; null
    /// when there are no details or no match.
    /// </summary>
    private SkuDetails GetDetail(int hashid)
    {
        var typeStr = GetTypeString(hashid);

        if ((listDetail == null) || listDetail.Count == 0)
            return null;

        for (int i = listDetail.Count, j = 0; j < i; j++)
        {
            if (listDetail[j].Sku.Trim() == typeStr.Trim())
            {
                return listDetail[j];
            }
        }

        return null;
    }
    #endregion

    /// <summary>
    /// Clones the row prefab count times under the table chosen by tableFlag and hooks each buy
    /// button to ClickBuy. A flag outside 1 to 4 returns an empty list.
    /// </summary>
    private List<UIMallItem> SetSelectItems(int count)
    {
        var temp = new List<UIMallItem>();
        MyUITable table = null;
        switch (tableFlag)
        {
            case 1:
                table = item_table;
                break;
            case 2:
                table = item_table2;
                break;
            case 3:
                table = item_table3;
                break;
            case 4:
                table = item_table4;
                break;
            default: break;
        }

        if (table != null)
        {
            for (int i = 0; i < count; i++)
            {
                temp.Add(NGUITools.AddChild(table.gameObject, prefab).GetComponent<UIMallItem>());
                UIEventListener.Get(temp[i].btn_buy).onClick = ClickBuy;
            }
        }


        return temp;
    }

    private void ClickBuy(GameObject go)
    {
        am.ClickPlay(SoundType.Click);
        UIMallItem temp = null;
        // The pressed button is matched against the row list of the group on show, then the Mall
        // record is found by the row item's hash id.
        switch (currentSelectType)
        {
            case Mall.GroupType.Boutique:
                currentBuyMallItem = MonoSingleton<MallManager>.Instance.GetMallByItemId(GetClickItem(go, boutiqueList).GetItem().database.hashId);
                break;
            case Mall.GroupType.CheapGoods:
                currentBuyMallItem = MonoSingleton<MallManager>.Instance.GetMallByItemId(GetClickItem(go, cheapGoodsList).GetItem().database.hashId);
                break;
            case Mall.GroupType.DiamondRecharge:
                currentBuyMallItem = MonoSingleton<MallManager>.Instance.GetMallByItemId(GetClickItem(go, diamondRechargeList).GetItem().database.hashId);
                break;
            case Mall.GroupType.GiftPackage:
                currentBuyMallItem = MonoSingleton<MallManager>.Instance.GetMallByItemId(GetClickItem(go, giftPackagelist).GetItem().database.hashId);
                break;
            case Mall.GroupType.PreferentialActivities:
                currentBuyMallItem = MonoSingleton<MallManager>.Instance.GetMallByItemId(GetClickItem(go, preferentialList).GetItem().database.hashId);
                break;
            case Mall.GroupType.SkillBook:
                currentBuyMallItem = MonoSingleton<MallManager>.Instance.GetMallByItemId(GetClickItem(go, skillBookList).GetItem().database.hashId);
                break;
            case Mall.GroupType.Fuzhu:
                currentBuyMallItem = MonoSingleton<MallManager>.Instance.GetMallByItemId(GetClickItem(go, fuzhuList).GetItem().database.hashId);
                break;
            case Mall.GroupType.Card:
                currentBuyMallItem = MonoSingleton<MallManager>.Instance.GetMallByItemId(GetClickItem(go, cardList).GetItem().database.hashId);
                break;
            case Mall.GroupType.None:
                currentBuyMallItem = null;
                break;
        }

        // Diamond and gold items open the dialog only if the balance covers payAmount, otherwise
        // the shortage tip is shown and recorded for ClickTipsConfirm. A None buy type always
        // opens the dialog.
        if (currentBuyMallItem != null)
        {
            temp = go.GetComponentInParent<UIMallItem>();
            if (currentBuyMallItem.buyType == Mall.TypeForBuy.Diamond)
            {
                if (DataManager.I.currData.GetDiamond() >= currentBuyMallItem.payAmount)
                {
                    ShowPanel_Buy(currentBuyMallItem, temp);
                }
                else
                {
                    ShowUITipsPanel(Localization.Get("k8229"));
                    notEnough = NotEnoughType.Diamond;
                }
            }
            else if (currentBuyMallItem.buyType == Mall.TypeForBuy.Gold)
            {
                if (DataManager.I.currData.GetGold() >= currentBuyMallItem.payAmount)
                {
                    ShowPanel_Buy(currentBuyMallItem, temp);
                }
                else
                {
                    ShowUITipsPanel(Localization.Get("k8230"));
                    notEnough = NotEnoughType.Gold;
                }
            }
            else if (currentBuyMallItem.buyType == Mall.TypeForBuy.None)
            {
                ShowPanel_Buy(currentBuyMallItem, temp);
            }
        }

    }

    /// <summary>
    /// 展示购买的充值对话框
    /// </summary>
    /// <param name="currentMall"></param>
    /// <param name="mallItem"></param>
    private void ShowPanel_Buy(Mall currentMall, UIMallItem mallItem)
    {
       
        // Every widget is first reset to the default visible layout, then a layout is chosen. A
        // None buy type shows only the diamond label. GiftPackage hides the owned count. Every
        // other case shows the full layout.
        lab_x.gameObject.SetActive(true);
        labTipBuy_payCount.gameObject.SetActive(true);
        sp_payIcon.gameObject.SetActive(true);
        lab_DiamondBuy.gameObject.SetActive(false);
        tipsPanel_Buy.SetActive(true);
        labTipsBuy_Name.text = currentMall.GetItem().GetName();
        labTipsBuy_Des.transform.parent.parent.GetComponent<UIScrollView>().ResetPosition();
        // The description gets a bold k8268 header; ConfirmBuyGoods later extracts the diamond
        // count from this same label text.
        labTipsBuy_Des.text = "[b]" + Localization.Get("k8268") + "[/b]" + "\n" + currentMall.GetItem().GetDescInfo();

        if (currentMall.buyType == Mall.TypeForBuy.None)
        {
            lab_num.gameObject.SetActive(false);
            lab_DiamondBuy.gameObject.SetActive(true);
            labTipBuy_payCount.gameObject.SetActive(false);
            sp_payIcon.gameObject.SetActive(false);
            lab_x.gameObject.SetActive(false);
        }
        else if (currentMall.group == Mall.GroupType.GiftPackage)
        {
            lab_num.gameObject.SetActive(false);
            lab_DiamondBuy.gameObject.SetActive(false);
            labTipBuy_payCount.gameObject.SetActive(true);
            sp_payIcon.gameObject.SetActive(true);
            lab_x.gameObject.SetActive(true);
        }
        else
        {

            lab_num.gameObject.SetActive(true);
            lab_DiamondBuy.gameObject.SetActive(false);
            labTipBuy_payCount.gameObject.SetActive(true);
            sp_payIcon.gameObject.SetActive(true);
            lab_x.gameObject.SetActive(true);
        }

        // The diamond label copies the row's lab_forDiamond text, and the icons come from the row
        // that was clicked.
        lab_DiamondBuy.text = mallItem.lab_forDiamond.text;
        labTipBuy_payCount.text = currentMall.payAmount.ToString();
        sp_BuyGoodsIcon.spriteName = mallItem.GetIconName();
        sp_payIcon.spriteName = mallItem.GetPayTypeIcon();
        lab_num.text = DataManager.I.currData.GetItemAmount(currentMall.itemId).ToString();
        //当前数量大于1时显示x和数量
        lab_down.gameObject.SetActive((currentMall.amount > 1) ? true : false);
        lab_down.text = currentMall.amount.ToString();
    }

    /// <summary>
    /// 展示购买的充值对话框
    /// </summary>
    private void ShowPanel_Buy(SkuDetails sd, UIMallItem mallItem)
    {
        // Store-detail layout: title, description and price come straight from the SkuDetails
        // entry.
        lab_x.gameObject.SetActive(true);
        labTipBuy_payCount.gameObject.SetActive(true);
        sp_payIcon.gameObject.SetActive(true);
        lab_DiamondBuy.gameObject.SetActive(false);
        tipsPanel_Buy.SetActive(true);
        labTipsBuy_Name.text = sd.Title;
        labTipsBuy_Des.text = sd.Description;
        labTipBuy_payCount.text = sd.Price;
        sp_BuyGoodsIcon.spriteName = mallItem.GetIconName();
        sp_payIcon.spriteName = mallItem.GetPayTypeIcon();
    }
    /// <summary>
    /// 关闭购买充值对话框
    /// </summary>
    private void ClosePanel_Buy()
    {
        // Closing blanks every text and sprite so that the next opening starts empty.
        tipsPanel_Buy.SetActive(false);
        labTipsBuy_Name.text = string.Empty;
        labTipsBuy_Des.text = string.Empty;
        labTipBuy_payCount.text = string.Empty;
        sp_BuyGoodsIcon.spriteName = string.Empty;
        sp_payIcon.spriteName = string.Empty;
    }

    /// <summary>
    /// Matches the pressed button by reference against each row's btn_buy; null when no row owns
    /// it.
    /// </summary>
    private UIMallItem GetClickItem(GameObject currentBtn, List<UIMallItem> mallList)
    {
        for (int i = 0; i < mallList.Count; i++)
        {
            if (mallList[i].btn_buy == currentBtn)
            {
                return mallList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// When Countdown.setBtn is true, every preferential buy button gets sprite "bp- (6)" and an
    /// enabled collider. Otherwise each gets "226" with its collider disabled. The preferential
    /// rows must already exist.
    /// </summary>
    public void setClickItem()
    {
        if (Countdown.setBtn)
        {
            for (int i = 0; i < preferentialList.Count; i++)
            {

                preferentialList[i].btn_buy.GetComponent<UISprite>().spriteName = "bp- (6)";
                preferentialList[i].btn_buy.GetComponent<Collider>().enabled = true;
            }
        }
        else
        {
            for (int i = 0; i < preferentialList.Count; i++)
            {
                preferentialList[i].btn_buy.GetComponent<UISprite>().spriteName = "226";
                preferentialList[i].btn_buy.GetComponent<Collider>().enabled = false;
            }
        }
    }

    private void ClickClose(GameObject go)
    {
        am.ClickPlay(SoundType.Click);
        openbg = false;
        // Close resets state first, then the panel is removed, the money bar is hidden unless the
        // mall was opened from another panel, and the one-shot fold request is honoured.
        Close();

        GameUIControl.Instance.DeletePanel(gameObject);
        if (UISingleton<Panel_Money>.Instance != null && !isOpenThisInOtherPanel)
        {
            UISingleton<Panel_Money>.Instance.Show(false);
        }

        if (showMainPageWhenClose)
        {
            showMainPageWhenClose = false;
            if (Panel_Main.Instance != null)
                Panel_Main.Instance.TryFolding(true);
        }

        // The copy-boss tutorial plays only when both the first-entry and copy-boss flags are set.
        // The copy-boss flag is then cleared and control is given back.
        if(DataManager.I.currData.isTheFirstEnterFuben&&DataManager.I.currData.isOpenCopyBossPanel)
        {
            GameUIControl.Instance.LoadUIToPoolNP(GameUIType.Panel_tutorial_CopyBoss, gg => { 
                gg.GetComponent<Panel_tutorial_Copyboss>().PlayTutorial(); });
        }
        if (DataManager.I.currData.isOpenCopyBossPanel)
        {
            DataManager.I.currData.isOpenCopyBossPanel=false;
            GameUIControl.Instance.AllowControl();
        }
    }

    /// <summary>
    /// Finds a row by HashId in the group's row list; null for None, for a list not yet created, or
    /// when no row matches.
    /// </summary>
    public UIMallItem GetMallItem(int hashId, Mall.GroupType type)
    {
        List<UIMallItem> list = null;
        switch (type)
        {
            case Mall.GroupType.Boutique:
                list = boutiqueList;
                break;
            case Mall.GroupType.CheapGoods:
                list = cheapGoodsList;
                break;
            case Mall.GroupType.DiamondRecharge:
                list = diamondRechargeList;
                break;
            case Mall.GroupType.GiftPackage:
                list = giftPackagelist;
                break;
            case Mall.GroupType.PreferentialActivities:
                list = preferentialList;
                break;
            case Mall.GroupType.SkillBook:
                list = skillBookList;
                break;
            case Mall.GroupType.Fuzhu:
                list = fuzhuList;
                break;
            case Mall.GroupType.Card:
                list = cardList;
                break;
            default: break;
        }

        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].HashId == hashId)
                {
                    return list[i];
                }
            }
        }
        return null;
    }

    private void Close()
    {
        // Resets purchase state, hides the panel and unloads the icon texture group. Instance and
        // the name lists are cleared, while the row lists are kept for reuse.
        DataManager.I.currData.isOpenMallInOtherPanel = false;
        currentBuyMallItem = null;
        isOpenThisInOtherPanel = false;
        notEnough = NotEnoughType.None;
        rootPanel.SetActive(false);
        tipsPanel.SetActive(false);
        if (ResourceMgr<Texture , TextureMgr>.Instance != null)
        ResourceMgr<Texture, TextureMgr>.Instance.UnLoad(IconGroupId);
        
        Instance = null;
        giftPackageString = null;
        cheapGoodsString = null;
        diamondRechargeString = null;
        boutiqueString = null;
        preferentialString = null;
        skillBookString = null;
        fuzhuString = null;
        cardString = null;

    }
    public enum NotEnoughType
    {
        None,
        Diamond,
        Gold,
    }


    /// <summary>
    /// Static order id of the last charge request; AddItem(int) reports success against whichever
    /// id was set last.
    /// </summary>
    public static string orderID;

}
