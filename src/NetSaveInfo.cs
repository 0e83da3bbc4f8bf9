/*
 * Fills a save-comparison panel from one or two SaveInfoModel records and routes its button clicks
 * to the Panel_NetVerSaveOrLoad singleton. Awake caches the singletons and wires the back, read
 * and delete buttons. Init then writes the server record into column 0 of each label array and,
 * when one is given, the local record into column 1, and chooses which action button is visible
 * from the operation type. The panel does no network work itself: each click handler forwards to
 * the load/save panel. Three private counters derive badge, challenge and max-level figures from a
 * GameData.
 */
using UnityEngine;

public class NetSaveInfo : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened instance and is null until one has
    /// awakened.
    /// </summary>
    public static NetSaveInfo             Instance;
    [SerializeField] private UISprite     m_HeadIcon;
    [SerializeField] private UILabel      m_NameLab;
    [SerializeField] private UILabel[]    m_TimeLab;
    [SerializeField] private UILabel[]    m_AdressLab;
    [SerializeField] private UILabel[]    m_PkmNumLab;
    [SerializeField] private UILabel[]    m_MaxLevelLab;
    [SerializeField] private UILabel[]    m_BadgeNumLab;
    [SerializeField] private UILabel[]    m_ChallengeAnimalNumLab;
    [SerializeField] private UILabel[]    m_GameTimeLab;
    [SerializeField] private UILabel[]    m_StartTimeLab;

    [SerializeField] private GameObject[] m_ReadBtn;
    [SerializeField] private GameObject   m_DelBtn;
    [SerializeField] private GameObject   m_BackBtn;

    private TransferManager tranMar;

    private Panel_NetVerSaveOrLoad m_NetVerSaveOrLoad;

    /// <summary>
    /// 8枚徽章
    /// </summary>
    int[] badgeIds = new[]
    {
        3029,
        3030, 
        3031,
        3032, 
        3100,
        3102,
        3103,
        3162
    };

    private void Awake()
    {
        Instance = this;

        // Cached once, and later Init and click handlers use these references, so the
        // TransferManager and Panel_NetVerSaveOrLoad singletons must exist before this component
        // awakes.
        tranMar = TransferManager.Instance;

        m_NetVerSaveOrLoad = UISingleton<Panel_NetVerSaveOrLoad>.Instance;

        UIEventListener.Get(m_BackBtn).onClick = CloseBtnClick;

        // Every read button shares one handler. ReaBtnClick tells them apart by GameObject name,
        // so renaming a button in the scene changes what it does.
        for (var i = 0; i < m_ReadBtn.Length; i++)
        {
            UIEventListener.Get(m_ReadBtn[i]).onClick = ReaBtnClick;
        }

        UIEventListener.Get(m_DelBtn).onClick = DelBtnClick;
    }

    public void Init(SaveInfoModel serverModel, SaveInfoModel localModel = null, OperaType otype = OperaType.ContinueReq)
    {
        // The panel is shown even when serverModel is null, and in that case the labels keep
        // whatever text they held before.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        if (serverModel == null)
        {
            return;
        }
        m_HeadIcon.spriteName = serverModel.headIcon;
        m_NameLab.text        = string.Format("[b]{0}[-]", serverModel.fileName);

        // Index 0 of each label array is the server column and index 1 is the local column, so
        // each array needs at least two entries when a local model is passed.
        m_TimeLab[0].text         = string.Format("[b]{0}[-]", serverModel.date);
        m_AdressLab[0].text       = string.Format("[b]{0}[-]", tranMar.GetGameAreaName(serverModel.areaType));
        m_PkmNumLab[0].text       = string.Format("[b]{0}[-]", serverModel.pokemonNum.ToString());
        m_MaxLevelLab[0].text     = string.Format("[b]{0}[-]", serverModel.maxLevelNum.ToString());
        // Badge and challenge counts go through the localized k2090 and k2091 format strings
        // instead of the [b]{0}[-] wrapper, and the count lands wherever those entries place {0}.
        m_BadgeNumLab[0].text     = string.Format(Localization.Get("k2090"), serverModel.badgeNum);
        m_ChallengeAnimalNumLab[0].text = string.Format(Localization.Get("k2091"), serverModel.celeAmountNum);
        m_GameTimeLab[0].text           = string.Format("[b]{0}[-]", serverModel.gameTime);
        m_StartTimeLab[0].text          = string.Format("[b]{0}[-]", serverModel.startTime);

        // Without a local model the column-1 labels are left untouched.
        if (localModel != null)
        {
            m_TimeLab[1].text         = string.Format("[b]{0}[-]", localModel.date);
            m_AdressLab[1].text       = string.Format("[b]{0}[-]", tranMar.GetGameAreaName(localModel.areaType));
            m_PkmNumLab[1].text       = string.Format("[b]{0}[-]", localModel.pokemonNum.ToString());
            m_MaxLevelLab[1].text     = string.Format("[b]{0}[-]", localModel.maxLevelNum.ToString());
            m_BadgeNumLab[1].text     = string.Format(Localization.Get("k2090"), localModel.badgeNum);
            m_ChallengeAnimalNumLab[1].text = string.Format(Localization.Get("k2091"), localModel.celeAmountNum);
            m_GameTimeLab[1].text           = string.Format("[b]{0}[-]", localModel.gameTime);
            m_StartTimeLab[1].text          = string.Format("[b]{0}[-]", localModel.startTime);
        }

        // Only the first read button is toggled. Any OperaType other than these two leaves both
        // buttons in their previous state.
        if (otype == OperaType.ContinueReq)
        {
            m_ReadBtn[0].SetActive(true);
            m_DelBtn.SetActive(false);
        }
        else if (otype == OperaType.StartReq)
        {
            m_ReadBtn[0].SetActive(false);
            m_DelBtn.SetActive(true);
        }
    }

    /// <summary>
    /// Counts, rather than finds, the Pokémon whose level equals PokemonData.MaxLevel across
    /// storage and the party. For example, two stored and one in the party give 3.
    /// </summary>
    int GetPkmMaxLevel(GameData currentData)
    {
        int num = 0;
        for (int i = 0; i < currentData.store.Count; i++)
        {
            if (currentData.store[i].level == PokemonData.MaxLevel)
            {
                num++;
            }
        }

        for (int i = 0; i < currentData.pokemons.Count; i++)
        {
            if (currentData.pokemons[i].level == PokemonData.MaxLevel)
            {
                num++;
            }
        }
        return num;
    }

    /// <summary>
    /// Adds one for each set challenge flag over eight flags, giving a result from 0 to 8.
    /// </summary>
    int GetCeleAmount(GameData currentData)
    {
        int num = 0;

        if (currentData.isChallangeWoodCelestialMonster)
        {
            num++;
        }

        if (currentData.isChallangeWaterCelestialMonster)
        {
            num++;
        }

        if (currentData.isChallangeWindCelestialMonster)
        {
            num++;
        }

        if (currentData.isChallangeFireCelestialMonster)
        {
            num++;
        }

        if (currentData.isChallangeMachineCelestialMonster)
        {
            num++;
        }

        if (currentData.isChallangeThunderCelestialMonster)
        {
            num++;
        }

        if (currentData.isChallangeSoilCelestialMonster)
        {
            num++;
        }

        if (currentData.isChallangeWrestleCelestialMonster)
        {
            num++;
        }
        return num;
    }

    /// <summary>
    /// Counts how many of the eight badgeIds the player holds at least one of. Several copies of
    /// one item still count once, so the result ranges 0 to 8.
    /// </summary>
    int GetDadgeNum(GameData data)
    {
        int num = 0;

        for (int i = 0; i < badgeIds.Length; i++)
        {
            if (data.GetItemAmount(badgeIds[i]) > 0)
            {
                num++;
            }
        }
        return num;
    }

    private void CloseBtnClick(GameObject go)
    {
        m_NetVerSaveOrLoad.ClickClose();
    }

    private void ReaBtnClick(GameObject go)
    {
        // Dispatches on the clicked object's name. Names other than btn_read and btn_upload do
        // nothing.
        switch (go.name)
        {
            case "btn_read":
                LoadSaveData();
                break;
            case "btn_upload":
                UpLoadDataToServer();
                break;
        }
    }

    private void LoadSaveData()
    {
        m_NetVerSaveOrLoad.ReadNetData();
    }

    private void UpLoadDataToServer()
    {
        m_NetVerSaveOrLoad.UpLoadDataToServer();
    }
    
    private void DelBtnClick(GameObject go)
    {
        m_NetVerSaveOrLoad.DelSaveDataFormServer();
    }

}
