/*
 * A backpack sub-panel that lists up to six party entries in slots and lets the player pick one to
 * receive an item, or pick a fixed number of them for a caller-supplied callback. Awake wires the
 * slot and cancel clicks and chooses the confirm handler from static flags, and ShowUI can later
 * replace that handler with its own delegate. Each Show entry point hides the highlight frames and
 * fills the slots, ClickBtn records the pick in pokeData, PkmIndex and btnIndex, or in removeIndex
 * in mission mode, and the active confirm handler reads that state. ClosePanel clears the shared
 * state and asks GameUIControl to delete the panel, and OnDisable does the same deletion.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using DG.Tweening;

public class Panel_Backpack_SelectPanel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; ClosePanel deletes the panel only while this is
    /// non-null.
    /// </summary>
    public static Panel_Backpack_SelectPanel Instance { get; private set; }
    /// <summary>
    /// Texture group id that ClosePanel unloads whenever the panel closes.
    /// </summary>
    public const int IconGroupId = 3030;
    //取消按钮
    public GameObject btnCancel;
    //使用按钮
    public GameObject btnConfirm;
    public List<GameObject> btns = new List<GameObject>();
    public GameObject selectPanel;

    public Transform ItemParent;
    /// <summary>
    /// One entry per slot, filled by party index, so the party or battle list must not exceed six
    /// entries.
    /// </summary>
    public ChangePkmItem[] selectItemInfo = new ChangePkmItem[6];

    /// <summary>
    /// Per-slot check marks, hidden in Awake and shown either by mission-mode picks or when the
    /// compositing flag is on and the entry has a non-zero second attribute.
    /// </summary>
    public UISprite[] sp_Confrim_Arr = new UISprite[6];

    /// <summary>
    /// Entry picked by ClickBtn in single-select mode and cleared by ClosePanel; both confirm
    /// handlers return early while it is null.
    /// </summary>
    private PokemonData pokeData;

    public PokemonData pokemondataG;

    public int PkmIndex;

    public List<UISprite> selectedFrame = new List<UISprite>();


    public UILabel lab_tips;

    /// <summary>
    /// Shared counter handed to item callbacks; its count is later subtracted from the backpack
    /// through Refresh(-count).
    /// </summary>
    private ICount icount;

    /// <summary>
    /// Stored only by the Func&lt;PokemonData, ICount, string&gt; overload of
    /// ShowSelectPokemonPanel and invoked by the default branch of ClickConfirm.
    /// </summary>
    private Func<PokemonData, ICount, string> whenSelect;

    private Item useItem;

    private ItemData itemData;

    /// <summary>
    /// Collects result text from item callbacks until ClosePanel empties it, so several results can
    /// appear in one confirmation box.
    /// </summary>
    private StringBuilder sb = new StringBuilder();

    private AudioManager am;

    private List<PokemonData> pokeList = new List<PokemonData>();

    private List<PokemonData> allPokeList = new List<PokemonData>();

    /// <summary>
    /// Mission mode, switched on by ShowUI, makes slot clicks toggle entries in removeIndex rather
    /// than choosing a single entry.
    /// </summary>
    private bool isMission;
    private int count;

    /// <summary>
    /// Slot indices in the order they were picked, oldest first, never holding more than count
    /// entries.
    /// </summary>
    private List<int> removeIndex = new List<int>();
    /// <summary>
    /// Stays -1 until a slot is clicked; the cele stone and exclusive equipment branches of
    /// ClickConfirm index pokeList with it.
    /// </summary>
    private int btnIndex = -1;
    #region 按钮回调 
    /// <summary>
    /// The confirm button starts disabled, then its handler is assigned in order: ClickConfirm,
    /// then ClickConfirmTest if the compositing flag is set, then ClickMemorySkill if the memory
    /// skill flag is set, so the last true flag wins.
    /// </summary>
    void Awake()
    {
        ChangeBtnColor(false);
        icount = new ICount();

        Instance = this;

        foreach (var item in btns)
        {
            UIEventListener.Get(item).onClick = ClickBtn;
        }

        for (int i = 0; i < this.sp_Confrim_Arr.Length; i++)
        {
            this.sp_Confrim_Arr[i].gameObject.SetActive(false);
        }

        lab_tips.text = Localization.Get("k8356");

        UIEventListener.Get(btnCancel).onClick = ClickCancelBtn;
        UIEventListener.Get(btnConfirm).onClick = ClickConfirm;

        if(Panel_pokemonCompositing.ComPositonPanelBtn)
        {
            UIEventListener.Get(btnConfirm).onClick = ClickConfirmTest;

        }

        if (FunctionOpen.Memoryskill)
        {
            UIEventListener.Get(btnConfirm).onClick = ClickMemorySkill;
        }

        am = ResourceMgr<AudioClip, AudioManager>.Instance;
        // Alpha 0 hides every selection frame until a slot is chosen.
        ShowSelectFrame(0);
    }
    private void Start()
    {
    }
    
    private void OnDestroy()
    {
        Instance = null;
    }

    private void OnDisable()
    {
        // ClickConfirmTest deactivates this object, and that path reaches this deletion as well.
        GameUIControl.Instance.DeletePanel(gameObject);
    }

    /// <summary>
    /// 道具选择精灵
    /// </summary>
    /// <param name="callBack"></param>
    public void ShowSelectPokemonPanel(Func<PokemonData, ICount, string> callBack)
    {
        // Frames are hidden before the slots reload, so no highlight carries over from an earlier
        // pick; the callback is stored for ClickConfirm.
        ShowSelectFrame(0);
        LoadPokemon();
        this.whenSelect = callBack;
    }

    public void ShowSelectPokemonPanel(Action<List<PokemonData>> callBack)
    {
        ShowSelectFrame(0);
        LoadPokemon();
    }

    /// <summary>
    /// 道具选择精灵2
    /// </summary>
    public void ShowSelectTeamPokemonPanel()
    {
        ShowSelectFrame(0);
        LoadBattlePokemon();
    }

    public void ShowSelectPokemonPanel()
    {
        ShowSelectFrame(0);
        LoadPokemon();
    }

    /// <summary>
    /// Raises the shared cele stone flag, which routes the next ClickConfirm into its cele stone
    /// branch.
    /// </summary>
    public void ShowSelectPokemonPanelForCeleStone()
    {
        ShowSelectFrame(0);
        LoadPokemon();
        DataManager.I.currData.isUseCeleStone = true;
    }

    public void ShowSelectPokemonPanelForExclusiveEquipment()
    {
        ShowSelectFrame(0);
        LoadPokemon();
        // Raises the shared flag that sends ClickConfirm into its exclusive equipment branch.
        DataManager.I.currData.isUseExclusiveEquipment = true;
    }
    
    /// <summary>
    /// Runs the callback immediately with no pick. If the callback marks a gift page, the slot
    /// panel hides, the collected text is shown with ClosePanel as its close action, and the
    /// backpack is refreshed by minus the count, for example Refresh(-3) for a count of 3.
    /// Otherwise the text stays in sb.
    /// </summary>
    public void ShowSelectPokemonPanel(Func<ICount, string> callBack)
    {
        sb.Append(callBack(icount));
        
        if (icount.isGiftPage)
        {
            this.selectPanel.SetActive(false);
            if (UIConfirmationBox.Instance != null)
            {
                UIConfirmationBox.Instance.Show(sb.ToString(), ClosePanel);
            }
            am.PlaySound(SoundType.GameRewarded);
            Panel_Backpack.Instance.Refresh(-icount.count);
        }
    }

    #endregion
    /// <summary>
    /// 加载精灵
    /// </summary>
    private void RefreshAllPoke()
    {
        // Builds the full list from the current party list followed by the stored entries.
        this.allPokeList.AddRange(pokeList);
        allPokeList.AddRange(DataManager.I.currData.GetStore());
    }
    public void GetPokeList(Action<List<PokemonData>> callBack)
    {
        // Passes the combined list synchronously, holding whatever RefreshAllPoke has added so
        // far.
        callBack(allPokeList);
    }
    public void GetItemData(Action<ItemData> callback)
    {
        callback(itemData);
    }

    #region 使用物品
    /// <summary>
    /// Needs pokeData already chosen. If an item is equipped it is removed, itemData is equipped in
    /// its place and the message names the new and the old item, while isUse is left as the caller
    /// passed it. Otherwise itemData is equipped, isUse becomes true and the message names the
    /// newly equipped item.
    /// </summary>
    public string UseMachine(Item item, ref bool isUse)
    {
        string result;
        if(pokeData.GetEquipItem() != null)
        {
            Item oldItem = pokeData.GetEquipItem();
            pokeData.UnEquipItem();
            pokeData.EquipItem(this.itemData);

            result = string.Format(Localization.Get("k4001"), pokeData.GetDatabase().GetName(), item.GetName(), oldItem.GetName()); ;
        }
        else
        {
            if(pokeData.GetEquipItem() == null)
            {
                pokeData.EquipItem(this.itemData);
                isUse = true;
                result = string.Format(Localization.Get("k8234"), item.GetName(), pokeData.GetDatabase().GetName(), pokeData.GetEquipItem().GetName()); 
            }
            else
            {
                isUse = false;
                result = Localization.Get("k8235");
            }
        }
        return result;
    }
    #endregion

    /// <summary>
    /// 加载已有的精灵显示
    /// </summary>
    #region 加载已有的精灵显示
    private void LoadPokemon()
    {
        // All six slots are reset first, so slots past the party count stay empty. For example, a
        // party of four fills slots 0 to 3 and leaves 4 and 5 blank.
        var currData = DataManager.I.currData;

        this.pokeList = currData.GetPokemons();


       
        for (int i = 0; i < this.selectItemInfo.Length; i++)
        {
            
            this.selectItemInfo[i].Reset();
        }

        for (int j = 0; j < this.pokeList.Count; j++)
        {         
            this.selectItemInfo[j].SetInfo(this.pokeList[j]);

            if(pokeList[j].battleAttribute2!=0&& Panel_pokemonCompositing.ComPositonPanelBtn)
            {       
                this.sp_Confrim_Arr[j].gameObject.SetActive(true);
                this.sp_Confrim_Arr[j].spriteName = "team27";
            }
        }
        this.selectPanel.SetActive(true);
    }
    #endregion
    private void LoadBattlePokemon()
    {
        var currData = DataManager.I.currData;

        this.pokeList = currData.GetPokemons();
        // Slots show the members of team 0, but pokeList is still the full party, and ClickBtn and
        // ClickConfirm read pokeList by slot index.
        var battle = BattlePkm.GetPkmInTeam(0, true);
        for (int i = 0; i < this.selectItemInfo.Length; i++)
        {
            this.selectItemInfo[i].Reset();
        }
        for (int j = 0; j < battle.Count; j++)
        {
            this.selectItemInfo[j].SetBattleInfo(battle[j]);
            if (battle[j].attribute2 != 0 && Panel_pokemonCompositing.ComPositonPanelBtn)
            {
                this.sp_Confrim_Arr[j].gameObject.SetActive(true);
                this.sp_Confrim_Arr[j].spriteName = "team27";
            }
        }
        this.selectPanel.SetActive(true);
    }
    
    /// <summary>
    /// 6个精灵按钮
    /// </summary>
    #region 按钮回调
    private void ClickBtn(GameObject go)
    {
        // The slot index comes from the button's position in btns. A click on a slot past the
        // party count disables confirm and stops; with four entries, slot index 4 fails the 4 > 4
        // test.
        am.ClickPlay(SoundType.Click);
        int indexBtn = btns.IndexOf(go);

        btnIndex = btns.IndexOf(go);

        ChangeBtnColor(pokeList.Count > indexBtn);
        if (pokeList.Count <= indexBtn)
        {
            Debug.Log("Out of range");
            return;
        }

        // Clicking a slot that is already picked deselects it. When the picks are full, the oldest
        // is dropped and its mark hidden. For example, with count 2 and picks [0,1], clicking slot
        // 3 leaves [1,3]. Confirm is enabled only when exactly count slots are picked.
        if (isMission)
        {
            if (removeIndex.Contains(indexBtn))
            {
                removeIndex.Remove(indexBtn);
            }
            else
            {
                if (removeIndex.Count == count)
                {
                    int i = removeIndex[0];
                    removeIndex.RemoveAt(0);
                    sp_Confrim_Arr[i].gameObject.SetActive(false);
                }
                removeIndex.Add(indexBtn);
            }
            ChangeBtnColor(removeIndex.Count == count);

            // Flips the clicked slot's mark, hiding it on a deselect and showing it on a new pick.
            sp_Confrim_Arr[indexBtn].gameObject.SetActive(sp_Confrim_Arr[indexBtn].gameObject.activeSelf ? false : true);
        }
        else
        {
            // Single-select mode: every frame is hidden, then only the clicked slot is lit and its
            // entry and index are stored.
            ShowSelectFrame(0);
            selectedFrame[indexBtn].alpha = 1;

            pokeData = pokeList[indexBtn];
            pokemondataG = pokeData;
            PkmIndex = indexBtn;
        }
        
    }
    /// <summary>
    /// Confirm is either white with its collider enabled or black with the collider off, so a black
    /// button cannot receive clicks.
    /// </summary>
    private void ChangeBtnColor(bool isUse)
    {
        var btn = btnConfirm.GetComponent<UISprite>();
        var box = btnConfirm.GetComponent<BoxCollider>();
        if (isUse)
        {
            btn.color = Color.white;
        }
        else
        {
            btn.color = Color.black;
        }
        box.enabled = isUse;
        Debug.Log(isUse + "====");
    }
    #endregion

    private void ShowSelectFrame(float num)
    {
        // Loops over a fixed six frames, so selectedFrame must hold at least six sprites.
        for (int i = 0; i < 6; i++)
        {
            selectedFrame[i].alpha = num;
        }
    }
    /// <summary>
    /// 使用道具或装备显示
    /// </summary>
    /// <param name="data"></param>
    public void Show(ItemData data)
    {
        //如果是装备就提示需要到装备仓库去装备物品
        if(data.GetEquipTarget() != null)
        {
            if (UIConfirmationBox.Instance != null)
            {
                UIConfirmationBox.Instance.Show(string.Format(Localization.Get("k8233"), data.Get().GetName()), ClosePanel);
            }
            return;
        }
        //显示精灵选择界面
        this.selectPanel.SetActive(data.Get().database.openSelect);

        this.itemData = data;
        this.useItem = data.Get();

        if (useItem.database.useAbleInPanel)
        {
            // An index of -1 is passed because no slot has been picked at this point.
            this.useItem.ApplyUsingInPanel(-1);
        }
        else
            Debug.LogWarning("不可在背包使用的物品");
    }

    #region 选择精灵作为祭品部分
    /// <summary>
    /// Switches to mission mode for amount picks, shows the localized tip with that amount, and
    /// replaces whatever confirm handler Awake set with a delegate that hands over the picks and
    /// then closes the panel.
    /// </summary>
    public void ShowUI(Action<List<PokemonData>> callback, int amount, Action Cancel)
    {
        count = amount;
        lab_tips.text = string.Format(Localization.Get("k8357"), amount);
        isMission = true;
        selectPanel.SetActive(true);
        UIEventListener.Get(btnConfirm).onClick = delegate
        {
            callback(GetSelects());
            ClosePanel();
        };
        LoadPokemon();
        Cancel_callBack = Cancel;
        ChangeBtnColor(false);
    }


    /// <summary>
    /// Unlike the overload above, this one passes ClosePanel to the callback instead of calling it,
    /// so the caller decides when the panel closes.
    /// </summary>
    public void ShowUI(Action<List<PokemonData>, Action> callback, int amount, Action Cancel)
    {
        count = amount;
        lab_tips.text = string.Format(Localization.Get("k8357"), amount);
        isMission = true;
        selectPanel.SetActive(true);
        UIEventListener.Get(btnConfirm).onClick = delegate
        {
            callback(GetSelects(), ClosePanel);
        };
        LoadPokemon();
        Cancel_callBack = Cancel;
        ChangeBtnColor(false);
    }

    /// <summary>
    /// Builds the result in pick order from pokeList, so it must run before ClosePanel sets those
    /// entries to null.
    /// </summary>
    List<PokemonData> GetSelects()
    {
        List<PokemonData> list = new List<PokemonData>();
        for (int i = 0; i < removeIndex.Count; i++)
        {
            list.Add(pokeList[removeIndex[i]]);
        }
        return list;
    }
    #endregion

    private Action Cancel_callBack;
    
    #region 确认按钮回调
    /// <summary>
    /// Branches on shared flags. Cele stone accepts only UltraRare entries and opens the ability
    /// panel. Exclusive equipment matches the item in the id list, then checks the entry's id
    /// against the list at the same index in GetDataBase, which relies on the two lists lining up
    /// by index. Otherwise the stored item callback runs.
    /// </summary>
    private void ClickConfirm(GameObject go)
    {
        am.ClickPlay(SoundType.Click);
        if (pokeData == null)
        {
            Debug.Log("[error]:pokeData is not exist");
            return;
        }

        if (DataManager.I.currData.isUseCeleStone)
        {
            if(pokeList[btnIndex].GetDatabase().rare == PkmRare.UltraRare)
            {
                GameUIControl.Instance.LoadUINoMaskNP(GameUIType.pnl_ability, gg =>
                {
                    UIAbilityMenu.SetCurrent(pokeList[btnIndex]);
                    UIAbilityMenu.Instance.UseCeleStone(btnIndex);
                    UIAbilityMenu.Instance.UpdatePanel();
                    // Removal happens inside the load callback, so this panel stays until the
                    // ability panel has loaded.
                    GameUIControl.Instance.DeletePanel(gameObject);
                });
            }
            else
            {
                UIConfirmationBox.Instance.Show(Localization.Get("k1851"));
            }
        }
        else if (DataManager.I.currData.isUseExclusiveEquipment)
        {
            if(pokeList[btnIndex].HasEquipItem_equip())
            {
                UIConfirmationBox.Instance.Show(Localization.Get("k1884"));
            }
            else
            {
                for (int i = 0, imax = ExclusiveEquipmentCompositingDataMgr.Instance.GetItemIdList().Count; i < imax; i++)
                {
                    if (itemData.hashId == ExclusiveEquipmentCompositingDataMgr.Instance.GetItemIdList()[i])
                    {
                        for (int j = 0, jmax = ExclusiveEquipmentCompositingDataMgr.Instance.GetDataBase()[i].pkmIdList.Count; j < jmax; j++)
                        {
                            if (pokeList[btnIndex].GetDatabase().hashId == ExclusiveEquipmentCompositingDataMgr.Instance.GetDataBase()[i].pkmIdList[j])
                            {
                                // On a match the item is equipped, both panels are deleted and the
                                // backpack refreshed; the return skips the k1877 message below.
                                pokeList[btnIndex].EquipItem_equip(itemData);
                                GameUIControl.Instance.DeletePanel(gameObject);
                                Panel_ExclusiveEquipment.Instance.canAdd = false;

                                GameUIControl.Instance.DeletePanel(Panel_ExclusiveEquipment.Instance.gameObject);
                                Panel_Backpack.Instance.Refresh();
                                return;
                            }
                        }
                        UIConfirmationBox.Instance.Show(Localization.Get("k1877"));
                    }
                }
            }
        }
        else
        {
            // Appends the callback's text and refreshes the backpack by minus the count. If the
            // skill book flag is set it is cleared and no box is shown, so the flag suppresses
            // exactly one message.
            sb.Append(whenSelect(pokeData, icount));
            Panel_Backpack.Instance.Refresh(-icount.count);
            if (UIConfirmationBox.Instance != null)
            {
                if (ElvesSkillBook.CannotLearnShown)
                {
                    ElvesSkillBook.CannotLearnShown = false;
                }
                else
                {
                    UIConfirmationBox.Instance.Show(sb.ToString(), ClosePanel);
                }
                
            }
        }
    }
    #endregion
    #region 测试合成
    /// <summary>
    /// Writes the pick into the compositing panel, found by fixed hierarchy paths: Elves 1 fills
    /// the main slot and Elves 2 the pair slot. After the texture loads, if both slots show the
    /// same texture name the other slot is cleared. Then the compositing panel is messaged and the
    /// texture group unloaded.
    /// </summary>
    private void ClickConfirmTest(GameObject go)
    {
        am.ClickPlay(SoundType.Click);
        if (pokeData == null)
        {
            Debug.Log("[error]:pokeData is not exist");
            return;
        }
        GameObject compositingRoot = GameObject.Find("Panel_pokemonCompositing/root");
        GameObject mainPokemonTexture = compositingRoot.transform.Find("Round floor/round1/Pokmon").gameObject;
        GameObject AddmainPokemonSprite = compositingRoot.transform.Find("Round floor/round1/AddElves").gameObject;
        GameObject mainAtt = compositingRoot.transform.Find("Round floor/round1/btnUI/attriu").gameObject;
        GameObject PairPokemonTexture = compositingRoot.transform.Find("Round floor/round2/Pokmon").gameObject;
        GameObject AddPairPokemonSprite = compositingRoot.transform.Find("Round floor/round2/AddElves").gameObject;
        GameObject Pairatt = compositingRoot.transform.Find("Round floor/round2/btnUI/attriu").gameObject;
        UILabel CompositionGold = compositingRoot.transform.Find("Round floor/round4/btnUI/Lb").GetComponent<UILabel>();
        UILabel PairPokemonName = compositingRoot.transform.Find("Round floor/round2/btnUI/Lb").GetComponent<UILabel>();
        UILabel mainPokemonName = compositingRoot.transform.Find("Round floor/round1/btnUI/Lb").GetComponent<UILabel>();
        UILabel MainName = compositingRoot.transform.Find("Round floor/MainRound/btmUI/Lb").GetComponent<UILabel>();
        UITexture main = mainPokemonTexture.GetComponent<UITexture>();
        UITexture pair = PairPokemonTexture.GetComponent<UITexture>();
        UISprite mainAttSprite = mainAtt.GetComponent<UISprite>();
        UISprite pairAttSprite = Pairatt.GetComponent<UISprite>();
        if (Panel_pokemonCompositing.Elves == 1)
        {
            mainPokemonTexture.SetActive(true);
            mainAttSprite.spriteName = pokeData.GetDatabase().GetBattleAttributeIconName();
            int groupId = 8787;
            ResourceMgr<Texture, TextureMgr>.Instance.LoadUncompressed(pokeData.GetDatabase().image, groupId, tex =>
            {
                main.mainTexture = tex;
                main.MakePixelPerfect();
                main.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                mainPokemonName.text = pokeData.GetDatabase().GetName();
                MainName.text = pokeData.GetDatabase().GetName();
                AddmainPokemonSprite.SetActive(false);
                if (main.mainTexture != null && pair.mainTexture != null && main.mainTexture.name == pair.mainTexture.name)
                {
                    PairPokemonTexture.SetActive(false);
                    pairAttSprite.spriteName = null;
                    PairPokemonName.text = null;
                    Panel_pokemonCompositing.addNum = 0;
                    pokemonUImgr.pairPoke = null;
                    AddPairPokemonSprite.SetActive(true);
                }
                GameObject.Find("Panel_pokemonCompositing").SendMessage("ReplaceArrtibuteSprite");
                GameObject.Find("Panel_pokemonCompositing").SendMessage("UpdatePanel2");

                ResourceMgr<Texture, TextureMgr>.Instance.UnLoad(groupId);

            });
            if (main != null)
            {
                // Set right after the load request rather than inside its callback.
                pokemonUImgr.mainPoke = pokeData;
                GameObject.Find("Panel_pokemonCompositing").SendMessage("GetUIPokemonLv");
            }
        }
        else if (Panel_pokemonCompositing.Elves == 2)
        {

            PairPokemonTexture.SetActive(true);
            pairAttSprite.spriteName = pokeData.GetDatabase().GetBattleAttributeIconName();
            int groupId = 7979;
            ResourceMgr<Texture, TextureMgr>.Instance.LoadUncompressed(pokeData.GetDatabase().image, groupId, tex =>
            {
                pair.mainTexture = tex;
                pair.MakePixelPerfect();
                pair.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                PairPokemonName.text = pokeData.GetDatabase().GetName();
                AddPairPokemonSprite.SetActive(false);
                if (main.mainTexture != null && pair.mainTexture != null && pair.mainTexture.name == main.mainTexture.name)
                {
                    mainPokemonTexture.SetActive(false);
                    mainAttSprite.spriteName = null;
                    AddmainPokemonSprite.SetActive(true);
                    mainPokemonName.text = null;
                    MainName.text = null;
                    pokemonUImgr.mainPoke = null;
                    CompositionGold.text = "[b]" + Localization.Get("k80001") + " X10000[/b]";
                }
                GameObject.Find("Panel_pokemonCompositing").SendMessage("ReplaceArrtibuteSprite");
                GameObject.Find("Panel_pokemonCompositing").SendMessage("loopBiao");
                GameObject.Find("Panel_pokemonCompositing").SendMessage("GetUIPokemonLv");
                GameObject.Find("Panel_pokemonCompositing").SendMessage("UpdatePanel2");
                // Overwrites any gold text set above in this callback with the current consumption
                // value.
                CompositionGold.text = "[b]" + Localization.Get("k80001") + " X" + Convert.ToString(loopscript.GoldConsume) + "[/b]";
                if (main.mainTexture == null)
                {
                    GameObject.Find("attributeBorder2/attribute").GetComponent<UISprite>().spriteName = null;

                }
                ResourceMgr<Texture, TextureMgr>.Instance.UnLoad(groupId);
            });
            if (pair != null)
            {
                pokemonUImgr.pairPoke = pokeData;

            }
        }
        // Deactivating the object triggers OnDisable, which deletes this panel.
        this.gameObject.SetActive(false);
    }
    #endregion
    #region 记忆技能
    /// <summary>
    /// Opens the skill panel for the picked entry; once it loads, the memory skill flag is lowered
    /// and the back flag raised, and the money panel is shown again.
    /// </summary>
    public void ClickMemorySkill(GameObject go)
    {
        UISkillSettings.SetCurrent(pokeData);
        GameUIControl.Instance.LoadUIToPoolNP(GameUIType.pnl_skill, ca =>
        {
            ca.GetComponent<UISkillSettings>().UpdatePanel();
            FunctionOpen.Memoryskill = false;
            FunctionOpen.MemorysBtnBack = true;
            GameObject moneyPanel = GameObject.Find("Panel_Money");
            moneyPanel.transform.Find("root").gameObject.SetActive(true);
            Panel_Money.Instance.Show(true);
        });
    }
    #endregion
    #region 关闭面板回调
    /// <summary>
    /// The exclusive equipment panel is reactivated when it exists, and only otherwise does the
    /// stored cancel callback run; either way the panel closes.
    /// </summary>
    private void ClickCancelBtn(GameObject go)
    {
        am.ClickPlay(SoundType.Click);
        if (Panel_ExclusiveEquipment.Instance != null)
        {
            Panel_ExclusiveEquipment.Instance.root.SetActive(true);
        }
        else if (Cancel_callBack != null)
        {
            Cancel_callBack();
        }

        ClosePanel();
    }

    /// <summary>
    /// 关闭按钮回调
    /// </summary>
    private void ClosePanel()
    {
        // Sets each element of pokeList to null in place; any picks still wanted from GetSelects
        // must be read before this.
        for (int i = 0; i < this.pokeList.Count; i++)
        {
            pokeList[i] = null;
        }
        
        pokeData = null;
        useItem = null;
        // Empties the shared text so the next use starts with no leftover results.
        this.sb.Remove(0, sb.Length);
        ResourceMgr<Texture, TextureMgr>.Instance.UnLoad(IconGroupId);
        if (Instance != null)
        {
            GameUIControl.Instance.DeletePanel(gameObject);
        }
    }
    #endregion
    #region Edit Test
    [ContextMenu("ChangeAtlas")]
    public void ChangeAtlas()
    {
        // Editor tool: finds the first child sprite on the SelectPanel atlas and moves every other
        // sprite onto it, skipping sprites on PKMIcon; it does nothing if no such sprite exists.
        UISprite[] sprites = this.gameObject.GetComponentsInChildren<UISprite>();
        if (sprites == null) { return; }

        UIAtlas atlas = null;
        for (int i = 0; i < sprites.Length; i++)
        {
            if (sprites[i].atlas != null && sprites[i].atlas.name == "SelectPanel")
            {
                atlas = sprites[i].atlas;
                break;
            }
        }
        if (atlas == null) { return; }
        Debug.Log(atlas.name);
        for (int i = 0; i < sprites.Length; i++)
        {
            if (sprites[i].atlas != null && sprites[i].atlas.name == "PKMIcon")
                continue;
            sprites[i].atlas = atlas;
        }
    }


    public enum ItemType
    {
        Hp,
        Pp,
        RemoveAbnormal,
        TemperCard,
        Emblem,
        LearnMachine,
        ExpMachine,
        GoldMachine,
        StruggleMachine,
        SkillBook
    }

    [ContextMenu("CreateItem")]
    public void CloneItem()
    {
        // Editor tool: keeps the first child as a template, destroys the rest, and clones the
        // template back at the saved positions. For six children, that gives the template plus
        // Item1 to Item5.
        int itemCount = ItemParent.childCount;
        List<Transform> items = new List<Transform>();
        List<Vector3> positions = new List<Vector3>();
        for (int i = 0; i < itemCount; i++)
        {
            items.Add(ItemParent.GetChild(i));
            positions.Add(ItemParent.GetChild(i).localPosition);
        }

        for (int i = 1; i < itemCount; i++)
        {
            GameObject.DestroyImmediate(items[i].gameObject);
        }
        // The rebuilt array has six entries, so ItemParent is expected to hold at most six
        // children.
        selectItemInfo = new ChangePkmItem[6];
        selectItemInfo[0] = items[0].GetComponent<ChangePkmItem>();

        btns = new List<GameObject>();
        btns.Add(items[0].gameObject);

        for (int i = 1; i < itemCount; i++)
        {
            GameObject temp = NGUITools.AddChild(ItemParent.gameObject, items[0].gameObject);
            temp.transform.localPosition = positions[i];
            temp.name = "Item" + i;
            selectItemInfo[i] = temp.GetComponent<ChangePkmItem>();
            btns.Add(temp);
        }
    }
    #endregion
}

/// <summary>
/// Mutable holder passed to item callbacks so they can report a count to subtract and whether the
/// result is a gift page.
/// </summary>
public class ICount
{
    public int count = 0;
    public bool isGiftPage = false;
}
