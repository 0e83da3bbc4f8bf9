/*
 * Drives two steps of mission 97 through one lazily created instance. ProcedureSpecial plays a
 * dialog and then finishes the mission, and ProcedureShopping opens the mall on the cheap goods
 * tab and records that the player shopped.
 */
using UnityEngine;

/// <summary>
/// 任务 97 第二段：与蚕宝宝的特殊战斗、找 NPC 买东西
/// </summary>
public class Mission_M_97_2
{
    private const int MissionId = 97;
    private const int SpecialDialogId = 97201;

    private static Mission_M_97_2 _instance;

    public static Mission_M_97_2 Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Mission_M_97_2();
            }
            return _instance;
        }
    }

    /// <summary>买过东西</summary>
    public bool shopped { get; private set; }

    /// <summary>
    /// 特殊战斗：播放对白，结束后完成任务并交还控制
    /// </summary>
    public void ProcedureSpecial()
    {
        UIDialogMenu menu = MonoSingleton<UIDialogMenu>.Instance;
        // Without a dialog menu the mission finishes at once, so the player still gets control
        // back.
        if (menu == null)
        {
            Finish();
            return;
        }
        menu.Open(SpecialDialogId, Finish);
    }

    /// <summary>
    /// 找 NPC 买东西：打开廉价商品页
    /// </summary>
    public void ProcedureShopping()
    {
        // Set before the mall finishes loading.
        shopped = true;
        GameUIControl.Instance.LoadUIToPoolNP(GameUIType.panel_Mall, (go) =>
        {
            UISingleton<Panel_Money>.Instance.Show(true, 0f);
            Panel_Mall.Instance.Show(Mall.GroupType.CheapGoods, true);
        });
    }

    private void Finish()
    {
        MissionManager missions = MonoSingleton<MissionManager>.Instance;
        if (missions != null)
        {
            // A second Finish pays nothing again, since CompleteMission returns false for a
            // completed mission.
            missions.CompleteMission(MissionId);
        }
        GameUIControl.Instance.AllowControl();
        if (Panel_Control.Instance != null)
        {
            Panel_Control.Instance.ShowUI(true);
        }
    }
}
