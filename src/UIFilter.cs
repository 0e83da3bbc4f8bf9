/*
 * Moves and resizes a highlight widget so it covers a target widget, such as a tutorial button.
 * UpdatePanel places the center widget on the pivot, or at fixed local positions in special cases.
 * It then copies the pivot's size, scaled by the parent's scale.
 */
using UnityEngine;

public class UIFilter : MonoBehaviour
{
    [SerializeField]
    private UIWidget center;

    public void UpdatePanel(UIWidget pivot, bool isAllotExp=false)
    {
        if (Panel_tutorial_Copyboss.Instance != null) //处理副本教程特殊
        {
            // The flag is cleared after use, so the fixed position applies only to the next call.
            if (Panel_tutorial_Copyboss.Instance.isVerList_7_2)
            {
                this.center.transform.localPosition = new Vector3(-297, 305);
                Panel_tutorial_Copyboss.Instance.isVerList_7_2 = false;
            }
            else
            {
                this.center.transform.position = pivot.transform.position;
            }
        }
        else if (isAllotExp)
        {
            this.center.transform.localPosition = new Vector3(560, 58f, 0);
        }
        else
        {
            this.center.transform.position = pivot.transform.position;
        }
        Transform parent = pivot.transform.parent;
        // The parent scale is applied only when the parent is not the UIRoot and its scale is not
        // one. For example, a 100x40 pivot under a parent scaled (0.8, 0.8, 1) gives a 80x32
        // center.
        if (parent != null && parent.GetComponent<UIRoot>() == null)
        {
            Vector3 localScale = parent.localScale;
            if (localScale != Vector3.one)
            {
                this.center.width = Mathf.RoundToInt((float)pivot.width * localScale.x);
                this.center.height = Mathf.RoundToInt((float)pivot.height * localScale.y);
                return;
            }
        }
        this.center.width = pivot.width;
        this.center.height = pivot.height;
    }
}
