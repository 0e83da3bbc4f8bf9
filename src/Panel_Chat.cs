/*
 * Shows the world-map chat bar, whose root ChatUIShow toggles, and wires its two buttons. One
 * opens the friend system panel and the other asks PokemonRentMgr to open the player's own assist
 * creature, each after a click sound.
 */
using UnityEngine;

/// <summary>
/// 聊天界面：世界地图上的聊天框，主菜单展开时隐藏
/// </summary>
public class Panel_Chat : MonoBehaviour
{
    public static Panel_Chat Instance { get; private set; }

    [SerializeField]
    private GameObject root;

    [SerializeField]
    private GameObject btnFriend;   //  打开好友系统（好友、聊天、邮箱）

    [SerializeField]
    private GameObject btnAssist;   //  打开自己的助战精灵

    void Awake()
    {
        Instance = this;
        UIEventListener.Get(btnFriend).onClick = go =>
        {
            ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
            GameUIControl.Instance.LoadUINP(GameUIType.Panel_FriendSys, null);
        };
        UIEventListener.Get(btnAssist).onClick = go =>
        {
            ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
            PokemonRentMgr.Instance.OpenSelfAssistPkm();
        };
    }

    /// <summary>
    /// Clears Instance only if it still refers to this panel.
    /// </summary>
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
