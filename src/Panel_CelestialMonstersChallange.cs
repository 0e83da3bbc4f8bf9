/*
 * Drives a challenge panel for one of eleven monster types, each selected by a name string such as
 * "Fire" or "Water". GoEnter or the left and right buttons set celesIndex. CheckIsExist then fills
 * the panel through InitChallangePanel when the save marks that type as challenged, or through
 * InitChallangePanel_unExist for a black-tinted preview when it does not. Inspiring costs 20
 * diamonds per step, adds 5% per step up to 10 steps, and is stored per type in DataManager's
 * current data. Starting a challenge spends 5 entry points, opens a helper selection, builds both
 * battle sides, saves, and only then starts the battle. The static BattleEnd records wins in the
 * save data afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Keeps the live panel in the static Instance. The current type name and the inspiration count are
/// static, and the static BattleEnd callback reads logChallangeName after this panel has already
/// been deleted.
/// </summary>
public class Panel_CelestialMonstersChallange : MonoBehaviour
{
    /// <summary>
    /// Every LoadUncompressed call here uses this texture group, so ReleaseResource frees the icon,
    /// the stage and the title background with one UnLoad call.
    /// </summary>
    private const int IconGroupId = 111;

    /// <summary>
    /// Bold markup for UILabel text; for example, string.Format(LabFormat, 100) produces
    /// "[b]100[/b]".
    /// </summary>
    private const string LabFormat = "[b]{0}[/b]";

    [SerializeField] private UITexture challangeTitleBg;

    [SerializeField] private UISprite bigBg;

    [SerializeField] private UISprite smallBg;

    [SerializeField] private UILabel labTitle;

    [SerializeField] private UITexture celestialMonsterIcon;

    [SerializeField] private UITexture stage;

    [SerializeField] private UILabel celestialMonsterLevelLab;

    [SerializeField] private UISprite celestialMonsterAttribute;

    [SerializeField] private UISprite celestialMonsterAttribute2;

    [SerializeField] private UILabel celestialMonsterNameLab;

    [SerializeField] private UILabel challangedGetNameLab;

    [SerializeField] private UILabel challangeCountLab;

    [SerializeField] private GameObject beginChallangeLab1;

    [SerializeField] private GameObject beginChallangeLab2;

    [SerializeField] private UILabel currentUpAttributeLab;

    [SerializeField] private UILabel remainderInpserCountLab;

    [SerializeField] private UILabel inspireCountLab;

    [SerializeField] private UILabel haveDiamondLab;

    [SerializeField] private GameObject beginChallange;

    [SerializeField] private GameObject inspireBtn;

    [SerializeField] private GameObject pokeBackpackBtn;

    [SerializeField] private GameObject recoverBtn;

    [SerializeField] private GameObject pokeStoreBtn;

    [SerializeField] private GameObject closeBtn;

    [SerializeField] private UILabel celestialMonsterDes;


    /// <summary>
    /// Cleared when an inspiration step begins and set again about 0.1 s later by the callback that
    /// Inspire passes to PlayInspireAnimation. While it is false, every button handler except the
    /// left and right arrows returns immediately.
    /// </summary>
    private bool canClick = true;

    /// <summary>
    /// Cached from DataManager.I in Awake and set to null by ReleaseResource, so any handler that
    /// reads dataMgr must run before the release.
    /// </summary>
    private DataManager dataMgr;

    /// <summary>
    /// Inspiration steps for the current type, kept between 0 and 10. Because it is static, all
    /// panel instances share it and it outlives the panel. BattleStart() turns it into the player
    /// multiplier 1 + 0.05 × count.
    /// </summary>
    private static int inspiredCount;

    /// <summary>
    /// Diamond balance read at the moment of an inspire click and compared against the 20-diamond
    /// cost of one step.
    /// </summary>
    private static int haveDiamond;

    /// <summary>
    /// Static copy of the current type name; the static BattleEnd uses it to choose which save
    /// flags to update after the fight.
    /// </summary>
    private static string logChallangeName;

    /// <summary>
    /// AI id chosen per type in ClickBtnBeginChallange and passed to BattleStart(int, int). When no
    /// branch matches, for example Water with a success counter of 0, the previous value stays.
    /// </summary>
    private int challangeCelestialMonsterId;

    /// <summary>
    /// Carousel order for the arrow buttons: position 0 is "Wood", 5 is "TimeSpace" and 10 is
    /// "Dark". GoEnter maps names to these same positions, so any reordering here must be repeated
    /// there.
    /// </summary>
    private List<string> celesType =
        new List<string>(new string[11]
        {
            "Wood", "Water", "Wind", "Fire", "Machine", "TimeSpace", "Thunder", "Soil", "Wrestle", "LightPkm",
            "Dark"
        });

    /// <summary>
    /// Per-type particle effects. Fire2, Water2 and Wood2 replace Fire, Water and Wood when
    /// isVersion2 is true. Soil reuses Thunder, and InitChallangePanel also plays Thunder for
    /// TimeSpace.
    /// </summary>
    [SerializeField] private ParticleSystem Fire;

    [SerializeField] private ParticleSystem Water;

    [SerializeField] private ParticleSystem Wind;

    [SerializeField] private ParticleSystem Wood;

    [SerializeField] private ParticleSystem Machine;

    [SerializeField] private ParticleSystem Thunder;

    [SerializeField] private ParticleSystem Soil;

    [SerializeField] private ParticleSystem Gedou;

    [SerializeField] private ParticleSystem Dark;

    [SerializeField] private ParticleSystem Light;

    [SerializeField] private ParticleSystem Fire2;

    [SerializeField] private ParticleSystem Water2;

    [SerializeField] private ParticleSystem Wood2;

    /// <summary>
    /// Activated when inspiredCount reaches 10; InitChallangePanel deactivates it for any lower
    /// count.
    /// </summary>
    [SerializeField] private GameObject inspireMask;

    /// <summary>
    /// Shows the entry-point counter as "&lt;count&gt;/20" through the k1848 format. It is
    /// refreshed in Awake and whenever BattleStart(int, int) spends or refills points.
    /// </summary>
    public UILabel lab_celeRuchangCount;

    /// <summary>
    /// Filled by ShowTips with the k1849 text when the type's battle is already won and with k1847
    /// otherwise.
    /// </summary>
    [SerializeField] private UILabel lab_celeBattleTips;

    /// <summary>
    /// Its outline colour is switched by ShowTips between grey (won) and red (still open).
    /// </summary>
    [SerializeField] private UILabel lab_startBtn;

    /// <summary>
    /// go1 is shown for a type the save marks as challenged and go2 for one it does not;
    /// CheckIsExist always toggles the two as a pair.
    /// </summary>
    [SerializeField] private GameObject go1;

    [SerializeField] private GameObject go2;

    /// <summary>
    /// The arrow buttons step celesIndex through celesType; they are the only buttons that ignore
    /// canClick.
    /// </summary>
    [SerializeField] private GameObject leftBtn;

    [SerializeField] private GameObject rightBtn;

    /// <summary>
    /// Current type name kept on the instance. ClickBtnInspire switches on it to choose which save
    /// field receives the new count.
    /// </summary>
    private string logCeleMonsterName;

    private static int woodInspireCount;

    private static int waterInspireCount;

    private static int windInspireCount;

    private static int fireInspireCount;

    /// <summary>
    /// Cached result of InstanceHolder.IsVersion2() from Awake, used to pick the alternate effects.
    /// ClickBtnBeginChallange calls IsVersion2() again instead of reading this field.
    /// </summary>
    private bool isVersion2;

    /// <summary>
    /// Battle index of the chosen type: Wood 0, Water 1, Wind 2, Fire 3, Machine 4, Thunder 5, Soil
    /// 6, TimeSpace 7, Wrestle 8, LightPkm 9, Dark 10. BattleStart(int, int) sets it, and
    /// BattleStart() uses it to select the CelestialMonstersBattleDataMgr entry.
    /// </summary>
    private int index;
    /// <summary>
    /// Position in celesType. Unlike index, TimeSpace is 5, Thunder 6 and Soil 7 here, so the two
    /// numbers differ for those three types.
    /// </summary>
    private int celesIndex;

    /// <summary>
    /// Set by Awake; OnDestroy and ReleaseResource clear it, so it is null once the battle has
    /// started or the panel is gone.
    /// </summary>
    public static Panel_CelestialMonstersChallange Instance
    {
        get;
        private set;
    }

    /// <summary>
    /// Upper bound used for the remaining-steps label; for example, after 3 inspirations the label
    /// shows 10 - 3 = 7.
    /// </summary>
    private static int inspireTotal = 10;

    /// <summary>
    /// Wires every button through UIEventListener and shows the entry-point counter. No type is
    /// loaded here; that happens later through GoEnter.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        dataMgr = DataManager.I;
        isVersion2 = InstanceHolder.IsVersion2();
        lab_celeRuchangCount.text = string.Format(Localization.Get("k1848"), DataManager.I.currData.ruchangCount + "/20");
        UIEventListener.Get(beginChallange).onClick = ClickBtnBeginChallange;
        UIEventListener.Get(inspireBtn).onClick = ClickBtnInspire;
        UIEventListener.Get(pokeBackpackBtn).onClick = ClickBtnBackpack;
        UIEventListener.Get(recoverBtn).onClick = ClickBtnRecover;
        UIEventListener.Get(pokeStoreBtn).onClick = ClickBtnPkmStore;
        UIEventListener.Get(closeBtn).onClick = ClickBtnClose;
        UIEventListener.Get(leftBtn).onClick = ClickLeftBtn;
        UIEventListener.Get(rightBtn).onClick = ClickRightBtn;
    }

    /// <summary>
    /// Frees the texture group even when the battle path, which also calls ReleaseResource, never
    /// ran, and then clears Instance.
    /// </summary>
    private void OnDestroy()
    {
        ReleaseResource();
        Instance = null;
    }

    /// <summary>
    /// A successful step costs 20 diamonds and adds one to inspiredCount. With 20 or more diamonds
    /// but 10 steps already taken, only the refusal sound plays. With fewer than 20 diamonds, a
    /// confirmation box offers the mall. Example: 40 diamonds and 9 steps become 20 diamonds and 10
    /// steps, and the mask appears.
    /// </summary>
    private void ClickBtnInspire(GameObject go)
    {
        if (!canClick)
        {
            return;
        }

        haveDiamond = DataManager.I.currData.GetDiamond();
        if (haveDiamond >= 20)
        {
            if (inspiredCount < 10)
            {
                ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.Click);
                // Held until Inspire's coroutine calls back, so a second click within that 0.1 s
                // wait is ignored by every guarded handler.
                canClick = false;
                DataManager.I.currData.ChangeDiamond(-20);
                // Incremented before Inspire() runs, so the labels Inspire writes already reflect
                // the new count.
                inspiredCount++;
                Inspire();
                // Keeps the count at the cap of 10 that the preceding check also enforces.
                if (inspiredCount >= 10)
                {
                    inspiredCount = 10;
                }

                // Copies the count into the save field for the current type, which is where
                // InitChallangePanel reads it back. A name without a case here is not persisted.
                switch (logCeleMonsterName)
                {
                    case "Wood":
                        dataMgr.currData.woodInspire = inspiredCount;
                        break;
                    case "Water":
                        dataMgr.currData.waterInspire = inspiredCount;
                        break;
                    case "Wind":
                        dataMgr.currData.windInspire = inspiredCount;
                        break;
                    case "Fire":
                        dataMgr.currData.fireInspire = inspiredCount;
                        break;
                    case "Machine":
                        dataMgr.currData.machineInspire = inspiredCount;
                        break;
                    case "Thunder":
                        dataMgr.currData.thunderInspire = inspiredCount;
                        break;
                    case "Soil":
                        dataMgr.currData.soilInspire = inspiredCount;
                        break;
                    case "Wrestle":
                        dataMgr.currData.WrestleInspire = inspiredCount;
                        break;
                    case "LightPkm":
                        dataMgr.currData.LightInspire = inspiredCount;
                        break;
                    case "Dark":
                        dataMgr.currData.DarkInspire = inspiredCount;
                        break;
                    case "TimeSpace":
                        dataMgr.currData.timeSpaceInspire = inspiredCount;
                        break;
                }

                // Reaching the tenth step shows the mask immediately, matching what
                // InitChallangePanel does when the panel is reopened with 10 saved steps.
                if (inspiredCount == 10)
                {
                    inspireMask.SetActive(true);
                }
            }
            else
            {
                ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.UnClick);
            }
        }
        else
        {
            // Confirming loads the mall panel. Once it has loaded, the callback deletes this panel
            // and opens the mall on the diamond-recharge group, with the money bar shown.
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k8009"), Localization.Get("k8062"), Localization.Get("k8007"), delegate
            {
                UISingleton<Panel_Money>.Instance.Show(true);
                GameUIControl.Instance.LoadUIToPoolNP(GameUIType.panel_Mall, delegate (GameObject gu)
                {
                    GameUIControl.Instance.DeletePanel(gameObject);
                    Panel_Mall.Instance.Show(Mall.GroupType.DiamondRecharge,true);
                });
            });
        }
    }
    /// <summary>
    /// Hides this panel, rather than deleting it, while the creature menu is open. The menu's
    /// return callback hides the money bar, shows this panel again and restarts the current type's
    /// particle effect.
    /// </summary>
    private void ClickBtnBackpack(GameObject go)
    {
        if (!canClick)
        {
            return;
        }

        ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.Click);
        // Deactivating keeps all fields and static state, so the panel resumes the same type when
        // it is shown again.
        gameObject.SetActive(false);
        GameUIControl.Instance.LoadUIToPoolNP(GameUIType.pnl_elves, delegate (GameObject menuPanel)
        {
            UISingleton<Panel_Money>.Instance.Show(true);
            menuPanel.GetComponent<UIPokemonMenu>().OpenMenu();
            menuPanel.GetComponent<UIPokemonMenu>().SetReturnBtnCallBack(delegate
            {
                UISingleton<Panel_Money>.Instance.Show(false);
                gameObject.SetActive(true);
                PlayEffect();
            });
        });
    }

    /// <summary>
    /// Restores the party's HP and PP only when something is missing; when everything is already
    /// full it just shows the k8011 message.
    /// </summary>
    private void ClickBtnRecover(GameObject go)
    {
        if (!canClick)
        {
            return;
        }

        ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.Click);
        if (dataMgr.currData.IsFullHpAndPP())
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k8011"));
            return;
        }

        dataMgr.currData.ResetAllHpAndPP();
        UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k8012"));
    }

    /// <summary>
    /// Opens the storage panel on page 0 only when currData.store holds at least one entry. With an
    /// empty store it shows a message, and this panel stays visible.
    /// </summary>
    private void ClickBtnPkmStore(GameObject go)
    {
        if (!canClick)
        {
            return;
        }

        ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.Click);
        // The count is widened to long before the comparison; only a positive count opens the
        // storage panel.
        long count = dataMgr.currData.store.Count;
        if (count > 0)
        {
            gameObject.SetActive(false);
            GameUIControl.Instance.LoadUIToPoolNP(GameUIType.pnl_store, delegate (GameObject storePanel)
            {
                UISingleton<Panel_Money>.Instance.Show(true);
                storePanel.GetComponent<UIStoreSelectPkmInStore>().UpdatePanel(0);
                // Same return pattern as the backpack: the money bar is hidden, this panel is
                // reshown and its effect replayed.
                storePanel.GetComponent<UIStoreMain>().SetReturnBtnCallBack(delegate
                {
                    UISingleton<Panel_Money>.Instance.Show(false);
                    gameObject.SetActive(true);
                    PlayEffect();
                });
            });
        }
        else
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k8244"));
        }
    }

    /// <summary>
    /// Deletes this panel. When a Panel_CopyBoss instance exists, it reactivates that panel, shows
    /// the money bar and calls OpenPanel1.
    /// </summary>
    private void ClickBtnClose(GameObject go)
    {
        if (!canClick)
        {
            return;
        }

        ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.Click);
        GameUIControl.Instance.DeletePanel(gameObject);
        if (Panel_CopyBoss.Instance != null)
        {
            UISingleton<Panel_Money>.Instance.Show(true);
            Panel_CopyBoss.Instance.gameObject.SetActive(true);
            Panel_CopyBoss.Instance.OpenPanel1();
        }
        // The tutorial loads only when all three flags match: isEnterInBtn is false,
        // isOpenCelePanelOrCopyBossPanel is true (GoEnter sets it) and isFirstOpenCelePanel is
        // true.
        if (DataManager.I.currData.isEnterInBtn == false&&DataManager.I.currData.isOpenCelePanelOrCopyBossPanel==true && DataManager.I.currData.isFirstOpenCelePanel == true)
        {
            GameUIControl.Instance.LoadUIToPoolNP(GameUIType.Panel_tutorial_CopyBoss, delegate (GameObject gg)
            {
                gg.GetComponent<Panel_tutorial_Copyboss>().PlayTutorial(null);
            });
        }
    }

    /// <summary>
    /// Fills the panel for a type the save marks as challenged. It chooses head image, stage and
    /// title background, loads the saved inspiration count, sets sprites and labels, plays the
    /// effect and calls ShowTips with the type's battle index. An unknown name changes none of
    /// those views, but still resets inspiredCount to 0 and rewrites the inspiration labels.
    /// </summary>
    public void InitChallangePanel(string celeMonsterName)
    {
        logCeleMonsterName = celeMonsterName;
        logChallangeName = celeMonsterName;
        // Reset first so that a name with no case starts from zero; each case then overwrites it
        // from the save field for its type.
        inspiredCount = 0;
        // Written without LabFormat here; the end of this method rewrites it in bold after the
        // switch.
        haveDiamondLab.text = DataManager.I.currData.GetDiamond().ToString();
        labTitle.text = Localization.Get("k5205");
        switch (logChallangeName)
        {
            case "Fire":
            {
                int celMonStageId = CeleMonCahllange.FireId;
                string pkmName = PokemonMgr.Instance.GetPkmName(celMonStageId);
                string pkmHeadImage = PokemonMgr.Instance.GetPkmHeadImage(celMonStageId);
                LoadTexture(pkmHeadImage, "FireStage", "FireTitleLab_fr", "FireTitleBg", true);
                inspiredCount = dataMgr.currData.fireInspire;
                bigBg.spriteName = "FireBigBg";
                smallBg.spriteName = "FireSmallBg";
                // Every type except Water shows a fixed level of 100.
                celestialMonsterLevelLab.text = string.Format(LabFormat, 100);
                celestialMonsterAttribute.spriteName = "icon_huo";
                celestialMonsterAttribute2.spriteName = string.Empty;
                // Name label is the creature name from PokemonMgr followed by a type-specific
                // localized suffix; the k1850 line below puts the same name into the reward text.
                celestialMonsterNameLab.text = pkmName + string.Format(Localization.Get("k6043"));
                challangedGetNameLab.text = string.Format(Localization.Get("k1850"), pkmName);
                // Start-label choice is fixed for this type; only Water switches between the two
                // labels based on a save flag.
                SetBeginChallangeLab(true, false);
                PlayEffect(isVersion2 ? Fire2 : Fire);
                // ShowTips takes the battle index (Fire is 3), not the carousel position, because
                // GetCeleBattleWin uses the same numbering as BattleStart(int, int).
                ShowTips(3);
                break;
            }
            case "Wood":
            {
                int celMonStageId = CeleMonCahllange.WoodId;
                string pkmName = PokemonMgr.Instance.GetPkmName(celMonStageId);
                string pkmHeadImage = PokemonMgr.Instance.GetPkmHeadImage(celMonStageId);
                LoadTexture(pkmHeadImage, "WoodStage", "WoodTitleLab_fr", "WoodTitleBg", true);
                inspiredCount = dataMgr.currData.woodInspire;
                bigBg.spriteName = "WoodBigBg";
                smallBg.spriteName = "WoodSmallBg";
                celestialMonsterLevelLab.text = string.Format(LabFormat, 100);
                celestialMonsterAttribute.spriteName = "icon_mu";
                celestialMonsterAttribute2.spriteName = string.Empty;
                celestialMonsterNameLab.text = pkmName + string.Format(Localization.Get("k6044"));
                challangedGetNameLab.text = string.Format(Localization.Get("k1850"), pkmName);
                SetBeginChallangeLab(true, false);
                PlayEffect(isVersion2 ? Wood2 : Wood);
                ShowTips(0);
                break;
            }
            case "Water":
            {
                int celMonStageId = CeleMonCahllange.WaterId;
                string pkmName = PokemonMgr.Instance.GetPkmName(celMonStageId);
                int successChallangeWaterCelestialMonsterCount = dataMgr.currData.successChallangeWaterCelestialMonsterCount;
                string pkmHeadImage = PokemonMgr.Instance.GetPkmHeadImage(celMonStageId);
                LoadTexture(pkmHeadImage, "WaterStage", "WaterTitleLab_fr", "WaterTitleBg", true);
                inspiredCount = dataMgr.currData.waterInspire;
                bigBg.spriteName = "WaterBigBg";
                smallBg.spriteName = "WaterSmallBg";
                // Water's level follows its success counter: 1 gives 60, 2 gives 80, and 3 or more
                // gives 100. With 0, the label keeps whatever the previous type wrote.
                if (successChallangeWaterCelestialMonsterCount == 1)
                {
                    celestialMonsterLevelLab.text = string.Format(LabFormat, 60);
                }
                else if (successChallangeWaterCelestialMonsterCount == 2)
                {
                    celestialMonsterLevelLab.text = string.Format(LabFormat, 80);
                }
                else if (successChallangeWaterCelestialMonsterCount >= 3)
                {
                    celestialMonsterLevelLab.text = string.Format(LabFormat, 100);
                }

                celestialMonsterAttribute.spriteName = "icon_shui";
                celestialMonsterAttribute2.spriteName = string.Empty;
                celestialMonsterNameLab.text = pkmName + string.Format(Localization.Get("k6044"));
                challangedGetNameLab.text = string.Format(Localization.Get("k1850"), pkmName);
                // Water shows start label 2 while isChallangeWaterCelestialMonster is false and
                // label 1 once BattleEnd has set it; the if/else below makes the final choice.
                SetBeginChallangeLab(false, true);
                if (dataMgr.currData.isChallangeWaterCelestialMonster == false)
                {
                    SetBeginChallangeLab(false, true);
                }
                else
                {
                    SetBeginChallangeLab(true, false);
                }

                // Shows the raw success counter. BattleEnd increments it on the first win and sets
                // it to 1 after a loss before that win.
                challangeCountLab.text = successChallangeWaterCelestialMonsterCount.ToString();
                PlayEffect(isVersion2 ? Water2 : Water);
                ShowTips(1);
                break;
            }
            case "Wind":
            {
                int celMonStageId = CeleMonCahllange.WindId;
                string pkmName = PokemonMgr.Instance.GetPkmName(celMonStageId);
                string pkmHeadImage = PokemonMgr.Instance.GetPkmHeadImage(celMonStageId);
                LoadTexture(pkmHeadImage, "WindStage", "WindTitleLab_fr", "WindTitleBg", true);
                inspiredCount = dataMgr.currData.windInspire;
                bigBg.spriteName = "WindBigBg";
                smallBg.spriteName = "WindSmallBg";
                celestialMonsterLevelLab.text = string.Format(LabFormat, 100);
                celestialMonsterAttribute.spriteName = "icon_feng";
                celestialMonsterAttribute2.spriteName = string.Empty;
                celestialMonsterNameLab.text = pkmName + string.Format(Localization.Get("k6046"));
                challangedGetNameLab.text = string.Format(Localization.Get("k1850"), pkmName);
                SetBeginChallangeLab(true, false);
                PlayEffect(Wind);
                ShowTips(2);
                break;
            }
            case "Machine":
            {
                int celMonStageId = CeleMonCahllange.MachineId;
                string pkmName = PokemonMgr.Instance.GetPkmName(celMonStageId);
                string pkmHeadImage = PokemonMgr.Instance.GetPkmHeadImage(celMonStageId);
                LoadTexture(pkmHeadImage, "MachineStage", "MachineTitleLab_fr", "MachineTitleBg", true);
                inspiredCount = dataMgr.currData.machineInspire;
                bigBg.spriteName = "MachineBigBg";
                smallBg.spriteName = "MachineSmallBg";
                celestialMonsterLevelLab.text = string.Format(LabFormat, 100);
                celestialMonsterAttribute.spriteName = "icon_jixie";
                celestialMonsterAttribute2.spriteName = string.Empty;
                celestialMonsterNameLab.text = pkmName + string.Format(Localization.Get("k6047"));
                challangedGetNameLab.text = string.Format(Localization.Get("k1850"), pkmName);
                SetBeginChallangeLab(true, false);
                // No Machine effect plays when isVersion2 is true; PlayEffect() and
                // StopPlayEffect() follow the same rule.
                if (!isVersion2)
                {
                    PlayEffect(Machine);
                }

                ShowTips(4);
                break;
            }
            case "Thunder":
            {
                int celMonStageId = CeleMonCahllange.ThunderId;
                string pkmName = PokemonMgr.Instance.GetPkmName(celMonStageId);
                string pkmHeadImage = PokemonMgr.Instance.GetPkmHeadImage(celMonStageId);
                LoadTexture(pkmHeadImage, "ThunderStage", "ThunderTitleLab_fr", "ThunderTitleBg", true);
                inspiredCount = dataMgr.currData.thunderInspire;
                bigBg.spriteName = "ThunderBigBg";
                smallBg.spriteName = "ThunderSmallBg";
                celestialMonsterLevelLab.text = string.Format(LabFormat, 100);
                celestialMonsterAttribute.spriteName = "icon_lei";
                celestialMonsterAttribute2.spriteName = string.Empty;
                celestialMonsterNameLab.text = pkmName + string.Format(Localization.Get("k6147"));
                challangedGetNameLab.text = string.Format(Localization.Get("k1850"), pkmName);
                SetBeginChallangeLab(true, false);
                PlayEffect(Thunder);
                ShowTips(5);
                break;
            }
            case "Soil":
            {
                int celMonStageId = CeleMonCahllange.SoilId;
                string pkmName = PokemonMgr.Instance.GetPkmName(celMonStageId);
                string pkmHeadImage = PokemonMgr.Instance.GetPkmHeadImage(celMonStageId);
                // Soil, Wrestle, LightPkm, Dark and TimeSpace all reuse the Thunder stage, title
                // background and big and small backgrounds. They differ in title label asset,
                // attribute icon, name suffix key, effect and battle index.
                LoadTexture(pkmHeadImage, "ThunderStage", "SoilTileBG_fr", "ThunderTitleBg", true);
                inspiredCount = dataMgr.currData.soilInspire;
                bigBg.spriteName = "ThunderBigBg";
                smallBg.spriteName = "ThunderSmallBg";
                celestialMonsterLevelLab.text = string.Format(LabFormat, 100);
                celestialMonsterAttribute.spriteName = "icon_tu";
                celestialMonsterAttribute2.spriteName = string.Empty;
                celestialMonsterNameLab.text = pkmName + string.Format(Localization.Get("k6044"));
                challangedGetNameLab.text = string.Format(Localization.Get("k1850"), pkmName);
                SetBeginChallangeLab(true, false);
                PlayEffect(Thunder);
                ShowTips(6);
                break;
            }
            case "Wrestle":
            {
                int celMonStageId = CeleMonCahllange.WrestleId;
                string pkmName = PokemonMgr.Instance.GetPkmName(celMonStageId);
                string pkmHeadImage = PokemonMgr.Instance.GetPkmHeadImage(celMonStageId);
                LoadTexture(pkmHeadImage, "ThunderStage", "SoilTileBG_fr", "ThunderTitleBg", true);
                inspiredCount = dataMgr.currData.WrestleInspire;
                bigBg.spriteName = "ThunderBigBg";
                smallBg.spriteName = "ThunderSmallBg";
                celestialMonsterLevelLab.text = string.Format(LabFormat, 100);
                celestialMonsterAttribute.spriteName = "icon_gedou";
                celestialMonsterAttribute2.spriteName = string.Empty;
                celestialMonsterNameLab.text = pkmName + string.Format(Localization.Get("k6166"));
                challangedGetNameLab.text = string.Format(Localization.Get("k1850"), pkmName);
                SetBeginChallangeLab(true, false);
                PlayEffect(Gedou);
                ShowTips(8);
                break;
            }
            case "LightPkm":
            {
                int celMonStageId = CeleMonCahllange.LightId;
                string pkmName = PokemonMgr.Instance.GetPkmName(celMonStageId);
                string pkmHeadImage = PokemonMgr.Instance.GetPkmHeadImage(celMonStageId);
                LoadTexture(pkmHeadImage, "ThunderStage", "SoilTileBG_fr", "ThunderTitleBg", true);
                inspiredCount = dataMgr.currData.LightInspire;
                bigBg.spriteName = "ThunderBigBg";
                smallBg.spriteName = "ThunderSmallBg";
                celestialMonsterLevelLab.text = string.Format(LabFormat, 100);
                celestialMonsterAttribute.spriteName = "icon_guang";
                celestialMonsterAttribute2.spriteName = string.Empty;
                celestialMonsterNameLab.text = pkmName + string.Format(Localization.Get("k6167"));
                challangedGetNameLab.text = string.Format(Localization.Get("k1850"), pkmName);
                SetBeginChallangeLab(true, false);
                PlayEffect(Light);
                ShowTips(9);
                break;
            }
            case "Dark":
            {
                int celMonStageId = CeleMonCahllange.DarkId;
                string pkmName = PokemonMgr.Instance.GetPkmName(celMonStageId);
                string pkmHeadImage = PokemonMgr.Instance.GetPkmHeadImage(celMonStageId);
                LoadTexture(pkmHeadImage, "ThunderStage", "SoilTileBG_fr", "ThunderTitleBg", true);
                inspiredCount = dataMgr.currData.DarkInspire;
                bigBg.spriteName = "ThunderBigBg";
                smallBg.spriteName = "ThunderSmallBg";
                celestialMonsterLevelLab.text = string.Format(LabFormat, 100);
                celestialMonsterAttribute.spriteName = "icon_an";
                celestialMonsterAttribute2.spriteName = string.Empty;
                celestialMonsterNameLab.text = pkmName + string.Format(Localization.Get("k6168"));
                challangedGetNameLab.text = string.Format(Localization.Get("k1850"), pkmName);
                SetBeginChallangeLab(true, false);
                PlayEffect(Dark);
                ShowTips(10);
                break;
            }
            case "TimeSpace":
            {
                int celMonId = CeleMonCahllange.TimeSpaceId;
                string pkmName = PokemonMgr.Instance.GetPkmName(celMonId);
                string pkmHeadImage = PokemonMgr.Instance.GetPkmHeadImage(celMonId);
                LoadTexture(pkmHeadImage, "ThunderStage", "NuleixiTitleLab_fr", "ThunderTitleBg", true);
                inspiredCount = dataMgr.currData.timeSpaceInspire;
                bigBg.spriteName = "ThunderBigBg";
                smallBg.spriteName = "ThunderSmallBg";
                celestialMonsterLevelLab.text = string.Format(LabFormat, 100);
                // TimeSpace alone fills both attribute icons, and it sets the reward label to
                // empty instead of the k1850 text.
                celestialMonsterAttribute.spriteName = "icon_lei";
                celestialMonsterAttribute2.spriteName = "icon_gedou";
                celestialMonsterNameLab.text = pkmName + string.Format(Localization.Get("k6046"));
                challangedGetNameLab.text = string.Empty;
                SetBeginChallangeLab(true, false);
                PlayEffect(Thunder);
                ShowTips(7);
                break;
            }
        }

        // Derived labels: each step is worth 5%, so 4 steps show "[b]20%[/b]" and "[b]6[/b]"
        // remaining out of inspireTotal.
        currentUpAttributeLab.text = string.Format(LabFormat, (inspiredCount * 5).ToString() + "%");
        remainderInpserCountLab.text = string.Format(LabFormat, (inspireTotal - inspiredCount).ToString());
        haveDiamondLab.text = string.Format(LabFormat, DataManager.I.currData.GetDiamond().ToString());
        // Keeps the mask in step with the loaded count whenever the type changes, since the
        // previous type may have left it on.
        if (inspiredCount == 10)
            inspireMask.SetActive(true);
        else
            inspireMask.SetActive(false);
    }

    /// <summary>
    /// Maps the current type to an AI id and its battle index, then passes both to BattleStart(int,
    /// int). When IsVersion2() is false the ids are 3001 to 3010; when it is true they are 3011 to
    /// 3019. Wrestle, LightPkm and Dark use 3020 to 3022 either way, and TimeSpace always uses
    /// 3010.
    /// </summary>
    private void ClickBtnBeginChallange(GameObject go)
    {
        if (!canClick)
        {
            return;
        }

        ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.Click);
        switch (logChallangeName)
        {
            case "Fire":
                if (InstanceHolder.IsVersion2())
                {
                    challangeCelestialMonsterId = 3016;
                }
                else
                {
                    challangeCelestialMonsterId = 3006;
                }

                BattleStart(challangeCelestialMonsterId, 3);
                break;
            case "Wood":
                if (InstanceHolder.IsVersion2())
                {
                    challangeCelestialMonsterId = 3011;
                }
                else
                {
                    challangeCelestialMonsterId = 3001;
                }

                BattleStart(challangeCelestialMonsterId, 0);
                break;
            case "Water":
            {
                // Water's id follows the success counter: 1, 2, and 3 or more select three
                // different ids. With 0, no branch runs and challangeCelestialMonsterId keeps its
                // earlier value.
                int successChallangeWaterCelestialMonsterCount = dataMgr.currData.successChallangeWaterCelestialMonsterCount;
                if (successChallangeWaterCelestialMonsterCount == 1)
                {
                    if (InstanceHolder.IsVersion2())
                    {
                        challangeCelestialMonsterId = 3012;
                    }
                    else
                    {
                        challangeCelestialMonsterId = 3002;
                    }
                }
                else if (successChallangeWaterCelestialMonsterCount == 2)
                {
                    if (InstanceHolder.IsVersion2())
                    {
                        challangeCelestialMonsterId = 3013;
                    }
                    else
                    {
                        challangeCelestialMonsterId = 3003;
                    }
                }
                else if (successChallangeWaterCelestialMonsterCount >= 3)
                {
                    if (InstanceHolder.IsVersion2())
                    {
                        challangeCelestialMonsterId = 3014;
                    }
                    else
                    {
                        challangeCelestialMonsterId = 3004;
                    }
                }

                BattleStart(challangeCelestialMonsterId, 1);
                break;
            }
            case "Wind":
                if (InstanceHolder.IsVersion2())
                {
                    challangeCelestialMonsterId = 3015;
                }
                else
                {
                    challangeCelestialMonsterId = 3005;
                }

                BattleStart(challangeCelestialMonsterId, 2);
                break;
            case "Machine":
                if (InstanceHolder.IsVersion2())
                {
                    challangeCelestialMonsterId = 3017;
                }
                else
                {
                    challangeCelestialMonsterId = 3007;
                }

                BattleStart(challangeCelestialMonsterId, 4);
                break;
            case "Thunder":
                if (InstanceHolder.IsVersion2())
                {
                    challangeCelestialMonsterId = 3018;
                }
                else
                {
                    challangeCelestialMonsterId = 3008;
                }

                BattleStart(challangeCelestialMonsterId, 5);
                break;
            case "Soil":
                if (InstanceHolder.IsVersion2())
                {
                    challangeCelestialMonsterId = 3019;
                }
                else
                {
                    challangeCelestialMonsterId = 3009;
                }

                BattleStart(challangeCelestialMonsterId, 6);
                break;
            case "Wrestle":
                if (InstanceHolder.IsVersion2())
                {
                    challangeCelestialMonsterId = 3020;
                }
                else
                {
                    challangeCelestialMonsterId = 3020;
                }

                BattleStart(challangeCelestialMonsterId, 8);
                break;
            case "LightPkm":
                if (InstanceHolder.IsVersion2())
                {
                    challangeCelestialMonsterId = 3021;
                }
                else
                {
                    challangeCelestialMonsterId = 3021;
                }

                BattleStart(challangeCelestialMonsterId, 9);
                break;
            case "Dark":
                if (InstanceHolder.IsVersion2())
                {
                    challangeCelestialMonsterId = 3022;
                }
                else
                {
                    challangeCelestialMonsterId = 3022;
                }

                BattleStart(challangeCelestialMonsterId, 10);
                break;
            case "TimeSpace":
                challangeCelestialMonsterId = 3010;
                BattleStart(challangeCelestialMonsterId, 7);
                break;
        }
    }

    /// <summary>
    /// Started from inside the entry-point confirmation callback; it waits 0.2 s and then opens a
    /// second box with the k1818 message.
    /// </summary>
    private IEnumerator DiamondIsNotEnough()
    {
        yield return new WaitForSeconds(0.2f);
        UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k1818"));
    }

    /// <summary>
    /// Stores the battle index on the panel and in currData.celeBattleIndex, then checks entry
    /// points. Below 5 points it only offers a refill: 5 diamonds set the count to 20, and no
    /// battle starts. Otherwise, unless GetCeleBattleWin(index) reports the battle as already won,
    /// it spends 5 points and opens the helper selection. Example: 12 points become 7, and the
    /// label reads "7/20".
    /// </summary>
    private void BattleStart(int aiIds, int index)
    {
        this.index = index;
        DataManager.I.currData.celeBattleIndex = index;
        if (DataManager.I.currData.ruchangCount < 5)
        {
            // The refill path ends after updating the label; the player must press start again to
            // actually spend points and fight.
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k1817"), delegate
            {
                if (DataManager.I.currData.GetDiamond() >= 5)
                {
                    DataManager.I.currData.ChangeDiamond(-5);
                    // A refill sets the count straight to 20 rather than adding to it; for
                    // example, 3 points become 20.
                    DataManager.I.currData.ruchangCount = 20;
                    lab_celeRuchangCount.text = string.Format(Localization.Get("k1848"), DataManager.I.currData.ruchangCount + "/20");
                }
                else
                {
                    StartCoroutine(DiamondIsNotEnough());
                }
            });
        }
        else
        {
            // An already-won battle returns here before any points are spent; ShowTips also
            // disables the start button's collider in that case.
            if (DataManager.I.currData.GetCeleBattleWin(index))
                return;
            // Subtracted before the helper selection opens, so points are spent even if that
            // selection is closed without starting.
            DataManager.I.currData.ruchangCount -= 5;
            lab_celeRuchangCount.text = string.Format(Localization.Get("k1848"), DataManager.I.currData.ruchangCount + "/20");
            SetPokemonRent();
        }
    }

    /// <summary>
    /// Assembles and starts the battle. The enemy list is the database entry's pkmIdList followed
    /// by its celeId, so the monster is always last. The player side gets the multiplier 1 + 0.05 ×
    /// inspiredCount (10 steps give 1.5). Each AI creature then gets the entry's scaling, the scene
    /// is chosen, and the battle starts only after the save callback.
    /// </summary>
    public void BattleStart()
    {
        // The panel is deleted before the battle is built; BattleEnd is static and reads only
        // static and DataManager state, so it needs no panel instance.
        GameUIControl.Instance.DeletePanel(gameObject);
        BattleMgr battleMgr = MonoSingleton<BattleMgr>.Instance;
        List<int> list = new List<int>();
        for (int i = 0; i < CelestialMonstersBattleDataMgr.Instance.database[index].pkmIdList.Count; i++)
        {
            list.Add(CelestialMonstersBattleDataMgr.Instance.database[index].pkmIdList[i]);
        }

        list.Add(CelestialMonstersBattleDataMgr.Instance.database[index].celeId);
        // The static logChallangeName is passed through so the player side is generated for this
        // type; for example, 3 steps give a multiplier of 1.15.
        battleMgr.AddPlayer(BattlePlayer.GenerateCelestialMonsterChallangeSelfPlayer(1f + inspiredCount * 0.05f, logChallangeName));
        battleMgr.AddPlayer(BattlePlayer.GenerateAIPlayer(list, false, false));
        // allPkms is indexed with the same j as list, so allPkms[j] is treated as the creature
        // built from list[j]. The last index, the appended celeId, is the only one that receives
        // the true flag.
        List<BattlePkm> allPkms = BattlePkm.GetAllPkms(false);
        for (int j = 0; j < list.Count; j++)
        {
            if (j == list.Count - 1)
            {
                allPkms[j].ApplyCeleBattleScale(CelestialMonstersBattleDataMgr.Instance.GetDataMgr()[index], allPkms, true);
            }
            else
            {
                allPkms[j].ApplyCeleBattleScale(CelestialMonstersBattleDataMgr.Instance.GetDataMgr()[index], allPkms, false);
            }
        }

        // Default is used for any name without a case. TimeSpace shares Machine's scene, and
        // LightPkm and Dark share Guanjun's.
        FightSceneType fst = FightSceneType.Default;
        switch (logChallangeName)
        {
            case "Wood":
                fst = FightSceneType.Wood;
                break;
            case "Water":
                fst = FightSceneType.Water;
                break;
            case "Wind":
                fst = FightSceneType.Wind;
                break;
            case "Fire":
                fst = FightSceneType.Fire;
                break;
            case "Machine":
                fst = FightSceneType.Machine;
                break;
            case "Thunder":
                fst = FightSceneType.Thunder;
                break;
            case "Soil":
                fst = FightSceneType.Soil;
                break;
            case "Wrestle":
                fst = FightSceneType.Fighting;
                break;
            case "TimeSpace":
                fst = FightSceneType.Machine;
                break;
            case "Guanjun":
                fst = FightSceneType.Guanjun;
                break;
            case "LightPkm":
                fst = FightSceneType.Guanjun;
                break;
            case "Dark":
                fst = FightSceneType.Guanjun;
                break;
        }

        // Runs only when TrySaveGameData invokes onSaved; it then hides the loading tip, starts
        // the battle with BattleEnd as the callback and releases this panel's textures.
        Action onSaved = delegate
        {
            GameUIControl.Instance.ShowTips(false, string.Empty);
            battleMgr.StartBattle(BattleMode.GodMonster, fst, BattleEnd);
            ReleaseResource();
        };
        GameUIControl.Instance.ShowTips(true, Localization.Get("k5016"));
        DataManager.I.TrySaveGameData(onSaved);
    }

    /// <summary>
    /// Returns immediately for a null effect; otherwise it activates the effect's object, resets
    /// its shaders through UnifiedChange and plays it.
    /// </summary>
    private void PlayEffect(ParticleSystem ps)
    {
        if (ps == null)
        {
            return;
        }

        ps.gameObject.SetActive(true);
        UnifiedChange.ResetShader(ps.transform);
        ps.Play();
    }

    /// <summary>
    /// Restarts the current type's effect when the panel is shown again after the backpack or
    /// store. TimeSpace plays nothing here, although InitChallangePanel plays Thunder for it.
    /// </summary>
    public void PlayEffect()
    {
        switch (logChallangeName)
        {
            case "Wood":
                PlayEffect(isVersion2 ? Wood2 : Wood);
                break;
            case "Water":
                PlayEffect(isVersion2 ? Water2 : Water);
                break;
            case "Wind":
                PlayEffect(Wind);
                break;
            case "Fire":
                PlayEffect(isVersion2 ? Fire2 : Fire);
                break;
            case "Machine":
                if (!isVersion2)
                {
                    PlayEffect(Machine);
                }

                break;
            case "Thunder":
                PlayEffect(Thunder);
                break;
            case "Soil":
                PlayEffect(Thunder);
                break;
            case "Wrestle":
                PlayEffect(Gedou);
                break;
            case "Dark":
                PlayEffect(Dark);
                break;
            case "LightPkm":
                PlayEffect(Light);
                break;
            case "TimeSpace":
                break;
        }
    }
    /// <summary>
    /// Always restores HP and PP first, then updates progress for logChallangeName. A first win
    /// sets that type's isChallange…CelestialMonster flag and increments
    /// challangeCelestialMonsterCount once. Later wins change only Water's attempt counter, and
    /// TimeSpace wins record nothing.
    /// </summary>
    private static void BattleEnd(BattleResult br)
    {
        DataManager.I.currData.ResetAllHpAndPP();
        if (br.leftWinner)
        {
            switch (logChallangeName)
            {
                case "Fire":
                    if (!DataManager.I.currData.isChallangeFireCelestialMonster)
                    {
                        DataManager.I.currData.isChallangeFireCelestialMonster = true;
                        DataManager.I.currData.challangeCelestialMonsterCount++;
                    }

                    break;
                case "Wood":
                    if (!DataManager.I.currData.isChallangeWoodCelestialMonster)
                    {
                        DataManager.I.currData.isChallangeWoodCelestialMonster = true;
                        DataManager.I.currData.challangeCelestialMonsterCount++;
                    }

                    break;
                // Water keeps two counters. challangeWaterCelestialMonsterCount rises on every win
                // and on each loss before the first win; the success counter rises on the first
                // win. Example: counter 1 and a first win gives counter 2, so the next panel shows
                // level 80 and uses id 3003 or 3013.
                case "Water":
                    if (!DataManager.I.currData.isChallangeWaterCelestialMonster)
                    {
                        DataManager.I.currData.challangeWaterCelestialMonsterCount++;
                        DataManager.I.currData.successChallangeWaterCelestialMonsterCount++;
                        DataManager.I.currData.isChallangeWaterCelestialMonster = true;
                        DataManager.I.currData.challangeCelestialMonsterCount++;
                    }
                    else
                    {
                        DataManager.I.currData.challangeWaterCelestialMonsterCount++;
                    }

                    break;
                case "Wind":
                    if (!DataManager.I.currData.isChallangeWindCelestialMonster)
                    {
                        DataManager.I.currData.isChallangeWindCelestialMonster = true;
                        DataManager.I.currData.challangeCelestialMonsterCount++;
                    }

                    break;
                case "Machine":
                    if (!DataManager.I.currData.isChallangeMachineCelestialMonster)
                    {
                        DataManager.I.currData.isChallangeMachineCelestialMonster = true;
                        DataManager.I.currData.challangeCelestialMonsterCount++;
                    }

                    break;
                case "Thunder":
                    if (!DataManager.I.currData.isChallangeThunderCelestialMonster)
                    {
                        DataManager.I.currData.isChallangeThunderCelestialMonster = true;
                        DataManager.I.currData.challangeCelestialMonsterCount++;
                    }

                    break;
                case "Soil":
                    if (!DataManager.I.currData.isChallangeSoilCelestialMonster)
                    {
                        DataManager.I.currData.isChallangeSoilCelestialMonster = true;
                        DataManager.I.currData.challangeCelestialMonsterCount++;
                    }

                    break;
                case "Wrestle":
                    if (!DataManager.I.currData.isChallangeWrestleCelestialMonster)
                    {
                        DataManager.I.currData.isChallangeWrestleCelestialMonster = true;
                        DataManager.I.currData.challangeCelestialMonsterCount++;
                    }

                    break;
                case "LightPkm":
                    if (!DataManager.I.currData.isChallangeLightCelestialMonster)
                    {
                        DataManager.I.currData.isChallangeLightCelestialMonster = true;
                        DataManager.I.currData.challangeCelestialMonsterCount++;
                    }

                    break;
                case "Dark":
                    if (!DataManager.I.currData.isChallangeDarkCelestialMonster)
                    {
                        DataManager.I.currData.isChallangeDarkCelestialMonster = true;
                        DataManager.I.currData.challangeCelestialMonsterCount++;
                    }

                    break;
                case "TimeSpace":
                    break;
            }
        }
        else if (logChallangeName == "Water" && !DataManager.I.currData.isChallangeWaterCelestialMonster)
        {
            DataManager.I.currData.challangeWaterCelestialMonsterCount++;
            DataManager.I.currData.successChallangeWaterCelestialMonsterCount = 1;
        }
    }

    /// <summary>
    /// Starts three asynchronous loads into IconGroupId and assigns each texture in its own
    /// callback, so each view updates whenever its load finishes. isExist set to false tints the
    /// icon black, as used by the preview for unchallenged types; true restores white.
    /// </summary>
    private void LoadTexture(string celMonName, string stageName, string labName, string titleBgName, bool isExist)
    {
        ResourceMgr<Texture, TextureMgr>.Instance.LoadUncompressed(celMonName, IconGroupId, delegate (Texture tex)
        {
            celestialMonsterIcon.mainTexture = tex;
            // Resizes the icon widget to the loaded texture's pixel size, so icons of different
            // sizes are not stretched.
            celestialMonsterIcon.MakePixelPerfect();
            if (isExist)
            {
                celestialMonsterIcon.color = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
                celestialMonsterIcon.color = new Color(0f, 0f, 0f, 1f);
            }

        });
        ResourceMgr<Texture, TextureMgr>.Instance.LoadUncompressed(stageName, IconGroupId, delegate (Texture tex)
        {
            stage.mainTexture = tex;
            stage.MakePixelPerfect();
        });
        ResourceMgr<Texture, TextureMgr>.Instance.LoadUncompressed(titleBgName, IconGroupId, delegate (Texture tex)
        {
            challangeTitleBg.mainTexture = tex;
        });
    }

    /// <summary>
    /// Refreshes the percentage, remaining-steps and diamond labels from inspiredCount, then starts
    /// the short wait whose callback sets canClick back to true.
    /// </summary>
    private void Inspire()
    {
        currentUpAttributeLab.text = string.Format(LabFormat, (inspiredCount * 5).ToString() + "%");
        remainderInpserCountLab.text = string.Format(LabFormat, (inspireTotal - inspiredCount).ToString());
        haveDiamondLab.text = string.Format(LabFormat, DataManager.I.currData.GetDiamond().ToString());
        StartCoroutine(PlayInspireAnimation(delegate
        {
            canClick = true;
        }));
    }

    private void SetInspireState()
    {
        if (inspiredCount == 10)
        {
            inspireMask.SetActive(true);
        }
    }

    /// <summary>
    /// Callers always pass one true and one false, so exactly one start label is visible.
    /// </summary>
    private void SetBeginChallangeLab(bool lab1, bool lab2)
    {
        beginChallangeLab1.SetActive(lab1);
        beginChallangeLab2.SetActive(lab2);
    }

    /// <summary>
    /// Waits 0.1 s and then runs callback; Inspire uses it to end the click lock.
    /// </summary>
    private IEnumerator PlayInspireAnimation(Action callback)
    {
        yield return new WaitForSeconds(0.1f);
        callback();
    }

    /// <summary>
    /// Detaches the three textures before unloading their group, so no view keeps pointing at an
    /// unloaded texture. It then clears the DataManager cache and Instance. It runs from the
    /// battle-start callback and again from OnDestroy.
    /// </summary>
    private void ReleaseResource()
    {
        celestialMonsterIcon.mainTexture = null;
        stage.mainTexture = null;
        challangeTitleBg.mainTexture = null;
        // The unload is skipped when the texture manager instance is null; the three texture
        // references above have already been cleared either way.
        if (ResourceMgr<Texture, TextureMgr>.Instance != null)
        {
            ResourceMgr<Texture, TextureMgr>.Instance.UnLoad(IconGroupId);
        }

        dataMgr = null;
        Instance = null;
    }

    /// <summary>
    /// Sets the tips text and the start button from GetCeleBattleWin(index). A won battle switches
    /// to the unavailable sprite, a grey outline and a disabled BoxCollider, so the button takes no
    /// clicks. Otherwise the normal sprite, red outline and collider are restored. The index uses
    /// battle numbering, not celesIndex.
    /// </summary>
    private void ShowTips(int index)
    {
        if (DataManager.I.currData.GetCeleBattleWin(index))
        {
            lab_celeBattleTips.text = Localization.Get("k1849");
            beginChallange.GetComponent<UISprite>().spriteName = "CanNotChooseBeginBtn";
            beginChallange.GetComponent<BoxCollider>().enabled = false;
            lab_startBtn.effectColor = new Color(0.54901963f, 0.54901963f, 0.54901963f);
        }
        else
        {
            lab_celeBattleTips.text = Localization.Get("k1847");
            beginChallange.GetComponent<UISprite>().spriteName = "BeginChallangeBtn";
            beginChallange.GetComponent<BoxCollider>().enabled = true;
            lab_startBtn.effectColor = new Color(0.7254902f, 0.1254902f, 0.050980393f);
        }
    }

    /// <summary>
    /// Opens the helper selection through PokemonRentMgr. closeAction reactivates this panel, and
    /// the final callback starts the battle through DirectStartBattle.
    /// </summary>
    private void SetPokemonRent()
    {
        Debug.Log("点击开始挑战后，弹出选择助战精灵界面");
        Action closeAction = delegate
        {
            gameObject.SetActive(true);
        };
        PokemonRentMgr.Instance.GetPushAssistPkmInfoForFriends(closeAction, true, delegate
        {
            DirectStartBattle();
        });
    }

    /// <summary>
    /// Resets pkmRentIndex to -1 and both rent flags to false in currData before BattleStart()
    /// builds the sides.
    /// </summary>
    private void DirectStartBattle()
    {
        DataManager.I.currData.pkmRentIndex = -1;
        DataManager.I.currData.isSystemPkmRent = false;
        DataManager.I.currData.isUsePkmRentToFighting = false;
        BattleStart();
    }

    /// <summary>
    /// Moves one type left in celesType and stops at 0. The click sound plays even at the edge, and
    /// canClick is not checked.
    /// </summary>
    private void ClickLeftBtn(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.Click);
        if (celesIndex <= 0)
        {
            return;
        }
        celesIndex--;
        CheckIsExist();
    }

    /// <summary>
    /// Moves one type right and stops at the last entry (celesType.Count - 1, which is 10).
    /// </summary>
    private void ClickRightBtn(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.Click);
        if (celesIndex >= celesType.Count - 1)
        {
            return;
        }
        celesIndex++;
        CheckIsExist();
    }

    /// <summary>
    /// Stops the effect for the type still named in logChallangeName, asks the save whether the
    /// type at celesIndex is challenged, and fills the panel accordingly. StopPlayEffect must run
    /// before either Init call, because both overwrite logChallangeName.
    /// </summary>
    private void CheckIsExist()
    {
        int recordIndex = celesIndex;
        // Positions 9 and 10 (LightPkm and Dark) both query record index 9 in
        // GetChallangeCelestialMonsterDic, so they always get the same answer.
        if (celesIndex == 9 || celesIndex == 10)
        {
            recordIndex = 9;
        }

        StopPlayEffect();
        bool isChallanged = DataManager.I.currData.GetChallangeCelestialMonsterDic(recordIndex);
        if (isChallanged)
        {
            go1.SetActive(true);
            go2.SetActive(false);
            // The carousel position is converted back to a name, since both Init methods switch on
            // the name string.
            InitChallangePanel(celesType[celesIndex]);
        }
        else
        {
            go1.SetActive(false);
            go2.SetActive(true);
            InitChallangePanel_unExist(celesType[celesIndex]);
        }
    }

    /// <summary>
    /// Opens the panel on a named type. It sets isOpenCelePanelOrCopyBossPanel for the close-time
    /// tutorial check, converts the name to its celesType position and loads that type. An unknown
    /// name keeps the current celesIndex, which is 0 on a fresh panel.
    /// </summary>
    public void GoEnter(string celeMonsterName)
    {
        DataManager.I.currData.isOpenCelePanelOrCopyBossPanel = true;
        switch (celeMonsterName)
        {
            case "Wood":
                celesIndex = 0;
                break;
            case "Water":
                celesIndex = 1;
                break;
            case "Wind":
                celesIndex = 2;
                break;
            case "Fire":
                celesIndex = 3;
                break;
            case "Machine":
                celesIndex = 4;
                break;
            case "Thunder":
                celesIndex = 6;
                break;
            case "Soil":
                celesIndex = 7;
                break;
            case "Wrestle":
                celesIndex = 8;
                break;
            case "LightPkm":
                celesIndex = 9;
                break;
            case "Dark":
                celesIndex = 10;
                break;
            case "TimeSpace":
                celesIndex = 5;
                break;
        }

        CheckIsExist();
    }

    /// <summary>
    /// Stops the effect for the current type. The mapping matches InitChallangePanel, including
    /// Thunder for Soil and TimeSpace and no Machine effect when isVersion2 is true.
    /// </summary>
    private void StopPlayEffect()
    {
        switch (logChallangeName)
        {
            case "Wood":
                StopPlayEffect(isVersion2 ? Wood2 : Wood);
                break;
            case "Water":
                StopPlayEffect(isVersion2 ? Water2 : Water);
                break;
            case "Wind":
                StopPlayEffect(Wind);
                break;
            case "Fire":
                StopPlayEffect(isVersion2 ? Fire2 : Fire);
                break;
            case "Machine":
                if (!isVersion2)
                {
                    StopPlayEffect(Machine);
                }

                break;
            case "Thunder":
                StopPlayEffect(Thunder);
                break;
            case "Soil":
                StopPlayEffect(Thunder);
                break;
            case "Wrestle":
                StopPlayEffect(Gedou);
                break;
            case "Dark":
                StopPlayEffect(Dark);
                break;
            case "LightPkm":
                StopPlayEffect(Light);
                break;
            case "TimeSpace":
                StopPlayEffect(Thunder);
                break;
        }
    }

    /// <summary>
    /// Mirror of PlayEffect(ps): returns on null, otherwise deactivates the effect's object, resets
    /// its shaders and stops the system.
    /// </summary>
    private void StopPlayEffect(ParticleSystem ps)
    {
        if (ps == null)
        {
            return;
        }

        ps.gameObject.SetActive(false);
        UnifiedChange.ResetShader(ps.transform);
        ps.Stop();
    }

    /// <summary>
    /// Preview for a type the save does not mark as challenged. It uses the same assets as
    /// InitChallangePanel, but tints the icon black and shows "???" with the k1893 text as the
    /// name. It skips the small background, the inspiration state and labels, the reward text, the
    /// start labels and ShowTips, so those keep the values from the previously shown type.
    /// </summary>
    public void InitChallangePanel_unExist(string celeMonsterName)
    {
        logCeleMonsterName = celeMonsterName;
        logChallangeName = celeMonsterName;

        labTitle.text = Localization.Get("k5205");

        switch (logChallangeName)
        {
            case "Fire":
            {
                int celMonStageId = CeleMonCahllange.FireId;
                string pkmHeadImage = PokemonMgr.Instance.GetPkmHeadImage(celMonStageId);
                LoadTexture(pkmHeadImage, "FireStage", "FireTitleLab_fr", "FireTitleBg", false);
                bigBg.spriteName = "FireBigBg";
                celestialMonsterLevelLab.text = string.Format(LabFormat, 100);
                celestialMonsterAttribute.spriteName = "icon_huo";
                celestialMonsterAttribute2.spriteName = string.Empty;
                celestialMonsterNameLab.text = "???" + string.Format(Localization.Get("k1893"));
                PlayEffect(isVersion2 ? Fire2 : Fire);
                break;
            }
            case "Wood":
            {
                int celMonStageId = CeleMonCahllange.WoodId;
                string pkmHeadImage = PokemonMgr.Instance.GetPkmHeadImage(celMonStageId);
                LoadTexture(pkmHeadImage, "WoodStage", "WoodTitleLab_fr", "WoodTitleBg", false);
                bigBg.spriteName = "WoodBigBg";
                celestialMonsterLevelLab.text = string.Format(LabFormat, 100);
                celestialMonsterAttribute.spriteName = "icon_mu";
                celestialMonsterAttribute2.spriteName = string.Empty;
                celestialMonsterNameLab.text = "???" + string.Format(Localization.Get("k1893"));
                PlayEffect(isVersion2 ? Wood2 : Wood);
                break;
            }
            case "Water":
            {
                int celMonStageId = CeleMonCahllange.WaterId;
                int successChallangeWaterCelestialMonsterCount = dataMgr.currData.successChallangeWaterCelestialMonsterCount;
                string pkmHeadImage = PokemonMgr.Instance.GetPkmHeadImage(celMonStageId);
                LoadTexture(pkmHeadImage, "WaterStage", "WaterTitleLab_fr", "WaterTitleBg", false);
                bigBg.spriteName = "WaterBigBg";
                // Same level rule as InitChallangePanel: 1 gives 60, 2 gives 80, and 3 or more
                // gives 100; with 0 the label is left unchanged.
                if (successChallangeWaterCelestialMonsterCount == 1)
                {
                    celestialMonsterLevelLab.text = string.Format(LabFormat, 60);
                }
                else if (successChallangeWaterCelestialMonsterCount == 2)
                {
                    celestialMonsterLevelLab.text = string.Format(LabFormat, 80);
                }
                else if (successChallangeWaterCelestialMonsterCount >= 3)
                {
                    celestialMonsterLevelLab.text = string.Format(LabFormat, 100);
                }

                celestialMonsterAttribute.spriteName = "icon_shui";
                celestialMonsterAttribute2.spriteName = string.Empty;
                celestialMonsterNameLab.text = "???" + string.Format(Localization.Get("k1893"));
                PlayEffect(isVersion2 ? Water2 : Water);
                break;
            }
            case "Wind":
            {
                int celMonStageId = CeleMonCahllange.WindId;
                string pkmHeadImage = PokemonMgr.Instance.GetPkmHeadImage(celMonStageId);
                LoadTexture(pkmHeadImage, "WindStage", "WindTitleLab_fr", "WindTitleBg", false);
                bigBg.spriteName = "WindBigBg";
                celestialMonsterLevelLab.text = string.Format(LabFormat, 100);
                celestialMonsterAttribute.spriteName = "icon_feng";
                celestialMonsterAttribute2.spriteName = string.Empty;
                celestialMonsterNameLab.text = "???" + string.Format(Localization.Get("k1893"));
                PlayEffect(Wind);
                break;
            }
            case "Machine":
            {
                int celMonStageId = CeleMonCahllange.MachineId;
                string pkmHeadImage = PokemonMgr.Instance.GetPkmHeadImage(celMonStageId);
                LoadTexture(pkmHeadImage, "MachineStage", "MachineTitleLab_fr", "MachineTitleBg", false);
                bigBg.spriteName = "MachineBigBg";
                celestialMonsterLevelLab.text = string.Format(LabFormat, 100);
                celestialMonsterAttribute.spriteName = "icon_jixie";
                celestialMonsterAttribute2.spriteName = string.Empty;
                celestialMonsterNameLab.text = "???" + string.Format(Localization.Get("k1893"));
                // Matches InitChallangePanel: no Machine effect plays when isVersion2 is true.
                if (!isVersion2)
                {
                    PlayEffect(Machine);
                }

                break;
            }
            case "Thunder":
            {
                int celMonStageId = CeleMonCahllange.ThunderId;
                string pkmHeadImage = PokemonMgr.Instance.GetPkmHeadImage(celMonStageId);
                LoadTexture(pkmHeadImage, "ThunderStage", "ThunderTitleLab_fr", "ThunderTitleBg", false);
                bigBg.spriteName = "ThunderBigBg";
                celestialMonsterLevelLab.text = string.Format(LabFormat, 100);
                celestialMonsterAttribute.spriteName = "icon_lei";
                celestialMonsterAttribute2.spriteName = string.Empty;
                celestialMonsterNameLab.text = "???" + string.Format(Localization.Get("k1893"));
                PlayEffect(Thunder);
                break;
            }
            case "Soil":
            {
                int celMonStageId = CeleMonCahllange.SoilId;
                string pkmHeadImage = PokemonMgr.Instance.GetPkmHeadImage(celMonStageId);
                LoadTexture(pkmHeadImage, "ThunderStage", "SoilTileBG_fr", "ThunderTitleBg", false);
                bigBg.spriteName = "ThunderBigBg";
                celestialMonsterLevelLab.text = string.Format(LabFormat, 100);
                celestialMonsterAttribute.spriteName = "icon_tu";
                celestialMonsterAttribute2.spriteName = string.Empty;
                celestialMonsterNameLab.text = "???" + string.Format(Localization.Get("k1893"));
                PlayEffect(Thunder);
                break;
            }
            case "Wrestle":
            {
                int celMonStageId = CeleMonCahllange.WrestleId;
                string pkmHeadImage = PokemonMgr.Instance.GetPkmHeadImage(celMonStageId);
                LoadTexture(pkmHeadImage, "ThunderStage", "SoilTileBG_fr", "ThunderTitleBg", false);
                bigBg.spriteName = "ThunderBigBg";
                celestialMonsterLevelLab.text = string.Format(LabFormat, 100);
                celestialMonsterAttribute.spriteName = "icon_gedou";
                celestialMonsterAttribute2.spriteName = string.Empty;
                celestialMonsterNameLab.text = "???" + string.Format(Localization.Get("k1893"));
                PlayEffect(Gedou);
                break;
            }
            case "LightPkm":
            {
                int celMonStageId = CeleMonCahllange.LightId;
                string pkmHeadImage = PokemonMgr.Instance.GetPkmHeadImage(celMonStageId);
                LoadTexture(pkmHeadImage, "ThunderStage", "SoilTileBG_fr", "ThunderTitleBg", false);
                bigBg.spriteName = "ThunderBigBg";
                celestialMonsterLevelLab.text = string.Format(LabFormat, 100);
                celestialMonsterAttribute.spriteName = "icon_guang";
                celestialMonsterAttribute2.spriteName = string.Empty;
                celestialMonsterNameLab.text = "???" + string.Format(Localization.Get("k1893"));
                PlayEffect(Light);
                break;
            }
            case "Dark":
            {
                int celMonStageId = CeleMonCahllange.DarkId;
                string pkmHeadImage = PokemonMgr.Instance.GetPkmHeadImage(celMonStageId);
                LoadTexture(pkmHeadImage, "ThunderStage", "SoilTileBG_fr", "ThunderTitleBg", false);
                bigBg.spriteName = "ThunderBigBg";
                celestialMonsterLevelLab.text = string.Format(LabFormat, 100);
                celestialMonsterAttribute.spriteName = "icon_an";
                celestialMonsterAttribute2.spriteName = string.Empty;
                celestialMonsterNameLab.text = "???" + string.Format(Localization.Get("k1893"));
                PlayEffect(Dark);
                break;
            }
            case "TimeSpace":
            {
                int celMonId = CeleMonCahllange.TimeSpaceId;
                string pkmHeadImage = PokemonMgr.Instance.GetPkmHeadImage(celMonId);
                LoadTexture(pkmHeadImage, "ThunderStage", "NuleixiTitleLab_fr", "ThunderTitleBg", false);
                bigBg.spriteName = "ThunderBigBg";
                celestialMonsterLevelLab.text = string.Format(LabFormat, 100);
                celestialMonsterAttribute.spriteName = "icon_lei";
                celestialMonsterAttribute2.spriteName = "icon_gedou";
                celestialMonsterNameLab.text = "???" + string.Format(Localization.Get("k1893"));
                // In the preview, TimeSpace plays Thunder, just as InitChallangePanel does, and
                // StopPlayEffect stops Thunder for it.
                PlayEffect(Thunder);
                break;
            }
        }
    }
}
