/*
 * Highlights the first skill button during a battle tutorial by laying a filter over it and
 * pointing a finger at it. EnableInput toggles a container that is active while input is disabled,
 * and ShowTips(true/false) shows or hides the highlight. The filter is created from the prefab on
 * first use and then only toggled.
 */
using UnityEngine;

public class UIBattleTutorial : UISingleton<UIBattleTutorial>
{
    [SerializeField]
    private GameObject filterPrefab;

    [SerializeField]
    private GameObject container;

    [SerializeField]
    private GameObject tips;

    [SerializeField]
    private Transform finger;

    private UIFilter filter;

    /// <summary>
    /// The container is active while input is off, so passing false shows it and true hides it.
    /// </summary>
    public void EnableInput(bool state)
    {
        this.container.SetActive(!state);
    }

    public void ShowTips(bool state)
    {
        if (state)
        {
            if (this.filter == null)
            {
                this.filter = NGUITools.AddChild(this.root, this.filterPrefab).GetComponent<UIFilter>();
            }
            else
            {
                this.filter.gameObject.SetActive(true);
            }
            UIWidget firstSkillBtn = this.GetFirstSkillBtn();
            // Tips and finger appear only when a skill button is found, though the filter is still
            // switched on.
            if (this.filter != null && firstSkillBtn != null)
            {
                this.tips.SetActive(true);
                this.finger.gameObject.SetActive(true);
                this.finger.position = firstSkillBtn.transform.position;
                this.filter.UpdatePanel(firstSkillBtn, false);
            }
        }
        else
        {
            if (this.filter != null)
            {
                this.filter.gameObject.SetActive(false);
            }
            this.tips.SetActive(false);
            this.finger.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns null when there is no fighting panel, its skill list is null or empty, or the first
    /// entry is null.
    /// </summary>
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

    private void OnDestroy()
    {
        this.root = null;
        UIBattleTutorial._instance = null;
        this.filter = null;
    }
}
