/*
 * Hub panel for two dungeon entries. The first opens the chaos-battle start panel and sets a flag
 * on current data. The second opens the celestial challenge panel, hides this one and enters its
 * Wood stage. OpenPanel1 shows the entry page and the entry count against a fixed cap. Closing
 * clears the in-button flag, hides the money bar, hands control back and deletes the panel.
 */
using UnityEngine;

/// <summary>
/// 副本界面：入场次数，两个入口——宠物大乱斗（混沌异世界）和天罡精灵挑战
/// </summary>
public class Panel_CopyBoss : MonoBehaviour
{
    public static Panel_CopyBoss Instance { get; private set; }

    [SerializeField] private GameObject panel1;
    [SerializeField] private UIWidget goBtn1;
    [SerializeField] private UIWidget goBtn2;
    [SerializeField] private GameObject closeBtn;

    public UILabel lab_ruchang;     //  入场次数

    void Awake()
    {
        Instance = this;
        UIEventListener.Get(goBtn1.gameObject).onClick = go => ClickGoBtn1();
        UIEventListener.Get(goBtn2.gameObject).onClick = go => ClickGoBtn2();
        UIEventListener.Get(closeBtn).onClick = ClickClose;
        OpenPanel1();
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// 回到入口页
    /// </summary>
    public void OpenPanel1()
    {
        panel1.SetActive(true);
        // For example, a ruchangCount of 3 shows "3/20"; the 20 is only text and is not checked
        // here.
        lab_ruchang.text = DataManager.I.currData.ruchangCount + "/20";
    }

    public UIWidget GetGoBtn1()
    {
        return goBtn1;
    }

    public UIWidget GetGoBtn2()
    {
        return goBtn2;
    }

    /// <summary>
    /// 进入宠物大乱斗
    /// </summary>
    public void ClickGoBtn1()
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        DataManager.I.currData.isOpenCelePanelOrCopyBossPanel = true;
        GameUIControl.Instance.LoadUINP(GameUIType.Panel_PokemonChoasBattleStart, go => { });
    }

    /// <summary>
    /// 进入天罡精灵挑战（关闭挑战界面时会重新显示本界面）
    /// </summary>
    public void ClickGoBtn2()
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        GameUIControl.Instance.LoadUINP(GameUIType.Panel_CelestialMonstersChallange, go =>
        {
            // Runs in the load callback, so this panel hides only after the challenge panel
            // exists.
            gameObject.SetActive(false);
            go.GetComponent<Panel_CelestialMonstersChallange>().GoEnter("Wood");
        });
    }

    private void ClickClose(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        DataManager.I.currData.isEnterInBtn = false;
        UISingleton<Panel_Money>.Instance.Show(false);
        GameUIControl.Instance.AllowControl();
        GameUIControl.Instance.DeletePanel(gameObject);
    }
}
