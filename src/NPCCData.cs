/*
 * Fixed NPC setup whose dialogIds list is indexed by NPCDialogType value.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// NPC 的固定配置：名称、行为标签、各种对白（按 NPCDialogType 序号）和对话后打开的功能（0 为无）
/// </summary>
[Serializable]
public class NPCCData
{
    public string nameKey;
    public RoleFunType roleFunType = RoleFunType.Default;
    public List<int> dialogIds = new List<int>();
    public FunctionUIs functionUI;

    public int GetDialogId(NPCDialogType type)
    {
        // A type value at or past the list's end yields -1; e.g. value 2 with two ids returns -1.
        int i = (int)type;
        if (i < dialogIds.Count)
        {
            return dialogIds[i];
        }
        return -1;
    }

    /// <summary>
    /// 播放这一类对白，播完回调；没有这类对白时直接回调
    /// </summary>
    public void PlayDialog(NPCDialogType type, Action onEnd)
    {
        int id = GetDialogId(type);
        UIDialogMenu menu = MonoSingleton<UIDialogMenu>.Instance;
        // Negative ids or no dialog menu call onEnd at once, so the caller's flow continues.
        if (id < 0 || menu == null)
        {
            if (onEnd != null)
            {
                onEnd();
            }
            return;
        }
        menu.Open(id, onEnd);
    }
}
