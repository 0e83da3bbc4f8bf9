/*
 * Shows one lottery reward as an NGUI texture with a name label. Each SetInfo overload assigns the
 * texture, snaps it to its native pixel size, and rescales it to a target height while keeping its
 * aspect ratio. It then stores the name and sets whether both widgets are visible. ShowIn later
 * toggles visibility and reapplies the stored name, so an entry can be prepared hidden and
 * revealed afterwards.
 */
using UnityEngine;

public class LotteryItem : MonoBehaviour
{
    [SerializeField] private UITexture tex;

    [SerializeField] private UILabel lab_name;

    string hideName;

    public void SetInfo(Texture t, string name, int w, bool isShow = false, bool isItem = true)
    {
        tex.mainTexture = t;

        // MakePixelPerfect resizes the widget to the texture's native size, so the ratio computed
        // below reflects the real image.
        tex.MakePixelPerfect();

        lab_name.text = string.Empty;

        hideName = name;

        if (!isItem)
        {
            //需根据贴图实际值计算实际高宽
            float proportion = tex.height * 1f / tex.width;

            int texHeight = w;

            // Native height up to 256 becomes 170 and up to 512 becomes 200; taller images keep w.
            // For example, a 256x128 texture has ratio 0.5, gets height 170 and width
            // ceil(170/0.5)=340.
            if (tex.height <= 256)
            {
                texHeight = 170;
            }
            else if (tex.height <= 512)
            {
                texHeight = 200;
            }

            int width = Mathf.CeilToInt(texHeight / proportion);

            tex.width = width;

            tex.height = texHeight;
        }
        else
        {
            float proportion = tex.height * 1f / tex.width;

            // Item icons always end up 100 high; a 128x64 texture becomes 200x100.
            int height = 100;

            int width = Mathf.CeilToInt(height / proportion);

            tex.width = width;

            tex.height = height;
        }

        lab_name.text = hideName;

        tex.gameObject.SetActive(isShow);

        lab_name.gameObject.SetActive(isShow);
    }

    public void ShowIn(bool isShow)
    {
        tex.gameObject.SetActive(isShow);

        lab_name.gameObject.SetActive(isShow);

        lab_name.text = hideName;
    }

    public void SetInfo(Texture t, int w, string name, bool isShow = false)
    {
        tex.mainTexture = t;

        tex.MakePixelPerfect();

        lab_name.text = string.Empty;

        //需根据贴图实际值计算实际高宽
        float proportion = tex.height * 1f / tex.width;

        int texHeight = w;

        // Only exact heights match here, so a 300-high texture keeps w; a 512x512 texture becomes
        // 350x350.
        if (tex.height == 512)
        {
            texHeight = 350;
        }
        else if (tex.height == 256)
        {
            texHeight = 250;
        }

        int width = Mathf.CeilToInt(texHeight / proportion);

        tex.width = width;

        tex.height = texHeight;

        hideName = name;

        lab_name.text = hideName;

        tex.gameObject.SetActive(isShow);

        lab_name.gameObject.SetActive(isShow);
    }
}
