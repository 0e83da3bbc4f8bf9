using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 钻石精灵礼包（3074）：获得 Diamond 钻石和 pokemonId 中的全部精灵
/// </summary>
public class Diamond_PokemondGift : Item
{
    private const int PokemonLevel = 100;

    public List<int> pokemonId = new List<int>();
    public int Diamond;

    private int useAmount;

    public override void ApplyUsingInPanel(int useAmount)
    {
        this.useAmount = useAmount;
        Panel_Backpack_SelectPanel.Instance.ShowSelectPokemonPanel(EndSelect);
    }

    public override void ApplyUsingByMallPanel()
    {
        if (Panel_Mall.Instance != null)
        {
            Panel_Mall.Instance.ShowAfterBuyToUseInMallPanel(EndSelect);
        }
        else
        {
            Debug.LogWarning("Panel_Mall object is Null, Please Check it!");
        }
    }

    public override void ApplyUsingInLottery(int amount)
    {
        EndSelect(new ICount());
    }

    //背包中打开礼包
    private string EndSelect(ICount icount)
    {
        icount.count = useAmount;
        icount.isGiftPage = true;
        Grant();
        return string.Format(Localization.Get("k4009"), GetName());
    }

    //商城购买后直接打开，返回获得的奖励
    private List<MallShowString> EndSelect()
    {
        List<MallShowString> ret = new List<MallShowString>();
        ret.Add(new MallShowString()
        {
            amount = Diamond,
            name = GetName(),
            icon = database.icon,
            hashId = database.hashId,
        });
        List<PokemonData> pkms = Grant();
        for (int i = 0, j = pkms.Count; i < j; i++)
        {
            PokemonDataInDB db = pkms[i].GetDatabase();
            ret.Add(new MallShowString()
            {
                amount = 1,
                name = db.GetName(),
                icon = db.icon,
                hashId = db.hashId,
                _pd = pkms[i],
            });
        }
        return ret;
    }

    //发放钻石和精灵，返回捕获成功的精灵
    private List<PokemonData> Grant()
    {
        GameData gameData = DataManager.I.currData;
        gameData.ChangeDiamond(Diamond);
        List<PokemonData> ret = new List<PokemonData>();
        for (int i = 0, j = pokemonId.Count; i < j; i++)
        {
            PokemonDataInDB db = PokemonMgr.Instance.GetPokemonDataInDB(pokemonId[i]);
            if (db == null)
            {
                Debug.LogWarning("[Error] 礼包精灵不存在, pokemonId = " + pokemonId[i]);
                continue;
            }
            PokemonData pd = db.RandomPokemon(PokemonLevel);
            pd.TryLearnNewSkill();
            if (gameData.CapturePokemon(pd))
            {
                ret.Add(pd);
            }
            else
            {
                Debug.LogWarning("获得精灵失败, pokemonId = " + pokemonId[i]);
            }
        }
        return ret;
    }
}
