/*
 * Shows a panel describing a newly captured creature, filling its labels from the creature's
 * database record, level, temper and ability stats. The icon is loaded into texture group
 * TexGroupId, and the panel's root becomes visible only once that load calls back. The same
 * callback stores the accept action, so the accept button can only run it after the panel is
 * visible. Accepting runs that action, drops the icon, unloads the texture group and deletes the
 * panel object.
 */
using UnityEngine;

public class UICapturedTip : UISingleton<UICapturedTip>
{
    private const int TexGroupId = 233333;

    private const string TipsFormat = "k8223";

    private const string BackPack = "k5013";

    private const string PkmStore = "k5014";

    [SerializeField]
    private GameObject btnAccept;

    [SerializeField]
    private UITexture texIcon;

    [SerializeField]
    private UILabel labName;

    [SerializeField]
    private UILabel labNumber;

    [SerializeField]
    private UILabel labLevel;

    [SerializeField]
    private UILabel labTemper;

    [SerializeField]
    private UILabel labDesc;

    [SerializeField]
    private UILabel labHP;

    [SerializeField]
    private UILabel labATK;

    [SerializeField]
    private UILabel labSATK;

    [SerializeField]
    private UILabel labDEF;

    [SerializeField]
    private UILabel labSDEF;

    [SerializeField]
    private UILabel labSPE;

    [SerializeField]
    private UILabel labTips;

    [SerializeField]
    private UILabel titleLab1;

    [SerializeField]
    private UILabel titleLab2;

    [SerializeField]
    private UILabel tipsLab;

    private System.Action _onAccept;

    /// <summary>
    /// Set by Open, and while it is true any later Open call returns without changing the panel.
    /// </summary>
    private bool opening;

    private void Awake()
    {
        UIEventListener.Get(this.btnAccept).onClick = new UIEventListener.VoidDelegate(this.ClickBtnAccept);
        this.root.SetActive(false);
    }

    public void Open(CapturedTitle title, PokemonData captured, System.Action onAccept, bool tip = true)
    {
        if (this.opening)
        {
            return;
        }
        ResourceMgr<AudioClip,AudioManager>.Instance.PlaySound(SoundType.NewPet);
        this.opening = true;
        PokemonDataInDB database = captured.GetDatabase();
        this.labName.text = database.GetName();
        this.labNumber.text = database.handBookId;
        this.labLevel.text = captured.lv.ToString();
        this.labTemper.text = captured.GetTemperName();
        // The localized template receives one localized word, chosen by whether the creature is in
        // the bag or in storage.
        this.labTips.text = string.Format(Localization.Get(UICapturedTip.TipsFormat), captured.IsInBag() ? Localization.Get(UICapturedTip.BackPack) : Localization.Get(UICapturedTip.PkmStore));
        this.labDesc.text = database.GetDesc();
        PokemonAbility ability = captured.GetAbility();
        this.labHP.text = ability.health.ToString();
        this.labATK.text = ability.attack.ToString();
        this.labSATK.text = ability.specificAttack.ToString();
        this.labDEF.text = ability.defence.ToString();
        this.labSDEF.text = ability.specificDefence.ToString();
        this.labSPE.text = ability.speed.ToString();
        // Root stays hidden until the icon arrives, and _onAccept is assigned in the same
        // callback, so accept cannot be clicked before the action is stored.
        ResourceMgr<Texture,TextureMgr>.Instance.LoadUncompressed(captured.GetDatabase().icon, UICapturedTip.TexGroupId, delegate(Texture tex)
        {
            this.texIcon.mainTexture = tex;
            this._onAccept = onAccept;
            this.root.SetActive(true);
        });
        // The title labels are only switched on here, never off, so a title other than these three
        // keeps whatever state they already had.
        this.tipsLab.gameObject.SetActive(tip);
        if (title == CapturedTitle.GetCeleMonster)
        {
            this.titleLab1.gameObject.SetActive(true);
        }
        if (title == CapturedTitle.CapANewPkm || title == CapturedTitle.None)
        {
            this.titleLab2.gameObject.SetActive(true);
        }
    }

    private void ClickBtnAccept(GameObject go)
    {
        ResourceMgr<AudioClip,AudioManager>.Instance.PlaySound(SoundType.Click);
        if (this._onAccept != null)
        {
            this._onAccept();
        }
        // Cleared after running, so the action runs at most once, and the texture reference is
        // dropped before its group is unloaded.
        this._onAccept = null;
        this.texIcon.mainTexture = null;
        // The manager may already be gone during teardown, so unloading is skipped then.
        if (ResourceMgr<Texture,TextureMgr>.Instance != null)
        {
            ResourceMgr<Texture,TextureMgr>.Instance.UnLoad(UICapturedTip.TexGroupId);
        }
        GameUIControl.Instance.DeletePanel(base.gameObject);
    }
}
