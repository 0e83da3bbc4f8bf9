/*
 * Fills one row of the team-change list with a monster's name, level, one or two battle-attribute
 * icons, health text, health bar, portrait and status icon, or blanks the row. SetInfo reads a
 * stored PokemonData plus its database record, and SetBattleInfo reads a BattlePkm. Both run the
 * same steps in the same order, so a change to one usually needs the same change to the other.
 * Reset puts placeholder dashes back and hides the icons for a row with nothing to show.
 */
using UnityEngine;

public class ChangePkmItem : MonoBehaviour
{

    //绑定名字
    [SerializeField]
    private UILabel lab_Name;
    //绑定等级
    [SerializeField]
    private UILabel lab_LvNum;
    //血量百分比
    [SerializeField]
    private UISprite sp_hp;
    //血量状态文字
    [SerializeField]
    private UILabel lab_hp;
    /// <summary>
    /// First battle-attribute icon; the setters force it visible and Reset hides it through alpha
    /// rather than deactivating it.
    /// </summary>
    [SerializeField]
    private UISprite sp_Pop;
    /// <summary>
    /// Second battle-attribute icon; it is shown only when the monster has a second attribute and
    /// is otherwise hidden with alpha 0.
    /// </summary>
    [SerializeField]
    private UISprite sp_pop2;
    //头像
    [SerializeField]
    private UISprite sp_icon;
    /// <summary>
    /// 精灵异常是显示的异常图标
    /// </summary>
    [SerializeField]
    private UISprite sp_Abnormal;

    /// <summary>
    /// 设置更换队伍的信息
    /// </summary>
    /// <param name="pd"></param>
    public void SetInfo(PokemonData pd)
    {
        //获得精灵数据库
        PokemonDataInDB pokemon = pd.GetDatabase();

        //设置名字
        lab_Name.text = pokemon.GetName();
        lab_LvNum.text = pd.lv.ToString();
        // Both icons are made visible first because an earlier call or Reset may have left them at
        // alpha 0.
        sp_Pop.alpha = 1.0f;
        sp_pop2.alpha = 1.0f;
        // The first attribute comes from the database record, while the second comes from the
        // PokemonData instance itself.
        sp_Pop.spriteName = pokemon.GetBattleAttributeIconName();
        // Cleared before the check so that a reused row never keeps the previous monster's second
        // icon.
        sp_pop2.spriteName = null;
        if (pd.battleAttribute2 != 0)
        {
            sp_pop2.spriteName = pd.GetBattleAttriuIconName();            
        }
        else
        {
            sp_pop2.alpha = 0.0f;
        }
        //设置血量状态
        lab_hp.text = pd.GetHealthBarString();
        //设置头像
        sp_icon.spriteName = pokemon.icon;
        // The status icon is switched on up front; None, Afraid, Chaos and any unlisted state turn
        // it back off, while the five listed states only swap its sprite.
        sp_Abnormal.gameObject.SetActive(true);
        //设置精灵异常图片
        switch (pd.abnormal)
        {            
            case AbnormalState.None:
                sp_Abnormal.gameObject.SetActive(false);
                break;            
            case AbnormalState.Afraid:
                sp_Abnormal.gameObject.SetActive(false);
                break;
            case AbnormalState.Burn://灼烧
                sp_Abnormal.spriteName = "1 shaoshang";
                break;
            case AbnormalState.Chaos:
                sp_Abnormal.gameObject.SetActive(false);
                break;
            case AbnormalState.Frozen://冻结
                sp_Abnormal.spriteName = "1 bingdong";
                break;
            case AbnormalState.Palsy://麻痹
                sp_Abnormal.spriteName = "1 mabi";
                break;
            case AbnormalState.Poisoning://中毒
                sp_Abnormal.spriteName = "1 zhongdu";
                break;
            case AbnormalState.Sleep://睡眠
                sp_Abnormal.spriteName = "1 shuimian";
                break;
            default:
                sp_Abnormal.gameObject.SetActive(false);
                break;
        }

        //设置血量条
        float hrate = pd.GetHealthRate();
        sp_hp.fillAmount = hrate;
        Color color;

        // Bar colour bands: a rate of 0.2 or exactly 0.33 gives red, 0.5 gives orange, and 0.8
        // gives green.
        if (hrate <= 0.33)
        {//低
            color = new Color(255 / 255f, 37 / 255f, 20 / 255f);
        }
        else if (hrate <= 0.66)
        {//中
            color = new Color(255 / 255f, 137 / 255f, 20 / 255f);
        }
        else
        {//高
            color = new Color(133 / 255f, 255 / 255f, 21 / 255f);
        }
        //如果血量为空时，精灵
        if (hrate <= 0f)
        {
            // Zero health overrides the status switch above: the icon is re-enabled even if the
            // switch hid it, and its sprite is replaced, so this check must stay after the switch.
            sp_Abnormal.gameObject.SetActive(true);
            sp_Abnormal.spriteName = "1 binsi";
        }
        sp_hp.color = color;
    }


