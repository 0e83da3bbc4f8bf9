using UnityEngine;

public class UIPokemonRentItem : MonoBehaviour
{

    [SerializeField]
    private UITexture icon;
    [SerializeField]
    private UILabel badgename;
    [SerializeField]
    private UISprite spriteMask;

    /// <summary>
    /// 加载 资源组
    /// </summary>
    private int loadGroupId;

    /// <summary>
    /// 传入参数 设置相应的徽章 并显示相应的数值
    /// </summary>
    /// <param name="texname">加载图片名</param>
    /// <param name="labname">加载的文字</param>
    /// <param name="islight">是否被点亮</param>
    /// <param name="groupid">组号</param>
    public void SetBadge(string texname, string labname, bool islight, int groupid)
    {
        ResourceMgr<Texture, TextureMgr>.Instance.LoadUncompressed(texname, groupid, delegate (Texture tex)
        {
            icon.mainTexture = tex;
        });
        badgename.text = labname;
        // The group is stored so that OnDestroy unloads it. If SetBadge was never called, group 0
        // is unloaded.
        loadGroupId = groupid;//设置当前组名
        // The mask is only ever hidden, never shown again, so a lit item reused for an unlit badge
        // keeps no mask.
        if (islight)
        {
            spriteMask.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 销毁的时候卸载图片
    /// </summary>
    private void OnDestroy()
    {
        ResourceMgr<Texture, TextureMgr>.Instance.UnLoad(loadGroupId);
    }
}
