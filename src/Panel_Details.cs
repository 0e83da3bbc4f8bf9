/*
 * Shows the name, level and equipped-skill buttons for the party creature at the static index
 * currPage, refreshed each time the panel is enabled. It also lets the player move experience from
 * the shared pool exp2 into that creature. The allot flow goes: open, optionally fill with the
 * whole pool, then accept, which parses the label, subtracts the amount from the pool and calls
 * AddExp. Each of those three buttons also fires a one-shot tutorial callback set by
 * SetTutorialEvent, and their widgets are exposed so a tutorial can point at them.
 */
using System;
using UnityEngine;

/// <summary>
/// 精灵详情：显示队伍中第 currPage 只精灵，带分配经验的按钮（新手引导会指向它们）
/// </summary>
public class Panel_Details : MonoBehaviour
{
    public static Panel_Details Instance { get; private set; }

    /// <summary>打开时显示的精灵（队伍序号）</summary>
    public static int currPage;

    [SerializeField]
    private GameObject root;
    [SerializeField]
    private UILabel labName;
    [SerializeField]
    private UILabel labLevel;
    [SerializeField]
    private GameObject btnClose;
    /// <summary>技能按钮（只显示精灵已有的技能）</summary>
    [SerializeField]
    private GameObject[] skills;
    /// <summary>属性能力（性格、个体值）</summary>
    [SerializeField]
    private GameObject btnAbility;

    /// <summary>分配经验</summary>
    [SerializeField]
    private UIWidget btnAllotExp;
    [SerializeField]
    private GameObject allotPanel;
    /// <summary>可分配的经验</summary>
    [SerializeField]
    private UILabel labAllotExp;
    [SerializeField]
    private UIWidget btnAllotMaxExp;
    [SerializeField]
    private UIWidget btnAcceptAllotExp;

    private Action tutorialEvent;

    void Awake()
    {
        Instance = this;
        UIEventListener.Get(btnClose).onClick = ClickClose;
        UIEventListener.Get(btnAbility).onClick = ClickAbility;
        UIEventListener.Get(btnAllotExp.gameObject).onClick = ClickAllotExp;
        UIEventListener.Get(btnAllotMaxExp.gameObject).onClick = ClickAllotMaxExp;
        UIEventListener.Get(btnAcceptAllotExp.gameObject).onClick = ClickAcceptAllotExp;
        allotPanel.SetActive(false);
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    void OnEnable()
    {
        PokemonData pd = DataManager.I.currData.GetPokemon(currPage);
        if (pd == null)
        {
            // An index with no creature leaves both labels blank.
            labName.text = string.Empty;
            labLevel.text = string.Empty;
            return;
        }
        labName.text = pd.GetDatabase().GetName();
        labLevel.text = "Lv." + pd.lv;
        for (int i = 0; i < skills.Length; i++)
        {
            // Button i shows only when the creature has an equipped skill at that slot; for
            // example, two equipped skills show buttons 0 and 1.
            skills[i].SetActive(i < pd.skillEquiped.Count);
        }
    }

    public int ReturnCurrPage()
    {
        return currPage;
    }

    /// <summary>
    /// 新手引导：下一次点击引导按钮后回调一次
    /// </summary>
    public void SetTutorialEvent(Action callback)
    {
        tutorialEvent = callback;
    }

    public UIWidget GetAllotExpBtn()
    {
        return btnAllotExp;
    }

    public UIWidget GetAllotMaxExpBtn()
    {
        return btnAllotMaxExp;
    }

    public UIWidget GetAcceptAllotExpBtn()
    {
        return btnAcceptAllotExp;
    }

    private void FireTutorialEvent()
    {
        // The field is cleared before the callback is invoked, so the callback runs at most once
        // and may register a new callback for the next tutorial step.
        Action callback = tutorialEvent;
        tutorialEvent = null;
        if (callback != null)
        {
            callback();
        }
    }

    private void ClickAllotExp(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        allotPanel.SetActive(true);
        // Opening the allot panel starts the amount at zero.
        labAllotExp.text = "0";
        FireTutorialEvent();
    }

    private void ClickAllotMaxExp(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        labAllotExp.text = DataManager.I.currData.exp2.ToString();
        FireTutorialEvent();
    }

    /// <summary>
    /// 把选好的经验从经验池分给当前精灵（升到下一级要 lv³ 经验）
    /// </summary>
    private void ClickAcceptAllotExp(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        allotPanel.SetActive(false);
        PokemonData pd = DataManager.I.currData.GetPokemon(currPage);
        if (pd == null)
        {
            return;
        }
        // The amount is read back from the label, which holds either the 0 set on open or the pool
        // value written by ClickAllotMaxExp.
        int exp = int.Parse(labAllotExp.text);
        DataManager.I.currData.exp2 -= exp;
        pd.AddExp(exp);
        // Refreshed after AddExp, which may have raised lv by several levels.
        labLevel.text = "Lv." + pd.lv;
        FireTutorialEvent();
    }

    /// <summary>
    /// 打开当前精灵的属性能力界面（可在其中用性格卡改性格）
    /// </summary>
    private void ClickAbility(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        UIAbilityMenu.SetCurrent(DataManager.I.currData.GetPokemon(currPage));
        GameUIControl.Instance.LoadUINoMaskNP(GameUIType.pnl_ability, ui => UIAbilityMenu.Instance.UpdatePanel());
    }

    private void ClickClose(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        GameUIControl.Instance.DeletePanel(gameObject);
    }
}
