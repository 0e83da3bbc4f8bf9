/*
 * Shows and edits the skills of the pokemon that the static SetCurrent chose, and does nothing
 * until one is set. UpdatePanel rebuilds two label lists from its equipped and learned skills. The
 * click handlers change those lists on the pokemon itself, then call UpdatePanel again.
 * selectedSlot is the state shared between clicks. ClickClose clears both the pokemon and the
 * selection.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 技能设置界面（记忆技能）：点一个已装备的技能，再点一个已学会的技能，两者互换；装备未满时直接装上
/// </summary>
public class UISkillSettings : MonoBehaviour
{
    public const int MaxEquiped = 4;

    private static PokemonData current;

    [SerializeField]
    private GameObject root;

    [SerializeField]
    private GameObject btnClose;

    [SerializeField]
    private UILabel labName;

    [SerializeField]
    private UITable equipTable;

    [SerializeField]
    private UITable learnedTable;

    [SerializeField]
    private UILabel skillTemplate;

    private List<GameObject> equipRows = new List<GameObject>();

    private List<GameObject> learnedRows = new List<GameObject>();

    /// <summary>
    /// Index of the chosen equipped row; -1 means no row is chosen.
    /// </summary>
    private int selectedSlot = -1;

    public static void SetCurrent(PokemonData pd)
    {
        current = pd;
    }

    private void Awake()
    {
        UIEventListener.Get(btnClose).onClick = ClickClose;
        skillTemplate.gameObject.SetActive(false);
    }

    /// <summary>
    /// 按当前精灵刷新技能列表
    /// </summary>
    public void UpdatePanel()
    {
        if (current == null)
        {
            return;
        }
        root.SetActive(true);
        labName.text = current.GetDatabase().GetName();
        FillRows(equipTable, equipRows, current.skillEquiped, ClickEquiped);
        FillRows(learnedTable, learnedRows, current.skillLearned, ClickLearned);
        // Set after FillRows, because FillRows resets every label to white.
        if (selectedSlot >= 0 && selectedSlot < equipRows.Count)
        {
            equipRows[selectedSlot].GetComponent<UILabel>().color = Color.yellow;
        }
    }

    private void FillRows(UITable table, List<GameObject> rows, List<SkillData> skills, UIEventListener.VoidDelegate onClick)
    {
        // Each refresh destroys the old rows and builds new ones, so row objects never survive an
        // UpdatePanel.
        for (int i = 0; i < rows.Count; i++)
        {
            Destroy(rows[i]);
        }
        rows.Clear();
        for (int i = 0; skills != null && i < skills.Count; i++)
        {
            if (skills[i] == null)
            {
                // The null placeholder keeps each row index equal to its skill index, which the
                // IndexOf lookups in the click handlers rely on.
                rows.Add(null);
                continue;
            }
            GameObject row = NGUITools.AddChild(table.gameObject, skillTemplate.gameObject);
            row.SetActive(true);
            row.name = "skill" + i;
            SkillDataInDB db = skills[i].GetDatabase();
            row.GetComponent<UILabel>().text = string.Format("{0} {1}/{2}", Localization.Get(db.nameKey), skills[i].Times(), skills[i].MaxTimes());
            row.GetComponent<UILabel>().color = Color.white;
            UIEventListener.Get(row).onClick = onClick;
            rows.Add(row);
        }
        table.Reposition();
    }

    private void ClickEquiped(GameObject go)
    {
        int index = equipRows.IndexOf(go);
        // A second click on the same slot clears the choice: with slot 2 chosen, clicking row 2
        // sets -1.
        selectedSlot = selectedSlot == index ? -1 : index;
        UpdatePanel();
    }

    private void ClickLearned(GameObject go)
    {
        int index = learnedRows.IndexOf(go);
        SkillData learned = current.skillLearned[index];
        if (selectedSlot >= 0)
        {
            SkillData equiped = current.skillEquiped[selectedSlot];
            // Swap in place: if slot 1 holds A and learned index 3 holds B, slot 1 gets B and
            // learned 3 gets A, so neither list changes length.
            current.skillEquiped[selectedSlot] = learned;
            current.skillLearned[index] = equiped;
        }
        else if (current.skillEquiped.Count < MaxEquiped)
        {
            current.skillLearned.RemoveAt(index);
            current.skillEquiped.Add(learned);
        }
        else
        {
            // All MaxEquiped slots are full and none is chosen, so the click is ignored and the
            // selection is kept.
            return;
        }
        selectedSlot = -1;
        UpdatePanel();
    }

    private void ClickClose(GameObject go)
    {
        current = null;
        selectedSlot = -1;
        FunctionOpen.MemorysBtnBack = false;
        UISingleton<Panel_Money>.Instance.Show(false);
        GameUIControl.Instance.DeletePanel(gameObject);
    }
}
