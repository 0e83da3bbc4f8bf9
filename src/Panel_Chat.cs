using UnityEngine;

/// <summary>
/// 聊天界面：世界地图上的聊天框，主菜单展开时隐藏
/// </summary>
public class Panel_Chat : MonoBehaviour
{
    public static Panel_Chat Instance { get; private set; }

    [SerializeField]
    private GameObject root;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void ChatUIShow(bool bShow)
    {
        root.SetActive(bShow);
    }
}
