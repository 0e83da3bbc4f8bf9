using UnityEngine;

public class LotteryItem : MonoBehaviour
{
    [SerializeField] private UITexture tex;

    [SerializeField] private UILabel lab_name;

    string hideName;

    public void SetInfo(Texture t, string name, int w, bool isShow = false, bool isItem = true)
    {
        tex.mainTexture = t;

        tex.MakePixelPerfect();

        lab_name.text = string.Empty;

        hideName = name;

        if (!isItem)
        {
            //需根据贴图实际值计算实际高宽
            float proportion = tex.height * 1f / tex.width;

            int texWidth = w;

            if (tex.height <= 256)
            {
                texWidth = 170;
            }
            else if (tex.height <= 512)
            {
                texWidth = 200;
            }

            int height = Mathf.CeilToInt(texWidth / proportion);

            tex.width = height;

            tex.height = texWidth;
        }
        else
        {
            float proportion = tex.height * 1f / tex.width;

            int width = 100;

            int height = Mathf.CeilToInt(width / proportion);

            tex.width = height;

            tex.height = width;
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

        int texWidth = w;

        if (tex.height == 512)
        {
            texWidth = 350;
        }
        else if (tex.height == 256)
        {
            texWidth = 250;
        }

        int height = Mathf.CeilToInt(texWidth / proportion);

        tex.width = height;

        tex.height = texWidth;

        hideName = name;

        lab_name.text = hideName;

        tex.gameObject.SetActive(isShow);

        lab_name.gameObject.SetActive(isShow);
    }
}
