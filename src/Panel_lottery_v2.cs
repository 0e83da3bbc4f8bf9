using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 新许愿界面：金币许愿（每天 3 次免费，每 10 分钟恢复一次）和钻石许愿（每 23 小时免费一次）。
/// 免费次数的恢复由 Panel_ComputationTime 按网络时间计算，这里只消耗。
/// </summary>
public class Panel_lottery_v2 : MonoBehaviour
{
    public static Panel_lottery_v2 Instance { get; private set; }

    private const int GoldCost = 10000;
    private const int DiamondCost = 100;
    private const int GoldAwardGroup = 1;
    private const int DiamondAwardGroup = 2;

    public UILabel lab_tips_gold;
    public UILabel lab_tips_diamond;

    [SerializeField]
    private GameObject root;
    [SerializeField]
    private GameObject btnGoldOne;
    [SerializeField]
    private GameObject btnDiamondOne;
    [SerializeField]
    private GameObject btnClose;
    /// <summary>金币许愿的价格（无免费次数时显示）</summary>
    [SerializeField]
    private UILabel labGoldOne;
    [SerializeField]
    private UILabel labDiamondOne;
    [SerializeField]
    private UILabel labResult;

    void Awake()
    {
        Instance = this;
        UIEventListener.Get(btnGoldOne).onClick = ClickGoldOne;
        UIEventListener.Get(btnDiamondOne).onClick = ClickDiamondOne;
        UIEventListener.Get(btnClose).onClick = ClickClose;
        labGoldOne.text = GoldCost.ToString();
        labDiamondOne.text = DiamondCost.ToString();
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

    public void Show()
    {
        root.SetActive(true);
        labResult.text = string.Empty;
        GameData data = DataManager.I.currData;
        SetLabGoldOneActive(!(data.freeGoldOnce && data.freeCount > 0));
        SetLabDiamondOneActive(!data.freeDiamondOnce);
    }

    /// <summary>显示金币许愿的价格（没有免费次数时）</summary>
    public void SetLabGoldOneActive(bool active)
    {
        labGoldOne.gameObject.SetActive(active);
    }

    public void SetLabDiamondOneActive(bool active)
    {
        labDiamondOne.gameObject.SetActive(active);
    }

    private void ClickGoldOne(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        GameData data = DataManager.I.currData;
        if (data.freeGoldOnce && data.freeCount > 0)
        {
            data.freeGoldOnce = false;
            data.freeCount--;
        }
        else if (data.GetGold() >= GoldCost)
        {
            data.ChangeGold(-GoldCost);
        }
        else
        {
            MonoSingleton<GetAwardsManager>.Instance.SetMallTips(Localization.Get("k8230"));
            return;
        }
        Draw(GoldAwardGroup);
        SetLabGoldOneActive(!(data.freeGoldOnce && data.freeCount > 0));
    }

    private void ClickDiamondOne(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        GameData data = DataManager.I.currData;
        if (data.freeDiamondOnce)
        {
            data.freeDiamondOnce = false;
        }
        else if (data.GetDiamond() >= DiamondCost)
        {
            data.ChangeDiamond(-DiamondCost);
        }
        else
        {
            MonoSingleton<GetAwardsManager>.Instance.SetMallTips(Localization.Get("k8229"));
            return;
        }
        Draw(DiamondAwardGroup);
        SetLabDiamondOneActive(!data.freeDiamondOnce);
    }

    /// <summary>
    /// 按权重抽一个奖励并发放
    /// </summary>
    private void Draw(int awardGroup)
    {
        List<LotteryAward> awards = MonoSingleton<LotteryManager>.Instance.GetLotteryAward(awardGroup);
        int total = 0;
        for (int i = 0; i < awards.Count; i++)
        {
            total += awards[i].weight;
        }
        if (total <= 0)
        {
            return;
        }
        int roll = Random.Range(0, total);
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
        string name;
        if (item != null)
        {
            if (data.HasItem(award.hashId))
            {
                data.UpdateItemAmount(award.hashId, award.amount);
            }
            else
            {
                ItemData itemData = new ItemData();
                itemData.hashId = award.hashId;
                itemData.amount = award.amount;
                data.AddItem(itemData);
            }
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
        DataManager.I.TrySaveGameData(null);
    }

    private void ClickClose(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        root.SetActive(false);
        GameUIControl.Instance.DeletePanel(gameObject);
    }
}
