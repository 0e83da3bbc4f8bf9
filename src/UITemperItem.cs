/*
 * One temper item row; UpdatePanel shows the icon only if it is already loaded in
 * UITemperBlock.ItemIconGroup and never loads it itself.
 */
using UnityEngine;

public class UITemperItem : MonoBehaviour
{
	public UITexture texIcon;
    public GameObject accept;
    public UILabel temperName;
    public UILabel temperDescript;
    public UILabel num;

    public void UpdatePanel(int itemId)
    {
        if (itemId < 0)
        {
            texIcon.mainTexture = null;
            return;
        }

        string icon = MonoSingleton<ItemMgr>.Instance.GetItem(itemId).database.icon;
        TextureMgr texMgr = ResourceMgr<Texture, TextureMgr>.Instance;
        if (texMgr.Has(icon, UITemperBlock.ItemIconGroup))
        {
            texIcon.mainTexture = texMgr.Get(icon, UITemperBlock.ItemIconGroup);
        }
        else
        {
            texIcon.mainTexture = null;
        }
    }

    /// <summary>
    /// Clears only the reference; UITemperBlock unloads the textures for the whole group.
    /// </summary>
    public void Release()
    {
        texIcon.mainTexture = null;
    }

    private void OnDestroy()
    {
        texIcon.mainTexture = null;
    }
}
