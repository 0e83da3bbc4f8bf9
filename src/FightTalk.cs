/*
 * Runs a trainer fight for an NPC: its team is looked up by the NPC's nameKey, the before-battle
 * dialog plays, and a normal battle starts against AI players built from the team's aiIds.
 * BattleEnd then picks the winner or loser dialog, applies the win rewards and keeps control
 * blocked until that dialog ends. The data asset is loaded from Resources on the first fight and
 * kept in teams.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 训练师对战：发现玩家的NPC说完战前对白后开战，赢了给金币、不再挑战，最后说战后对白
/// </summary>
public class FightTalk
{
    private static FightTalk _instance;

    private FightTalkDataMgr teams;

    public static FightTalk Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new FightTalk();
            }
            return _instance;
        }
    }

    public void AfterFight(NPCBase npc)
    {
        if (teams == null)
        {
            teams = Resources.Load<FightTalkDataMgr>("FightTalkDataMgr");
        }
        FightTalkData team = teams.GetTeam(npc.nameKey);
        if (team == null)
        {
            Debug.LogError("FightTalk: no team for NPC " + npc.nameKey);
            return;
        }
        // Control is blocked before the dialog and comes back only when the after-battle dialog
        // finishes, not when the battle starts.
        GameUIControl.Instance.NotAllowControl();
        npc.fixedData.PlayDialog(NPCDialogType.BeforeBattle, () =>
        {
            BattleMgr battleMgr = MonoSingleton<BattleMgr>.Instance;
            battleMgr.AddPlayer(BattlePlayer.GenerateSelfPlayer());
            battleMgr.AddPlayer(BattlePlayer.GenerateAIPlayer(team.aiIds, false, false));
            battleMgr.StartBattle(BattleMode.Normal, FightSceneType.Default, br => BattleEnd(npc, team, br));
        });
    }

    private void BattleEnd(NPCBase npc, FightTalkData team, BattleResult br)
    {
        GameData data = DataManager.I.currData;
        NPCDialogType dialog = NPCDialogType.AfterBattleLoser;
        if (br.leftWinner)
        {
            dialog = NPCDialogType.AfterBattleWinner;
            // Only on a win is the NPC marked DoNotBattle in the save and the team's gold paid.
            data.GetNPCLoadData(npc.nameKey).battleState = NPCBattleState.DoNotBattle;
            data.ChangeGold(team.gold);
            Panel_tutorial_Learner.Check();
        }
        GameUIControl.Instance.NotAllowControl();
        npc.fixedData.PlayDialog(dialog, GameUIControl.Instance.AllowControl);
    }
}
