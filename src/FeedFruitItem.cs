/*
 * Fills one fruit row in the feeding list. The texture is loaded asynchronously by name and group
 * and assigned in the load callback, while the name and count labels are set right away. Release
 * and OnDestroy both drop the texture reference from the widget.
 */
using UnityEngine;
using ResourceMgr;

public class FeedFruitItem : MonoBehaviour
{
    [SerializeField] public UITexture texture;
    [SerializeField] public UILabel fruitName;
    [SerializeField] public UILabel fruitNum;
    [SerializeField] public GameObject feedBtn;

    public void SetFruitData(string ftexname, string fname, string num,int groupid)
    {
        ResourceMgr<Texture, TextureMgr>.Instance.LoadUncompressed(ftexname, groupid, (Texture tex) =>
        {
            texture.mainTexture = tex;
        });

        fruitName.text = fname;
        fruitNum.text = string.Format("{0}", num);

    }

    public void Release()
    {
        if (texture.mainTexture != null)
        {
            texture.mainTexture = null;
        }
    }

    void OnDestroy()
    {
        if (texture.mainTexture != null)
        {
            texture.mainTexture = null;
        }
    }
}
