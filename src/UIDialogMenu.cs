/*
 * Plays a dialog record line by line. Open fetches the record from DialogMgr and shows the first
 * line, and each Next click advances m_Index. On the last line, Close hides the root and runs the
 * stored end callback once. The NPC overload wraps that callback so the NPC's function UI opens
 * through the static openFunctionUI hook before the caller's callback runs. Awake hides the panel
 * and makes sure a FunctionOpen component exists and is initialised.
 */
using System;
using UnityEngine;

/// <summary>
/// NPC 对话框：一句一句显示对白，点击继续；对白结束后打开 NPC 的功能（商店、治疗等）
/// </summary>
public class UIDialogMenu : MonoSingleton<UIDialogMenu>
{
    /// <summary>打开 NPC 功能界面（由 FunctionOpen 设置）</summary>
    public static Action<FunctionUIs> openFunctionUI;

    [SerializeField]
    private GameObject root;

    [SerializeField]
    private UILabel labName;

    [SerializeField]
    private UILabel labContent;

    [SerializeField]
    private GameObject btnNext;

    /// <summary>说话人的半身像</summary>
    [SerializeField]
    private UITexture texImage;

    private const int ImageGroupId = 1;

    private DialogDataInDB m_Dialog;
    private int m_Index;
    private Action m_OnEnd;

    public bool opening
    {
        get { return root.activeSelf; }
    }

    void Awake()
    {
        UIEventListener.Get(btnNext).onClick = ClickNext;
        root.SetActive(false);
        FunctionOpen functions = GetComponent<FunctionOpen>();
        if (functions == null)
        {
            functions = gameObject.AddComponent<FunctionOpen>();
        }
        functions.Init();
    }

    /// <summary>
    /// 和 NPC 对话：播完默认对白后打开 NPC 的功能；回调参数为 true 表示播完的是默认对白（控制界面随之恢复）
    /// </summary>
    public void Open(NPCBase npc, Action<bool> onClose)
    {
        NPCCData data = npc.fixedData;
        // Without fixed data, func stays 0, so only onClose runs and no function UI is opened.
        int dialogId = data != null ? data.GetDialogId(NPCDialogType.Default) : -1;
        FunctionUIs func = data != null ? data.functionUI : 0;
        Open(dialogId, () =>
        {
            if (func != 0 && openFunctionUI != null)
            {
                openFunctionUI(func);
            }
            if (onClose != null)
            {
                onClose(true);
            }
        });
    }

    /// <summary>
    /// 播放一段对白，播完回调
    /// </summary>
    public void Open(int dialogId, Action onEnd = null)
    {
        DialogMgr mgr = DialogMgr.Instance;
        m_Dialog = mgr != null ? mgr.GetDialogDataInDB(dialogId) : null;
        m_Index = 0;
        m_OnEnd = onEnd;
        // A missing or empty dialog still goes through Close, so the end callback (and, for an
        // NPC, its function UI) runs immediately.
        if (m_Dialog == null || m_Dialog.items.Count == 0)
        {
            Close();
            return;
        }
        root.SetActive(true);
        ShowItem();
    }

    private void ShowItem()
    {
        DialogItem item = m_Dialog.GetDialogItem(m_Index);
        labName.text = item.GetName();
        labContent.text = item.GetContent();
        // An empty image name clears the portrait instead of loading one from group ImageGroupId.
        texImage.mainTexture = item.GetImageName().Length > 0 ? item.GetImage(ImageGroupId) : null;
    }

    private void ClickNext(GameObject go)
    {
        if (m_Dialog == null)
        {
            return;
        }
        if (m_Dialog.IsLastDialogItem(m_Index))
        {
            Close();
            return;
        }
        m_Index++;
        ShowItem();
    }

    private void Close()
    {
        root.SetActive(false);
        m_Dialog = null;
        // The callback is taken and cleared before it runs, so an Open started from inside it
        // keeps its own callback.
        Action onEnd = m_OnEnd;
        m_OnEnd = null;
        if (onEnd != null)
        {
            onEnd();
        }
    }
}
