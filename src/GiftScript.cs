/*
 * Drives a gift panel with three tabs, for gift IDs 1000, 1001 and 1002. Start sends a welfare
 * config request and starts a five-second timeout. OnGetWelfareConfigRes loads the item lists into
 * mgr. When the server version changed, it also clears claims for configs flagged for reset, then
 * calls Init, which wires the tab buttons and opens tab 1000. btnGetGift stores the chosen giftId
 * and sets the claim button and item slots from mgr and the claimed list gd.GiftID. ClickBtn then
 * grants items, sends the player to the mall, or for 1001 starts a purchase that Gift1001a
 * completes.
 */
using gprotocol;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GiftScript : MonoBehaviour
{
    public ativeIndata data;
    private ativeMgrdata mgr;
    /// <summary>
    /// Static flag that Gift1001a polls every frame; nothing in this class sets it true, and
    /// Gift1001a sets it back to false after granting the reward.
    /// </summary>
    public static bool gift1001=false;
    public List<GameObject> Border;
    public List<UISprite> iconList;
    public List<UILabel> lb;
    private GameData gd;
    private PokemonDataInDB pokemonInDb;
    public UIAtlas atlasa;
    public UIAtlas atlasa2;
    public UISprite ShowIcon;
    public UILabel Shownamelab;
    public UILabel ShowNumlab;
    public UILabel ShowNote; 
    public UILabel tipsLb;
    public GameObject show;
    public GameObject bg;
    /// <summary>
    /// Gift tab currently shown, 1000, 1001 or 1002; the claim button, item slots and detail popup
    /// all read mgr data by this ID.
    /// </summary>
    private int giftId;
    public GameObject btn;
    public GameObject ColiderBg;
    public List<GameObject> button;
    public UILabel timelabel;
    public static string nowTime;
    /// <summary>
    /// Length in days of the gift 1000 window, added to the stored start time in GetTime.
    /// </summary>
    public int day;
    /// <summary>
    /// Seconds left in the gift 1000 window: 0 until GetTime computes it, positive while counting
    /// down, negative once expired.
    /// </summary>
    private int CountDonwEndTime;
    private int hours;
    private int min;
    private int seconds;
    private int CountDonwDays;
    /// <summary>
    /// Accumulates frame time so Update ticks the countdown once per whole second.
    /// </summary>
    private float time;
    public GameObject mask;
    public UILabel mask_label;
    public GameObject activity;
    public GameObject netLoading;
    private bool isNeting = false;


    /// <summary>
    /// The callback is registered before the request is sent so the reply has a handler;
    /// CountDown(5) is the timeout that OnGetWelfareConfigRes cancels with StopAllCoroutines.
    /// </summary>
    private void Start()
    {
        gd = DataManager.I.currData;
        NetworkManager.Instance.registerCallback<GetWelfareConfigRes>((int)ProtoCode.A2C_GetWelfareConfig_RES, OnGetWelfareConfigRes);
        GetWelfareConfigReq req = new GetWelfareConfigReq();
        NetBundle nb = new NetBundle();
        nb.protocol = req;
        nb.protocolId = (int)ProtoCode.C2A_GetWelfareConfig_REQ;
        NetworkManager.Instance.SendMessage(nb);
        StartCoroutine(CountDown(5));

    }

    private void Update()
    {
        // time grows only while a positive countdown exists, and subtracting 1 below keeps any
        // leftover fraction, so ticks stay one second apart.
        if (CountDonwEndTime > 0)
        {
            time += Time.deltaTime;
        }
        // Ticks need CurrdataClick to be OneClick, which GetTime sets when it is empty. Example:
        // 90061 ticks to 90060, giving hours 25, min 1501 - 1500 = 1, seconds 0, days 1, so the
        // label shows 1 day, 1 hour, 1 minute, 0 seconds.
        if (gd.CurrdataClick == "OneClick" && CountDonwEndTime > 0 && time>=1)
        {
            CountDonwEndTime = CountDonwEndTime > 1 ? CountDonwEndTime - 1 : -1; //倒计时走完即过期（0 表示尚未取得时间）
            hours = CountDonwEndTime / 3600;
            min = CountDonwEndTime / 60 - hours * 60;
            seconds = CountDonwEndTime % 60;
            CountDonwDays = hours / 24;
            timelabel.text = string.Format(Localization.Get("k900083"), CountDonwDays, hours - 24 * CountDonwDays, min, seconds);
            time -= 1;
        }
        // Once expired, the gift 1000 claim button is disabled and greyed; this repeats every
        // frame while that tab is shown.
        if (CountDonwEndTime < 0)
        {
            if (giftId == 1000)
            {
                btn.GetComponent<UISprite>().spriteName = "431";
                timelabel.text = "[000000]" + Localization.Get("k900042") + "[-]";
                transform.Find("root/Container/Sprite/btns/btn1/gantanhao").gameObject.SetActive(false);
                btn.GetComponent<BoxCollider>().enabled = false;
            }
        }

    }
    /// <summary>
    /// Hides the activity content, shows the loading view again and removes the callback registered
    /// in Start.
    /// </summary>
    private void OnDestroy()
    {
        activity.SetActive(false);
        netLoading.SetActive(true);
        NetworkManager.Instance.unRegisterCallback<GetWelfareConfigRes>((int)ProtoCode.A2C_GetWelfareConfig_RES, OnGetWelfareConfigRes);
        
    }
    /// <summary>
    /// The first call only stores the fetched timestamp, minus its first two characters, as the
    /// gift 1000 start time; any later call computes the remaining seconds from it.
    /// </summary>
    private void GetTime()
    {
        if (gd.CurrdataClick == "")
        {
            gd.CurrdataClick = "OneClick";
        }

        DateTimeHelper.GetTimeStamp((ba) =>
        {
            if (ba != null)
            {
                if (gd.CurrdataTime == "")
                {
                    gd.CurrdataTime = ba.Substring(2);
                }
                else
                {
                    // Appending 0000 multiplies each value by 10,000, and TimeSpan reads the
                    // result as 100-nanosecond ticks, so the digits are treated as milliseconds.
                    // Example: day 7 gives 604,800,000 ms, that is 6,048,000,000,000 ticks, and
                    // with start equal to now the countdown is 604,800 seconds. An end already
                    // passed gives a negative count, which Update treats as expired.
                    nowTime = ba.Substring(2) + "0000";
                    long day2ms = 24L * 60 * 60 * 1000 * day;
                    long day2msLong = long.Parse(day2ms.ToString() + "0000");
                    long endTime = long.Parse(gd.CurrdataTime + "0000") + day2msLong;
                    long nowTs = long.Parse(nowTime);
                    TimeSpan nowTspan = new TimeSpan(nowTs);
                    TimeSpan endTpan = new TimeSpan(endTime);
                    CountDonwEndTime = (int)endTpan.Subtract(nowTspan).TotalSeconds;
                }
            }
        });
    }

    /// <summary>
    /// Only wired by Init, after mgr is set from the welfare reply. Each tab closes the item popup,
    /// sets giftId and the tips text, then makes the claim button claimed when giftId is in
    /// gd.GiftID and claimable otherwise. Tab 1000 also needs gd.recharged; without it the button
    /// shows k900078, and ClickBtn answers that state by opening the mall.
    /// </summary>
    public void btnGetGift(GameObject go)
    {
        show.SetActive(false);
        bg.SetActive(false);
        if (SelectButton(go).name == button[0].name)
        {
            giftId = 1000;
            tipsLb.text = Localization.Get("k900061");
            timelabel.gameObject.SetActive(true);
            if (gd.recharged == true)
            {
                timelabel.gameObject.SetActive(false);
                if (gd.GiftID.Count == 0)
                {
                    GOLingqu("k900079");
                }
                // Non-matching entries set the claimable state, but a later match overwrites it
                // and breaks, so the result depends only on whether giftId is anywhere in the
                // list.
                for (int i = 0; i < gd.GiftID.Count; i++)
                {
                    if (gd.GiftID[i] == giftId)
                    {
                        btn.GetComponent<UISprite>().spriteName = "431";
                        btn.GetComponent<BoxCollider>().enabled = false;
                        btn.transform.Find("Label").GetComponent<UILabel>().text = Localization.Get("k900084");
                        break;
                    }
                    else
                    {
                        GOLingqu("k900079");
                    }
                    
                }
            }
            else
            {
                GOLingqu("k900078"); 
            }
        }
        else if (SelectButton(go).name == button[1].name)
        {
            giftId = 1001;
            timelabel.gameObject.SetActive(false);
            tipsLb.text = Localization.Get("k6163");
            if (gd.GiftID.Count == 0)
            {
                GOLingqu("k4036");
            }
            for (int i = 0; i < gd.GiftID.Count; i++)
            {
                if (gd.GiftID[i] == giftId)
                {
                    CloseGO(btn);
                    break;
                }
                else
                {
                    GOLingqu("k4036");
                }
            }
        }
        else if (SelectButton(go).name == button[2].name)
        {
            giftId = 1002;
            timelabel.gameObject.SetActive(false);
            tipsLb.text = Localization.Get("k6164");
            if (gd.GiftID.Count == 0)
            {
                GOLingqu("k900079");
            }
            for (int i = 0; i < gd.GiftID.Count; i++)
            {
                if (gd.GiftID[i] == giftId)
                {
                    CloseGO(btn);
                    break;
                }
                else
                {
                    GOLingqu("k900079");
                }
            }
        }
        data = mgr.GetInData(giftId);
        
        // Item slots start at index 4; a zero item ID in mgr's list for this gift hides that slot,
        // otherwise its icon comes from ItemMgr and its amount from mgr.
        for (int i = 4; i < iconList.Count; i++)
        {
            if (mgr.GetItemID(giftId)[i] != 0)
            {
                iconList[i].transform.parent.gameObject.SetActive(true);
                iconList[i].spriteName = ItemMgr.Instance.GetItem(mgr.GetItemID(giftId)[i]).database.icon;
                lb[i].text = mgr.GetItemAmount(giftId)[i].ToString();
            }
            else
            {
                iconList[i].transform.parent.gameObject.SetActive(false);
            }
        }
        for (int i = 4; i < iconList.Count; i++)
        {
            UIEventListener.Get((iconList[i].gameObject)).onClick = ClickIcon;
        }
        UIEventListener.Get(btn).onClick = ClickBtn;
        // Clicking the background also goes through ClickIcon, which closes the detail popup
        // unless the object is named Icon.
        UIEventListener.Get(ColiderBg).onClick = ClickIcon;
    }

    /// <summary>
    /// 返回当前点击的UI
    /// </summary>
    public GameObject SelectButton(GameObject clicked)
    {
        // Buttons are matched by name, so each tab button needs a distinct name and children named
        // selected and idle; the clicked object is returned unchanged.
        for (int i = 0; i < button.Count; i++)
        {
            if (clicked.name == button[i].name)
            {
                clicked.transform.Find("selected").gameObject.SetActive(true);
                clicked.transform.Find("idle").gameObject.SetActive(false);
            }
            else
            {
                button[i].transform.Find("selected").gameObject.SetActive(false);
                button[i].transform.Find("idle").gameObject.SetActive(true);
            }
        }
        return clicked;
    }

    /// <summary>
    /// Opens the detail popup for the slot whose icon was clicked; the number shown is what the
    /// player holds (gd.GetItemAmount), not the gift amount shown in the slot.
    /// </summary>
    public void ClickIcon(GameObject go)
    {
        if (go.name != "Icon")
        {
            show.SetActive(false);
            bg.SetActive(false);
            return;
        }      
        show.SetActive(true);
        bg.SetActive(true);
        for (int i = 4; i < iconList.Count; i++)
        {
            if (go == iconList[i].gameObject)
            {
                ShowIcon.spriteName = ItemMgr.Instance.GetItem(mgr.GetItemID(giftId)[i]).database.icon;
                Shownamelab.text = Localization.Get(ItemMgr.Instance.GetItem(mgr.GetItemID(giftId)[i]).database.nameKey);
                ShowNumlab.text = gd.GetItemAmount(mgr.GetItemID(giftId)[i], false).ToString();
                ShowNote.text =Localization.Get(ItemMgr.Instance.GetItem(mgr.GetItemID(giftId)[i]).database.descKey);
            }
        }
    }

    /// <summary>
    /// Gift 1000 without a recharge opens the mall on the diamond recharge group and deletes this
    /// panel instead of granting. Gift 1001 starts a store purchase behind the mask and leaves the
    /// grant to Gift1001a. Otherwise each non-empty slot from index 4 is added to the player's
    /// items with an award popup. The gift ID is then recorded in gd.GiftID, the clicked button is
    /// marked claimed and its tab's gantanhao hidden.
    /// </summary>
    public void ClickBtn(GameObject go)
    {

        if (giftId == 1000 && gd.recharged == false)
        {
            GameUIControl.Instance.LoadUINP(GameUIType.panel_Mall, (bb) =>
            {
                UISingleton<Panel_Money>.Instance.Show(true, 0f);
                Panel_Mall.Instance.Show(Mall.GroupType.DiamondRecharge, false);
            });
            btn.transform.Find("Label").GetComponent<UILabel>().text = Localization.Get("k900078");
            GameUIControl.Instance.DeletePanel(gameObject.transform.gameObject);
            return;
        }
            
        if (go.name != "Icon")
        {
            show.SetActive(false);
            bg.SetActive(false);
        }
        if (giftId == 1001)
        {
            mask.SetActive(true);
            mask_label.text = Localization.Get("k900043");
            MonoSingleton<OpenIABHandler>.Instance.PurchaseProduct("fr_diamond_item4");
            StartCoroutine("Gift1001a");
        }
        else
        {
            for (int i = 4; i < iconList.Count; i++)
            {
                if (mgr.GetItemID(giftId)[i] != 0)
                {
                    gd.UpdateItemAmount(mgr.GetItemID(giftId)[i], mgr.GetItemAmount(giftId)[i]);
                    Panel_GetAwards.Instance.Show(mgr.GetItemAmount(giftId)[i], iconList[i].spriteName, ItemMgr.Instance.GetItem(mgr.GetItemID(giftId)[i]).GetName(), null);
                }
            }
            if (giftId == 1000)
            {
                gd.GiftID.Add(1000);
                CloseGO(go);
                transform.Find("root/Container/Sprite/btns/btn1/gantanhao").gameObject.SetActive(false);
            }
            else if (giftId == 1002)
            {
                gd.GiftID.Add(1002);
                CloseGO(go);
                transform.Find("root/Container/Sprite/btns/btn3/gantanhao").gameObject.SetActive(false);
            }
        }
        
            
    }
    /// <summary>
    /// Waits frame by frame until gift1001 turns true. Then it grants the slot items plus 50000
    /// gold and 100000 exp2, records 1001 as claimed and saves through DataManager. Last, it marks
    /// the player as recharged and clears the flag so the next purchase waits again.
    /// </summary>
    IEnumerator Gift1001a()
    {
        while (!gift1001)
        {
            yield return null;
        }
        mask.SetActive(false);
        for (int i = 4; i < iconList.Count; i++)
        {
            if (mgr.GetItemID(giftId)[i] != 0)
            {
                gd.UpdateItemAmount(mgr.GetItemID(giftId)[i], mgr.GetItemAmount(giftId)[i]);
                Panel_GetAwards.Instance.Show(mgr.GetItemAmount(giftId)[i], iconList[i].spriteName, ItemMgr.Instance.GetItem(mgr.GetItemID(giftId)[i]).GetName(), null);
            }
        }
        gd.GiftID.Add(1001);
        gd.ChangeGold(50000);
        gd.exp2 += 100000;
        gd.Compensation = true;
        CloseGO(btn);
        transform.Find("root/Container/Sprite/btns/btn2/gantanhao").gameObject.SetActive(false);
        DataManager.I.TrySaveGameData(null);
        gd.recharged = true;
        gift1001 = false;
    }

    /// <summary>
    /// 按钮已领取
    /// </summary>
    private void CloseGO(GameObject go)
    {
        // Expects UISprite and BoxCollider on the button and a child named Label; disabling the
        // collider stops further clicks.
        go.GetComponent<UISprite>().spriteName = "431";
        go.transform.Find("Label").GetComponent<UILabel>().text = Localization.Get("k900084");
        go.GetComponent<BoxCollider>().enabled = false;
    }

    /// <summary>
    /// 按钮可领取
    /// </summary>
    private void GOLingqu(string str)
    {
        // str is a Localization key; enabling the collider makes the button clickable again after
        // CloseGO.
        btn.GetComponent<UISprite>().spriteName = "43";
        btn.transform.Find("Label").GetComponent<UILabel>().text = Localization.Get(str);
        btn.GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// Shows the given text on the mask for 1.2 seconds through BuyTips.
    /// </summary>
    public void FailToBuy(string tips)
    {
        StartCoroutine(BuyTips(tips));
    }

    /// <summary>
    /// 购买失败提示
    /// </summary>
    private IEnumerator BuyTips(string tips)
    {
        mask.SetActive(true);
        mask_label.text = tips;
        yield return new WaitForSeconds(1.2f);
        CloseMask();
    }

    public void CloseMask()
    {
        mask.SetActive(false);
    }

    /// <summary>
    /// ret 0 means success, and StopAllCoroutines cancels the CountDown timeout. When the server
    /// version matches gd.giftVersion the saved claims stand. Otherwise the new version is stored,
    /// and a reset flag on configs[0], [1] or [2] removes gift 1000, 1001 or 1002 from gd.GiftID.
    /// Resetting the first also clears gd.recharged and restarts the gift 1000 window from a
    /// freshly fetched timestamp, which arrives asynchronously.
    /// </summary>
    private void OnGetWelfareConfigRes( GetWelfareConfigRes res)
    {
        Debug.Log("FULI："+res.ret);
        if (res.ret == 0)
        {
            StopAllCoroutines();
            mgr = GetComponent<ativeMgrdata>();
            mgr.InitList();
            for (int i = 0; i < res.configs.Count; i++)
            {
                MonoSingleton<ativeMgrdata>.Instance.RefenshList(res.configs[i].id, res.configs[i].pokemonIds, res.configs[i].items);
            }
            if (gd.giftVersion == res.version)
            {
                Init();
                print(gd.giftVersion + "==");
                return;
            }
            else
            {
                gd.giftVersion = res.version;
                if (res.configs[0].isReset)
                {
                    gd.recharged = false;
                    DateTimeHelper.GetTimeStamp((ba) =>
                    {
                        if (ba != null)
                        {
                            gd.CurrdataTime = ba.Substring(2);
                        }
                    });
                    if (gd.GiftID.Contains(1000))
                    {
                        gd.GiftID.Remove(1000);
                    }
                }
                if (res.configs[1].isReset)
                {
                    if (gd.GiftID.Contains(1001))
                    {
                        gd.GiftID.Remove(1001);
                    }
                }
                if (res.configs[2].isReset)
                {
                    if (gd.GiftID.Contains(1002))
                    {
                        gd.GiftID.Remove(1002);
                    }
                }
                Init();
            }
        }
        else
        {
            StopAllCoroutines();
            // Any other ret shows an error box whose confirm action closes the activities panel.
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2230"), () =>
            {
                GameUIControl.Instance.DeletePanel(GameUIType.pnl_activities);
            }
          );
        }
    }

    /// <summary>
    /// Gift 1000 is the default tab. Each claimed ID hides the gantanhao on button[ID - 1000], so
    /// every stored ID must index an existing button. The activity content is shown and the loading
    /// view hidden only here.
    /// </summary>
    private void Init()
    {
        giftId = 1000;
        GetTime();
        timelabel.text = "[000000]" + Localization.Get("k900024") + "[-]";
        UIEventListener.Get(button[0]).onClick = btnGetGift;
        UIEventListener.Get(button[1]).onClick = btnGetGift;
        btnGetGift(button[0]);
        button[2].gameObject.SetActive(true);
        UIEventListener.Get(button[2]).onClick = btnGetGift;
        if (gd.GiftID.Count > 0)
        {
            for (int i = 0; i < gd.GiftID.Count; i++)
                button[gd.GiftID[i] - 1000].transform.Find("gantanhao").gameObject.SetActive(false);
        }
        activity.SetActive(true);
        netLoading.SetActive(false);
    }
    /// <summary>
    /// Timeout for the welfare reply: after t one-second waits without StopAllCoroutines, five when
    /// started from Start, it shows the error box and deletes this panel on confirm.
    /// </summary>
    IEnumerator CountDown(int t)
    {
        while (t > 0)
        {
           
            yield return new WaitForSeconds(1f);
            t -= 1;
            print(t);
            if (t == 0)
            {
                UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2230"), () =>
                {
                    GameUIControl.Instance.DeletePanel(transform.gameObject);
                }
          );
                break;
            }

        }
    }
}
