/*
 * Maps the wish buttons in order to box ids 1, 2 and so on, read from LotteryManager. Awake adds a
 * LotteryManager to this GameObject when none exists, then initializes it. A click first spends a
 * free gold single or a free diamond single when the box type and GameData flags allow. Otherwise
 * it charges the box price in gold or diamonds. It then draws one weighted reward from each of the
 * box's award groups, grants it as an item or a level-5 pokemon, refreshes the price labels and
 * saves.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 新许愿界面：金币许愿（每天 3 次免费，每 10 分钟恢复一次）和钻石许愿（每 23 小时免费一次）。
/// 免费次数的恢复由 Panel_ComputationTime 按网络时间计算，这里只消耗。
/// 许愿盒（价格、付费类型、奖励组）经 LotteryManager 取自 LotteryDataMgr / LotteryAwardDataMgr 表。
/// </summary>
public class Panel_lottery_v2 : MonoBehaviour
{
    public static Panel_lottery_v2 Instance { get; private set; }

    public UILabel lab_tips_gold;
    public UILabel lab_tips_diamond;

    [SerializeField]
    private GameObject root;
    /// <summary>许愿盒按钮，按 LotteryBoxType 的顺序（盒子 id 即其类型值）</summary>
    [SerializeField]
    private List<GameObject> btnBoxes;
    /// <summary>各许愿盒的价格（无免费次数时显示）</summary>
    [SerializeField]
    private List<UILabel> labPrices;
    [SerializeField]
    private GameObject btnClose;
    [SerializeField]
    private UILabel labResult;

    void Awake()
    {
        Instance = this;
        for (int i = 0; i < btnBoxes.Count; i++)
        {
            // Button i opens box i + 1, so the button list must follow box ids from 1. The copied
            // id keeps each handler's own value.
            int boxId = i + 1;
            UIEventListener.Get(btnBoxes[i]).onClick = (GameObject go) => ClickBox(boxId);
        }
        UIEventListener.Get(btnClose).onClick = ClickClose;
        if (MonoSingleton<LotteryManager>.Instance == null)
        {
            gameObject.AddComponent<LotteryManager>();
        }
        MonoSingleton<LotteryManager>.Instance.Init();
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// 列出表中有的许愿盒及其价格
    /// </summary>
    public void Show()
    {
        root.SetActive(true);
        labResult.text = string.Empty;
        for (int i = 0; i < btnBoxes.Count; i++)
        {
            Lottery_box box = MonoSingleton<LotteryManager>.Instance.GetBox(i + 1);
            btnBoxes[i].SetActive(box != null);
            if (box != null)
            {
                labPrices[i].text = box.amount.ToString();
            }
        }
        GameData data = DataManager.I.currData;
        // The gold single price is hidden only when the free flag is set and freeCount is above 0,
        // the same test ClickBox uses to spend a free draw.
        SetLabGoldOneActive(!(data.freeGoldOnce && data.freeCount > 0));
        SetLabDiamondOneActive(!data.freeDiamondOnce);
    }

    /// <summary>显示金币单抽的价格（没有免费次数时）</summary>
    public void SetLabGoldOneActive(bool active)
    {
        // Prices are indexed by box id minus 1, matching the button order.
        labPrices[(int)LotteryBoxType.Gold_one - 1].gameObject.SetActive(active);
    }

    public void SetLabDiamondOneActive(bool active)
    {
        labPrices[(int)LotteryBoxType.Diamond_one - 1].gameObject.SetActive(active);
    }

    /// <summary>
    /// 许愿一次：先用免费次数，否则按盒子的价格扣金币或钻石，再从盒子的每个奖励组抽一个
    /// </summary>
    private void ClickBox(int boxId)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        Lottery_box box = MonoSingleton<LotteryManager>.Instance.GetBox(boxId);
        if (box == null)
        {
            return;
        }
        GameData data = DataManager.I.currData;
        // Free draws apply only to the two single-draw box types. Every other case pays by the
        // box's pay type, and an unaffordable price shows a mall tip and returns before anything
        // changes.
        if (box.box_type == LotteryBoxType.Gold_one && data.freeGoldOnce && data.freeCount > 0)
        {
            data.freeGoldOnce = false;
            data.freeCount--;
        }
        else if (box.box_type == LotteryBoxType.Diamond_one && data.freeDiamondOnce)
        {
            data.freeDiamondOnce = false;
        }
        else if (box.payType == LotteryPayType.Gold)
        {
            if (data.GetGold() < box.amount)
            {
                MonoSingleton<GetAwardsManager>.Instance.SetMallTips(Localization.Get("k8230"));
                return;
            }
            data.ChangeGold(-box.amount);
        }
        else
        {
            if (data.GetDiamond() < box.amount)
            {
                MonoSingleton<GetAwardsManager>.Instance.SetMallTips(Localization.Get("k8229"));
                return;
            }
            data.ChangeDiamond(-box.amount);
        }
        labResult.text = string.Empty;
        // Each Draw overwrites labResult, so after a multi-group box the label shows only the last
        // reward granted.
        for (int i = 0; i < box.boxAwardIds.Count; i++)
        {
            Draw(box.boxAwardIds[i]);
        }
        SetLabGoldOneActive(!(data.freeGoldOnce && data.freeCount > 0));
        SetLabDiamondOneActive(!data.freeDiamondOnce);
        DataManager.I.TrySaveGameData(null);
    }

    /// <summary>
    /// 按权重从奖励组抽一个奖励并发放
    /// </summary>
    private void Draw(int boxAwardId)
    {
        List<LotteryAward> awards = MonoSingleton<LotteryManager>.Instance.GetLotteryAward(boxAwardId);
        int total = 0;
        for (int i = 0; i < awards.Count; i++)
        {
            total += awards[i].weight;
        }
        if (total <= 0)
        {
            return;
        }
        // Weighted pick: weights 5, 3, 2 give a total of 10. A roll of 6 leaves 1 after the first
        // weight and -2 after the second, so the second award is chosen.
        int roll = Random.Range(0, total);
        // Starts at the last award, which the loop replaces as soon as the remainder drops below
        // 0.
        LotteryAward award = awards[awards.Count - 1];
        for (int i = 0; i < awards.Count; i++)
        {
            roll -= awards[i].weight;
            if (roll < 0)
            {
                award = awards[i];
                break;
            }
        }
        GameData data = DataManager.I.currData;
        Item item = MonoSingleton<ItemMgr>.Instance.GetItem(award.hashId);
        // An id found in ItemMgr is granted as that many items. Otherwise it is treated as a
        // pokemon id, one level-5 pokemon is captured, and the amount appears only in the label.
        string name;
        if (item != null)
        {
            data.UpdateItemAmount(award.hashId, award.amount);
            name = item.GetName();
        }
        else
        {
            PokemonDataInDB db = PokemonMgr.Instance.GetPokemonDataInDB(award.hashId);
            if (db == null || !data.CapturePokemon(db.RandomPokemon(5)))
            {
                Debug.LogWarning("许愿奖励发放失败：" + award.hashId);
                return;
            }
            name = db.GetName();
        }
        labResult.text = name + "x" + award.amount;
    }

    private void ClickClose(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        root.SetActive(false);
        GameUIControl.Instance.DeletePanel(gameObject);
    }
}
