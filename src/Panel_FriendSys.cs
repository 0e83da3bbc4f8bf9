using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 好友系统界面：最近（陌生人消息）、通讯录（好友）、邮箱（好友申请和系统邮件）三页，各页有新消息红圈
/// </summary>
public class Panel_FriendSys : MonoBehaviour
{
    public static Panel_FriendSys Instance { get; private set; }

    [SerializeField] private GameObject btn_recently;
    public Transform btn_contacts;
    [SerializeField] private GameObject btn_email;
    [SerializeField] private GameObject btn_close;
    [SerializeField] private Transform list;        //  列表项的父节点
    [SerializeField] private UILabel labEmail;
    [SerializeField] private FriendChat friendChat;
    [SerializeField] private UILabel labMyId;           //  自己的ID（好友用它加我）
    [SerializeField] private UIInput inputFriendId;     //  输入对方ID加好友
    [SerializeField] private GameObject btn_addFriend;
    [SerializeField] private GameObject btn_agree;      //  同意邮箱里第一个好友申请

    public GameObject tips_recentlyCircle;
    public GameObject tips_contactsCircle;
    public GameObject tips_emailCircle;

    /// <summary>
    /// Which tab is open; SetTab always sets exactly one of these three.
    /// </summary>
    public bool recentBool;
    public bool contactsBool;
    public bool emailBool;
    public bool isAddFriend;        //  正在加好友

    [System.NonSerialized]
    public friendUIdata friendUIData;   //  打开的聊天（即 chatData），没有时为空
    public friendUIdata chatData;       //  打开的聊天对象，不是列表项（隐藏）

    private readonly List<friendUIdata> items = new List<friendUIdata>();

    void Awake()
    {
        Instance = this;
        UIEventListener.Get(btn_recently).onClick = go => AfterClickRecentlyBtn();
        UIEventListener.Get(btn_contacts.gameObject).onClick = go => GetFriendData();
        UIEventListener.Get(btn_email).onClick = go => AfterClickEmailBtn();
        UIEventListener.Get(btn_close).onClick = ClickClose;
        UIEventListener.Get(btn_addFriend).onClick = ClickAddFriend;
        UIEventListener.Get(btn_agree).onClick = ClickAgree;
    }

    void Start()
    {
        labMyId.text = NetVerUtil.Instance.userId;
        // Tips are cleared and chat is saved before the contacts tab is requested.
        ChatSave.I.tipsActivate = false;
        Panel_Main.Instance.ShowFriendInfo(false);
        Panel_Login.SetChatMessageAndEncryption();
        NetVerUtil.Instance.SetTipsCircleState();
        GetFriendData();
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// 最近页：发过消息的陌生人
    /// </summary>
    public void AfterClickRecentlyBtn()
    {
        SetTab(true, false, false);
        // tipsCircleShowList entries 0, 1 and 2 belong to the recent, contacts and email tabs.
        NetVerUtil.Instance.tipsCircleShowList[0] = false;
        tips_recentlyCircle.SetActive(false);
        ClearItems();
        foreach (string id in ChatSave.I.notFriendIDUI)
        {
            AddItem(id, id, string.Empty, false);
        }
    }

    /// <summary>
    /// 通讯录页：向服务器取好友列表，取到后 InstanceContacts
    /// </summary>
    public void GetFriendData()
    {
        SetTab(false, true, false);
        NetVerUtil.Instance.tipsCircleShowList[1] = false;
        tips_contactsCircle.SetActive(false);
        // Friends are listed later by InstanceContacts.
        NetVerUtil.Instance.GetFriendData(false);
    }

    /// <summary>
    /// 列出前 count 个好友
    /// </summary>
    public void InstanceContacts(int count)
    {
        // Ignores a late reply once the user has left the contacts tab.
        if (!contactsBool)
        {
            return;
        }
        ClearItems();
        // Bounded by friendId.Count; friendName and friendIcon are indexed in parallel, so they
        // must be at least as long.
        for (int i = 0; i < count && i < friendshiti.friendId.Count; i++)
        {
            // Icon name is "icon_moster" plus the icon value; for example, 12 gives
            // "icon_moster12".
            AddItem(friendshiti.friendId[i], friendshiti.friendName[i], "icon_moster" + friendshiti.friendIcon[i], true);
        }
    }

    /// <summary>
    /// 邮箱页：好友申请和系统邮件，打开即已读
    /// </summary>
    public void AfterClickEmailBtn()
    {
        SetTab(false, false, true);
        NetVerUtil.Instance.tipsCircleShowList[2] = false;
        tips_emailCircle.SetActive(false);
        ClearItems();
        Giftshiti mail = Giftshiti.I;
        List<string> lines = new List<string>();
        // requestName/requestId, and title1/conten1/isReadList, are parallel lists indexed
        // together.
        for (int i = 0; i < mail.requestId.Count; i++)
        {
            lines.Add(mail.requestName[i] + " (" + mail.requestId[i] + ")");
        }
        for (int i = 0; i < mail.title1.Count; i++)
        {
            lines.Add(mail.title1[i] + ": " + mail.conten1[i]);
            // Opening the tab marks every system mail read; this is saved below.
            mail.isReadList[i] = true;
        }
        labEmail.text = string.Join("\n", lines);
        // Shown only when a request exists; agreeing always acts on request 0, the first line
        // listed.
        btn_agree.SetActive(mail.requestId.Count > 0);
        Panel_Login.SaveSystemEmailAndEncryption();
    }

    /// <summary>
    /// 向输入的ID发送好友申请
    /// </summary>
    private void ClickAddFriend(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        NetVerUtil.Instance.AddFriendAfterAssist(str =>
        {
            MonoSingleton<GetAwardsManager>.Instance.SetMallTips(Localization.Get("k2141"));
        }, code =>
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2142"), () => { });
        }, null, inputFriendId.value);
    }

