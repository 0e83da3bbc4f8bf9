using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 界面总控（挂在 UI Root 上）：按 GameUIType 从预制体加载界面（放进池里复用，或带遮罩），
/// 提示条、加载遮罩、是否允许操控
/// </summary>
public class GameUIControl : MonoBehaviour
{
    public static GameUIControl Instance { get; private set; }

    public Camera mCamera;

    [SerializeField]
    private GameObject tips;

    [SerializeField]
    private UILabel labTips;

    public GameObject loadMask;

    public Panel_Loading ldPanel;

    /// <summary>
    /// 已打开的界面（池里的界面关闭后仍留在这里，只是隐藏）
    /// </summary>
    private readonly Dictionary<GameUIType, GameObject> m_Panels = new Dictionary<GameUIType, GameObject>();

    private readonly HashSet<GameUIType> m_Pooled = new HashSet<GameUIType>();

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
    /// 加载界面放进池里：关闭时只隐藏，下次直接拿出来
    /// </summary>
    public void LoadUIToPoolNP(GameUIType type, Action<GameObject> callback = null)
    {
        m_Pooled.Add(type);
        Finish(Open(type), callback);
    }

    private GameObject Open(GameUIType type)
    {
        GameObject go;
        if ((!m_Panels.TryGetValue(type, out go) || go == null) && transform.Find(type.ToString()) != null)
        {
            go = transform.Find(type.ToString()).gameObject;
            m_Panels[type] = go;
        }
        if (go == null)
        {
            go = Instantiate(Resources.Load<GameObject>(type.ToString()), transform);
            go.name = type.ToString();
            m_Panels[type] = go;
        }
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
    /// 关闭界面：池里的隐藏，其它的销毁
    /// </summary>
    public void DeletePanel(GameObject go)
    {
        foreach (KeyValuePair<GameUIType, GameObject> pair in m_Panels)
        {
            if (pair.Value == go)
            {
                if (m_Pooled.Contains(pair.Key))
                {
                    go.SetActive(false);
                    return;
                }
                m_Panels.Remove(pair.Key);
                break;
            }
        }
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
