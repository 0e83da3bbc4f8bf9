/*
 * Guides the player through four battle steps: first skill, HP bar, capture option, and first
 * ball. ShowTips(steps) picks the target widget and tip object for the step, then shows that tip,
 * moves the finger onto the widget and fits the shared filter around it. The HP bar widget is
 * supplied from outside through SetHPBar, and the caller can set a container click handler with
 * SetContainerEvent. HideTips clears all four tips, the filter and the finger.
 */
using UnityEngine;

public class UIBattleTutorial2 : UISingleton<UIBattleTutorial2>
{
    [SerializeField]
    private GameObject filterPrefab;

    [SerializeField]
    private GameObject container;

    [SerializeField]
    private Transform finger;

    [SerializeField]
    private GameObject tips1;

    [SerializeField]
    private GameObject tips2;

    [SerializeField]
    private GameObject tips3;

    [SerializeField]
    private GameObject tips4;

    private System.Action clickContainer;

    private UIFilter filter;

    private UIWidget hpBar;

    public void SetContainerEvent(System.Action onClick)
    {
        this.clickContainer = onClick;
    }

    /// <summary>
    /// Inverted like the other battle tutorial: the container is active while input is off.
    /// </summary>
    public void EnableInput(bool state)
    {
        this.container.SetActive(!state);
    }

    /// <summary>
    /// Must be called before ShowTips(1), since step 1 uses this stored widget as its target.
    /// </summary>
    public void SetHPBar(UIWidget ui)
    {
        this.hpBar = ui;
    }

    public void ShowTips(int steps)
    {
        if (this.filter == null)
        {
            this.filter = NGUITools.AddChild(this.root, this.filterPrefab).GetComponent<UIFilter>();
        }
        this.HideTips();
        // ui and tips are captured by the closure below, so it sees the values the switch assigns
        // afterward.
        UIWidget ui = null;
        GameObject tips = null;
        System.Action action = delegate ()
        {
            tips.SetActive(true);
            this.finger.gameObject.SetActive(true);
            this.finger.position = ui.transform.position;
            // Only step 1, the HP bar, mirrors the finger vertically; all other steps use normal
            // scale.
            this.finger.localScale = ((steps != 1) ? Vector3.one : new Vector3(1f, -1f, 1f));
            this.filter.UpdatePanel(ui, false);
        };
        switch (steps)
        {
            case 0:
                ui = this.GetFirstSkillBtn();
                tips = this.tips1;
                break;
            case 1:
                ui = this.GetHpBar();
                tips = this.tips2;
                break;
            case 2:
                ui = this.GetCaptureBtn();
                tips = this.tips3;
                break;
            case 3:
                ui = this.GetPokemonBallBtn();
                tips = this.tips4;
                break;
        }
        // A step outside 0 to 3 leaves everything hidden after HideTips, and nothing is shown.
        if (steps >= 0 && steps < 4)
        {
            this.filter.gameObject.SetActive(true);
            action();
        }
    }

    public void HideTips()
    {
        this.tips1.SetActive(false);
        this.tips2.SetActive(false);
        this.tips3.SetActive(false);
        this.tips4.SetActive(false);
        if (this.filter != null)
        {
            this.filter.gameObject.SetActive(false);
        }
        this.finger.gameObject.SetActive(false);
    }

    private UIWidget GetFirstSkillBtn()
    {
        Panel_Fighting instance = Panel_Fighting.Instance;
        if (instance != null && instance.skillList != null && instance.skillList.Count > 0)
        {
            ElvesSkillNode elvesSkillNode = instance.skillList[0];
            if (elvesSkillNode != null)
            {
                return elvesSkillNode.GetComponent<UIWidget>();
            }
        }
        return null;
    }

    private UIWidget GetHpBar()
    {
        return this.hpBar;
    }

    private UIWidget GetCaptureBtn()
    {
        // Targets the child named "NoChoice" under the first selection node.
        return Panel_Fighting.Instance.selNodes[0].transform.FindChild("NoChoice").GetComponent<UIWidget>();
    }

    private UIWidget GetPokemonBallBtn()
    {
        return Panel_Fighting.Instance.catchList[0].GetComponent<UIWidget>();
    }

    private void Awake()
    {
        UIEventListener.Get(this.container).onClick = new UIEventListener.VoidDelegate(this.ClickContainer);
    }

    private void ClickContainer(GameObject go)
    {
        if (this.clickContainer != null)
        {
            this.clickContainer();
        }
    }

    /// <summary>
    /// Clears the singleton and held references, including the externally supplied HP bar.
    /// </summary>
    private void OnDestroy()
    {
        this.root = null;
        UIBattleTutorial2._instance = null;
        this.filter = null;
        this.clickContainer = null;
        this.hpBar = null;
    }
}
