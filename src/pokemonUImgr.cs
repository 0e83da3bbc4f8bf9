/*
 * Drives the pokemon composition panel: Start caches its NGUI widgets once, a click on go checks
 * the selected main and pair pokemon, and on success an effect plays and a random roll decides
 * whether the pair's battle attribute is copied onto the main pokemon. The two selected pokemon
 * are static fields shared with other code, while Panel_pokemonCompositing.addNum and loopscript
 * statics feed the chance and the item costs. A click disables the button collider and sends
 * BanUpStone; each rejection path re-enables the collider, and the coroutine re-enables it after
 * saving and resetting the pair slot through UpdatePanel. Both outcomes of the roll spend gold and
 * items and remove the pair pokemon.
 */
using System;
using System.Collections;
using Pok;
using UnityEngine;
using DG.Tweening;


public class pokemonUImgr : MonoBehaviour
{
    GameObject centerAttri1;
    GameObject centerAttri2;
    GameObject mainAttri;
    GameObject PairAttri;
    GameObject mainPokemon;
    GameObject pairPokemon;
    GameObject MainPokemon;
    GameObject pairName;
    GameObject go;
    GameObject NewElvesUI;
    GameObject NewAttr1;
    GameObject NewAttr2;
    GameObject NewGo;
    GameObject hechengEffect;
    GameObject CompositionLose;
    GameObject rayLight;
    GameObject mainLvLb;
    GameObject pairLvLb;
    GameObject MainRoundLvLb;
    /// <summary>
    /// Success chance on a 0 to 1 scale, recomputed in HechengEffelt each time the effect starts
    /// and compared with Random.value.
    /// </summary>
    float gaiLv;
    UITexture main, MainRound, pair;
    UISprite mainAttSprite ,pairAttSprite;
    /// <summary>
    /// Static, so the selection is shared by every instance and set by code outside this class;
    /// HechengEffelt sets pairPoke back to null after every applied roll.
    /// </summary>
    public static PokemonData mainPoke;
    public static PokemonData pairPoke;
    Panel_pokemonCompositing pnl;
    private GameData gd;
    private pokemonCompositionDatamgr dataMgr;
    /// <summary>
    /// Item counts read from GameData in Start and again on each click; HechengEffelt deducts based
    /// on these cached values, not a fresh read.
    /// </summary>
    private int Stone3109_3113;
    private int Stone3109;
    private int Stone3113;
    private int Stone3112;

    // Use this for initialization
    void Start()
    {
        // Start must run before any click or level update, because every later method uses the
        // references cached here.
        pnl = transform.GetComponent<Panel_pokemonCompositing>();
        gd = DataManager.I.currData;

        dataMgr = transform.GetComponent<pokemonCompositionDatamgr>();
        dataMgr.InitList();

        centerAttri1 = transform.Find("root/centerUI/attributeBorder/attribute").gameObject;
        centerAttri2 = transform.Find("root/centerUI/attributeBorder2/attribute").gameObject;

        mainAttri = transform.Find("root/Round floor/round1/btnUI/attriu").gameObject;
        mainLvLb = transform.Find("root/Round floor/round1/btnUI/Lb2").gameObject;
        PairAttri = transform.Find("root/Round floor/round2/btnUI/attriu").gameObject;
        pairLvLb = transform.Find("root/Round floor/round2/btnUI/Lb2").gameObject;
        pairName = transform.Find("root/Round floor/round2/btnUI/Lb").gameObject;
        pairName.GetComponent<UILabel>().text = Localization.Get("k1785");
        MainRoundLvLb = transform.Find("root/Round floor/MainRound/btmUI/Lb2").gameObject;
        mainPokemon = transform.Find("root/Round floor/round1/Pokmon").gameObject;
        pairPokemon = transform.Find("root/Round floor/round2/Pokmon").gameObject;
        MainPokemon = transform.Find("root/Round floor/MainRound/Pokmon").gameObject;
        go = transform.Find("root/btmUI/go").gameObject;

        NewElvesUI = transform.Find("root/NewElvesUI").gameObject;
        NewGo = NewElvesUI.transform.Find("go").gameObject;
        NewAttr1 = NewElvesUI.transform.Find("attributeBorder/attribute").gameObject;
        NewAttr2 = NewElvesUI.transform.Find("attributeBorder2/attribute").gameObject;

        hechengEffect = transform.Find("root/hecheng").gameObject;

        CompositionLose = transform.Find("root/centerUI/CompositionLose").gameObject;

        rayLight = NewElvesUI.transform.Find("RayLight").gameObject;

        transform.Find("root/Round floor/round1/btnUI/Lb").GetComponent<UILabel>().text = Localization.Get("k1784");
        transform.Find("root/Round floor/MainRound/btmUI/Lb").GetComponent<UILabel>().text = Localization.Get("k1786");
        // The round4 label always starts at a count of zero.
        transform.Find("root/Round floor/round4/btnUI/Lb").GetComponent<UILabel>().text = Localization.Get("k80001") + " X0";

        main = mainPokemon.GetComponent<UITexture>();
        MainRound = MainPokemon.GetComponent<UITexture>();
        mainAttSprite = mainAttri.GetComponent<UISprite>();
        pairAttSprite = PairAttri.GetComponent<UISprite>();

        // The clicked GameObject reaches Composition_btn as its go parameter, which hides the
        // field of the same name inside that method.
        UIEventListener.Get(go).onClick = Composition_btn;
        UIEventListener.Get(NewGo).onClick = pnl.exitPanel;

        Stone3109 = gd.GetItemAmount(3109, false);
        Stone3113 = gd.GetItemAmount(3113, false);
        Stone3112 = gd.GetItemAmount(3112, false);

        Stone3109_3113 = Stone3109 + Stone3113;
    }

