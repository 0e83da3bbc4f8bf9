/*
 * Shows one party slot. NGUI sends OnClick and the OnDrag messages to this component, and each is
 * forwarded to the menu singleton with this slot as the argument, which the menu maps back to a
 * bag index. UpdatePanel fills the name, level, health bar, attribute icons, status icon and
 * rarity from a PokemonData. It blanks the slot when there is no pokemon or no database entry.
 */
using UnityEngine;

public class UIPokemonSlot : MonoBehaviour
{
    public UISprite spIcon;
    [SerializeField]
    private UISprite spAttribute;
    [SerializeField]
    private UISprite spAttribute2;
    [SerializeField]
    private UISprite spHealth;
    [SerializeField]
    private UISprite spAbnormal;
    [SerializeField]
    private UILabel labName;
    [SerializeField]
    private UILabel labHealth;
    [SerializeField]
    private UILabel labLv;
    [SerializeField]
    private UISprite trianIcon;
    [SerializeField]
    private UISprite spRareRank;

    private void OnClick()
    {
        UISingleton<UIPokemonMenu>.Instance.OnClick(this);
    }

    private void OnDragStart()
    {
        UISingleton<UIPokemonMenu>.Instance.OnDragStart(this);
    }

    private void OnDragOut()
    {
        UISingleton<UIPokemonMenu>.Instance.OnDragOut(this);
    }

    private void OnDragOver()
    {
        UISingleton<UIPokemonMenu>.Instance.OnDragOver(this);
    }

    private void OnDragEnd()
    {
        UISingleton<UIPokemonMenu>.Instance.OnDragEnd();
    }

    public void UpdatePanel(PokemonData pd)
    {
        // A missing pokemon or a missing database entry both produce the same empty slot.
        if (pd == null)
        {
            ResetPanel();
            return;
        }
        PokemonDataInDB db = pd.GetDatabase();
        if (db == null)
        {
            ResetPanel();
            return;
        }

        labName.text = db.GetName();
        labLv.text = pd.lv.ToString();
        labHealth.text = pd.GetHealthBarString();

        spAttribute.alpha = 1;
        SetHealth(pd);
        spAttribute.spriteName = BattleAttributeUtil.GetIconName(db.battleAttribute);
        // The second attribute icon is hidden when it is None.
        if (pd.battleAttribute2 != BattleAttribute.None)
        {
            spAttribute2.gameObject.SetActive(true);
            spAttribute2.spriteName = BattleAttributeUtil.GetIconName(pd.battleAttribute2);
        }
        else
        {
            spAttribute2.spriteName = string.Empty;
            spAttribute2.gameObject.SetActive(false);
        }
        SetAbnormal(pd);
        trianIcon.alpha = 1f;
        spIcon.spriteName = db.icon;

        // Values of rare not listed keep the previous sprite name but still become visible below.
        switch (db.rare)
        {
            case PkmRare.Rare:
                spRareRank.spriteName = "Ordinary";
                break;
            case PkmRare.HighRare:
                spRareRank.spriteName = "Elite";
                break;
            case PkmRare.SuperRare:
                spRareRank.spriteName = "Rare";
                break;
            case PkmRare.UltraRare:
                spRareRank.spriteName = "Celestial";
                break;
        }
        spRareRank.alpha = 1f;
    }

    /// <summary>
    /// 0：无
    /// 1：中毒
    /// 2：灼伤
    /// 3：麻痹
    /// 4：水面
    /// 5：冰冻
    /// 6：幻轮
    /// 7：害怕
    /// 8：濒死
    /// </summary>
    private void SetAbnormal(PokemonData pd)
    {
        // Indexed by (int)pd.abnormal, so the order must follow the summary above; index 0 is the
        // empty sprite for no status.
        string[] abnormalIconName = { string.Empty, "1 zhongdu", "1 shaoshang",
            "1 mabi", "1 shuimian", "1 bingdong", "1 huanlun", "1 haipa", "1 binsi" };
        string iconName = abnormalIconName[(int)pd.abnormal];
        // A pokemon at hp 0 or below always shows the index 8 icon, whatever its status.
        if (pd.hp <= 0)
        {
            iconName = abnormalIconName[8];
        }
        spAbnormal.spriteName = iconName;
    }

    private void SetHealth(PokemonData pd)
    {
        float rate = pd.GetHealthRate();
        spHealth.fillAmount = rate;

        Color color;
        // Example: a rate of 0.5 gives the middle color, 0.33 exactly gives the low color, and 0.7
        // gives the high color.
        if (rate <= 0.33)
        {
            color = new Color(1, 0.145098045f, 0.078431375f);
        }
        else if (rate <= 0.66)
        {
            color = new Color(1, 0.5372549f, 0.078431375f);
        }
        else
        {
            color = new Color(0.52156866f, 1, 0.08235294f);
        }
        spHealth.color = color;
    }

    private void ResetPanel()
    {
        labName.text = "-";
        labLv.text = "-";
        labHealth.text = "-/-";
        spAttribute.alpha = 0f;
        spAttribute2.gameObject.SetActive(false);
        spHealth.fillAmount = 0;
        spIcon.spriteName = string.Empty;
        // The icon is dimmed to 0.3 rather than hidden, while rarity and attribute drop to 0.
        trianIcon.alpha = 0.3f;
        spAbnormal.spriteName = string.Empty;
        spRareRank.alpha = 0;
    }
}
