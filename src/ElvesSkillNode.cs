/*
 * Fills one skill row from the values passed to Show and forwards clicks to the callback given
 * there. Awake hooks the row's click once. Show activates the row, sets the labels and stores the
 * callback; Hide clears the callback and deactivates the row, so a hidden row invokes nothing.
 */
using System;
using UnityEngine;

/// <summary>
/// 一个技能栏：技能名、威力、PP、属性图标和类型（属性/物攻/特攻），可点击
/// </summary>
public class ElvesSkillNode : MonoBehaviour
{
    public UILabel skillName;
    public UILabel skillPower;
    [SerializeField] private UILabel skillPP;
    [SerializeField] private UILabel skillType;
    [SerializeField] private UISprite skillAttribute;

    private Action<ElvesSkillNode> onClick;

    void Awake()
    {
        UIEventListener.Get(gameObject).onClick = Click;
    }

    public void Show(BattleAttribute attribute, string nameKey, int power, int times, int maxTimes, Action<ElvesSkillNode> click, DamageType damageType)
    {
        gameObject.SetActive(true);
        skillName.text = Localization.Get(nameKey);
        skillPower.text = power.ToString();
        // Current over maximum, e.g. times 5 and maxTimes 10 show as 5/10.
        skillPP.text = times + "/" + maxTimes;
        skillAttribute.spriteName = AttIconName.names[attribute];
        // A damage type outside these three cases leaves the label with whatever text it had
        // before.
        switch (damageType)
        {
            case DamageType.Buff:
                skillType.text = Localization.Get("k4048");
                break;
            case DamageType.Physical:
                skillType.text = Localization.Get("k4046");
                break;
            case DamageType.Specific:
                skillType.text = Localization.Get("k4047");
                break;
        }
        onClick = click;
    }

    public void Hide()
    {
        onClick = null;
        gameObject.SetActive(false);
    }

    private void Click(GameObject go)
    {
        if (onClick != null)
        {
            onClick(this);
        }
    }
}
