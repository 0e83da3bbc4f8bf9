/*
 * Pools RiseText objects: each play takes the first entry not playing, or else instantiates the
 * prefab under the prefab's parent and adds it to riseTexts, so the pool only grows.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 飘血文本管理
/// </summary>
public class RiseTextMar : MonoBehaviour
{
    public List<RiseText> riseTexts;

    public GameObject reseTextPre;

    /// <param name="msgType">飘血数，闪避等</param>
    public void PlayRiseText(Vector3 pos,string msg,int msgType = 0)
    {
        RiseText rtMono = GetRiseText();
        rtMono.Play(pos, msg, msgType);
    }

    /// <summary>
    /// Plays a status sprite only; empty text makes RiseText pick the sprite by msgType.
    /// </summary>
    public void PlayRiseText(Vector3 pos, int msgType = 0)
    {
        RiseText rtMono = GetRiseText();
        rtMono.Play(pos, string.Empty, msgType);
    }


    private RiseText GetRiseText()
    {
        foreach (var rt in riseTexts)
        {
            if (!rt.isPlaying)
            {
                return rt;
            }
        }

        RiseText riseText = Instantiate(reseTextPre).GetComponent<RiseText>();
        riseText.transform.parent = reseTextPre.transform.parent;
        riseText.transform.localScale = Vector3.one;

        riseTexts.Add(riseText);

        return riseText;
    }
    

}