    /// <summary>
    /// Runs the same steps as SetInfo, but every value is read straight off the BattlePkm and both
    /// attribute icons go through BattleAttributeUtil.
    /// </summary>
    public void SetBattleInfo(BattlePkm bp)
    {
        //设置名字
        lab_Name.text = bp.pkmName;
        lab_LvNum.text = bp.level.ToString();
        sp_Pop.alpha = 1.0f;
        sp_pop2.alpha = 1.0f;
        sp_Pop.spriteName = BattleAttributeUtil.GetIconName(bp.attribute);
        sp_pop2.spriteName = null;
        if (bp.attribute2 != 0)
        {
            sp_pop2.spriteName = BattleAttributeUtil.GetIconName(bp.attribute2);
        }
        else
        {
            sp_pop2.alpha = 0.0f;
        }
        //设置血量状态
        lab_hp.text = string.Format("{0}/{1}",bp.health.ToString(),bp.maxHealth.ToString());
        //设置头像
        sp_icon.spriteName = bp.icon;
        sp_Abnormal.gameObject.SetActive(true);
        //设置精灵异常图片
        switch (bp.abnormal)
        {
            case AbnormalState.None:
                sp_Abnormal.gameObject.SetActive(false);
                break;
            case AbnormalState.Afraid:
                sp_Abnormal.gameObject.SetActive(false);
                break;
            case AbnormalState.Burn://灼烧
                sp_Abnormal.spriteName = "1 shaoshang";
                break;
            case AbnormalState.Chaos:
                sp_Abnormal.gameObject.SetActive(false);
                break;
            case AbnormalState.Frozen://冻结
                sp_Abnormal.spriteName = "1 bingdong";
                break;
            case AbnormalState.Palsy://麻痹
                sp_Abnormal.spriteName = "1 mabi";
                break;
            case AbnormalState.Poisoning://中毒
                sp_Abnormal.spriteName = "1 zhongdu";
                break;
            case AbnormalState.Sleep://睡眠
                sp_Abnormal.spriteName = "1 shuimian";
                break;
            default:
                sp_Abnormal.gameObject.SetActive(false);
                break;
        }

        //设置血量条
        float hrate = bp.GetHealthRate();
        sp_hp.fillAmount = hrate;
        Color color;

        if (hrate <= 0.33)
        {//低
            color = new Color(255 / 255f, 37 / 255f, 20 / 255f);
        }
        else if (hrate <= 0.66)
        {//中
            color = new Color(255 / 255f, 137 / 255f, 20 / 255f);
        }
        else
        {//高
            color = new Color(133 / 255f, 255 / 255f, 21 / 255f);
        }
        //如果血量为空时，精灵
        if (hrate <= 0f)
        {
            sp_Abnormal.gameObject.SetActive(true);
            sp_Abnormal.spriteName = "1 binsi";
        }
        sp_hp.color = color;
    }
    /// <summary>
    /// 重设item一遍
    /// </summary>
    public void Reset()
    {
        // Unity also calls a public method named Reset in the editor when the component is added
        // or reset, so this can run there too; it only touches the serialized references, which
        // must be assigned.
        lab_Name.text = "-";
        lab_hp.text = "-/-";
        lab_LvNum.text = "-";
        // Attribute icons are hidden by alpha while the status icon is deactivated, matching how
        // the setters show them again.
        sp_Pop.alpha = 0;
        sp_pop2.alpha = 0;

        sp_hp.fillAmount = 0;
        sp_Abnormal.gameObject.SetActive(false);
        sp_icon.spriteName = string.Empty;
    }

}
