/*
 * Runs a backpack panel that lists the player's items by category page in a grid of clickable
 * nodes, shows the selected item's details, and offers use, sell, exchange and blend actions.
 * Start reads the current GameData, builds one list per category, removes items equipped on
 * pokemon, wires every button and then calls ChangeShow. ChangeShow takes the current page's list
 * (from ItemCompositionDataMgr when OpenBPrec is set, otherwise from itemDatas) and keeps only
 * showInBag entries. It then resizes the grid through AdjustNodes, fills the nodes and reselects
 * through DefaultSel. DefaultSel fills the detail area and sets currSel and item, which the sell,
 * use, exchange and blend handlers read; selling and using end in Refresh, which deducts the
 * amount and redraws. The static Instance, OpenBPrec, ComItemID and Itemcombool are shared with
 * other panels.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Panel_Backpack : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so other code sees null once this panel is destroyed.
	/// </summary>
	public static Panel_Backpack Instance { get; private set; }
	public GameObject		root;
	public GameObject		btnReturn;

	public List<UISprite>	selFordList;
	private UISprite		currSFord;
	/// <summary>
	/// Index of the active category page, used for itemDatas, itNameKeys and GetTypeIcon. Tab
	/// handlers set it from the clicked tab's object name, so tab names must be page numbers. It
	/// starts at 1 to match the tab Start highlights.
	/// </summary>
	private int				currPage = 1;
	
	public Transform		nodesParent;
	public List<ItemNode>	itemNodeList;
	
	public Transform		itemDesPanel;
	public UILabel			itemName;
	public UILabel			itemNumber;
	public UILabel			itemDes;
	public UILabel			priceL;
	public UISprite			iconDes;
	public UISprite         sp_iconDes;//可能无该类型的物品则显示此图标

	public GameObject		text_forHave;
	public GameObject		btnSell;
	public GameObject		btnUse;
    public GameObject       btnMall;
	public GameObject		btnRec;//打开按钮中的兑换
	public GameObject		btnblend;//打开按钮中的调和
	
	public UILabel          itemType;
	
	/// <summary>
	/// Fetched and initialised only in Start when OpenBPrec is true; ChangeShow and DefaultSel only
	/// touch it under the same flag.
	/// </summary>
	private  ItemCompositionDataMgr mgr;
	/// <summary>
	/// Static, so it must be set before Start runs. It selects the alternate skin and tab handler
	/// in Start, and the composition manager's lists and exchange/blend buttons in ChangeShow and
	/// DefaultSel.
	/// </summary>
	public static bool OpenBPrec = false;
	/// <summary>
	/// Set by DefaultSel for the selected item. OpenRec parses it as an integer cost and treats
	/// MatreialsType 1 as gold and 2 as diamonds.
	/// </summary>
	private  string OpenMatreials;
	private int MatreialsType;
	
	/// <summary>
	/// Set by OpenBlend just before the compose view receives it through SetData; OpenBlend also
	/// sets Itemcombool to true.
	/// </summary>
	public static int ComItemID = 0;
	public static bool Itemcombool = false;
	//sell
	public GameObject		sellPanel;
	public GameObject		sellClose;
	public GameObject		btnAdd;
	public GameObject		btnCut;
	public GameObject		btnMax;
	public UISprite			iconSell;
	public UILabel			itemNameS;
	public UILabel			itemNumberS;
	public UILabel			sellCountL;
	public UILabel			priceSL;
	public UILabel			gainL;
	public UIScrollView ui_ScrollView;
	public GameObject       btn_SellConfirm;
	/// <summary>
	/// Quantity in the sell panel. SellBtnClick starts it at 1, the hold coroutines keep it between
	/// 0 and the amount held, and ShowSellVal multiplies it by the price.
	/// </summary>
	private int				sellCount;
	
	//提示
	public GameObject Tips_panel;
	public GameObject btn_tips_Confirm;
	public UILabel lab_tips_content;

	private ItemNode		currSel = null;
	private GameData		gd;
	/// <summary>
	/// One list per category; index i holds the items of ItemType i+1. RefreshItemListForPokeMon
	/// replaces the whole structure.
	/// </summary>
	private List<List<ItemData>> itemDatas;
	private string[]		itNameKeys;
	private AudioManager	am;
	/// <summary>
	/// The Item behind the current selection, or null when nothing is selected. DefaultSel and
	/// CloseIn reset it, and SellBtnClick returns early on null.
	/// </summary>
	private Item 			item;
	
	/// <summary>
	/// Start records the Use and Sell positions, plus copies with x set to 0. DefaultSel uses the x
	/// = 0 copies when only one of the buttons can show.
	/// </summary>
	private Vector3 isSellVec;
	private Vector3 isNotSellVec;
	private Vector3 isNotUseVec;
	private Vector3 isUseVec;
	/// <summary>
	/// Node index of the last selection. ChangeShow reselects it, Refresh steps it back one when
	/// the selected entry runs out, and tab clicks reset it to 0.
	/// </summary>
	private int currentIndex = 0;
	private Vector3 scroll_vec3;
	/// <summary>
	/// Start position and clip offset of the item scroll view, restored by AdjustNodes unless
	/// isUseOldPos is set.
	/// </summary>
	private Vector2 scroll_ve2;
	private Vector3 scroll_showVec3;
	private Vector2 scroll_showVec2;
	/// <summary>
	/// One-shot flag. The sell confirmation sets it so the next AdjustNodes keeps the scroll
	/// position, and AdjustNodes clears it.
	/// </summary>
	private bool isUseOldPos = false;

    [SerializeField]
    private List<UISprite> chooseBtns;

    [SerializeField]
    private GameObject table1;
    [SerializeField]
    private GameObject table2;
    [SerializeField]
    private List<ItemNode2> itemNodeList2;
    [SerializeField]
    private Transform nodesParent2;
    [SerializeField]
    private GameObject viewBtn;

    private ItemNode2 currSel2;
    private int index = 0;

    [SerializeField]
    private UIAtlas bpIconAtlas;
    [SerializeField]
    private UIAtlas equipItemAtlas;
    [SerializeField]
    private GameObject expPanel;
    [SerializeField]
    private UISprite icon;
    [SerializeField]
    private UILabel lab_name;
    [SerializeField]
    private UILabel lab_des;
    [SerializeField] 
    private UILabel lab_haveCount;
    [SerializeField] 
    private UILabel lab_useCount;
    [SerializeField] 
    private GameObject minusBtn;
    [SerializeField] 
    private GameObject addBtn;
    [SerializeField] 
    private GameObject maxBtn;
    [SerializeField] 
    private GameObject cancelBtn;
    [SerializeField] 
    private GameObject okBtn;

    /// <summary>
    /// Amount held and amount chosen in the exp panel; the buttons in UseExpAgentia keep useCount
    /// between 0 and haveCount.
    /// </summary>
    private int haveCount = 0;
    private int useCount = 0;

    /// <summary>
    /// Set by ChangeShow. SetDefault reads it to decide whether to keep the empty-page text and
    /// show the page name as the title.
    /// </summary>
    private bool isPageEmpty;
    private ElvesSkillBook elvesSkillBook;

    /// <summary>
    /// Texture group that CloseIn unloads from TextureMgr.
    /// </summary>
    private int groupId = 205;
    /// <summary>
    /// Placeholder sprite names that GetTypeIcon returns for an empty page.
    /// </summary>
    private string type1 = "B_C- (3)";
    private string type2 = "B_C- (5)";
    private string type3 = "B_C- (4)";
    private string type4 = "B_C- (6)";
    private List<string> gradeList = new List<string>() { "k1878", "k1879", "k1880", "k1881", "k1882" };

    void Awake()
    {
		// am is cached here because nearly every click handler plays a sound through it.
		Instance = this;
		am = ResourceMgr<AudioClip, AudioManager>.Instance;
	}
	
	void OnDestroy()
    {
		Instance = null;
		am = null;
		gd = null;
		item = null;
		// Removes the select panel this panel may have opened, but only when both it and
		// GameUIControl still exist.
		if(Panel_Backpack_SelectPanel.Instance!=null && GameUIControl.Instance != null)
		{
			GameUIControl.Instance.DeletePanel(Panel_Backpack_SelectPanel.Instance.gameObject);
		}
	}
	
	// Use this for initialization
	void Start ()
    {
		// gd must be set first; every item list and amount below is read from it.
		gd = DataManager.I.currData;

		if (OpenBPrec)
		{
			mgr = transform.GetComponent<ItemCompositionDataMgr>();
			mgr.InitList();
			transform.Find("root/BG").gameObject.SetActive(false);
			transform.Find("root/BG2").gameObject.SetActive(true);
			transform.Find("root/des_pal/desbg/desspritebg").GetComponent<UISprite>().spriteName = "11";
			transform.Find("root/des_pal/desbg/desspritebg").GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.7058824f);
			transform.Find("root/backpack/Title/Titlebg").GetComponent<UISprite>().spriteName = "33";
			transform.Find("root/backpack/pdtable/pdtablebg").GetComponent<UISprite>().spriteName = "11";
			transform.Find("root/backpack/pdtable/pdtablebg").GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.7058824f);
			transform.Find("root/des_pal/icon").GetComponent<UISprite>().spriteName = "22";
			transform.Find("root/des_pal/icon/name").GetComponent<UILabel>().color = new Color(1f, 1f, 1f, 1f);
			transform.Find("root/des_pal/icon/text").GetComponent<UILabel>().color = new Color(1f, 1f, 1f, 1f);
			transform.Find("root/des_pal/icon/text/lab").GetComponent<UILabel>().color = new Color(1f, 1f, 1f, 1f);
			transform.Find("root/des_pal/desbg/Scroll View/Table/des").GetComponent<UILabel>().color = new Color(1f, 1f, 1f, 1f);
			transform.Find("root/des_pal/line").GetComponent<UISprite>().color = new Color(0f, 0f, 0f, 1f);
			transform.Find("root/centerline").GetComponent<UISprite>().color = new Color(0f, 0f, 0f, 0.7058824f);
			// Restyles the nodes present in the scene. CreateNode clones node 0, so nodes added
			// later inherit this look.
			for (int i = 0; i < itemNodeList.Count; i++)
			{
				itemNodeList[i].GetComponent<UISprite>().spriteName = "22";
				itemNodeList[i].transform.Find("Sprite").gameObject.SetActive(false);
			}
		}

		// Records positions before DefaultSel moves the buttons, so both layouts can be restored
		// later.
		isSellVec = btnSell.transform.localPosition;
		isUseVec = btnUse.transform.localPosition;
		isNotSellVec = isSellVec;
		isNotSellVec.x = 0;
		isNotUseVec = isUseVec;
		isNotUseVec.x = 0;

		scroll_vec3 = ui_ScrollView.transform.position;
		scroll_ve2 = ui_ScrollView.GetComponent<UIPanel>().clipOffset;
		
		itemDatas = new List<List<ItemData>>();
		
		for(int i = 0;i < 9;i++)
		{
			// ItemType values start at 1, so page index i maps to ItemType i+1.
			itemDatas.Add(gd.GetItems((ItemType)(i+1)));
		}

        //背包中不需要显示的进化石检索
        RefreshItemListForPokeMon();

        // The two modes use different tab sprites and click handlers. Tab 1 is preselected in both
        // modes to match the initial currPage of 1.
        if (OpenBPrec)
        {
            //修改素材背包图片
            foreach (UISprite item in selFordList)
            {
                item.spriteName = "bp- (9_1)";
            }
            selFordList[1].spriteName = "bp- (10_1)";
            selFordList[1].depth = 2;
            currSFord = selFordList[1];
            foreach (UISprite selford in selFordList)
            {
                UIEventListener.Get(selford.gameObject).onClick = SelFordClickTiaoHe;          
            }

           
        }
        else
        {
            selFordList[1].spriteName = "bp- (10)";
            selFordList[1].depth = 2;
            currSFord = selFordList[1];

            
            foreach (UISprite selford in selFordList)
            {
                UIEventListener.Get(selford.gameObject).onClick = SelFordClick;
            }
        }

        UIEventListener.Get(btnReturn).onClick = CloseIn;

        UIEventListener.Get(btnMall).onClick = (go) =>
        {

            GameUIControl.Instance.LoadUIToPoolNP(GameUIType.panel_Mall, (mallGo) =>
            {
                Panel_Mall mallPanel = mallGo.GetComponent<Panel_Mall>();

                mallPanel.Show(Mall.GroupType.Boutique, false);


                // Keeps the money bar shown through the CloseIn below; CloseIn passes this flag to
                // Panel_Money and then resets it.
                keepMoneyShown = true;

                CloseIn(go);
                Panel_Money.Instance.gameObject.SetActive(true);
            });
        };
        #region 提示比如 缺少材料的时候 显示的提示框
        UIEventListener.Get(btn_tips_Confirm).onClick = (go) =>
        {
            am.ClickPlay(SoundType.Click);

            Tips_panel.SetActive(false);
        };
        #endregion
        // Dispatches on the selected item's hashId. 1001–1215 ask for confirmation and then open
        // the select panel. 3000 opens the lottery. 3154–3160, 3165, 3172 and 3173 open the
        // incubator and close this panel. 3901–3908 open equipment building, and 3177–3178 open
        // the exp panel. Any other id goes straight to the select panel; for example, 3165 reaches
        // the incubator branch.
        UIEventListener.Get(btnUse).onClick = (go) =>
        {

            #region 选取要获取东西的道具材料  自定义类型的物品做一下更改
            // Set only by the confirmation box's cancel callback and read right after Show.
            bool hashbool = false;

            am.ClickPlay(SoundType.Click);
            if (currSel == null)
            {
                return;
            }
            if (currSel.data.hashId >= 1001 && currSel.data.hashId <= 1215)//遗忘的遗传装置
            {

                UISingleton<UIConfirmationBox>.Instance.Show(string.Format(Localization.Get("k900046"),

                 currSel.data.Get().GetName()), () =>
                    {
                        GameUIControl.Instance.LoadUIToPoolNP(GameUIType.Backpack_SelectPanel, bp_select =>
                        {
                            bp_select.GetComponent<Panel_Backpack_SelectPanel>().Show(currSel.data);
                        });
                    }, () => { hashbool = true; });

                if (hashbool)
                {
                    hashbool = false;

                    return;
                }
            }

            else if (currSel.data.hashId == 3000)//抽蛋券
            {
                GameUIControl.Instance.LoadUIToPoolNP(GameUIType.Panel_MonsterLottery, (GameObject gg) =>
                    {
                        gg.GetComponent<Panel_MonsterLottery>().Show();
                    });
            }
            else if ((currSel.data.hashId >= 3154 && currSel.data.hashId <= 3160) || currSel.data.hashId == 3165 || currSel.data.hashId == 3172 || currSel.data.hashId == 3173)//精灵蛋
            {
                GameUIControl.Instance.LoadUINoMaskNP(GameUIType.Panel_PokemonIncubator, (tt) =>
                {
                    tt.GetComponent<Panel_PokemonIncubator>().Show(currSel.data.hashId);

                    // This panel is deleted only after the incubator has been shown, inside the
                    // load callback.
                    GameUIControl.Instance.DeletePanel(gameObject);
                });
            }
            else if (currSel.data.hashId >= 3901 && currSel.data.hashId <= 3908)  //装备制作
            {
                Panel_BuildEquip.Instance.ShowPanel(currSel.data);
            }
            else if (currSel.data.hashId >= 3177 && currSel.data.hashId <= 3178)  //使用经验代理
            {
                UseExpAgentia(currSel.data);
            }
            else
            {
                GameUIControl.Instance.LoadUIToPoolNP(GameUIType.Backpack_SelectPanel, bp_select =>
                {
                    bp_select.GetComponent<Panel_Backpack_SelectPanel>().Show(currSel.data);
                });
            }

            #endregion
        };
        
        UIEventListener.Get(btnSell).onClick = SellBtnClick;
        //【出售】
		UIEventListener.Get(btn_SellConfirm).onClick = (go) =>
		{
			am.ClickPlay(SoundType.Click);
			am.ClickPlay(SoundType.Sell);
			// gainL holds the text ShowSellVal wrote: price × sellCount. For example, a price of
			// 50 and a count of 3 credit 150 gold.
			int gold = int.Parse(gainL.text);

			DataManager.I.currData.ChangeGold(gold);

			for (int i = 0;i < 9;i++)
			{
				itemDatas.Add(gd.GetItems((ItemType)(i+1)));
			}
            //背包中不需要显示的进化石检索
            RefreshItemListForPokeMon();

			// Keeps the scroll position during the redraw that follows the sale.
			isUseOldPos = true;
			// Deducts the sold amount from the current selection and redraws the page.
			Refresh(sellCount);
			sellPanel.SetActive(false);
		};
        // ×X
		UIEventListener.Get(sellClose).onClick = (go) =>
		{
			am.ClickPlay(SoundType.Click);
			sellPanel.SetActive(false);
		};
        //加【长按】
		UIEventListener.Get(btnAdd).onPress = (go, state) =>
		{
			am.ClickPlay(SoundType.Click);
			if(state)
			{
				StartCoroutine(HandleAddSellCount());
			}
			else
			{
				StopAllCoroutines();
			}
		};
        //减【长按】
		UIEventListener.Get(btnCut).onPress = (go, state) =>
		{
			am.ClickPlay(SoundType.Click);
			if(state)
			{
				StartCoroutine(HandleCutSellCount());
			}
			else
			{
				StopAllCoroutines();
			}
		};
        // 最大
		UIEventListener.Get(btnMax).onClick = (go) =>
		{
			am.ClickPlay(SoundType.Click);
			// Sets the count to everything held of the selected item.
			sellCount = gd.GetItemAmount(currSel.data.hashId,false);
			ShowSellVal();
		};
		
        //设置 页签名
		itNameKeys = new string[9]{"k8191", "k8191", "k8192", "k8193", "k8191", "k8191", "k6159","k900085","k1856"};
	
		// Fills the grid before the loop below. Nodes made by CreateNode are already wired, so the
		// loop assigns the same handler again to those nodes.
		ChangeShow();
		
        //给 所有道具 点击事件
		foreach(ItemNode node in itemNodeList)
		{
			UIEventListener.Get(node.gameObject).onClick = ItemNodeClick;
		}

        foreach (ItemNode2 node in itemNodeList2)
        {
            UIEventListener.Get(node.gameObject).onClick = ItemNode2Click;
        }
		
		sellPanel.SetActive(false);
		itemType.text = Localization.Get(itNameKeys[1]);
	}
	
    /// <summary>
    /// 当父类材料合成关闭该界面
    /// </summary>
    public void Close()
    {
        // Entry point for other code; CloseIn does not use its argument, so null is passed.
        CloseIn(null);
    }
	/// <summary>
	/// Closes the in. 【关闭界面】
	/// </summary>
	/// <param name="go">Go.</param>
	private bool keepMoneyShown = false;
	void CloseIn(GameObject go)
    {
		am.ClickPlay(SoundType.Click);
		if(ResourceMgr<Texture, TextureMgr>.Instance != null)
		{
			ResourceMgr<Texture, TextureMgr>.Instance.UnLoad(groupId);

		}

		for(int i = 0;i < itemNodeList.Count;i++)
		{
			// Blanks every node icon before the panel is hidden or deleted.
			itemNodeList[i].Show(string.Empty, 0);
		}

		item = null;
        
        //接上面Start中对 其中一个页签 颜色改变 此处还原颜色

		currSFord.spriteName = "bp- (9)";
		currSFord.depth = 0;
		currPage = 0;

		SetDefault();
		currSel = null;
		ui_ScrollView.ResetPosition();
		itemDatas.Clear();


		// When Panel_BuildEquip reports isGetAward, only root is hidden and the panel object
		// survives; otherwise the whole panel is deleted.
		if (Panel_BuildEquip.Instance.isGetAward)
        {
			root.SetActive(false);
		}
        else
        {
            GameUIControl.Instance.DeletePanel(gameObject);
		}

        //金币全显示

		Panel_Money.Instance.Show(keepMoneyShown,0f);
		keepMoneyShown = false;

        //第一此引导
        if (OpenBPrec && DataManager.I.currData.isTheFirstToInTiaohe)
        {
            // The flag is cleared before the tutorial loads, so the tutorial plays only on the
            // first close in OpenBPrec mode.
            DataManager.I.currData.isTheFirstToInTiaohe = false;
            GameUIControl.Instance.LoadUINoMaskNP(GameUIType.Panel_tutorial_Tiaohe, (gg) =>
            {
                gg.GetComponent<Panel_tutorial_Tiaohe>().PlayTutorial(null);
            });
        }
	}

	/// <summary>
	/// Reads the maximum once when it starts. Each step adds one, redraws and waits. The wait
	/// starts at 0.5 s and shrinks by 0.1 after each step, with a floor of 0.05 s, giving waits of
	/// 0.5, 0.4, 0.3, 0.2, 0.1 and then 0.05. It ends at the maximum or when the button is
	/// released.
	/// </summary>
	private IEnumerator HandleAddSellCount()
    {
		int maxNum = gd.GetItemAmount(currSel.data.hashId,false);
		float wtime = 0.5f;
		while(sellCount < maxNum)
		{
			sellCount++;
			if(sellCount > maxNum)
			{
				sellCount = maxNum;
			}
			ShowSellVal();
			yield return new WaitForSeconds(wtime);
			if(wtime > 0.05f)
			{
				wtime -= 0.1f;
				if(wtime < 0.05f)
				{
					wtime = 0.05f;
				}
			}
		}
	}

	/// <summary>
	/// Mirrors HandleAddSellCount with the same accelerating wait, counting down and stopping at 0.
	/// </summary>
	private IEnumerator HandleCutSellCount()
    {
		float wtime = 0.5f;
		while(sellCount > 0)
		{
			sellCount--;
			if(sellCount < 0)
			{
				sellCount = 0;
			}
			ShowSellVal();
			yield return new WaitForSeconds(wtime);
			if(wtime > 0.05f)
			{
				wtime -= 0.1f;
				if(wtime < 0.05f)
				{
					wtime = 0.05f;
				}
			}
		}
	}

    #region 3.3
    //背包中不需要显示的进化石检索
    private void RefreshItemListForPokeMon()
    {
        // Rebuilds all nine lists from gd, so any earlier edits to itemDatas are discarded on
        // every call.
        itemDatas = new List<List<ItemData>>();

        for (int i = 0; i < 9; i++)
        {
            itemDatas.Add(gd.GetItems((ItemType)(i + 1)));
        }



        // Index 3 holds ItemType 4. Items from it are compared by reference (==) with the item
        // equipped on each pokemon, in the party and in storage.
        List<ItemData> list = itemDatas[3];

        #region 获取精灵身上的进化石
        List<PokemonData> pokemonList = new List<PokemonData>();
        pokemonList.AddRange(gd.GetPokemons());
        pokemonList.AddRange(gd.GetStore());
        List<ItemData> shenHuaItem = new List<ItemData>();
        int pokemonCount = pokemonList.Count;
        int itemCount = list.Count;
        // Matches are collected first and removed afterwards, so the index loop runs over a list
        // that does not change under it.
        for (int i = 0; i < itemCount; i++)
        {
            for (int n = 0; n < pokemonCount; n++)
            {
                if (pokemonList[n].GetEquipItemData() == list[i])
                {
                    shenHuaItem.Add(list[i]);
                    break;
                }
            }
        }
       

        for (int i = 0; i < shenHuaItem.Count; i++)
        {
            list.Remove(shenHuaItem[i]);

        }
        #endregion

    }
    #endregion

	/// <summary>
	/// Returns a new list holding only the entries whose database marks showInBag, in the same
	/// order; the input list is not changed.
	/// </summary>
	private List<ItemData> SelectItem(List<ItemData> list)
    {
		int tempCount = list.Count;

		List<ItemData> newli = new List<ItemData>();

		for(int i = 0;i < tempCount;i++)
		{
			if(list[i].Get().database.showInBag)
			{
				newli.Add(list[i]);
			}
		}

		return newli;
	}
	
	/// <summary>
	/// Refresh the specified use. 【使用道具后刷新】
	/// </summary>
	/// <param name="use">Use.</param>
	public void Refresh(int use)
    {
		// Requires a selection. The amount is deducted first and then read back from currSel.data.
		// When it reaches 0, the entry leaves the current page list and currentIndex steps back so
		// the reselect stays in range.
		gd.UpdateItemAmount(currSel.data.hashId,-use);
		if(currSel.data.amount == 0)
		{		
			itemDatas[currPage].Remove(currSel.data);
			if(currentIndex != 0)
			{
				currentIndex--;
			}
		}
		ChangeShow();
	}

    /// <summary>
    /// Redraws without changing any amount, for example after exp items are used.
    /// </summary>
    public void Refresh()
    {
        ChangeShow();
    }

	/// <summary>
	/// Changes the show. 【即点击页签重新加载】
	/// </summary>
    

	
	void ChangeShow()
    {
        #region 3.3
        // Lists are rebuilt on every redraw so amounts and equipped items are current.
        RefreshItemListForPokeMon();
        #endregion

        //选择道具
		List<ItemData> li = new List<ItemData>();

        if (OpenBPrec)
        {
            #region new 台合系统 点击页签 获取道具i列表
            // In composition mode, page 2 hides the exchange and blend buttons and the other pages
            // show them.
            li = SelectItem(mgr.GetItems()[currPage]);
            if (currPage == 2)
            {
                btnRec.SetActive(false);
                btnblend.SetActive(false);
            }
            else
            {
                btnRec.SetActive(true);
                btnblend.SetActive(true);
            } 
            #endregion
        }
        else
        {
            #region old 台合系统 点击页签 获取道具i列表
            table1.SetActive(true);
            table2.SetActive(false);
            index = 0;
            li = SelectItem(itemDatas[currPage]); 
            #endregion
        }

		// Icon names come back in the same order as li, so nameli[n] belongs to li[n].
		List<string> nameli = MonoSingleton<ItemMgr>.Instance.GetItemIconAssetNames(li);

        //道具列表 为0
		if(li.Count == 0)
        {
			iconDes.spriteName = string.Empty;
			iconDes.gameObject.SetActive(false);
			sp_iconDes.gameObject.SetActive(true);
			sp_iconDes.spriteName = GetTypeIcon(currPage);
			
			itemDes.transform.parent.parent.GetComponent<UIScrollView>().ResetPosition();
			itemDes.text = Localization.Get("k8354");
			isPageEmpty = true;
		}
        //道具列表 不为0
        else
        {
			itemDes.transform.parent.parent.GetComponent<UIScrollView>().ResetPosition();
			itemDes.text = string.Empty;

			iconDes.gameObject.SetActive(true);
			sp_iconDes.gameObject.SetActive(false);

			isPageEmpty = false;
		}

		if(OpenBPrec)
        {
			btnMall.SetActive(false);
		}
        else
        {
			// Outside composition mode the mall shortcut appears only when the page is empty.
			btnMall.SetActive(isPageEmpty);
		}

        ////道具列表计数
        int totalLen = li.Count;
        int useLen = totalLen;

        //道具列表 超过16个
        if(totalLen > 16 && totalLen % 4 > 0)
        {
            totalLen = (totalLen / 4 + 1) * 4;
        }
        //根据列表条数 增加 或 减少 预制体点击元素

        #region 3.2
		AdjustNodes(totalLen);
		#endregion


		// Loops over every node that exists, not just the used ones. Nodes past the item count are
		// hidden and lose their data.
		totalLen = itemNodeList.Count;

		ItemNode node;
		ItemData data;
        for (int n = 0; n < totalLen; n++)
        {
			node = itemNodeList[n];

            if(n < useLen)
            {
				data = li[n];

				if(data.Get().database.maxSize == 1)
				{
					// Items with a maxSize of 1 pass -1 instead of their amount.
					node.Show(nameli[n],-1);
				}
				else
                {
					node.Show(nameli[n],data.amount);
				}
				node.data = data;
			}
            else
            {
				node.Hide();
				node.data = null;
			}

		}

		itemType.text = Localization.Get(itNameKeys[currPage]);

		// Reselects the previous index; DefaultSel falls back when that node is now empty.
		DefaultSel(currentIndex);
	}

	/// <summary>
	/// Maps a page index to its empty-page sprite. Pages 0, 4 and 5 share type1, and any index
	/// outside 0–8 gets an empty name.
	/// </summary>
	string GetTypeIcon(int type)
	{
		string output;
		switch(type)
        {
		case 0:
		{
				output = type1;
		}
			break;
		case 1:
		{
				output = type2;
		}
			break;
		case 2:
		{
				output = type3;
		}
			break;
		case 3:
		{
				output = type4;
		}
			break;
		case 4:
		{
				output = type1;
		}
			break;
		case 5:
		{
				output = type1;
		}
			break;
		case 6:
		{
				output = "bp- (30)";
		}
			break;
		case 7:
		{
				output = "icon_skill_book";
		}
			break;
            
            //新的道具背景
		case 8:
		{
				output = "B_C- (9)";
		}
			break;
		default:
			output = string.Empty;
			break;
		}
		return output;
	}

    #region old
    /// <summary>
    /// 调整 台合装备中的放置区域 预制体的添加 或 删除
    /// </summary>
    /// <param name="num"></param>
    void AdjustNodes(int num)
    {
        //加载的预制体数
        int oldNum = itemNodeList.Count;
        // Above 16, the grid grows or shrinks to exactly num nodes. At 16 or below, nodes past 16
        // are removed and nothing is added. Nodes to remove are collected first and then removed
        // from the list and destroyed.
        List<ItemNode> deleteli = new List<ItemNode>();


        //如果加载出来的预制体 超过16个
        if (num > 16)
        {
            //计算 新预制体数与旧预制体数差
            int cut = num - oldNum;

            //新数组大于旧数组 

            if (cut > 0)
            {
                //创建多的预制体
                for (int n = oldNum; n < num; n++)
                {
                    itemNodeList.Add(CreateNode(n));
                }
            }
            //旧数组大于新数组
            else if (cut < 0)
            {

                for (int n = num; n < oldNum; n++)
                {
                    deleteli.Add(itemNodeList[n]);
                }
                for (int m = 0; m < deleteli.Count; m++)
                {
                    itemNodeList.Remove(deleteli[m]);
                    Destroy(deleteli[m].gameObject);
                }
            }

        }
        //加载的预制体 不超过16个
        else
        {
            //如果加载出的预制体数 大于 16个 全部删除
            for (int n = 16; n < oldNum; n++)
            {
                deleteli.Add(itemNodeList[n]);
            }
            for (int m = 0; m < deleteli.Count; m++)
            {
                itemNodeList.Remove(deleteli[m]);
                Destroy(deleteli[m].gameObject);
            }
            deleteli.Clear();
        }


        // The spring is disabled so an in-flight scroll animation cannot move the view after the
        // position is set below.
        var springPanel = ui_ScrollView.GetComponent<SpringPanel>();
        if (springPanel != null)
        {
            springPanel.enabled = false;
        }
        if (isUseOldPos)
        {
            isUseOldPos = false;
        }
        else
        {
            ui_ScrollView.transform.position = scroll_vec3;
            ui_ScrollView.GetComponent<UIPanel>().clipOffset = scroll_ve2;
        }

        // Repositions the table so added or removed nodes are laid out again.
        nodesParent.GetComponent<UITable>().Reposition();
    }

    /// <summary>
    /// 台合预制体添加点击事件
    /// </summary>
    /// <param name="go"></param>
	void ItemNodeClick(GameObject go)
    {
		am.ClickPlay(SoundType.Click);
		// The node index is parsed from the object name, which CreateNode and ResetNodes set to
		// the node's position.
		int nodeIndex = Convert.ToInt32(go.name);

		DefaultSel(nodeIndex);
    }
    #endregion

    /// <summary>
    /// 道具点选逻辑
    /// </summary>
    /// <param name="val"></param>
	void DefaultSel(int val)
    {
		// An index past the end falls back to 0.
		if(itemNodeList.Count <= val)
			val = 0;

		ItemNode node = itemNodeList[val];
		item = null;

		// An unused node walks the selection back one step at a time, recursively, until it finds
		// a used node or reaches 0, where the details are cleared. For example, if the sixth item
		// sells out, node 5 is empty, so currentIndex becomes 4 and node 4 is selected.
		if(!node.bUsing)
        {
			if(currentIndex == 0)
            {
				SetDefault();
            } else if (currentIndex > 0)
            {
				currentIndex--;
				DefaultSel(currentIndex);
			}
			return;
		}
		
		currentIndex = val;
		currSel = node;

		text_forHave.SetActive(true);
		item = currSel.data.Get();
		itemName.text = item.GetName();
		// The amount shown is read from gd rather than the node, so it reflects the latest
		// deductions.
		itemNumber.text = gd.GetItemAmount(currSel.data.hashId,false).ToString();

		iconDes.atlas = bpIconAtlas;
		iconDes.spriteName = node.itemIcon.spriteName;

		itemDes.transform.parent.parent.GetComponent<UIScrollView>().ResetPosition();
		itemDes.text = item.GetDescInfo();
		priceL.text = item.database.sell.ToString();
		
		itemNameS.text = itemName.text;
		itemNumberS.text = itemNumber.text;
		iconSell.spriteName = node.itemIcon.spriteName;
		
		btnSell.SetActive(item.database.saleAble);
		btnUse.SetActive(item.database.useAbleInPanel);

        // With both buttons visible they use their recorded positions; otherwise both move to x =
        // 0, so the visible one is centred.
        if (item.database.saleAble && item.database.useAbleInPanel)
        {
            btnUse.transform.localPosition = isUseVec;
            btnSell.transform.localPosition = isSellVec;
        }
        else
        {
            btnUse.transform.localPosition = isNotUseVec;
            btnSell.transform.localPosition = isNotSellVec;
        }
		//按钮状态
		if(OpenBPrec)
		{
			// For every composition entry with the selected hashId, use, sell and mall are hidden.
			// Open-condition type 4 shows blend directly. Any other type shows exchange and stores
			// its cost and type for OpenRec.
			mgr.GetItemComData();
			for(int i =0; i<mgr.GetItemComData().Count;i++)
			{
				if(currSel.data.hashId==mgr.GetItemComData()[i].hashId)
				{
					btnUse.SetActive(false);
					btnSell.SetActive(false);
					btnMall.SetActive(false);
					
					if(mgr.GetOpenConditionsType()[i] ==4)
					{
						btnblend.SetActive(true);
						UIEventListener.Get(btnblend).onClick = OpenBlend;
						btnRec.SetActive(false);
					}

					else
					{
						btnblend.SetActive(false);
						 OpenMatreials = mgr.GetOpenConditionsMatreials()[i];
							MatreialsType = mgr.GetOpenConditionsType()[i];
							UIEventListener.Get(btnRec).onClick = OpenRec;
							btnRec.SetActive(true);
						

					}
					
					//判断是否兑换过材料
					if(gd.ItemhashId.Count>0 && gd.items.Count >=i)
					{
						for(int j= 0;j<gd.ItemhashId.Count;j++)
						{
							if(currSel.data.hashId==gd.ItemhashId[j])
							{
								btnblend.SetActive(true);
 								UIEventListener.Get(btnblend).onClick = OpenBlend;
								btnRec.SetActive(false);
							}
						}
					}
				}
			}
		}
	}
	
	private void OpenBlend(GameObject go)
	{
		// The static ComItemID and Itemcombool are set before the evolution panel loads. The panel
		// is then found by object name and its Compose child is opened with the selected id. This
		// panel is hidden rather than deleted.
		Itemcombool =true;
							GameUIControl.Instance.LoadUINP(GameUIType.Panel_SuperEvolution, ca =>
                                                            {
                                                                GameUIControl.Instance.NotAllowControl();
                                                            
                                                                ComItemID =  currSel.data.hashId;
                                                                GameObject panel = GameObject.Find("Panel_SuperEvolution");
                                                                GameObject Compose = panel.transform.Find("Compose").gameObject;
                                                                Compose.SetActive(true);
                                                                Compose.GetComponent<UISECompose>().SetData(ComItemID);
                                                                transform.GetComponent<Panel_Backpack>().gameObject.SetActive(false);
                                                                Panel_Money.Instance.Show(true, 0);
                                                            });
                                                 
	}
	
	private void OpenRec(GameObject go)
	{
		string bodyStr = string.Empty;
		int num = 0;
		// Type 1 costs gold and type 2 costs diamonds; any other type shows nothing. On confirm,
		// the cost is checked against the balance. If it is enough, it is deducted and the id is
		// recorded in ItemhashId, so later selections show blend; otherwise a shortage message is
		// shown.
		if(MatreialsType==1)
		{
			num = System.Convert.ToInt32(OpenMatreials);
			bodyStr = string.Format(Localization.Get("k900050"), OpenMatreials);
			UISingleton<UIConfirmationBox>.Instance.Show(string.Format(Localization.Get("k900049"),bodyStr),
			() =>
			{
				if(gd.GetGold()>=num)
				{
					gd.ChangeGold(-num);
					gd.ItemhashId.Add( currSel.data.hashId);
					btnRec.SetActive(false);
					btnblend.SetActive(true);
				}
				else
				{
					UISingleton<UIConfirmationBox>.Instance.Show( Localization.Get("k4005"),() =>
					{
					});
				}
			}, () =>
			{
			});
			}
		else if(MatreialsType==2)
			
		{ 
			
			num = System.Convert.ToInt32(OpenMatreials);
			bodyStr = string.Format(Localization.Get("k900051"), OpenMatreials);
			UISingleton<UIConfirmationBox>.Instance.Show(string.Format(Localization.Get("k900049"),bodyStr),
			() =>
			{
				if(gd.GetDiamond()>=num)
				{
					gd.ChangeDiamond(-num);
					gd.ItemhashId.Add( currSel.data.hashId);
					btnRec.SetActive(false);
					btnblend.SetActive(true);
				}
				else
				{
					UISingleton<UIConfirmationBox>.Instance.Show( Localization.Get("k4006"),() =>
					{
					});
				}
			}, () =>
			{
			});
		}
	}
	
	public void stss()
	{
	}

	/// <summary>
	/// Sets the default.【点击道具切页 刷新显示部分默认箱形】
	/// </summary>
	void SetDefault()
	{
		// Clears the detail area and hides Use and Sell. On an empty page the empty-page text
		// stays and the page name becomes the title.
		text_forHave.SetActive(false);
		itemNumber.text = string.Empty;
		iconDes.spriteName = string.Empty;
		if(!isPageEmpty)
		{
			itemDes.transform.parent.parent.GetComponent<UIScrollView>().ResetPosition();
			itemDes.text = string.Empty;
			itemName.text = string.Empty;
		} else {
			itemName.text = Localization.Get(itNameKeys[currPage]);
		}
		
		itemNameS.text = string.Empty;
		priceL.text = string.Empty;
		itemNumberS.text = string.Empty;
		iconSell.spriteName = string.Empty;
		
		btnUse.SetActive(false);
		btnSell.SetActive(false);
	}

    /// <summary>
    /// old
    /// </summary>
    /// <param name="go"></param>
	void SelFordClick(GameObject go)
    {
		am.ClickPlay(SoundType.Click);
	
		// Unhighlights the previous tab, highlights the clicked one, and restarts the selection at
		// index 0 of the page named by the tab.
		currSFord.spriteName = "bp- (9)";
		currSFord.depth = 0;
		currSFord = go.GetComponent<UISprite>();
		currSFord.spriteName = "bp- (10)";
		currSFord.depth = 2;
		currentIndex = 0;
		currPage = Convert.ToInt32(go.name);
		ChangeShow();
	}

	void SelFordClickTiaoHe(GameObject go)
	{
		am.ClickPlay(SoundType.Click);
		// Same as SelFordClick but with the composition-mode tab sprites.
		currSFord.spriteName = "bp- (9_1)";
		currSFord.depth = 0;
		currSFord = go.GetComponent<UISprite>();
		currSFord.spriteName = "bp- (10_1)";
		currSFord.depth = 2;
		
		currentIndex = 0;
		currPage = Convert.ToInt32(go.name);
		ChangeShow();
	}
	
	/// <summary>
	/// 点击出售 【出售按钮 逻辑】
	/// </summary>
	/// <param name="go">Go.</param>
	void SellBtnClick(GameObject go)
    {
		am.ClickPlay(SoundType.Click);

		if(item == null)
		{
			return;
		}

        // Selling needs a saleable item that is not equipped (GetEquipTarget returns null). The
        // sell panel opens with a count of 1; any other case shows the tips panel.
        if (item.database.saleAble && currSel.data.GetEquipTarget() == null)
        { 
			if(currSel == null)
			{
				return;
			}
			sellCount = 1;
			ShowSellVal();
			
			sellPanel.SetActive(true);
		}
        else 
        {
           
		    Tips_panel.SetActive(true);
            lab_tips_content.text = Localization.Get("k8295");
        }
    }


	void ShowSellVal()
    {
		// The unit price is parsed back from priceL, which DefaultSel filled from database.sell,
		// so priceL must hold an integer. For example, a price of 20 and a count of 4 give a gain
		// of 80.
		int cPrice = Convert.ToInt32(priceL.text);
		int gainn = cPrice * sellCount;
		sellCountL.text = sellCount.ToString();
		priceSL.text = priceL.text;
		gainL.text = gainn.ToString();
	}
	
	/// <summary>
	/// Editor context-menu action. The first child is kept as the template and renamed "0", the
	/// other children are destroyed immediately, and the list is rebuilt to 16 nodes.
	/// </summary>
	[ContextMenu("ResetNodes")]
	public void ResetNodes()
    {
		Transform firstChild = nodesParent.GetChild(0);
		if(firstChild == null)
		{
			return;
		}
		else
		{
			firstChild.gameObject.name = "0";
		}
		
		List<Transform> nodeli = new List<Transform>();
		int childCount = nodesParent.childCount;
		for(int i = 1;i < childCount;i++)
		{
			nodeli.Add(nodesParent.GetChild(i));
		}
		
		foreach(Transform tr in nodeli)
		{
			DestroyImmediate(tr.gameObject);
		}
		
		childCount = 16;
		itemNodeList = new List<ItemNode>();
        
        //取出来的是预制体
		itemNodeList.Add(firstChild.GetComponent<ItemNode>());
		
		for(int i = 1;i < childCount;i++)
		{
			itemNodeList.Add(CreateNode(i));
		}
		nodesParent.GetComponent<UITable>().Reposition();
	}

    /// <summary>
    /// old
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    ItemNode CreateNode(int num)
    {
		// Clones node 0 under nodesParent and resets its scale. It names the clone with its index
		// so click handlers can parse it, and wires the click.
		Transform nd = Instantiate(itemNodeList[0].transform);
		
		nd.parent = nodesParent;
		nd.localScale = Vector3.one;
		nd.gameObject.name = num.ToString();
		
		UIEventListener.Get(nd.gameObject).onClick = ItemNodeClick;
		
		return nd.GetComponent<ItemNode>();
	}

    ItemNode2 CreateNode2(int num)
    {
        // Same as CreateNode, but for the second grid, cloning itemNodeList2[0] under
        // nodesParent2.
        Transform nd = Instantiate(itemNodeList2[0].transform);

        nd.parent = nodesParent2;
        nd.localScale = Vector3.one;
        nd.gameObject.name = num.ToString();

        UIEventListener.Get(nd.gameObject).onClick = ItemNode2Click;

        return nd.GetComponent<ItemNode2>();
    }

    private void ItemNode2Click(GameObject go)
    {
        am.ClickPlay(SoundType.Click);
        // The parsed index is passed to DefaultSel, which looks it up in itemNodeList, not
        // itemNodeList2.
        int nodeIndex = Convert.ToInt32(go.name);

        DefaultSel(nodeIndex);
    }

    /// <summary>
    /// 使用经验代理
    /// </summary>
    /// <param name="_itemData"></param>
    private void UseExpAgentia(ItemData _itemData)
    {
        am.ClickPlay(SoundType.Click);

        
        // Each call assigns fresh handlers to the panel buttons, replacing the previous ones, so
        // they always act on the item passed in.
        expPanel.SetActive(true);
        icon.spriteName = _itemData.GetItemIconName();
        string nameKey = _itemData.Get().database.nameKey;
        lab_name.text = Localization.Get(nameKey);
        string desKey = _itemData.Get().database.descKey;
        lab_des.text = Localization.Get(desKey);

        haveCount = DataManager.I.currData.GetItemAmount(_itemData.hashId, false);
        lab_haveCount.text = haveCount.ToString();
        lab_useCount.text = useCount.ToString();

        //减号按钮
        UIEventListener.Get(minusBtn).onClick = (go_) => 
        {
            am.ClickPlay(SoundType.Click);
            if (useCount > 0)
            {
                useCount--;
                lab_useCount.text = useCount.ToString();
            }
        };

        //加号按钮
        UIEventListener.Get(addBtn).onClick = (go_) => 
        {
            am.ClickPlay(SoundType.Click);
            if (useCount < haveCount)
            {
                useCount++;
                lab_useCount.text = useCount.ToString();
            }
        };

        //最大按钮
        UIEventListener.Get(maxBtn).onClick = (go_) => 
        {
            am.ClickPlay(SoundType.Click);
            if (useCount < haveCount)
            {
                useCount = haveCount;
                lab_useCount.text = useCount.ToString();
            }
        };

        //取消按钮
        UIEventListener.Get(cancelBtn).onClick = (go_) => 
        {
            am.ClickPlay(SoundType.Click);
            expPanel.SetActive(false);
            useCount = 0;
            lab_useCount.text = useCount.ToString();
        };


        //确定按钮
        UIEventListener.Get(okBtn).onClick = (go_) => 
        {
            am.ClickPlay(SoundType.Click);
            if (useCount > 0)
            {
                int havegetCount = 0;
                // Id 3177 grants 2000 per unit and any other id grants 9000. For example, 3 units
                // of 3177 add 6000 to exp2.
                if (_itemData.hashId == 3177)
                {
                    havegetCount = useCount * 2000;
                }
                else
                {
                    havegetCount = useCount * 9000;
                }
                Panel_GetAwards.Instance.Show(havegetCount, _itemData.GetItemIconName(), Localization.Get(nameKey), null);

                DataManager.I.currData.UpdateItemAmount(_itemData.hashId, -useCount);
                DataManager.I.currData.exp2 += havegetCount;


                // The amount is read back after the deduction and the chosen count resets; Refresh
                // then redraws the backpack grid.
                haveCount = DataManager.I.currData.GetItemAmount(_itemData.hashId, false);
                lab_haveCount.text = haveCount.ToString();
                useCount = 0;
                lab_useCount.text = useCount.ToString();
                Refresh();
            }
        };
    }
}