    /// <summary>
    /// 同意第一个好友申请：i addfriend, s 申请者ID；回复 4 状态, s "true"。双方随后收到好友列表变化的推送
    /// </summary>
    private void ClickAgree(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        // Request layout "is": an int command followed by the applicant's ID string.
        byte[] req = ByteTool.CombinData("is", Friendenum.addfriend, Giftshiti.I.requestId[0]);
        RemoteCommunicationMar.Instance.SendGameLogicMsg(req, GL_DAT_TYPE.DT_FRIENDS, data =>
        {
            int pos = 0;
            // Reply layout "4s"; field 1 must be the string "true", otherwise, or on null data,
            // nothing changes.
            if (data == null || ByteTool.SplitData(ref pos, "4s", data)[1].ToString() != "true")
            {
                return;
            }
            Giftshiti mail = Giftshiti.I;
            // The four request lists are parallel and must shrink together, with requestCount kept
            // equal to their length.
            mail.myId.RemoveAt(0);
            mail.requestId.RemoveAt(0);
            mail.requestIcon.RemoveAt(0);
            mail.requestName.RemoveAt(0);
            mail.requestCount--;
            Panel_Login.SaveSystemEmailAndEncryption();
            // Redraws only if the email tab is still open when the reply arrives.
            if (emailBool)
            {
                AfterClickEmailBtn();
            }
        });
    }

    private void SetTab(bool recent, bool contacts, bool email)
    {
        recentBool = recent;
        contactsBool = contacts;
        emailBool = email;
        labEmail.gameObject.SetActive(email);
        // The agree button is hidden on every tab switch; the email tab turns it back on when
        // there are requests.
        btn_agree.SetActive(false);
        friendUIData = null;
    }

    private void AddItem(string userId, string userName, string icon, bool isFriend)
    {
        GameObject go = Instantiate(Resources.Load<GameObject>("friendUIdata"), list);
        friendUIdata item = go.GetComponent<friendUIdata>();
        item.SetUserNameAndUserId(userId, userName, icon, isFriend, true);
        items.Add(item);
    }

    private void ClearItems()
    {
        foreach (friendUIdata item in items)
        {
            Destroy(item.gameObject);
        }
        items.Clear();
    }

    private void ClickClose(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        // Chat is saved before the panel is deleted.
        Panel_Login.SetChatMessageAndEncryption();
        GameUIControl.Instance.DeletePanel(gameObject);
    }
}
