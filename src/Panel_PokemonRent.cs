/*
 * Shows one of two views of a player's personal space. GetDataFromServer fills the self view with
 * the player's own assist creature from a comma-separated server string. ViewOtherPlayerInfo fills
 * the other view from an already split field array and records fromFriend, which decides on close
 * whether the money bar is hidden too. The change button hides this panel and opens the
 * creature-change panel, and closing clears the open-other-space flag before deleting the panel.
 */
using System;
using UnityEngine;

/// <summary>
/// 精灵出租（个性空间）界面：自己的助战精灵（可更换），或查看他人的空间
/// </summary>
public class Panel_PokemonRent : MonoBehaviour
{
    public static Panel_PokemonRent Instance { get; private set; }

    [SerializeField] private GameObject selfPanel;
    [SerializeField] private UILabel labAssistName;
    [SerializeField] private UILabel labAssistLv;
    [SerializeField] private GameObject noAssistTip;
    [SerializeField] private GameObject changeBtn;

    [SerializeField] private GameObject otherPanel;
    [SerializeField] private UILabel labName;
    [SerializeField] private UILabel labId;
    [SerializeField] private UILabel labPlayTime;
    [SerializeField] private UILabel labAdventureTime;
    [SerializeField] private UILabel labPkmCount;
    [SerializeField] private UILabel labOtherAssist;

    [SerializeField] private GameObject closeBtn;

    private bool fromFriend;

    void Awake()
    {
        Instance = this;
        UIEventListener.Get(changeBtn).onClick = ClickChange;
        UIEventListener.Get(closeBtn).onClick = ClickClose;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// 显示自己的助战精灵：服务器给的是 "userId,精灵id,等级,经验,亲密度,性格,技能,能力,努力值,个体值"，没有时为单个值
    /// </summary>
    public void GetDataFromServer(string str)
    {
        selfPanel.SetActive(true);
        otherPanel.SetActive(false);
        string[] fields = str.Split(',');
        // Fewer than ten fields means no assist; for example, a single value blanks the name and
        // level and shows the tip.
        bool hasAssist = fields.Length >= 10;
        noAssistTip.SetActive(!hasAssist);
        if (hasAssist)
        {
            // The whole field array is passed to the rent data panel before the name is looked up
            // from the id in field 1.
            Panel_PokemonRentData.Instance.SetRentData(fields);
            labAssistName.text = PokemonMgr.Instance.GetPkmName(Convert.ToInt32(fields[1]));
            labAssistLv.text = fields[2];
        }
        else
        {
            labAssistName.text = string.Empty;
            labAssistLv.text = string.Empty;
        }
    }

    /// <summary>
    /// 查看他人的空间：名字、ID、头像、游戏时间、冒险时间、精灵"id,血,等级#…"、神兽、徽章、助战精灵"id,血,等级,头像"或"Empty"
    /// </summary>
    public void ViewOtherPlayerInfo(string[] data, bool fromFriend)
    {
        this.fromFriend = fromFriend;
        selfPanel.SetActive(false);
        otherPanel.SetActive(true);
        labName.text = data[0];
        labId.text = data[1];
        labPlayTime.text = data[3];
        labAdventureTime.text = data[4];
        // Counts creature entries split on '#' with empty pieces dropped; for example,
        // "1,50,10#2,40,8#" gives 2.
        labPkmCount.text = data[5].Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries).Length.ToString();
        // The literal Empty means no assist; otherwise the id before the first comma is looked up
        // by name.
        labOtherAssist.text = data[8] == "Empty" ? string.Empty : PokemonMgr.Instance.GetPkmName(Convert.ToInt32(data[8].Split(',')[0]));
    }

    private void ClickChange(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        gameObject.SetActive(false);
        GameUIControl.Instance.LoadUINoMaskNP(GameUIType.Panel_PokemonRentOtherPlayerToChangePkm, g =>
        {
            g.GetComponent<Panel_PokemonRentOtherPlayerToChangePkm>().OpenPanelDetails();
        });
    }

    private void ClickClose(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        DataManager.I.currData.isOpenOtherSpace = false;
        if (!fromFriend)
        {
            UISingleton<Panel_Money>.Instance.Show(false);
        }
        GameUIControl.Instance.DeletePanel(gameObject);
    }
}
