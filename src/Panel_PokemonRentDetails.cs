/*
 * Shows one of the player's monsters in a paged detail view used to pick a monster to lend: name,
 * level and exp bar, two attribute icons, nature, six stats, HP bar, up to four skills, equipped
 * item icon, rarity sprite and an optional effect. OnEnable takes the monster list and sets the
 * last page index; the arrow buttons step the static currPage and call ChangeShow, which fills
 * every widget for that index. The assist button stores the selected monster as the rent choice,
 * uploads it, and in the upload callback reopens the rent panel and removes this panel and the
 * selection panel. Textures load under group 200, unloaded after each load and on disable or
 * destroy.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Panel_PokemonRentDetails : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy so other panels reach the live instance.
    /// </summary>
    public static Panel_PokemonRentDetails Instance { get; private set; }

    [SerializeField] private GameObject returnBtn;
    [SerializeField] private GameObject leftBtn;
    [SerializeField] private GameObject rightBtn;
    [SerializeField] private UISprite attIcon;
    [SerializeField] private UISprite attIcon2;
    [SerializeField] private UILabel elvesName;
    [SerializeField] private UILabel levelVal;
    [SerializeField] private UISprite levelImg;
    [SerializeField] private UITexture elvesImg;
    [SerializeField] private UILabel HP;
    [SerializeField] private UILabel ATK;
    [SerializeField] private UILabel DEF;
    [SerializeField] private UILabel SPE;
    [SerializeField] private UILabel SATK;
    [SerializeField] private UILabel SDEF;

    [SerializeField] private Transform skill;

    [SerializeField] private List<ElvesSkillNode> skillList;

    [SerializeField] private UILabel labCurHp;
    [SerializeField] private UISprite spHpBar;
    [SerializeField] private UISprite Rare;

    [SerializeField] private UISprite natureBGColor;
    [SerializeField] private UILabel natureBGVal;

    [SerializeField] private GameObject zhuzhanBtn;
    [SerializeField] private UITexture equipIcon;

    private int groupId = 200;

    private List<PokemonData> currDatas;
    private int maxPage;
    /// <summary>
    /// Static, so the selected index outlives this panel instance; the arrow buttons keep it
    /// between 0 and maxPage.
    /// </summary>
    public static int currPage;

    AudioManager audioMgr;

    PokemonData logOldPokeData;
    PokemonData logNewPokeData;

    /// <summary>
    /// One effect instance, reused across pages while the effect name stays the same.
    /// </summary>
    private GameObject ufx;

    /// <summary>
    /// Destroys the effect instance and asks BattleBuffMgr to release its loaded prefabs.
    /// </summary>
    private void DeleteUFx()
    {
        if (ufx != null)
        {
            Destroy(ufx);
            ufx = null;
        }

        if (BattleBuffMgr.Instance != null)
        {
            BattleBuffMgr.Instance.UnLoadPrefabs();
        }
    }

    /// <summary>
    /// Looks up the effect name for pkmId; no name hides the current effect. An existing effect is
    /// reused only if its name contains the new effect name, since Unity names clones after their
    /// prefab; otherwise it is destroyed and a new one is built. An uncached prefab is loaded
    /// first, with next as the load callback.
    /// </summary>
    private void SetUpUFx(Transform parent, int pkmId, GameUIType uiType)
    {
        string fxName = PokemonMgr.Instance.GetUFxName(pkmId);
        if (string.IsNullOrEmpty(fxName))
        {
            if (ufx != null)
            {
                ufx.SetActive(false);
            }
        }
        else
        {
            if (ufx != null && ufx.name.Contains(fxName) == false)
            {
                // 销毁无关的
                Destroy(ufx);
                ufx = null;
            }
            if (ufx != null)
            {
                ufx.SetActive(true);
            }
            else
            {
                GameObject fxPrefab = BattleBuffMgr.Instance.GetPrefab(fxName);
                System.Action next = () =>
                {
                    // Fetched again because, when next runs as the load callback, the value
                    // captured before loading was null.
                    fxPrefab = BattleBuffMgr.Instance.GetPrefab(fxName);
                    if (fxPrefab == null)
                    {
                        return;
                    }
                    ufx = Instantiate(fxPrefab) as GameObject;
                    ufx.transform.parent = parent;

                    Transform ufxTransform = ufx.transform;
                    // Turns on each child so the whole effect shows, whatever active state the
                    // prefab children carry.
                    for (int i = 0, count = ufxTransform.childCount; i < count; ++i)
                    {
                        ufxTransform.GetChild(i).gameObject.SetActive(true);
                    }

                    UnifiedChange.ResetShader(ufxTransform);

                    // Position depends on both effect and panel type; a known effect on another
                    // panel type keeps its default position, and any other effect name is hidden.
                    switch (fxName)
                    {
                        case "ufx_putong":
                            switch (uiType)
                            {
                                case GameUIType.Panel_Details:
                                    ufx.transform.localPosition = new Vector3(-30f, 24f, 0);
                                    break;
                                case GameUIType.pnl_store:
                                    ufx.transform.localPosition = new Vector3(34, -89, 0);
                                    break;
                                case GameUIType.Panel_HBMsg:
                                    ufx.transform.localPosition = new Vector3(-299, -89, 0);
                                    break;
                            }
                            break;
                        case "ufx_shenshou":
                            switch (uiType)
                            {
                                case GameUIType.Panel_Details:
                                    ufx.transform.localPosition = new Vector3(-30f, 24f, 0);
                                    break;
                                case GameUIType.pnl_store:
                                    ufx.transform.localPosition = new Vector3(20, -109, 0);
                                    break;
                                case GameUIType.Panel_HBMsg:
                                    ufx.transform.localPosition = new Vector3(-299, -23, 0);
                                    break;
                            }
                            break;
                        default:
                            ufx.SetActive(false);
                            break;
                    }

                    // Scale is applied after every branch, including the hidden one.
                    ufx.transform.localScale = Vector3.one * 350;
                };

                if (fxPrefab == null)
                {
                    BattleBuffMgr.Instance.Load(fxName, next);
                }
                else
                {
                    next();
                }
            }
        }
    }

    private void Awake()
    {
        Instance = this;
        audioMgr = ResourceMgr<AudioClip, AudioManager>.Instance;
    }

    private void OnDestroy()
    {
        Clear();
        Instance = null;
    }

    void Start()
    {
        //==============绑定按键=================

        UIEventListener.Get(leftBtn).onClick = go =>
        {
            audioMgr.ClickPlay(SoundType.Click);

            // Lower bound is page 0.
            if (currPage > 0)
            {
                currPage--;
                ChangeShow(currPage);
            }
        };
        UIEventListener.Get(rightBtn).onClick = go =>
        {
            audioMgr.ClickPlay(SoundType.Click);

            // With an empty list maxPage is -1, so this never advances from page 0.
            if (currPage < maxPage)
            {
                currPage++;
                ChangeShow(currPage);
            }
        };

        UIEventListener.Get(zhuzhanBtn).onClick = go =>
        {
            audioMgr.ClickPlay(SoundType.Click);

            PokemonData temp = new PokemonData();
            // An out-of-range page falls back to a new empty PokemonData, so pkmRent is assigned
            // in every case.
            if (currPage >= 0 && currPage < DataManager.I.currData.pokemons.Count)
            {
                temp = DataManager.I.currData.GetPokemon(currPage);
            }
            DataManager.I.currData.pkmRent = temp;

            // Runs once the upload finishes: passes the server info to the rent panel, then
            // deletes the selection panel and this one.
            System.Action<string> onUploaded = info =>
            {
                Panel_PokemonRent.Instance.gameObject.SetActive(true);
                Panel_PokemonRent.Instance.GetDataFromServer(info);
                GameUIControl.Instance.DeletePanel(Panel_PokemonRentOtherPlayerToChangePkm.Instance.gameObject);
                GameUIControl.Instance.DeletePanel(gameObject);
            };

            PokemonRentMgr.Instance.UpLoadAssistPkmToServer(onUploaded);
        };

        UIEventListener.Get(returnBtn).onClick = go =>
        {
            audioMgr.ClickPlay(SoundType.Click);

            // This panel is deleted only after the selection panel has loaded and reopened its
            // details view.
            GameUIControl.Instance.LoadUINoMaskNP(GameUIType.Panel_PokemonRentOtherPlayerToChangePkm,
                ui =>
                {
                    Panel_PokemonRentOtherPlayerToChangePkm.Instance.OpenPanelDetails();
                    GameUIControl.Instance.DeletePanel(gameObject);
                }
            );
        };
    }

    void OnEnable()
    {
        // Cleared so a texture from an earlier open is not shown before ChangeShow loads the new
        // one.
        elvesImg.mainTexture = null;

        currDatas = DataManager.I.currData.GetPokemons();
        // Last valid page index, e.g. 5 monsters gives pages 0 to 4.
        maxPage = currDatas.Count - 1;
    }

    void OnDisable()
    {
        Clear();
    }

    private void Clear()
    {
        if (ResourceMgr<Texture, TextureMgr>.Instance != null)
        {
            ResourceMgr<Texture, TextureMgr>.Instance.UnLoad(groupId);
        }
    }

    public int ReturnCurrPage()
    {
        return currPage;
    }

    /// <summary>
    /// 展示界面，传入细灵序号
    /// </summary>
    public void ChangeShow(int index)
    {
        // Precondition: index lies within 0..maxPage, since currDatas is indexed directly.
        currPage = index;

        var elvesData = currDatas[currPage];

        //名字
        elvesName.text = elvesData.GetDatabase().GetName();
        //等级
        levelVal.text = elvesData.lv.ToString();
        levelImg.fillAmount = elvesData.GetExpRate();

        //领域
        attIcon.spriteName = AttIconName.names[elvesData.GetDatabase().battleAttribute];
        // The second attribute comes from the monster itself, while the first comes from its
        // database entry.
        attIcon2.spriteName = AttIconName.names[elvesData.battleAttribute2];

        //性格
        natureBGColor.color = NGUIText.ParseColor24("27cbb5", 0);
        natureBGVal.text = elvesData.GetTemperName();

        //5属性
        var ab = elvesData.GetAbility();
        HP.text = ab.health.ToString();
        ATK.text = ab.attack.ToString();
        DEF.text = ab.defence.ToString();
        SPE.text = ab.speed.ToString();
        SATK.text = ab.specificAttack.ToString();
        SDEF.text = ab.specificDefence.ToString();

        //血（绿色的图片的长度，0到1）
        spHpBar.fillAmount = elvesData.GetHealthRate();
        labCurHp.text = elvesData.GetHealthBarString();

        // The effect is placed for the Panel_Details layout under the image's parent.
        SetUpUFx(elvesImg.transform.parent, elvesData.hashId, GameUIType.Panel_Details);

        //技能
        var skills = elvesData.skillEquiped;
        ElvesSkillNode node;
        SkillData skill;

        // Four slots always exist: equipped skills fill them in order and unused slots are hidden,
        // e.g. two skills show slots 0 and 1 and hide 2 and 3; skills past the fourth are not
        // shown.
        for (int i = 0; i < 4; i++)
        {
            node = skillList[i];
            if (i < skills.Count)
            {
                skill = skills[i];

                SkillDataInDB skillinDB = skill.GetDatabase();
                node.Show(
                    skillinDB.attribute,
                    skillinDB.nameKey,
                    skillinDB.power,
                    skill.times,
                    skillinDB.times,
                    null,
                    skillinDB.damageType);
            }
            else
            {
                node.Hide();
            }

        }

        if (elvesData.HasEquipItem_equip())
        {
            equipIcon.gameObject.SetActive(true);
            var equipicon = elvesData.GetEquipItem_equip().database.icon;
            // The texture group is unloaded right after the icon texture is assigned.
            ResourceMgr<Texture, TextureMgr>.Instance.LoadUncompressed(equipicon, groupId, tex =>
            {
                equipIcon.mainTexture = tex;
                ResourceMgr<Texture, TextureMgr>.Instance.UnLoad(groupId);
            });
        }
        else
        {
            equipIcon.gameObject.SetActive(false);
        }

        //显示照片
        ResourceMgr<Texture, TextureMgr>.Instance.LoadUncompressed(elvesData.GetDatabase().image, groupId, tex =>
        {
            elvesImg.mainTexture = tex;
            elvesImg.MakePixelPerfect();
            ResourceMgr<Texture, TextureMgr>.Instance.UnLoad(groupId);
        });

        GetRare((int)elvesData.GetDatabase().rare);
    }

    /// <summary>
    /// Editor context-menu tool that rebuilds the four skill slots: keeps child 0 as the template,
    /// destroys the other children, clones the template three times named 1 to 3, refills skillList
    /// in that order and repositions the table.
    /// </summary>
    [ContextMenu("GetSkills")]
    public void GetSkills()
    {
        int childCount = skill.childCount;
        List<Transform> ts = new List<Transform>();
        // Children are collected first and destroyed afterwards, so removing them does not shift
        // the indices being read.
        for (var i = 1; i < childCount; i++)
        {
            ts.Add(skill.GetChild(i));
        }

        foreach (var item in ts)
        {
            DestroyImmediate(item.gameObject);
        }

        skillList = new List<ElvesSkillNode>();
        Transform gb;
        ElvesSkillNode ComBoxItem;

        skillList.Add(skill.GetChild(0).GetComponent<ElvesSkillNode>());
        gb = skill.GetChild(0);
        gb.name = "0";

        for (var i = 1; i < 4; i++)
        {
            Transform ComBox = Instantiate(gb) as Transform;
            ComBox.parent = skill;
            ComBox.name = i.ToString();
            ComBox.localScale = Vector3.one;
            ComBoxItem = ComBox.GetComponent<ElvesSkillNode>();
            skillList.Add(ComBoxItem);
        }
        skill.GetComponent<UITable>().Reposition();
    }

    void GetRare(int pokerare)
    {
        // Maps the four rarity values to sprite names; any other value leaves the previous sprite.
        switch (pokerare)
        {
            case (int)PkmRare.Rare:
                Rare.spriteName = "Ordinary";
                break;
            case (int)PkmRare.HighRare:
                Rare.spriteName = "Elite";
                break;
            case (int)PkmRare.SuperRare:
                Rare.spriteName = "Rare";
                break;
            case (int)PkmRare.UltraRare:
                Rare.spriteName = "Celestial";
                break;
        }
    }

    /// <summary>
    /// Adds the equipped item's six bonuses to the ability values and shows the results;
    /// abilityList order is health, speed, attack, special attack, defence, special defence, which
    /// differs from the display order.
    /// </summary>
    void EquipChangeAbility(PokemonData data)
    {
        var equipData = data.GetEquipItemData_equip();
        var ab = data.GetAbility();
        ab.health += equipData.abilityList[0];
        ab.speed += equipData.abilityList[1];
        ab.attack += equipData.abilityList[2];
        ab.specificAttack += equipData.abilityList[3];
        ab.defence += equipData.abilityList[4];
        ab.specificDefence += equipData.abilityList[5];
        HP.text = ab.health.ToString();
        ATK.text = ab.attack.ToString();
        DEF.text = ab.defence.ToString();
        SPE.text = ab.speed.ToString();
        SATK.text = ab.specificAttack.ToString();
        SDEF.text = ab.specificDefence.ToString();
    }
}
