/*
 * Opens UI panels by GameUIType under this root object, toggles the tip bar and load mask, and
 * keeps a control flag. Open is the shared path. It returns a panel that is still active,
 * reactivates one found already placed under the root, and otherwise instantiates the Resources
 * prefab named after the type. The Load methods add only ordering and a synchronous callback.
 * DeletePanel hides placed panels and destroys the rest, so m_Panels may keep stale entries that
 * Open later replaces.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 界面总控（挂在 UI Root 上）：按 GameUIType 从预制体加载界面（每次打开新的一份，场景里摆好的除外），
/// 提示条、加载遮罩、是否允许操控
/// </summary>
public class GameUIControl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; OnDestroy clears it only while it still points here, so a newer instance keeps
    /// its reference.
    /// </summary>
    public static GameUIControl Instance { get; private set; }

    public Camera mCamera;

    [SerializeField]
    private GameObject tips;

    [SerializeField]
    private UILabel labTips;

    public GameObject loadMask;

    public Panel_Loading ldPanel;

    /// <summary>
    /// 打开过的界面（关闭或隐藏的下次重新做一份，场景里摆好的除外）
    /// </summary>
    private readonly Dictionary<GameUIType, GameObject> m_Panels = new Dictionary<GameUIType, GameObject>();

    /// <summary>
    /// Holds types whose panel was found under the root rather than instantiated; DeletePanel only
    /// hides these.
    /// </summary>
    private readonly HashSet<GameUIType> m_Placed = new HashSet<GameUIType>();

    private bool m_AllowControl = true;

    void Awake()
    {
        Instance = this;
        tips.SetActive(false);
        loadMask.SetActive(false);
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// 加载界面放到最前，挡住后面的界面（遮罩只挡点击，这里没有画面）
    /// </summary>
    public void LoadUINP(GameUIType type, Action<GameObject> callback)
    {
        GameObject go = Open(type);
        go.transform.SetAsLastSibling();
        Finish(go, callback);
    }

    public void LoadUINoMaskNP(GameUIType type, Action<GameObject> callback)
    {
        Finish(Open(type), callback);
    }

    /// <summary>
    /// 加载界面：关闭时销毁，下次打开新的一份（Awake/Start 重新走一遍）
    /// </summary>
    public void LoadUIToPoolNP(GameUIType type, Action<GameObject> callback = null)
    {
        Finish(Open(type), callback);
    }

    private GameObject Open(GameUIType type)
    {
        GameObject go;
        // A placed child is looked up by name only the first time a type is opened; after that the
        // dictionary holds it.
        if (!m_Panels.TryGetValue(type, out go) && transform.Find(type.ToString()) != null)
        {
            go = transform.Find(type.ToString()).gameObject;
            m_Placed.Add(type);
        }
        // && binds tighter than ||, so a new copy is made when there is none or it was destroyed,
        // or when the old one is hidden and not placed; an active panel is returned as is.
        if (go == null || !go.activeSelf && !m_Placed.Contains(type))
        {
            Destroy(go);
            go = Instantiate(Resources.Load<GameObject>(type.ToString()), transform);
            go.name = type.ToString();
        }
        m_Panels[type] = go;
        go.SetActive(true);
        return go;
    }

    private static void Finish(GameObject go, Action<GameObject> callback)
    {
        if (callback != null)
        {
            callback(go);
        }
    }

    /// <summary>
    /// 关闭界面：场景里摆好的隐藏，其它的销毁
    /// </summary>
    public void DeletePanel(GameObject go)
    {
        // Hiding first makes the panel vanish at once, since Destroy only takes effect at the end
        // of the frame.
        go.SetActive(false);
        foreach (KeyValuePair<GameUIType, GameObject> pair in m_Panels)
        {
            if (pair.Value == go && m_Placed.Contains(pair.Key))
            {
                return;
            }
        }
        // The dictionary entry stays, and Open then sees it as destroyed or hidden and builds a
        // new copy.
        Destroy(go);
    }

    public void DeletePanel(GameUIType type)
    {
        GameObject go;
        if (m_Panels.TryGetValue(type, out go) && go != null)
        {
            DeletePanel(go);
        }
    }

    public void ShowTips(bool show, string text = "")
    {
        // The text is set even when hiding, so ShowTips(false) also clears the label.
        labTips.text = text;
        tips.SetActive(show);
    }

    public void ShowLoadMask(bool show)
    {
        loadMask.SetActive(show);
    }

    public void AllowControl()
    {
        m_AllowControl = true;
    }

    public void NotAllowControl()
    {
        m_AllowControl = false;
    }

    public Font GetFont(FontType type)
    {
        return Resources.Load<Font>(type.ToString());
    }

    /// <summary>
    /// 场景过渡动画（飞行、冲浪等），放完后回调
    /// </summary>
    public void PlayMutAnim(MutAnimType type, Action onFinish)
    {
        // Control stays off until the callback scheduled with a 1 second delay turns it back on,
        // and only then does onFinish run.
        NotAllowControl();
        LogicHelper.WaitForSeconds(() =>
        {
            AllowControl();
            if (onFinish != null)
            {
                onFinish();
            }
        }, 1f);
    }
}
