/*
 * Routes a menu function id to the panel or game action it opens. Init stores TheFunctionOpen in
 * UIDialogMenu.openFunctionUI, so nothing here runs until Init has been called and the menu
 * invokes that delegate. Most cases load a panel through GameUIControl and finish their setup
 * inside the load callback. The two ProcessPokemon methods are handed to the backpack select panel
 * as exchange handlers. Two coroutines finish work after a delay: one for the heal effect and one
 * for hiding the controls. The static Memoryskill and MemorysBtnBack flags are only raised here;
 * nothing in this file reads or clears them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DataLoader.Impl;
using DataLoader;

/// <summary>
/// 绑定在UIDialogGroup上面 用于调用UI方法
/// </summary>
public class FunctionOpen : MonoBehaviour
{

    /// <summary>
    /// Raised together with MemorysBtnBack in the Memoryskills case just before the select panel
    /// loads; this class never resets either flag.
    /// </summary>
    public static bool Memoryskill = false;
    public static bool MemorysBtnBack = false;

    #region 初始化
    /// <summary>
    /// Must run before the menu can open anything. The assignment replaces whatever handler
    /// UIDialogMenu.openFunctionUI held, so if several instances call Init, the last one receives
    /// every menu request.
    /// </summary>
    public void Init()
    {
        // 初始化事件绑定
        UIDialogMenu.openFunctionUI = TheFunctionOpen;
    }

    /// <summary>
    /// Dispatches one function id. Ids with no case, and UnlockFruitLand, do nothing. Work written
    /// inside a load callback runs only when the loader invokes that callback, not at the point of
    /// the call.
    /// </summary>
    void TheFunctionOpen(FunctionUIs funcid)
    {
        switch (funcid)
        {
            case FunctionUIs.OpenShop:
                #region 打开商城
                // The money bar and the mall are shown only once the panel object exists. Passing
                // CheapGoods makes Panel_Mall.Show route to its parameterless Show, which selects
                // the cheap-goods tab.
                GameUIControl.Instance.LoadUIToPoolNP(GameUIType.panel_Mall, (go) =>
                {
                    Panel_Money.Instance.Show(true);
                    Panel_Mall.Instance.Show(Mall.GroupType.CheapGoods, true);
                });
                #endregion
                break;
            case FunctionUIs.ResetHpAndPP:
                #region 治疗
                // Player control is blocked before the heal effect loads. It is given back only in
                // the confirmation-box callback that RemoveZhiliaoyiqi shows after the effect is
                // destroyed.
                GameUIControl.Instance.NotAllowControl();
                // The bundle name is the enum name followed by ".unity3d", and the asset name
                // inside the bundle is the enum name itself.
                LoadResourceManager.Instance.LoadObject(GameUIType.zhiliaoyiqi.ToString() + ".unity3d",
                    GameUIType.zhiliaoyiqi.ToString(), (gu) =>
                    {
                        gu.transform.localPosition = Vector3.zero;
                        gu.transform.localScale = Vector3.one;
                        // HP and PP are reset inside the load callback, next to the effect, rather
                        // than before the load is requested.
                        DataManager.I.currData.ResetAllHpAndPP();
                        StartCoroutine(RemoveZhiliaoyiqi(gu));
                    });
                #endregion
                break;
            case FunctionUIs.OpenLanSys:
                #region 去蓝色研究所
                // Confirmation box with k5015: only the confirm action saves and changes scene,
                // and null is passed as the other callback.
                UIConfirmationBox.Instance.Show(Localization.Get("k5015"), () =>
                    {
                        GameUIControl guc = GameUIControl.Instance;
                        guc.ShowTips(true, Localization.Get("k5016"));
                        // The tip is hidden and the LanSys scene is loaded only from this action.
                        // Because it is handed to TrySaveGameData, the scene change waits until
                        // the save calls it back.
                        System.Action a = () =>
                        {
                            guc.ShowTips(false, string.Empty);
                            LoadSceneManager.Instance.LoadSceneByName("LanSys");
                        };
                        DataManager.I.TrySaveGameData(a);
                    }, null);
                #endregion
                break;
            case FunctionUIs.ExChangeReward:
                #region 兑换奖励
                GameUIControl.Instance.LoadUINP(GameUIType.Panel_ExChangeReward, (go) =>
                {
                    Panel_Money.Instance.Show(true);
                });
                #endregion
                break;
            case FunctionUIs.PokeStore:
                #region 精灵仓库
                // An empty store shows message k5017 instead of opening the store panel.
                if (DataManager.I.currData.store.Count != 0)
                {
                    GameUIControl.Instance.LoadUIToPoolNP(GameUIType.pnl_store, (go) =>
                        {
                            go.GetComponent<UIStoreSelectPkmInStore>().UpdatePanel(0);
                            // The return callback hides the money bar again. Both this callback
                            // and the show just below check Panel_Money.Instance for null before
                            // using it.
                            go.GetComponent<UIStoreMain>().SetReturnBtnCallBack(() =>
                                {
                                    if (null != Panel_Money.Instance)
                                        Panel_Money.Instance.Show(false);
                                });
                            if (null != Panel_Money.Instance)
                                Panel_Money.Instance.Show(true);
                        });
                }
                else
                {
                    UIConfirmationBox.Instance.Show(Localization.Get("k5017"), null);
                }
                #endregion
                break;
            case FunctionUIs.TransPokemon:
                #region 转换精灵
                GameUIControl.Instance.LoadUIToPoolNP(GameUIType.Backpack_SelectPanel, (go) =>
                    {
                        Panel_Backpack_SelectPanel panel = go.GetComponent<Panel_Backpack_SelectPanel>();

						// Only the FI_T2 and MA_T1 areas get an exchange handler. In any other
						// area the select panel still loads, but ShowUI is not called on it. The
						// numbers 3 and 1 are passed to ShowUI alongside the handler.
						if (TransferManager.Instance.currGameArea == GameAreaType.FI_T2)
						{
							panel.ShowUI(ProcessPokemon_440, 3, () =>
								{
									// Control is re-enabled from the panel's own callback,
									// separately from the AllowControl call inside the exchange
									// handler's reward panel.
									GameUIControl.Instance.AllowControl();
								});				
						}
						else if (TransferManager.Instance.currGameArea == GameAreaType.MA_T1)
						{
							panel.ShowUI(ProcessPokemon_610, 1, () =>
								{
									GameUIControl.Instance.AllowControl();
								});
						}                        
                    });
                #endregion
                break;
            case FunctionUIs.AnswerQuestion:
                #region 问答游戏
                GameUIControl.Instance.LoadUIToPoolNP(GameUIType.Panel_AnswerQuestion, (go) =>
                    {
                        // The quiz panel blocks player control once it is loaded; this file never
                        // gives control back in this case.
                        GameUIControl.Instance.NotAllowControl();
                    });
                #endregion
                break;
            case FunctionUIs.Memoryskills:
                #region 记忆技能函数
                Memoryskill = true;
                MemorysBtnBack = true;
                GameUIControl.Instance.LoadUIToPoolNP(GameUIType.Backpack_SelectPanel, (go) =>
                    {

                        // Opens the pokemon selection view rather than calling ShowUI with an
                        // exchange handler.
                        go.GetComponent<Panel_Backpack_SelectPanel>().ShowSelectPokemonPanel();

                    });
                #endregion
                break;
            case FunctionUIs.FightClub:
                #region 放入竞技场体验
                // A throwaway PokemonAreaSettings is created only to call GetStampTime before the
                // fight-club panel loads; it is not kept anywhere.
                PokemonAreaSettings Moon_Area = new PokemonAreaSettings();
                Moon_Area.GetStampTime();
                GameUIControl.Instance.LoadUINP(GameUIType.pnl_fightClub, (go) =>
                    {                        
						GameUIControl.Instance.NotAllowControl();
                    });

                #endregion
                break;
            case FunctionUIs.FruitExchange:
                #region
                // Same pattern as the AutoPickUp case below: the money bar is shown first, then
                // the loaded panel refreshes itself through UpdatePanel.
                System.Action<UnityEngine.GameObject> callback_fe = (go) =>
                {
                    Panel_Money.Instance.Show(true);
                    go.GetComponent<UIFruitExchange>().UpdatePanel();
                };

                GameUIControl.Instance.LoadUIToPoolNP(GameUIType.pnl_fruit_exchange, callback_fe);
                #endregion
                break;
            case FunctionUIs.AutoPickUp:
                #region
                System.Action<UnityEngine.GameObject> callback_ap = (go) =>
                {
                    Panel_Money.Instance.Show(true);
                    go.GetComponent<UIFruitAutoPickUp>().UpdatePanel();
                };
                GameUIControl.Instance.LoadUIToPoolNP(GameUIType.pnl_auto_pickup, callback_ap);
                #endregion
                break;
            case FunctionUIs.MonsterExchange:
                #region
                GameUIControl.Instance.LoadUIToPoolNP(GameUIType.Panel_MonsterExchange, (go) =>
                {
                    Panel_Money.Instance.Show(true);
                    // Panel_MonsterExchange.Show is called after the money bar, on the component
                    // of the pooled panel object.
                    go.GetComponent<Panel_MonsterExchange>().Show();
                });
                #endregion
                break;
            case FunctionUIs.UnlockFruitLand:
                break;
            case FunctionUIs.SilkwormFight:
                #region
                Mission_M_97_2.Instance.ProcedureSpecial();
                // After the mission's special procedure starts, hiding the control panel is
                // deferred by 0.3 s through HideControl rather than done at once.
                StartCoroutine(HideControl());
                #endregion
                break;
            case FunctionUIs.NPCShopping:
                #region
                Mission_M_97_2.Instance.ProcedureShopping();
                #endregion
                break;
            case FunctionUIs.EndTips:
                #region
                EndTipsToPlayer.Instance.EndTipsInfoToPlayer();
                #endregion
                break;
            default:
                break;
        }
    }

    #endregion

    #region
    /// <summary>
    /// Exchange handler used in area FI_T2. Every selected entry must have hashId 10031, otherwise
    /// tip k5018 is shown and nothing is changed. Each entry is then removed from the bag. A random
    /// entry is generated from database record 10037 and captured. The reward panel opens only when
    /// the capture succeeds, and callBack and AllowControl run inside that panel's load callback.
    /// An empty list passes both loops and goes straight to the reward.
    /// </summary>
    void ProcessPokemon_440(List<PokemonData> list, System.Action callBack)
    {
		int pkmId = 10031; //打野鼠

        // All entries are checked before any is removed, so a mixed selection leaves the bag
        // untouched.
        for (int i = 0; i < list.Count; i++)
        {
			if (list[i].hashId != pkmId)
            {
				MonoSingleton<GetAwardsManager>.Instance.SetMallTips(Localization.Get("k5018"));
                return;
            }
        }

        for (int i = 0; i < list.Count; i++)
        {
            // Removal stops at the first entry that BagRemovePokemon refuses; the method logs an
            // error and returns without granting the reward.
            bool result = DataManager.I.currData.BagRemovePokemon(list[i]);
            if (false == result)
            {
                Debug.LogError(string.Format(" Pokemon isn't to delete, please to check code"));
                return;
            }
        }

		// If the record is missing, or RandomPokemon returns null, or the capture fails, the
		// method ends silently without invoking callBack or re-enabling control.
		PokemonDataInDB PokeInDB = PokemonMgr.Instance.GetPokemonDataInDB(10037);
        if (null != PokeInDB)
        {
            PokemonData pd = PokeInDB.RandomPokemon(1);
            if (null != pd)
            {
                bool captured = DataManager.I.currData.CapturePokemon(pd);
                if (true == captured)
                {
                    //愤怒雷公6级 精灵
                    GameUIControl.Instance.LoadUINP(GameUIType.Panel_GetCeleMonsterData,
                                                    (go) => 
                    {
                        // callBack runs first, then the capture tip opens with the new entry, then
                        // player control is re-enabled.
                        if (null != callBack)
                            callBack();

                        go.GetComponent<UICapturedTip>().Open(CapturedTitle.GetANewPkm, pd, null, true);

                        GameUIControl.Instance.AllowControl();
                    }
                                                   );
                }
            }

        }
    }

    /// <summary>
    /// Exchange handler used in area MA_T1, with the same flow as ProcessPokemon_440: every entry
    /// must have hashId 10085, the entries are removed, and a random entry from record 10086 is
    /// captured and shown.
    /// </summary>
    void ProcessPokemon_610(List<PokemonData> list, System.Action callBack)
    {
		int pkmId = 10085; //皮卡丘

        // Validation runs over the whole list before any removal, as in the other handler.
        for (int i = 0; i < list.Count; i++)
        {
			if (list[i].hashId != pkmId)
            {
				MonoSingleton<GetAwardsManager>.Instance.SetMallTips(Localization.Get("k5018"));
                return;
            }
        }

        for (int i = 0; i < list.Count; i++)
        {
            bool result = DataManager.I.currData.BagRemovePokemon(list[i]);
            if (false == result)
            {
                Debug.LogError(string.Format(" Pokemon isn't to delete, please to check code"));
                return;
            }
        }

		// Nothing further happens when the record, the generated entry or the capture is missing;
		// in that case callBack is not called.
		PokemonDataInDB PokeInDB = PokemonMgr.Instance.GetPokemonDataInDB(10086);
        if (null != PokeInDB)
        {
            PokemonData pd = PokeInDB.RandomPokemon(1);
            if (null != pd)
            {
                bool captured = DataManager.I.currData.CapturePokemon(pd);
                if (true == captured)
                {
                    //雷丘6级精灵
                    GameUIControl.Instance.LoadUINP(GameUIType.Panel_GetCeleMonsterData,
                                                    (go) => 
                    {
                        if (null != callBack)
                            callBack();

                        go.GetComponent<UICapturedTip>().Open(CapturedTitle.GetANewPkm, pd, null, true);

                        GameUIControl.Instance.AllowControl();
                    }
                                                   );
                }
            }

        }
    }

    /// <summary>
    /// Restores the effect's shader and plays the sound, waits one second, destroys the effect,
    /// then shows k8012. Player control returns only through the box's callback, which pairs with
    /// the NotAllowControl call in the ResetHpAndPP case.
    /// </summary>
    IEnumerator RemoveZhiliaoyiqi(GameObject go)
    {
        UnifiedChange.ResetShader(go.transform);
        ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.CenterBolld);
        yield return new WaitForSeconds(1);
        Destroy(go);
        UIConfirmationBox.Instance.Show(Localization.Get("k8012"), () =>
            {
                GameUIControl.Instance.AllowControl();
            });
    }

    /// <summary>
    /// Waits 0.3 s, then hides Panel_Control and blocks player control; this file has no matching
    /// call that gives control back.
    /// </summary>
    IEnumerator HideControl()
    {
        yield return new WaitForSeconds(0.3f);
        Panel_Control.Instance.ShowUI(false);
        GameUIControl.Instance.NotAllowControl();
    }
    #endregion
}
