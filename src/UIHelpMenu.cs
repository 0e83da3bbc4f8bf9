/*
 * A help menu whose list of buttons marks one as selected by sprite name. A click sets the old
 * selection's sprite to "btn_a_2", records the clicked button's index and marks it "btn_a_1". Back
 * restores the money panel and deletes this panel. On destroy, the image texture and group GroupId
 * are released and the money panel height is reset.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIHelpMenu : UISingleton<UIHelpMenu>
{
    private const int GroupId = 1966;

    [SerializeField]
    private UITexture texImage;

    [SerializeField]
    private GameObject btnBack;

    [SerializeField]
    private List<GameObject> btns;

    private int selected;

    public void UpdatePanel()
    {
        this.btns[this.selected].GetComponent<UISprite>().spriteName = "btn_a_1";
    }

    private void ClickBtn(GameObject go)
    {
        this.btns[this.selected].GetComponent<UISprite>().spriteName = "btn_a_2";
        // Only the buttons in btns get this handler, so IndexOf finds the clicked button and does
        // not return -1.
        this.selected = this.btns.IndexOf(go);
        this.UpdatePanel();
    }

    private void ClickBtnBack(GameObject go)
    {
        if (UISingleton<Panel_Money>.Instance != null)
        {
            UISingleton<Panel_Money>.Instance.Show(false, 0f);
        }
        GameUIControl.Instance.DeletePanel(base.gameObject);
    }

    private void Release()
    {
        this.texImage.mainTexture = null;
        if (ResourceMgr<Texture,TextureMgr>.Instance != null)
        {
            ResourceMgr<Texture,TextureMgr>.Instance.UnLoad(GroupId);
        }
    }

    private void Awake()
    {
        for (int i = 0, count = this.btns.Count; i < count; i++)
        {
            GameObject obj = this.btns[i];
            UIEventListener.Get(obj).onClick = new UIEventListener.VoidDelegate(this.ClickBtn);
        }
        UIEventListener.Get(this.btnBack).onClick = new UIEventListener.VoidDelegate(this.ClickBtnBack);
        // selected starts at 0, so the first button is marked at start, which needs btns to be
        // non-empty.
        this.UpdatePanel();
    }

    private void OnDestroy()
    {
        this.Release();
        if (UISingleton<Panel_Money>.Instance != null)
        {
            UISingleton<Panel_Money>.Instance.ResetLocalheight();
        }
    }
}
