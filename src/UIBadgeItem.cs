/*
 * Fills one badge cell: the name is set at once, unearned badges are tinted gray, and the texture
 * is assigned later, when the load callback for that group id returns it.
 */
using UnityEngine;

/// <summary>
/// 个人信息里的一枚徽章：图片、名称，未获得时变暗
/// </summary>
public class UIBadgeItem : MonoBehaviour
{
    [SerializeField]
    private UITexture texBadge;

    [SerializeField]
    private UILabel labName;

    public void SetBadge(string texName, string badgeName, bool isLight, int groupId)
    {
        labName.text = badgeName;
        texBadge.color = isLight ? Color.white : Color.gray;
        ResourceMgr<Texture, TextureMgr>.Instance.LoadUncompressed(texName, groupId, (Texture tex) =>
        {
            texBadge.mainTexture = tex;
        });
    }
}
