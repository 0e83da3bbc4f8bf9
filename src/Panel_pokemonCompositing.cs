/*
 * Drives the selection side of the fusion screen. Tapping slot 1 or 2 stores the slot in the
 * static Elves and opens the bag's creature picker, while the plus and minus buttons change the
 * static addNum of enhancement stones. The chosen creatures live in pokemonUImgr's static mainPoke
 * and pairPoke, which OnDestroy clears along with the static flags. The labels show the gold cost,
 * fusion stones owned against the need, and enhancement stones owned; the fusion itself runs in
 * pokemonUImgr.
 */
using UnityEngine;

/// <summary>
/// 精灵融合界面：选择主精灵和副精灵（经背包选择界面），加减强化石，显示消耗；融合本身由 pokemonUImgr 完成
/// </summary>
[RequireComponent(typeof(pokemonUImgr))]
[RequireComponent(typeof(pokemonCompositionDatamgr))]
[RequireComponent(typeof(loopscript))]
public class Panel_pokemonCompositing : MonoBehaviour
{
    private const int ComStoneNeed = 10;        //每次融合消耗的融合石（3109/3113）
    private const string RoundPath = "root/Round floor/";

    //为真时背包选择界面的确认按钮改为选融合精灵
    public static bool ComPositonPanelBtn = false;

    //正在选择的位置：1 主精灵，2 副精灵
    public static int Elves = 0;

    //本次放入的强化石（3112/3108）数
    public static int addNum = 0;

    [SerializeField]
    private GameObject btnClose;

    [SerializeField]
    private UILabel labComStone;

    [SerializeField]
    private UILabel labUpComStone;

    private GameData gd;

    /// <summary>
    /// addNum is static and outlives the panel, so each new panel starts the stone count again from
    /// zero.
    /// </summary>
    private void Awake()
    {
        ComPositonPanelBtn = true;
        addNum = 0;
    }

    private void Start()
    {
        gd = DataManager.I.currData;
        UIEventListener.Get(btnClose).onClick = exitPanel;
        UIEventListener.Get(Find("round1/AddElves")).onClick = go => SelectElves(1);
        UIEventListener.Get(Find("round1/Pokmon")).onClick = go => SelectElves(1);
        UIEventListener.Get(Find("round2/AddElves")).onClick = go => SelectElves(2);
        UIEventListener.Get(Find("round2/Pokmon")).onClick = go => SelectElves(2);
        UIEventListener.Get(Find("round5/jia")).onClick = ClickAddStone;
        UIEventListener.Get(Find("round5/jian")).onClick = ClickCutStone;
        GetGold();
        GetComStone();
        GetUpComStone();
    }

    private void OnDestroy()
    {
        ComPositonPanelBtn = false;
        Elves = 0;
        addNum = 0;
        pokemonUImgr.mainPoke = null;
        pokemonUImgr.pairPoke = null;
    }

    private GameObject Find(string path)
    {
        // All controls sit under root/Round floor, so a path like round5/jia resolves there; a
        // missing child throws when gameObject is read.
        return transform.Find(RoundPath + path).gameObject;
    }

    private void SelectElves(int elves)
    {
        Elves = elves;
        GameUIControl.Instance.LoadUIToPoolNP(GameUIType.Backpack_SelectPanel, go =>
        {
            go.GetComponent<Panel_Backpack_SelectPanel>().ShowSelectPokemonPanel();
        });
    }

    private int UpStoneOwned()
    {
        // Both item ids count as enhancement stones, and their amounts are summed.
        return gd.GetItemAmount(3112, false) + gd.GetItemAmount(3108, false);
    }

    private void ClickAddStone(GameObject go)
    {
        // Adding needs a secondary creature to be chosen and stays below both loopscript's cap and
        // the stones owned; for example, a cap of 5 with 3 stones owned stops at 3.
        if (pokemonUImgr.pairPoke == null || addNum >= loopscript.UpupComStoneCount || addNum >= UpStoneOwned())
        {
            return;
        }
        addNum++;
        ShowAddNum();
    }

    private void ClickCutStone(GameObject go)
    {
        if (addNum <= 0)
        {
            return;
        }
        addNum--;
        ShowAddNum();
    }

    private void ShowAddNum()
    {
        Find("round5/btnUI/Lb").GetComponent<UILabel>().text = "[b]" + Localization.Get("k70106") + " X" + addNum + "[/b]";
        // Each change asks pokemonUImgr to recompute the success probability.
        GetComponent<pokemonUImgr>().Probability100();
    }

    //融合中禁止加减强化石
    private void BanUpStone()
    {
        Find("round5/jia").GetComponent<Collider>().enabled = false;
        Find("round5/jian").GetComponent<Collider>().enabled = false;
    }

    private void ReUpStone()
    {
        Find("round5/jia").GetComponent<Collider>().enabled = true;
        Find("round5/jian").GetComponent<Collider>().enabled = true;
    }

    /// <summary>
    /// 显示本次融合的金币消耗
    /// </summary>
    public void GetGold()
    {
        // The cost shows 0 until a main creature is chosen.
        int cost = pokemonUImgr.mainPoke != null ? loopscript.GoldConsume : 0;
        Find("round4/btnUI/Lb").GetComponent<UILabel>().text = "[b]" + Localization.Get("k80001") + " X" + cost + "[/b]";
    }

    /// <summary>
    /// 显示拥有的融合石
    /// </summary>
    public void GetComStone()
    {
        // Re-reads current data so the count reflects any change made since Start.
        gd = DataManager.I.currData;
        labComStone.text = (gd.GetItemAmount(3109, false) + gd.GetItemAmount(3113, false)) + "/" + ComStoneNeed;
    }

    /// <summary>
    /// 显示拥有的强化石
    /// </summary>
    public void GetUpComStone()
    {
        gd = DataManager.I.currData;
        labUpComStone.text = UpStoneOwned().ToString();
    }

    /// <summary>
    /// 关闭融合界面
    /// </summary>
    public void exitPanel(GameObject go)
    {
        UISingleton<Panel_Money>.Instance.Show(false);
        GameUIControl.Instance.AllowControl();
        GameUIControl.Instance.DeletePanel(gameObject);
    }
}
