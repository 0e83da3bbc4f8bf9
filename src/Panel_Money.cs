/*
 * Shows the player's gold and diamond counts on a singleton bar and opens the mall from its two
 * buy buttons. Show toggles and positions the root and starts a once-per-second refresh coroutine
 * that rewrites the labels and replays a scale tween on whichever count changed. A buy click,
 * unless SetCanGoToShop disabled it, loads the mall panel, closes a fixed list of other panels and
 * mini-games, then opens the mall on the gift or recharge group depending on the button.
 */
using UnityEngine;
using System.Collections;

public class Panel_Money : UISingleton<Panel_Money>
{
    [SerializeField] private UILabel goldLabel;
    [SerializeField] private UILabel crystalLabel;

    [SerializeField] private GameObject btnToBuyGold;
    [SerializeField] private GameObject btnToBuyDiamond;

    [SerializeField] TweenScale gold;
    [SerializeField] TweenScale diamond;

    bool canGoToShop = true;
    /// <summary>
    /// Wraps each value in bold markup for the label.
    /// </summary>
    const string LabFormat = "[b]{0}[/b]";

    void Awake()
    {
        UIEventListener.Get(btnToBuyGold).onClick = ClickBtnGoToShop;
        UIEventListener.Get(btnToBuyDiamond).onClick = ClickBtnGoToShop;
    }

    void ClickBtnGoToShop(GameObject go)
    {
        // After SetCanGoToShop(false) both buttons do nothing.
        if (!canGoToShop)
            return;
        GameUIControl gui = GameUIControl.Instance;
        // Raised before the mall loads; this class never resets it.
        DataManager.I.currData.isOpenMallInOtherPanel = true;
        gui.LoadUIToPoolNP(GameUIType.panel_Mall, (ui) =>
        {
            Panel_Mall panelMall = Panel_Mall.Instance;
            // Uses the loaded object's component when the static instance is not yet set.
            if (panelMall == null)
                panelMall = ui.GetComponent<Panel_Mall>();
            // Every listed panel is deleted before the mall opens on top.
            gui.DeletePanel(GameUIType.pnl_ability);
            gui.DeletePanel(GameUIType.Panel_Details);
            gui.DeletePanel(GameUIType.pnl_elves);
            gui.DeletePanel(GameUIType.Panel_SystemSetting);
            gui.DeletePanel(GameUIType.pnl_skill);
            gui.DeletePanel(GameUIType.pnl_store);
            gui.DeletePanel(GameUIType.Panel_HBMsg);
            gui.DeletePanel(GameUIType.Panel_Handbook);
            gui.DeletePanel(GameUIType.pnl_mission);
            gui.DeletePanel(GameUIType.Panel_Backpack);
            gui.DeletePanel(GameUIType.Panel_Achievement);
            gui.DeletePanel(GameUIType.pnl_help);
            gui.DeletePanel(GameUIType.Panel_PersonalInformation);
            gui.DeletePanel(GameUIType.Panel_CelestialMonstersChallange);

            gui.DeletePanel(GameUIType.Panel_SlotMachine);
            gui.DeletePanel(GameUIType.Panel_FiveColorBead);
            gui.DeletePanel(GameUIType.Panel_DigTheChest);
            gui.DeletePanel(GameUIType.Panel_ExChangeReward);
            gui.DeletePanel(GameUIType.Panel_PokemonChoasBattleStart);
            gui.DeletePanel(GameUIType.Panel_ST_Exchange);
            gui.DeletePanel(GameUIType.Panel_ActMall);
            gui.DeletePanel(GameUIType.Panel_lottery);
            gui.DeletePanel(GameUIType.pnl_fruit_exchange);
            gui.DeletePanel(GameUIType.pnl_auto_pickup);
            gui.DeletePanel(GameUIType.Panel_MonsterExchange);
            gui.DeletePanel(GameUIType.Panel_MonsterLottery);
            gui.DeletePanel(GameUIType.Panel_PokemonIncubator);
            gui.DeletePanel(GameUIType.Panel_CopyBoss);

            gui.DeletePanel(GameUIType.Panel_PokemonRent);
            gui.DeletePanel(GameUIType.Panel_HavePokemon);
            gui.DeletePanel(GameUIType.Panel_PokemonRentOtherPlayer);
            gui.DeletePanel(GameUIType.Panel_OtherPlayerPkmInfomation);
            gui.DeletePanel(GameUIType.Panel_PokemonRentOtherPlayerToChangePkm);
            gui.DeletePanel(GameUIType.Panel_SuperEvolution);
            gui.DeletePanel(GameUIType.Panel_ExclusiveEquipment);
            gui.DeletePanel(GameUIType.Panel_GetPokemon);
            gui.DeletePanel(GameUIType.Panel_lottery_v2);
            gui.DeletePanel(GameUIType.Panel_FriendSys);

            Panel_Mall.openbg = false;
            GameObject.Find("Panel_ComputationTime").SendMessage("activebg2");

            // Each mini-game singleton is released only when it exists.
            if (UISingleton<SlotMachine>.Instance != null)
            {
                UISingleton<SlotMachine>.Instance.Release();
            }

            if (UISingleton<FiveColorBead>.Instance != null)
            {
                UISingleton<FiveColorBead>.Instance.Release();
            }

            if (UISingleton<DigTheChest>.Instance != null)
            {
                UISingleton<DigTheChest>.Instance.Release();
            }

            // The bag selection list is closed only while the exchange reward panel also exists.
            if (MonoSingleton<Panel_ExChangeReward>.Instance != null && UISingleton<UIStoreSelectPkmInBag>.Instance != null)
            {
                UISingleton<UIStoreSelectPkmInBag>.Instance.ReleaseAndClose();
            }

            if (Panel_PokemonIncubator.Instance != null)
            {
                GameUIControl.Instance.DeletePanel(Panel_PokemonIncubator.Instance.gameObject);
            }

            // The gold button opens the gift package group; the diamond button opens diamond
            // recharge.
            if (go == btnToBuyGold)
                panelMall.ShowMainPageWhenClose().ShowInOtherPanel(Mall.GroupType.GiftPackage);
            else
                panelMall.ShowMainPageWhenClose().ShowInOtherPanel(Mall.GroupType.DiamondRecharge);
        });
    }

