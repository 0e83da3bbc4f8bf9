/*
 * Converts between a fixed ten-field string array and a PokemonRentDB record through one lazily
 * created shared instance. SetRentData parses the array by position and keeps the result in
 * m_PokemonRentDB. It also copies the user id into DataManager.I.currData. CombinData writes a
 * record back out in the same index order, so the two methods round-trip.
 */
using System;

public class Panel_PokemonRentData
{
    public Panel_PokemonRentData()
    {
    }

    private static Panel_PokemonRentData m_Instance;
    /// <summary>
    /// Created on first access with no locking.
    /// </summary>
    public static Panel_PokemonRentData Instance
    {
        get
        {
            if (m_Instance == null)
                m_Instance = new Panel_PokemonRentData();
            return m_Instance;
        }
    }

    /// <summary>
    /// Holds the most recent parsed record, and each SetRentData call replaces it.
    /// </summary>
    public PokemonRentDB m_PokemonRentDB;

    /// <summary>
    /// 通过获取到的信息 新建一个数据库类，方便之后数据的读取
    /// </summary>
    /// <param name="strArr">获取到的信息</param>
    /// <returns></returns>
	public PokemonRentDB SetRentData(string[] strArr)
    {
        m_PokemonRentDB = new PokemonRentDB();
        // The array must have at least ten entries, or indexing throws. Numeric fields throw
        // FormatException on non-numeric text. A null entry converts to 0.
        m_PokemonRentDB.userId = Convert.ToInt32(strArr[0]);
        m_PokemonRentDB.elvesId = Convert.ToInt32(strArr[1]);
        m_PokemonRentDB.elvesLevel = Convert.ToInt32(strArr[2]);
        // Index 3 is the current experience, an order that differs from the field declaration
        // order in PokemonRentDB.
        m_PokemonRentDB.currentExp = Convert.ToInt32(strArr[3]);
        m_PokemonRentDB.intimacyExp = Convert.ToInt32(strArr[4]);
        m_PokemonRentDB.elvesCharacter = Convert.ToInt32(strArr[5]);
        m_PokemonRentDB.skills = strArr[6];
        m_PokemonRentDB.abilityValues = strArr[7];
        m_PokemonRentDB.effortValues = strArr[8];
        m_PokemonRentDB.individualValues = strArr[9];
        //保存当前玩家的userId
        DataManager.I.currData.userId = m_PokemonRentDB.userId;
        return m_PokemonRentDB;
    }
    /// <summary>
    /// 將精灵數據庫轉成一個string數組
    /// </summary>
    /// <param name="pkrd">精靈租借的數據庫</param>
    /// <returns></returns>
	public string[] CombinData(PokemonRentDB pkrd)
    {
        // Uses the same index layout that SetRentData reads, so the output can be parsed back. A
        // null record throws.
        string[] combainInfo = new string[10];
        combainInfo[0] = pkrd.userId.ToString();
        combainInfo[1] = pkrd.elvesId.ToString();
        combainInfo[2] = pkrd.elvesLevel.ToString();
        combainInfo[3] = pkrd.currentExp.ToString();
        combainInfo[4] = pkrd.intimacyExp.ToString();
        combainInfo[5] = pkrd.elvesCharacter.ToString();
        combainInfo[6] = pkrd.skills;
        combainInfo[7] = pkrd.abilityValues;
        combainInfo[8] = pkrd.effortValues;
        combainInfo[9] = pkrd.individualValues;
        return combainInfo;
    }
}


/// <summary>
/// Holds one record's numeric fields as HideValue, while skills and the three stat groups stay as
/// unparsed strings.
/// </summary>
public class PokemonRentDB
{
    /// <summary>
    /// 用户Id
    /// </summary>
    public HideValue userId;
    /// <summary>
    /// 精灵id
    /// </summary>
    public HideValue elvesId;
    /// <summary>
    /// 精灵等级
    /// </summary>
    public HideValue elvesLevel;
    /// <summary>
    /// 亲密度
    /// </summary>
    public HideValue intimacyExp;
    /// <summary>
    /// 精灵性格
    /// </summary>
    public HideValue elvesCharacter;
    /// <summary>
    /// 精灵技能
    /// </summary>
    public string skills;
    /// <summary>
    /// 精灵的能力值
    /// </summary>
    public string abilityValues;
    /// <summary>
    /// 精灵的努力值
    /// </summary>
    public string effortValues;
    /// <summary>
    /// 精灵个体值
    /// </summary>
    public string individualValues;
    /// <summary>
    /// 当前经验
    /// </summary>
    public HideValue currentExp;

}
