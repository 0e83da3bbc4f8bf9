// Stand-in for a pokemon on the 3-D battle stage (FightElvesControl): the real one is a model with its
// animations and shaders. This one is a pooled stage object: an image on a stone base, placed, shown with the
// pokemon's texture, and measured for the capture animation of FightScenes.
using System;
using UnityEngine;

public class FightElvesControl : MonoBehaviour
{
    public Renderer batholith;                  //  脚下的石台
    [SerializeField] private Renderer image;    //  精灵图片

    public float imageHeight = 1f;              //  图片高度（世界单位）

    public bool isUse;
    public bool isOur;
    public UIPkmNotInBag uipkmData;

    private Vector3 imageScale;
    private Vector3 imagePos;

    public Transform elvesImg
    {
        get { return image.transform; }
    }

    void Awake()
    {
        imageScale = elvesImg.localScale;
        imagePos = elvesImg.localPosition;
    }

    public Vector3 GetElvesPos()
    {
        return elvesImg.position;
    }

    public Vector3 GetElvesBottomPos()
    {
        return transform.position;
    }

    public Vector3 GetElvesTopPos()
    {
        return transform.position + Vector3.up * (imageHeight * elvesImg.localScale.y);
    }

    public void SetPosition(Vector3 pos)
    {
        transform.position = pos;
    }

    public void Use(Texture tex, UIPkmNotInBag pkmData, bool isOur, Action fl)
    {
        isUse = true;
        uipkmData = pkmData;
        this.isOur = isOur;
        image.material.mainTexture = tex;
        gameObject.SetActive(true);
        Reset();
        if (fl != null)
        {
            fl();
        }
    }

    /// <summary>
    /// 图片回到原位、原大小（捕捉失败后弹出）
    /// </summary>
    public void Reset()
    {
        elvesImg.localScale = imageScale;
        elvesImg.localPosition = imagePos;
    }
}