    // Update is called once per frame
    void Update()
    {

    }

    //替换UI属性图片
    public void ReplaceArrtibuteSprite()
    {
        // Mirrors the attribute sprites of the two slots into the center display and copies the
        // main pokemon's texture into the MainRound slot.
        centerAttri1.GetComponent<UISprite>().spriteName = mainAttri.GetComponent<UISprite>().spriteName;
        centerAttri2.GetComponent<UISprite>().spriteName = PairAttri.GetComponent<UISprite>().spriteName;
        MainRound.mainTexture = main.mainTexture;
        // MakePixelPerfect resizes the widget to the native size of the texture just assigned.
        MainRound.MakePixelPerfect();
    }

    public void attriuAddUI()
    {

    }

    //合成按钮点击事件
    public void Composition_btn(GameObject go)
    {
        // Disabling the collider blocks repeated clicks while the checks and effect run; the
        // rejection paths turn it back on at once, the success path only after the coroutine ends.
        go.GetComponent<Collider>().enabled = false;
        transform.SendMessage("BanUpStone");
        // Counts are reread here so the checks below and the later deductions use the current
        // inventory.
        Stone3109 = gd.GetItemAmount(3109, false);
        Stone3113 = gd.GetItemAmount(3113, false);
        Stone3112 = gd.GetItemAmount(3112, false);
        Stone3109_3113 = Stone3109 + Stone3113;
        if (mainPoke != null)
        {
            if (pairPoke != null)
            {
                // Equal sprite names mean both pokemon show the same attribute, which is rejected
                // before any level or cost check.
                if (mainAttSprite.spriteName == pairAttSprite.spriteName)
                {
                    if (UISingleton<UIConfirmationBox>.Instance != null)
                    {
                        UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k151001"), null);
                        go.GetComponent<Collider>().enabled = true;
                        transform.SendMessage("ReUpStone");
                    }
                }
                else
                {
                    // Both pokemon need level 50 or more; for example levels 60 and 49 are
                    // rejected.
                    if (mainPoke.lv < 50 || pairPoke.lv < 50)
                    {
                        UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k151004"),
                            () =>
                            {
                                transform.SendMessage("ReUpStone");
                            });
                        go.GetComponent<Collider>().enabled = true;
                        transform.SendMessage("ReUpStone");
                    }
                    else
                    {
                        // Gold is checked against loopscript.BaseGold, while the deduction in
                        // HechengEffelt uses loopscript.GoldConsume.
                        if (gd.GetGold() < loopscript.BaseGold)
                        {
                            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k151005"),
                                () =>
                                {
                                    transform.SendMessage("ReUpStone");
                                });
                            go.GetComponent<Collider>().enabled = true;
                            transform.SendMessage("ReUpStone");
                        }
                        else if (Stone3109_3113 < 10)
                        {
                            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k151005"),
                                () =>
                                {
                                    transform.SendMessage("ReUpStone");
                                });
                            go.GetComponent<Collider>().enabled = true;
                        }
                        else
                        {
                            // Past every check, the collider stays disabled until HechengEffelt
                            // finishes.
                            StartCoroutine(HechengEffelt());
                        }
                    }
                }
            }
            else
            {
                UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k151005"),
                            () =>
                            {
                                transform.SendMessage("ReUpStone");
                            });
                go.GetComponent<Collider>().enabled = true;
            }
        }
        else
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k151005"),
                        () =>
                        {
                            transform.SendMessage("ReUpStone");
                        });
            go.GetComponent<Collider>().enabled = true;
        }
    }

    //合成特效和字幕等
    IEnumerator HechengEffelt()
    {
        CompositionLose.SetActive(false);
        // Percentage points scaled by 0.01: with GetProbability()[0] = 30, pair level 60,
        // GetLvfactor()[0] = 50, LvWeightedFactor = 1, UpComCount = 2 and UpComGaiLv = 10, gaiLv =
        // 0.01 * (30 + 10 + 20) = 0.6.
        gaiLv = 0.01f * (dataMgr.GetProbability()[0] + (pairPoke.lv - dataMgr.GetLvfactor()[0]) * loopscript.LvWeightedFactor + loopscript.UpComCount * loopscript.UpComGaiLv);
        // Rolled before the wait, so the outcome is fixed as soon as the effect starts.
        var ran = UnityEngine.Random.value;

        hechengEffect.SetActive(true);
        var hecheng = hechengEffect.GetComponent<ParticleSystem>();
        UnifiedChange.ResetShader(hecheng.transform);
        // After 3.5 seconds the roll only applies if the particle system has stopped; if it is
        // still playing, no gold, items or pokemon are spent, but the save and panel reset below
        // still run.
        yield return new WaitForSeconds(3.5f);
        if (!hecheng.isPlaying)
        {             
            // Random.value lies between 0 and 1, so a gaiLv above 1 always succeeds and one of 0
            // or less always fails.
            if (ran < gaiLv)
            {
                UnifiedChange.ResetShader(NewElvesUI.transform);
                NewElvesUI.SetActive(true);
                NewElvesUI.transform.Find("shengji_poke/yuandi").GetComponent<ParticleSystem>().Play();
                // Rotates the ray light for as long as this component keeps running coroutines.
                StartCoroutine(RayLightRotate());

                NewAttr1.GetComponent<UISprite>().spriteName = mainAttri.GetComponent<UISprite>().spriteName;
                NewAttr2.GetComponent<UISprite>().spriteName = PairAttri.GetComponent<UISprite>().spriteName;

                gd.ChangeGold(-loopscript.GoldConsume);

                // 3113 is spent first and 3109 covers the rest of the 10: with 4 of 3113, all 4
                // are removed and 6 of 3109 are taken.
                if (Stone3113 < 10)
                {
                    gd.UpdateItemAmount(3113, -Stone3113);
                    gd.UpdateItemAmount(3109, -(10- Stone3113));
                }
                else
                    gd.UpdateItemAmount(3113, -10);

                // 3112 is spent first and 3108 covers the rest of addNum: with addNum 5 and 2 of
                // 3112, both are removed and 3 of 3108 are taken.
                if (Stone3112 < Panel_pokemonCompositing.addNum)
                {
                    gd.UpdateItemAmount(3112, -Stone3112);
                    gd.UpdateItemAmount(3108, -(Panel_pokemonCompositing.addNum - Stone3112));
                }
                else
                    gd.UpdateItemAmount(3112, -Panel_pokemonCompositing.addNum);

                // Success writes the battleAttribute from pairPoke.GetDatabase() into the main
                // pokemon's second attribute slot.
                mainPoke.battleAttribute2 = pairPoke.GetDatabase().battleAttribute;
                Panel_pokemonCompositing.addNum = 0;
                // The pair is deleted from the backpack before its static reference is cleared, so
                // it is consumed on success and failure alike.
                gd.DeletePokemonsInBp(pairPoke);
                pairPoke = null;
            }
            else
            {
                // Failure shows the lose marker but charges the same gold and items as success.
                CompositionLose.SetActive(true);

                gd.ChangeGold(-loopscript.GoldConsume);

                if (Stone3113 < 10)
                {
                    gd.UpdateItemAmount(3113, -Stone3113);
                    gd.UpdateItemAmount(3109, -(10 - Stone3113));
                }
                else
                    gd.UpdateItemAmount(3113, -10);

                if (Stone3112 < Panel_pokemonCompositing.addNum)
                {
                    gd.UpdateItemAmount(3112, -Stone3112);
                    gd.UpdateItemAmount(3108, -(Panel_pokemonCompositing.addNum - Stone3112));
                }
                else
                    gd.UpdateItemAmount(3112, -Panel_pokemonCompositing.addNum);

                Panel_pokemonCompositing.addNum = 0;
                gd.DeletePokemonsInBp(pairPoke);
                pairPoke = null;
            }
        }
        // Saves after every finished effect, whatever the outcome, then resets the pair slot.
        FadeInOutAndUpdateSceneObjs();
        go.GetComponent<Collider>().enabled = true;
        UpdatePanel();
    }

    private void FadeInOutAndUpdateSceneObjs()
    {
        // Input stays blocked until the save callback runs.
        GameUIControl.Instance.NotAllowControl();

        Action action = () =>
        {
            GameUIControl.Instance.ShowTips(false, string.Empty);

            // 重新允许用户操作
            GameUIControl.Instance.AllowControl();
        };

        GameUIControl.Instance.ShowTips(true, Localization.Get("k5016"));

        // The action passed here hides the tip and restores control once TrySaveGameData invokes
        // it.
        DataManager.I.TrySaveGameData(action);
    }

    IEnumerator RayLightRotate()
    {
        // Turns 3 degrees every 0.1 seconds, about 30 degrees per second; the loop has no exit, so
        // it ends only when the coroutine is stopped or its GameObject is disabled or destroyed.
        while(true )
        { 
            yield return new WaitForSeconds(0.1f);
            rayLight.transform.Rotate(Vector3.forward * 3);
        }
    }

    public void Probability100()
    {
        // Copies the chosen add count into loopscript.UpComCount, which feeds the chance in
        // HechengEffelt, and shows the go button's Lb child only when a pair is selected and
        // addNum equals UpupComStoneCount.
        loopscript.UpComCount = Panel_pokemonCompositing.addNum;
        if (pairPoke!=null&&Panel_pokemonCompositing.addNum == loopscript.UpupComStoneCount)
            go.transform.Find("Lb").gameObject.SetActive(true);
        else
            go.transform.Find("Lb").gameObject.SetActive(false);
    }

    public void UpdatePanel()
    {
        // Clears the pair slot back to its empty state, zeroes addNum, re-enables the plus and
        // minus buttons and has the panel refresh its gold and item displays.
        UILabel add = transform.Find("root/Round floor/round5/btnUI/Lb").GetComponent<UILabel>();
        GameObject addElves = transform.Find("root/Round floor/round2/AddElves").gameObject;
        Collider jia = transform.Find("root/Round floor/round5/jia").GetComponent<Collider>();
        Collider jian = transform.Find("root/Round floor/round5/jian").GetComponent<Collider>();
        jia.enabled = true;
        jian.enabled = true;
        pairPokemon.SetActive(false);
        pairAttSprite.spriteName = null;
        centerAttri2.GetComponent<UISprite>().spriteName = null;
        addElves.SetActive(true);
        add.text = "[b]" + Localization.Get("k70106") + " X0[/b]";
        Panel_pokemonCompositing.addNum = 0;
        pairLvLb.GetComponent<UILabel>().text = string.Empty;
        pairName.GetComponent<UILabel>().text = Localization.Get("k1785");
        transform.GetComponent<Panel_pokemonCompositing>().GetGold();
        transform.GetComponent<Panel_pokemonCompositing>().GetComStone();
        transform.GetComponent<Panel_pokemonCompositing>().GetUpComStone();
    }

    public void UpdatePanel2()
    {
        // Resets only the add count and its buttons, leaving the pair selection in place, and
        // hides the label that Probability100 may have shown.
        UILabel add = transform.Find("root/Round floor/round5/btnUI/Lb").GetComponent<UILabel>();
        Collider jia = transform.Find("root/Round floor/round5/jia").GetComponent<Collider>();
        Collider jian = transform.Find("root/Round floor/round5/jian").GetComponent<Collider>();
        jia.enabled = true;
        jian.enabled = true;
        add.text = "[b]" + Localization.Get("k70106") + " X0[/b]";
        Panel_pokemonCompositing.addNum = 0;
        go.transform.Find("Lb").gameObject.SetActive(false);
        transform.GetComponent<Panel_pokemonCompositing>().GetGold();
        transform.GetComponent<Panel_pokemonCompositing>().GetComStone();
        transform.GetComponent<Panel_pokemonCompositing>().GetUpComStone();
    }

    //UI获取精灵等级
    public void GetUIPokemonLv()
    {
        // Shows a level label for each selected pokemon and hides it for an empty slot; the main
        // level appears both in its slot and in MainRound.
        if(mainPoke!=null)
        {
            mainLvLb.SetActive(true);
            MainRoundLvLb.SetActive(true);
            mainLvLb.GetComponent<UILabel>().text = Localization.Get("k1776") + mainPoke.lv;
            MainRoundLvLb.GetComponent<UILabel>().text = Localization.Get("k1776") + mainPoke.lv;
        }
        else
        {
            mainLvLb.SetActive(false);
            MainRoundLvLb.SetActive(false);
        }
        if (pairPoke != null)
        {
            pairLvLb.SetActive(true);
            pairLvLb.GetComponent<UILabel>().text = Localization.Get("k1776") + pairPoke.lv;
        }
        else
        {
            pairLvLb.SetActive(false);
        }
    }
}
