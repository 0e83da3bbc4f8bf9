/*
 * Shows the stats of one pokemon, held in the static current field that callers set with
 * SetCurrent before calling UpdatePanel: name, level, nature text, computed abilities and the six
 * individual values. The nature button opens the nature block and hides this panel's root when the
 * player has nature items; otherwise it shows a prompt to go to the shop. UseCeleStone spends one
 * stone to raise every individual value of a party member to 31 and refreshes the backpack.
 * Closing clears current and deletes the panel.
 */
using Pokemon;
using UnityEngine;

/// <summary>
/// 精灵属性能力界面：能力值、个体值、性格；可用性格卡改性格（UITemperBlock），神级精灵可用圣灵石
/// </summary>
public class UIAbilityMenu : UISingleton<UIAbilityMenu>
{
    public const int CeleStoneId = 3169;
    /// <summary>
    /// The value that the stone writes into every individual stat.
    /// </summary>
    public const int MaxIndividual = 31;

    private const string TipNoTemperCard = "k8061";     //没有性格卡，去商城
    private const string TipCeleStone = "k1852";        //圣灵石使{0}的个体值全满

    //当前显示的精灵
    public static PokemonData current;

    [SerializeField]
    private GameObject btnClose;

    [SerializeField]
    private GameObject btnTemper;

    [SerializeField]
    private UILabel labName;

    [SerializeField]
    private UILabel labLevel;

    [SerializeField]
    private UILabel labTemper;

    [SerializeField]
    private UILabel labTemperDesc;

    [SerializeField]
    private UILabel labHP, labATK, labDEF, labSATK, labSDEF, labSPE;

    [SerializeField]
    private UILabel labIndividual;

    [SerializeField]
    private UITemperBlock temperBlock;

    [SerializeField]
    private UITemperAnim temperAnim;

    public static void SetCurrent(PokemonData pd)
    {
        current = pd;
    }

    private void Awake()
    {
        UIEventListener.Get(btnClose).onClick = ClickClose;
        UIEventListener.Get(btnTemper).onClick = ClickTemper;
    }

    private void OnDestroy()
    {
        _instance = null;
    }

    /// <summary>
    /// 按当前精灵刷新界面
    /// </summary>
    public void UpdatePanel()
    {
        if (current == null)
        {
            return;
        }
        root.SetActive(true);
        labName.text = current.GetDatabase().GetName();
        labLevel.text = current.lv.ToString();
        labTemper.text = current.GetTemperName();
        labTemperDesc.text = current.GetTemperDesc();

        PokemonAbility ab = current.GetAbility();
        labHP.text = ab.health.ToString();
        labATK.text = ab.attack.ToString();
        labDEF.text = ab.defence.ToString();
        labSATK.text = ab.specificAttack.ToString();
        labSDEF.text = ab.specificDefence.ToString();
        labSPE.text = ab.speed.ToString();

        PokemonAbility iv = current.individual;
        // The order is HP, attack, defence, special attack, special defence, speed; e.g.
        // "31/20/5/31/0/12".
        labIndividual.text = string.Format("{0}/{1}/{2}/{3}/{4}/{5}", iv.health, iv.attack, iv.defence, iv.specificAttack, iv.specificDefence, iv.speed);
    }

    /// <summary>
    /// 对队伍中第 index 只精灵使用圣灵石：个体值全部提到满值
    /// </summary>
    public void UseCeleStone(int index)
    {
        GameData gd = DataManager.I.currData;
        // The flag is cleared and current is switched to the chosen party member before the stock
        // check, so both happen even when no stone is left.
        gd.isUseCeleStone = false;
        current = gd.GetPokemons()[index];
        if (gd.GetItemAmount(CeleStoneId, false) <= 0)
        {
            return;
        }
        gd.UpdateItemAmount(CeleStoneId, -1);
        PokemonAbility iv = current.individual;
        iv.health = MaxIndividual;
        iv.attack = MaxIndividual;
        iv.defence = MaxIndividual;
        iv.specificAttack = MaxIndividual;
        iv.specificDefence = MaxIndividual;
        iv.speed = MaxIndividual;
        if (Panel_Backpack.Instance != null)
        {
            Panel_Backpack.Instance.Refresh();
        }
        UISingleton<UIConfirmationBox>.Instance.Show(string.Format(Localization.Get(TipCeleStone), current.GetDatabase().GetName()), null);
    }

    private void ClickTemper(GameObject go)
    {
        if (current == null)
        {
            return;
        }
        if (DataManager.I.currData.HasTemperItems())
        {
            // The root stays hidden while the nature block is open.
            root.SetActive(false);
            temperBlock.Open();
        }
        else
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get(TipNoTemperCard), null);
        }
    }

    private void ClickClose(GameObject go)
    {
        // Cleared so that a later UpdatePanel without a new SetCurrent shows nothing.
        current = null;
        GameUIControl.Instance.DeletePanel(gameObject);
    }
}
