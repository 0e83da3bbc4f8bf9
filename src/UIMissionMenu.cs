/*
 * Builds one text list of missions from MissionManager in two passes, unfinished first, then
 * finished ones with a check mark. It shows the description of the first listed mission.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// 任务界面：列出任务（未完成在前），显示选中任务的说明
/// </summary>
public class UIMissionMenu : UISingleton<UIMissionMenu>
{
    [SerializeField]
    private UILabel labList;

    [SerializeField]
    private UILabel labDesc;

    [SerializeField]
    private GameObject btnClose;

    void Awake()
    {
        UIEventListener.Get(btnClose).onClick = ClickClose;
    }

    public void UpdatePanel()
    {
        root.SetActive(true);
        MissionManager mgr = MonoSingleton<MissionManager>.Instance;
        // Without a MissionManager an empty list is used, which leaves both labels blank.
        List<MissionManager.MissionInfo> missions = mgr != null ? mgr.GetMissions() : new List<MissionManager.MissionInfo>();
        StringBuilder list = new StringBuilder();
        MissionManager.MissionInfo first = null;
        for (int pass = 0; pass < 2; pass++)
        {
            for (int i = 0; i < missions.Count; i++)
            {
                MissionManager.MissionInfo m = missions[i];
                // Pass 0 keeps unfinished missions and pass 1 finished ones; within each group the
                // order follows GetMissions.
                if (m.completed != (pass == 1))
                {
                    continue;
                }
                if (first == null)
                {
                    first = m;
                }
                list.AppendLine(Localization.Get(m.titleKey) + (m.completed ? " ✓" : string.Empty));
            }
        }
        // TrimEnd drops the newline left by the last AppendLine.
        labList.text = list.ToString().TrimEnd();
        labDesc.text = first != null ? Localization.Get(first.descKey) : string.Empty;
    }

    private void ClickClose(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        root.SetActive(false);
        GameUIControl.Instance.DeletePanel(gameObject);
    }
}
