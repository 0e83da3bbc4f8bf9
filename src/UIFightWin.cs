/*
 * Widgets for the fight-result screen. FightWinNode.Show fills one pet's slot and lists up to
 * three ability gains. Once the icon texture arrives, it animates the exp bar in 1% steps every
 * 0.05 s: NotLevelUped handles a gain within one level, and LevelUp walks level by level with a
 * flash each time the bar fills. FightSelectNode switches between two sprite names, and
 * FightWinNode_AttUp shows a single ability line.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FightSelectNode : MonoBehaviour
{
    public UISprite mSprite;
    public GameObject showBG;
    public string norName;
    public string noactName;

    public bool bUse { get; private set; }
    /// <summary>
    /// The sprite is reassigned only when it differs; bUse records which of the two states was set
    /// last.
    /// </summary>
    public void Use()
    {
        bUse = true;

        if (mSprite.spriteName != norName)
            mSprite.spriteName = norName;
    }
    public void Nonuse()
    {
        bUse = false;

        if (mSprite.spriteName != noactName)
            mSprite.spriteName = noactName;
    }

    public void ShowSelectBG(bool bShow)
    {
        showBG.SetActive(bShow);

    }
}

public class FightWinNode : MonoBehaviour
{
    public UITexture elvesIcon;
    public UILabel elvesName;
    public UILabel elvesLevel;
    public UISlider expSP;
    public UILabel expVal;
    public UISprite levelUpSP;
    public List<FightWinNode_AttUp> attUpList;
    public UILabel lab;
    public GameObject double_S_nengli;
    public GameObject double_S_Exp;
    public GameObject ps_tex;
    /// <summary>
    /// Tween components of ps_tex and ps_tex2, fetched in Start; the animations rely on Start
    /// having run first.
    /// </summary>
    TweenAlpha ta_ps;
    TweenScale ts_ps;

    public GameObject ps_tex2;
    TweenAlpha ta_ps2;
    public TweenAlpha ta_zhezhao;
    [SerializeField] GameObject lab_TopAtt;

    /// <summary>
    /// 精灵Icon组ID
    /// </summary>
    int groupId = 206;

    public bool bUse { get; private set; }

    /// <summary>
    /// Hides both flash objects and the overlay and ties the overlay and scale tweens to
    /// deactivating their objects when finished. The bar starts at 0.
    /// </summary>
    void Start()
    {
        ta_zhezhao.gameObject.SetActive(false);
        ta_zhezhao.SetOnFinished(new EventDelegate(() =>
            {
                ta_zhezhao.gameObject.SetActive(false);
            }));

        ta_ps = ps_tex.GetComponent<TweenAlpha>();
        ts_ps = ps_tex.GetComponent<TweenScale>();
        ts_ps.SetOnFinished(new EventDelegate(() =>
            {
                ps_tex.SetActive(false);
            }));
        ps_tex.SetActive(false);
        expSP.value = 0;

        ta_ps2 = ps_tex2.GetComponent<TweenAlpha>();
        ps_tex2.SetActive(false);
    }
    public void Show(UIInfo info)
    {
        bUse = true;
        gameObject.SetActive(true);

        lab_TopAtt.SetActive(false);

        // The gained amount is derived from the exp entries by CalcGetExp; the level label starts
        // at the old level and LevelUp raises it.
        lab.text = CalcGetExp(info.expInfos, info.oldExp, info.curExp, info.LevelUped()) + string.Empty;

        elvesName.text = info.pokemonName;
        elvesLevel.text = info.oldLevel.ToString();
        double_S_nengli.SetActive(info.doubleAbilitiesUp);
        double_S_Exp.SetActive(info.doubleExpUp);
        levelUpSP.gameObject.SetActive(true);


        foreach (FightWinNode_AttUp eachNode in attUpList)
        {
            eachNode.Hide();
        }

        PokemonAbility abilitiesUp = info.abilitiesUp;
        int count = 0;
        // Ability indices 0 to 5 are checked in order and labelled k8068 to k8073. Listing stops
        // after three positive gains: gains at indices 1, 2, 4 and 5 show only 1, 2 and 4.
        // attUpList needs at least three entries.
        for (int i = 0; i < 6; ++i)
        {
            int parm = abilitiesUp.GetAbilityParam(i);
            if (parm > 0)
            {
                attUpList[count].Show(Localization.Get("k" + (8068 + i)), parm);
                count++;

                if (count >= 3)
                    break;
            }
        }

        // At max struggling all gain lines are hidden and lab_TopAtt is shown instead.
        if (info.isMaxStruggling)
        {
            for (int i = 0; i < attUpList.Count; ++i)
            {
                attUpList[i].Hide();
            }

            lab_TopAtt.SetActive(true);
        }

        // The bar animation starts only in the texture callback, so it never runs before the icon
        // has loaded.
        ResourceMgr<Texture, TextureMgr>.Instance.LoadUncompressed(info.iconName, groupId, (Texture tex) =>
        {
            elvesIcon.mainTexture = tex;
            StartCoroutine(ShowRefreshValues(info));
        });




    }

    /// <summary>
    /// Returns the last entry whose curLv equals the level, or null when none matches.
    /// </summary>
    ExpInfo GetExpInfo(UIInfo info, int level)
    {
        ExpInfo tmpInfo = null;
        for (int i = 0; i < info.expInfos.Count; ++i)
        {
            if (info.expInfos[i].curLv == level)
                tmpInfo = info.expInfos[i];
        }

        return tmpInfo;
    }

    /// <summary>
    /// Plain division of rate by t, with no guard against t being zero.
    /// </summary>
    public float Calc(float rate, float t) //已获取百分比，时间
    {
        return rate / t;
    }



    /// <summary>
    /// Restarts the ps_tex2 fade, then starts the level-up or same-level animation as a separate
    /// coroutine.
    /// </summary>
    IEnumerator ShowRefreshValues(UIInfo info)
    {
        ps_tex2.SetActive(true);
        ta_ps2.ResetToBeginning();
        ta_ps2.PlayForward();

        if (!info.LevelUped())
            StartCoroutine(NotLevelUped(info));
        else
            StartCoroutine(LevelUp(info));

        yield return null;
    }
    /// <summary>
    /// Starts at oldLevel. Each level below newLevel fills the bar to full, the first one from the
    /// old exp and later ones from zero. At newLevel the bar fills from zero up to ExpRate() and
    /// the loop ends.
    /// </summary>
    IEnumerator LevelUp(UIInfo info)
    {
        int currLevel = info.oldLevel;
        ExpInfo expInfo = null;
        while (true)
        {
            if (currLevel < info.newLevel)
            {

                expInfo = GetExpInfo(info, currLevel);
                if (currLevel == info.oldLevel)
                {
                    // eachAddExp is the exp shown per 1% of bar. With maxExp 200 and oldExp 50:
                    // 150 needed, oldRate 0.25, currRate 0.75, eachAddExp 2.0, so the 75 remaining
                    // steps add 150.
                    int needshowExp = expInfo.maxExp - info.oldExp;
                    float oldRate = info.oldExp * 1f / expInfo.maxExp;
                    float currRate = 1 - oldRate;

                    float eachAddExp = needshowExp * 0.01f / currRate;
                    float needadd = 0;
                    expSP.value = oldRate;
                    expVal.text = info.oldExp + "/" + expInfo.maxExp;
                    int currExp = info.oldExp;
                    while (true)
                    {
                        expSP.value += 0.01f;
                        // The whole part is added each step and the fraction is carried until it
                        // reaches 1. With 2.4 per step, after three steps the fractions total 1.2,
                        // one more point is carried, and the total shown is 7.
                        if (eachAddExp >= 1)
                        {
                            int getInt = Mathf.FloorToInt(eachAddExp);
                            currExp += getInt;
                            needadd += eachAddExp - getInt;
                            if (needadd >= 1)
                            {
                                int carried = Mathf.FloorToInt(needadd);
                                currExp += carried;
                                needadd -= carried;

                            }
                        }
                        else
                        {
                            needadd += eachAddExp;
                            if (needadd >= 1)
                            {
                                int getInt = Mathf.FloorToInt(needadd);
                                currExp += getInt;
                                needadd -= getInt;

                            }

                        }

                        expVal.text = currExp + "/" + expInfo.maxExp;
                        // When the bar fills, the overlay and flash tweens restart and the bar is
                        // clamped to full at max/max, followed by a 0.8 s pause before the next
                        // level.
                        if (expSP.value >= 1)
                        {


                            ta_zhezhao.gameObject.SetActive(true);
                            ta_zhezhao.ResetToBeginning();

                            ps_tex.SetActive(true);
                            ta_ps.ResetToBeginning();
                            ts_ps.ResetToBeginning();
                            ta_ps.PlayForward();
                            ts_ps.PlayForward();
                            ta_zhezhao.PlayForward();


                            expSP.value = 1f;
                            expVal.text = expInfo.maxExp + "/" + expInfo.maxExp;

                            yield return new WaitForSeconds(0.8f);

                            break;

                        }
                        yield return new WaitForSeconds(0.05f);
                    }
                }
                else
                {
                    // An intermediate level fills from zero through its whole maxExp.
                    int needshowExp = expInfo.maxExp;
                    float oldRate = 0f;
                    float currRate = 1;

                    float eachAddExp = needshowExp * 0.01f / currRate;
                    float needadd = 0;
                    expSP.value = oldRate;
                    expVal.text = 0 + "/" + expInfo.maxExp;
                    int currExp = 0;
                    while (true)
                    {
                        expSP.value += 0.01f;
                        if (eachAddExp >= 1)
                        {
                            int getInt = Mathf.FloorToInt(eachAddExp);
                            currExp += getInt;
                            needadd += eachAddExp - getInt;

                            if (needadd >= 1)
                            {
                                int carried = Mathf.FloorToInt(needadd);
                                currExp += carried;
                                needadd -= carried;

                            }
                        }
                        else
                        {
                            needadd += eachAddExp;
                            if (needadd >= 1)
                            {
                                int getInt = Mathf.FloorToInt(needadd);
                                currExp += getInt;
                                needadd -= getInt;

                            }
                        }

                        expVal.text = currExp + "/" + expInfo.maxExp;
                        if (expSP.value >= 1)
                        {
                            expSP.value = 1;
                            expVal.text = expInfo.maxExp + "/" + expInfo.maxExp;

                            ta_zhezhao.gameObject.SetActive(true);
                            ta_zhezhao.ResetToBeginning();

                            ps_tex.SetActive(true);
                            ta_ps.ResetToBeginning();
                            ts_ps.ResetToBeginning();
                            ta_ps.PlayForward();
                            ts_ps.PlayForward();
                            ta_zhezhao.PlayForward();

                            yield return new WaitForSeconds(0.8f);

                            break;
                        }
                        yield return new WaitForSeconds(0.05f);
                    }

                }



            }
            else
            {
                // The final level fills from zero to ExpRate() and then shows curExp/expMax
                // exactly. At PokemonData.MaxLevel it shows "Max/Max" with a full bar instead.
                int needshowExp = info.curExp;
                float oldRate = 0f;
                float currRate = info.ExpRate();

                float eachAddExp = needshowExp * 0.01f / currRate;
                float needadd = 0;
                expSP.value = oldRate;
                expVal.text = 0 + "/" + info.expMax;
                int currExp = 0;
                while (true)
                {
                    if (currLevel == PokemonData.MaxLevel)
                    {
                        expVal.text = "Max/Max";
                    	expSP.value = 1f;
                        ps_tex2.SetActive(false);
                        break;
                    }
                    expSP.value += 0.01f;
                    if (eachAddExp >= 1)
                    {
                        int getInt = Mathf.FloorToInt(eachAddExp);
                        currExp += getInt;
                        needadd += eachAddExp - getInt;
                        if (needadd >= 1)
                        {
                            int carried = Mathf.FloorToInt(needadd);
                            currExp += carried;
                            needadd -= carried;

                        }
                    }
                    else
                    {
                        needadd += eachAddExp;
                        if (needadd >= 1)
                        {
                            int getInt = Mathf.FloorToInt(needadd);
                            currExp += getInt;
                            needadd -= getInt;

                        }
                    }

                    expVal.text = currExp + "/" + info.expMax;
                    if (expSP.value >= info.ExpRate())
                    {
                        expSP.value = info.ExpRate();
                        expVal.text = info.curExp + "/" + info.expMax;

                        ps_tex2.SetActive(false);
                        break;
                    }
                    yield return new WaitForSeconds(0.05f);

                }


                break;
            }
            // After each full level, the level label goes up by one.
            currLevel++;
            elvesLevel.text = currLevel.ToString();
        }


        yield return null;
    }

    /// <summary>
    /// Same-level fill from the old ratio to ExpRate(). With expMax 100, oldExp 20 and curExp 50:
    /// currRate 0.3 and eachAddExp 1, so 30 steps. At max level the first step shows "Max/Max"
    /// instead.
    /// </summary>
    IEnumerator NotLevelUped(UIInfo info)
    {
        int needshowExp = info.curExp - info.oldExp;
        float oldRate = info.oldExp * 1f / info.expMax;
        float currRate = info.ExpRate() - oldRate;

        float eachAddExp = needshowExp * 0.01f / currRate;
        float needadd = 0;
        expSP.value = oldRate;
        expVal.text = info.oldExp + "/" + info.expMax;
        int currExp = info.oldExp;
        while (true)
        {
            expSP.value += 0.01f;
            if (info.newLevel == PokemonData.MaxLevel)
            {
                expVal.text = "Max/Max";
            	expSP.value = 1f;
                ps_tex2.SetActive(false);
                break;
            }
            if (eachAddExp >= 1)
            {
                int getInt = Mathf.FloorToInt(eachAddExp);
                currExp += getInt;
                needadd += eachAddExp - getInt;
                if (needadd >= 1)
                {
                    int carried = Mathf.FloorToInt(needadd);
                    currExp += carried;
                    needadd -= carried;

                }
            }
            else
            {
                needadd += eachAddExp;
                if (needadd >= 1)
                {
                    int getInt = Mathf.FloorToInt(needadd);
                    currExp += getInt;
                    needadd -= getInt;

                }
            }

            expVal.text = currExp + "/" + info.expMax;
            if (expSP.value >= info.ExpRate())
            {
                expSP.value = info.ExpRate();
                expVal.text = info.curExp + "/" + info.expMax;
                ps_tex2.SetActive(false);
                break;
            }
            yield return new WaitForSeconds(0.05f);

        }
    }

    /// <summary>
    /// Sums the exp gained across the entries. When the pet levelled up, the first entry
    /// contributes its maxExp minus oldexp; otherwise it contributes curexp minus oldexp. Middle
    /// entries add their whole maxExp and the last entry adds curexp. With maxExp 100, 150 and 200,
    /// oldexp 80 and curexp 30, the total is 20 + 150 + 30 = 200. A single entry contributes only
    /// its first-entry share.
    /// </summary>
    public int CalcGetExp(List<ExpInfo> expinfo, int oldexp, int curexp, bool isLevel)
    {
        int exp = 0;
        for (int i = 0; i < expinfo.Count; ++i)
        {
            if (i == 0)
            {
                if (isLevel)
                {
                    exp += expinfo[i].maxExp - oldexp;
                }
                else
                {
                    exp += curexp - oldexp;
                }

                continue;
            }

            if (i == expinfo.Count - 1)
            {
                exp += curexp;
                continue;
            }

            exp += expinfo[i].maxExp;
        }
        return exp;
    }

    public void Hide()
    {
        bUse = false;
        gameObject.SetActive(false);
    }
}

/// <summary>
/// One ability line in the result slot: a name and a value; Show activates it and Hide deactivates
/// it.
/// </summary>
public class FightWinNode_AttUp : MonoBehaviour
{
    public UILabel attName;
    public UILabel attVal;

    public void Show(string name, int val)
    {
        gameObject.SetActive(true);
       attName.text = name;
        attVal.text = val.ToString();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
