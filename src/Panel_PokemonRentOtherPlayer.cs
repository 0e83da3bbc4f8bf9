/*
 * Keeps the last rental pokemon record received from the server as a comma-separated string and
 * shows it with a page number. On Pick it turns that record into a PokemonData and appends it to
 * the end of the player's team. It records the pokemon's position and the lender's id in GameData
 * and marks the rental as in use. It then closes the panel and starts the
 * Panel_CelestialMonstersChallange battle. Closing any other way runs closeAction from OnDestroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 助战精灵列表界面：好友的或系统的助战精灵（服务器发来的信息），分页显示
/// </summary>
public class Panel_PokemonRentOtherPlayer : UISingleton<Panel_PokemonRentOtherPlayer>
{
    public Action closeAction;

    /// <summary>
    /// 当前显示的是好友的助战精灵（否则是系统的）
    /// </summary>
    public bool isClickFriendBtn = true;

    [SerializeField]
    private UILabel labInfo;

    [SerializeField]
    private UILabel labPage;

    [SerializeField]
    private GameObject pickBtn;

    private string m_Info = string.Empty;

    void Awake()
    {
        UIEventListener.Get(pickBtn).onClick = ClickPick;
    }

    public void GetFriendInfoFromServer(string info)
    {
        isClickFriendBtn = true;
        m_Info = info;
    }

    public void GetSystemInfoFromServer(string info)
    {
        m_Info = info;
    }

    public void UpdatePanel(int page)
    {
        root.SetActive(true);
        labPage.text = page.ToString();
        labInfo.text = m_Info;
    }

    /// <summary>
    /// 借显示的助战精灵（"userId,精灵id,等级,经验,亲密度,性格,技能,能力,努力值,个体值"）出战：放在背包最后
    /// （pkmRentIndex），changePkmIndex 的同一位置记出借人的 userId，然后开始天罡精灵挑战
    /// </summary>
    private void ClickPick(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        string[] fields = m_Info.Split(',');
        PokemonData pd = new PokemonData();
        pd.hashId = Convert.ToInt32(fields[1]);
        pd.lv = Convert.ToInt32(fields[2]);
        pd.exp = Convert.ToInt32(fields[3]);
        pd.fExp = Convert.ToSingle(fields[4]);
        pd.temper = Convert.ToInt32(fields[5]);
        // Skills are separated by '#' with empty pieces dropped, so "12##34" offers only 12 and 34
        // to TryLearnSkill.
        foreach (string skillId in fields[6].Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries))
        {
            pd.TryLearnSkill(Convert.ToInt32(skillId));
        }
        pd.struggling = ToAbility(fields[8]);
        pd.individual = ToAbility(fields[9]);
        pd.ResetHealth();
        GameData data = DataManager.I.currData;
        // The index is taken before the Add, so it is the new pokemon's position. With 3 pokemons
        // it is 3, and changePkmIndex becomes three zeros followed by the lender's userId at index
        // 3.
        data.pkmRentIndex = data.pokemons.Count;
        data.pokemons.Add(pd);
        data.changePkmIndex = new List<int>(new int[data.pkmRentIndex]);
        data.changePkmIndex.Add(Convert.ToInt32(fields[0]));
        data.isUsePkmRentToFighting = true;
        // Cleared so that OnDestroy, triggered by DeletePanel, does not run the close callback
        // when the panel closes for a pick.
        closeAction = null;
        GameUIControl.Instance.DeletePanel(gameObject);
        Panel_CelestialMonstersChallange.Instance.BattleStart();
    }

    // "体力#攻击#防御#特攻#特防#速度"
    private static PokemonAbility ToAbility(string values)
    {
        string[] v = values.Split('#');
        PokemonAbility ability = new PokemonAbility();
        ability.health = Convert.ToInt32(v[0]);
        ability.attack = Convert.ToInt32(v[1]);
        ability.defence = Convert.ToInt32(v[2]);
        ability.specificAttack = Convert.ToInt32(v[3]);
        ability.specificDefence = Convert.ToInt32(v[4]);
        ability.speed = Convert.ToInt32(v[5]);
        return ability;
    }

    void OnDestroy()
    {
        _instance = null;
        if (closeAction != null)
        {
            closeAction();
        }
    }
}