    public void Show(bool bShow, float localH = 0)
    {
        root.SetActive(bShow);
        // The position is set to (0, localH, 0) on both show and hide.
        root.transform.localPosition = new Vector3(0, localH, 0);

        if (bShow)
        {
            // Writing the labels first means the refresh loop's first pass finds no difference and
            // plays no tween.
            goldLabel.text = string.Format(LabFormat, DataManager.I.currData.GetGold());
            crystalLabel.text = string.Format(LabFormat, DataManager.I.currData.GetDiamond());
            // Stopping earlier loops keeps one refresh coroutine however often Show is called.
            StopAllCoroutines();
            StartCoroutine(RefreshMoney());
        }
    }

    public void ResetLocalheight()
    {
        root.transform.localPosition = Vector3.zero;
    }

    public void SetCanGoToShop(bool bGo)
    {
        canGoToShop = bGo;
    }

    IEnumerator RefreshMoney()
    {
        // Loops for the component's life; while the root is hidden it skips the update but keeps
        // polling each second.
        while (true)
        {
            if (root.activeSelf)
            {
                string goldText = string.Format(LabFormat, DataManager.I.currData.GetGold());
                string diamondText = string.Format(LabFormat, DataManager.I.currData.GetDiamond());
                // Compares formatted text, so any change of value replays that count's tween from
                // the start.
                if (goldLabel.text != goldText)
                {
                    gold.ResetToBeginning();
                    gold.PlayForward();
                }
                if (crystalLabel.text != diamondText)
                {
                    diamond.ResetToBeginning();
                    diamond.PlayForward();
                }

                goldLabel.text = goldText;
                crystalLabel.text = diamondText;
            }
            yield return new WaitForSeconds(1f);
        }
    }
}
