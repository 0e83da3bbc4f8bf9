/*
 * Shows a battle's win or loss and grants its rewards as soon as it is shown: a win fills a table
 * with one reward row per configured reward id, and a loss adds gold. The caller's callback is
 * stored and runs only when the player presses either confirm button, which then deletes the
 * panel. The reward rows load their icons into the shared rewardgroup texture group.
 */
using UnityEngine;
using System;

/// <summary>
/// 宠物大乱斗战斗结果界面
/// </summary>

public class Panel_PokemonChoasBattleResult : MonoBehaviour
{
    [SerializeField]
    GameObject win;
    [SerializeField]
    GameObject lost;
    [SerializeField]
    GameObject winConfirmBtn;
    [SerializeField]
    GameObject lostConfirmBtn;
    [SerializeField]
    ParticleSystem winPar;
    [SerializeField]
    ParticleSystem lostPar;
    [SerializeField]
    UILabel winVictoryLab;
    [SerializeField]
    UITable winTable;
    [SerializeField]
    GameObject winReward_Prefab;
    /// <summary>
    /// Texture group id that PokemonChoasBattleWinReward rows use to load and unload their icons.
    /// </summary>
    public const int rewardgroup = 23333;
    Action endCallback;
    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(winConfirmBtn).onClick = WinConfirmBtnClick;
        UIEventListener.Get(lostConfirmBtn).onClick = LostConfirmBtnClick;
    }

    public void ShowWinOrLostResult(bool result, Action callback)
    {
        if (result)
        {
            // Shows victory + 1, the same count that WinReward uses for the reward lookup and the
            // experience amount.
            winVictoryLab.text = (MonoSingleton<PokemonChoasBattleMgr>.Instance.victory + 1).ToString();
            lost.SetActive(false);
            win.SetActive(true);
            UnifiedChange.ResetShader(winPar.transform);
            WinReward();
        }
        else
        {
            win.SetActive(false);
            lost.SetActive(true);
            UnifiedChange.ResetShader(lostPar.transform);
            LostReward();
        }
        endCallback = callback;
    }

    void WinReward()
    {
        PokemonChoasBattleMgr pcbm = MonoSingleton<PokemonChoasBattleMgr>.Instance;
        // The reward table row is looked up by this count, so the row for victorycount N is paid
        // when the manager holds N - 1 wins.
        int victoriesbeforechange = pcbm.victory + 1;
        PokemonChoasBattleReward reward = pcbm.GetReward(victoriesbeforechange);
        GameData data = DataManager.I.currData;
        for (int i = 0, imax = reward.id.Count; i < imax; ++i)
        {
            PokemonChoasBattleWinReward winreward = NGUITools.AddChild(winTable.gameObject, winReward_Prefab).GetComponent<PokemonChoasBattleWinReward>();
            //经验通过玩家通关数计算
            if (reward.id[i] == 4002)
            {
                // Id 4002 is paid as CalExp(count) added to exp2 instead of reward.num; every
                // other id goes through ApplyAwards with its num.
                string exp = string.Format(Localization.Get("k5206"), CalExp(victoriesbeforechange));
                winreward.SetRewardInfo(reward.id[i], exp, 0);
                data.exp2 += CalExp(victoriesbeforechange);
            }
            else
            {
                winreward.SetRewardInfo(reward.id[i], null, reward.num[i]);
                int id = reward.id[i];
                int num = reward.num[i];
                MonoSingleton<MissionManager>.Instance.ApplyAwards(id, num);
            }
        }
    }

    void LostReward()
    {
        DataManager.I.currData.ChangeGold(100);
    }

    ///<summary>
    ///计算奖励经验
    /// </summary>
    int CalExp(int index)
    {
        // Three linear bands that meet at their edges: 1 gives 3000, 20 gives 22000, 25 gives
        // 22000 + 1200 * 5 = 28000, 30 gives 34000, and 31 gives 35500.
        if (index <= 20)
        {
            return Mathf.RoundToInt(3000 + 1000 * (index - 1));

        }
        if (index > 20 && index <= 30)
        {
            return Mathf.RoundToInt(22000 + 1200 * (index - 20));
        }
        if (index > 30)
        {
            return Mathf.RoundToInt(34000 + 1500 * (index - 30));
        }
        return 0;
    }
    void WinConfirmBtnClick(GameObject go)
    {
        if (endCallback != null)
        {
            endCallback();
        }
        GameUIControl.Instance.DeletePanel(gameObject);
    }

    void LostConfirmBtnClick(GameObject go)
    {
        if (endCallback != null)
        {
            endCallback();
        }
        GameUIControl.Instance.DeletePanel(gameObject);
    }
}
