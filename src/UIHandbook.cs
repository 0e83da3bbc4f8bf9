/*
 * Two handbook display nodes switch between a named sprite icon, a placeholder for unknown
 * entries, and a hidden state. When an icon is shown, its red channel becomes 1 if owned and 0 if
 * not. HBMsgNode also turns its own GameObject on or off, while HandbookNode leaves its own active
 * state alone.
 */
using UnityEngine;

/// <summary>
/// 图鉴单个精灵的节点UI
/// </summary>
public class HandbookNode : MonoBehaviour
{
    public UISprite elvesIcon;
    public UILabel elvesName;
    public GameObject unkIcon;

    public void ShowElvesIcon(string tex, string name, bool have)
    {
		unkIcon.SetActive(false);
		elvesIcon.spriteName = tex;
        elvesName.text = name;
        elvesIcon.gameObject.SetActive(true);
        Color color = elvesIcon.color;
        // Only red changes; green, blue and alpha keep their current values, so an unowned icon
        // just loses its red component.
        color.r = have ? 1 : 0;
        elvesIcon.color = color;
    }
    public void ShowUnknownIcon()
    {
		elvesIcon.gameObject.SetActive(false);
		unkIcon.SetActive(true);
	}

    public void HideAll()
    {
		elvesIcon.gameObject.SetActive(false);
		unkIcon.SetActive(false);
    }
}

public class HBMsgNode : MonoBehaviour
{
    public UISprite iconBG;
    public UISprite elvesIcon;
    public GameObject unkIcon;

    public void Show(string tex,bool have)
    {
        elvesIcon.spriteName = tex;
        elvesIcon.gameObject.SetActive(true);
        unkIcon.SetActive(false);
        Color color = elvesIcon.color;
        color.r = have ? 1 : 0;
        elvesIcon.color = color;

        // Activated last, so calling Show on a hidden node makes it visible again.
        this.gameObject.SetActive(true);
    }
    public void ShowUnknownIcon()
    {
        elvesIcon.gameObject.SetActive(false);
        unkIcon.SetActive(true);
        this.gameObject.SetActive(true);
    }

    public void HideIcon()
    {
        elvesIcon.gameObject.SetActive(false);
        unkIcon.SetActive(false);
        this.gameObject.SetActive(false);
    }

    
}
