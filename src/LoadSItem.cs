/*
 * Shows one save slot and passes itself to Panel_SaveOrLoad on a load or delete click, so the
 * panel can read index from it. Awake wires the buttons once, and UpdatePanel must set index
 * before a click refers to the right slot.
 */
using UnityEngine;

/// <summary>
/// 存档列表里的一个存档：时间、区域、存档名，读取与删除按钮
/// </summary>
public class LoadSItem : MonoBehaviour
{
    public int index;

    [SerializeField]
    private UILabel lab_Time;

    [SerializeField]
    private UILabel lab_Area;

    [SerializeField]
    private UILabel lab_Name;

    [SerializeField]
    private GameObject btn_Load;

    [SerializeField]
    private GameObject btn_Delete;

    void Awake()
    {
        UIEventListener.Get(btn_Load).onClick = go => Panel_SaveOrLoad.Instance.ClickBtnLoadData(this);
        UIEventListener.Get(btn_Delete).onClick = go => Panel_SaveOrLoad.Instance.ClickBtnDeleteData(this);
    }

    public void UpdatePanel(string time, string area, string saveName, int i)
    {
        index = i;
        lab_Time.text = time;
        lab_Area.text = area;
        lab_Name.text = saveName;
    }
}
