/*
 * Fills one slot of the rent panel with a monster's number, name, level, health text and bar,
 * attribute icons, status icon, portrait and rarity badge, or blanks it. UpdatePanel falls back to
 * ResetPanel when either the PokemonData or its database record is null. Otherwise it fills the
 * labels itself and delegates the health bar to SetHealth and the status icon to SetAbnormal.
 */
using UnityEngine;

public class UIPokemonRentSlot : MonoBehaviour
{

    /// <summary>
    /// 精灵头像
    /// </summary>
    public UISprite spIcon;
    /// <summary>
    /// 精灵属性
    /// </summary>
    [SerializeField]
    private UISprite spAttribute;
    /// <summary>
    /// 精灵属性2
    /// </summary>
    [SerializeField]
    private UISprite spAttribute2;
    /// <summary>
    /// 精灵血量
    /// </summary>
    [SerializeField]
    private UISprite spHealth;
    /// <summary>
    /// 异常状态
    /// </summary>
    [SerializeField]
    private UISprite spAbnormal;
    /// <summary>
    /// 精灵名字
    /// </summary>
    [SerializeField]
    private UILabel labName;
    /// <summary>
    /// 血量
    /// </summary>
    [SerializeField]
    private UILabel labHealth;
    /// <summary>
    /// 等级
    /// </summary>
    [SerializeField]
    private UILabel labLv;
    /// <summary>
    /// 队长头像
    /// </summary>
    [SerializeField]
    private UISprite trianIcon;
    /// <summary>
    /// 精灵品级(1,2,3,4)——(普通，精英，稀（上），神)
    /// </summary>
    [SerializeField]
    private UISprite spRareRank;
    /// <summary>
    /// Shows the number passed to UpdatePanel and is emptied on reset.
    /// </summary>
    [SerializeField]
    private UILabel lab_num;

    /// <summary>
    /// 更新精灵栏panel
    /// </summary>
    /// <param name="pd">精灵数据</param>
    /// <param name="num">显示的序号</param>
    public void UpdatePanel(PokemonData pd, int num)
    {
        // Both a missing PokemonData and a missing database record leave the slot blank instead of
        // partly filled.
        if (pd == null)
        {
            ResetPanel();
            return;
        }
        PokemonDataInDB m_PokemonInDb = pd.GetDatabase();
        
        if (m_PokemonInDb == null)
        {
            ResetPanel();
            return;
        }

        lab_num.text = num.ToString();
        labName.text = m_PokemonInDb.GetName();
        labLv.text = pd.lv.ToString();
        labHealth.text = pd.GetHealthBarString();
        spAttribute.alpha = 1;
        SetHealth(pd);
        spAttribute.spriteName = BattleAttributeUtil.GetIconName(m_PokemonInDb.battleAttribute);
        //第二个属性可能没有
        if (pd.battleAttribute2 != BattleAttribute.None)
        {
            // The second attribute icon is hidden by deactivating its object, not by alpha as the
            // first one is.
            spAttribute2.gameObject.SetActive(true);
            spAttribute2.spriteName = BattleAttributeUtil.GetIconName(pd.battleAttribute2);
        }
        else
        {
            spAttribute2.spriteName = string.Empty;
            spAttribute2.gameObject.SetActive(false);
        }

        SetAbnormal(pd);

        // Full alpha undoes the 0.3 dimming that ResetPanel applies to trianIcon in an empty slot.
        trianIcon.alpha = 1;
        spIcon.spriteName = m_PokemonInDb.icon;
        // A rarity value without a case leaves the badge sprite from the previous call.
        switch (m_PokemonInDb.rare)
        {
            case PkmRare.Rare: //普通
                spRareRank.spriteName = "Ordinary";
                break;
            case PkmRare.HighRare: //精英
                spRareRank.spriteName = "Elite";
                break;
            case PkmRare.SuperRare: //稀有
                spRareRank.spriteName = "Rare";
                break;
            case PkmRare.UltraRare: //神
                spRareRank.spriteName = "Celestial";
                break;
        }
        spRareRank.alpha = 1;
    }

    /// <summary>
    /// 设置异常状态图
    /// </summary>
    /// <param name="pd">精灵数据</param>
    private void SetAbnormal(PokemonData pd)
    {
        // Indexed by the integer value of the abnormal state, so the order here must follow the
        // AbnormalState enum; value 0 maps to the empty name, meaning no icon.
        string[] abnormalSpr = new string[9]
        {
            "",
            "1 zhongdu","1 shaoshang","1 mabi","1 shuimian","1 bingdong","1 huanlun","1 haipa","1 binsi"
        };
        string sprName = abnormalSpr[((int)pd.abnormal)];
        //血量空
        if (pd.hp <= 0)
        {
            // An empty health bar overrides any status with the last entry.
            sprName = abnormalSpr[8];
        }
        spAbnormal.spriteName = sprName;
    }

    /// <summary>
    /// 设置血量值
    /// </summary>
    /// <param name="pd">精灵数据</param>
    private void SetHealth(PokemonData pd)
    {
        float hrate = pd.GetHealthRate();
        spHealth.fillAmount = hrate;
        Color color;
        // Same colour bands as the other health bars: 0.33 or below is red, up to 0.66 is orange,
        // and above that is green.
        if (hrate <= 0.33)
        {
            //低
            color = new Color(255 / 255f, 37 / 255f, 20 / 255f);
        }
        else if (hrate <= 0.66)
        {
            //中
            color = new Color(255 / 255f, 137 / 255f, 20 / 255f);
        }
        else
        {
            //高
            color = new Color(133 / 255f, 255 / 255f, 21 / 255f);
        }
        spHealth.color = color;
    }

    /// <summary>
    /// 重置精灵栏信息
    /// </summary>
    private void ResetPanel()
    {
        labName.text = "-";
        labLv.text = "-";
        labHealth.text = "-/-";
        lab_num.text = string.Empty;
        spAttribute.alpha = 0;
        spAttribute2.gameObject.SetActive(false);
        spHealth.fillAmount = 0;
        spIcon.spriteName = string.Empty;
        // trianIcon is dimmed rather than hidden when the slot is empty.
        trianIcon.alpha = 0.3f;
        spAbnormal.spriteName = string.Empty;
        spRareRank.alpha = 0;
    }
}
