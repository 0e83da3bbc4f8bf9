/*
 * Fills one display row of labels and an icon from a SkillData and its database entry. When the
 * skill or its entry is missing, the row is hidden and its labels reset to dashes. Otherwise it
 * shows the name with a coloured damage-type suffix, the power, the remaining and maximum PP, and
 * the icon.
 */
using UnityEngine;

/// <summary>
/// 租借玩家查看他人信息界面item
/// </summary>
public class OtherPlayerPkmSkillItem : MonoBehaviour
{

    /// <summary>
    /// 技能名
    /// </summary>
    [SerializeField]
    private UILabel lab_name;
    /// <summary>
    /// 技能威力
    /// </summary>
    [SerializeField]
    private UILabel lab_power;
    /// <summary>
    /// 技能PP值
    /// </summary>
    [SerializeField]
    private UILabel lab_pp;
    /// <summary>
    /// 技能icon
    /// </summary>
    [SerializeField]
    private UISprite spr_icon;

    private UIWidget _widget;
    /// <summary>
    /// Fetches the UIWidget once on first use and caches it, so later updates skip GetComponent.
    /// </summary>
    private UIWidget widget
    {
        get
        {
            if (_widget == null)
                _widget = GetComponent<UIWidget>();
            return _widget;
        }
    }

    /// <summary>
    /// 更新item
    /// </summary>
    /// <param name="sd">数据</param>
	public void UpdatePanel(SkillData sd)
    {
        // Zero alpha hides the whole row, and the dashes clear text left over from a previous
        // skill.
        if (sd == null)
        {
            widget.alpha = 0;
            lab_name.text = "-";
            lab_power.text = "-";
            lab_pp.text = "-";
            spr_icon.alpha = 0;
            return;
        }
        //获得技能数据库
        var data = sd.GetDatabase();

        // A skill whose lookup returns nothing is treated the same way as an empty slot.
        if (data == null)
        {
            widget.alpha = 0;
            lab_name.text = "-";
            lab_power.text = "-";
            lab_pp.text = "-";
            spr_icon.alpha = 0;
            return;
        }

        // Restores visibility, because an earlier call may have hidden this reused row.
        widget.alpha = 1;
        //设置技能名
        switch (data.damageType)
        {
            case DamageType.Buff://属性
                // [FFED00] and [-] are NGUI colour tags, so only the localized type suffix is
                // drawn in that colour.
                lab_name.text = Localization.Get(data.nameKey) + "[FFED00]" + Localization.Get("k4048") + "[-]";
                break;
            case DamageType.Physical://物攻
                lab_name.text = Localization.Get(data.nameKey) + "[FFED00]" + Localization.Get("k4046") + "[-]";
                break;
            case DamageType.Specific://特攻
                lab_name.text = Localization.Get(data.nameKey) + "[FFED00]" + Localization.Get("k4047") + "[-]";
                break;
            // Any other damage type shows the plain localized name with no suffix.
            default:
                lab_name.text = Localization.Get(data.nameKey);
                break;
        }
        //设置技能威力
        lab_power.text = data.power.ToString();

        //设置技能PP值
        lab_pp.text = sd.times + "/" +data.times;

        //设置icon
        spr_icon.alpha = 1;
        spr_icon.spriteName = data.GetIconName();
    }
}
