/*
 * Shows the player's profile panel: name, a portrait chosen by gender, formatted play time, start
 * time, and counts of badges, challenged celestial monsters, owned monsters and level-100
 * monsters. Awake stores an owned flag for each of nine badge items and copies ten celestial
 * challenge flags from the current save. Start picks the ten celestial monster ids by game
 * version, fetches icon and name keys for both badge sets, then wires the buttons. Both badge
 * buttons share one popup and table, which AddBadge fills and DestoryChild empties when the popup
 * closes. Renaming writes straight into the save's player name after a length check.
 */
using System.Collections.Generic;
using UnityEngine;

public class Panel_PersonalInformation : MonoBehaviour
{
    [SerializeField] private UILabel playerNameLab1 = null;
    [SerializeField] private UITexture charaImage1 = null;
    [SerializeField] private UITexture charaImage2 = null;
    [SerializeField] private UILabel playerNameLab2 = null;
    [SerializeField] private UILabel playeTime = null;
    [SerializeField] private UILabel beginPlayTime = null;
    [SerializeField] private UILabel haveBadgeCount = null;
    [SerializeField] private UILabel challangeCeleCount = null;
    [SerializeField] private UILabel havePokeAmount = null;
    [SerializeField] private UILabel haveMaxPokeAmount = null;

    [SerializeField] private GameObject renameBtn = null;
    [SerializeField] private GameObject badgeViewBtn = null;
    [SerializeField] private GameObject celeMonChallViewBtn = null;
    [SerializeField] private UILabel badgeTitleLab = null;
    [SerializeField] private GameObject badge = null;
	[SerializeField] private GameObject rename = null;
	[SerializeField] private UIInput inputName = null;
    [SerializeField] private GameObject renameTips = null;
	[SerializeField] private GameObject closeBtn = null;
    [SerializeField] private GameObject badgeCloseBtn = null;
	[SerializeField] private GameObject renameConfirmBtn = null;
    [SerializeField] private GameObject renameCloseBtn = null;

    [SerializeField] private UIScrollView badgeSV = null;
    [SerializeField] private UITable table = null;

    [SerializeField] private GameObject mybadgePrefab = null;
    [SerializeField] private GameObject celebadgePrefab = null;

    [SerializeField] private List<GameObject> badge_prefab = null;
    [SerializeField] private List<GameObject> cele_prefab = null;

    /// <summary>
    /// Item ids of the nine badges; index i lines up with mb_iconname, mb_name and mybadge, and
    /// badgelen has to match this array's length.
    /// </summary>
    private int[] mb_id = new int[] { 3029, 3030, 3031, 3032, 3100, 3102, 3103, 3162, 3176 };
    private List<string> mb_iconname = new List<string>();
    private List<string> mb_name = new List<string>();
    private const int badgelen = 9;
    /// <summary>
    /// Group id passed to every UIBadgeItem.SetBadge call.
    /// </summary>
    private const int groupid = 222222;
    /// <summary>
    /// Replaced in Start by one of two ten-id arrays; its length sets how many celestial entries
    /// GetCeleBadgeData and LoadCeleBadge walk, so it has to match the ten flags in celebadge.
    /// </summary>
    private int[] cb_id = new int[10];
    //草,水,风,火,机械,电,土,格斗,光,暗 
    private List<string> cb_iconname = new List<string>();
    private List<string> cb_name = new List<string>();
    private List<bool> mybadge = new List<bool>();
    private List<bool> celebadge = new List<bool>();

    private DataManager dataMgr;

    private int hour;
    private int minute;

    [SerializeField] private GameObject btnSettings = null;

    private void Awake()
    {
        // Set first because both list builders below read the current save through it.
        dataMgr = DataManager.I;

        // Runs in Awake, so the flags reflect the save when the panel is created; GetBadgeAmount
        // in GetData reads nine entries from this list.
        GetMyBadgeList();
        GetCeleBadgeList();
    }
	
    private void Start()
    {
        // The id order has to follow the flag order in GetCeleBadgeList, because LoadCeleBadge
        // pairs icon, name and flag by index.
        if (!InstanceHolder.IsVersion2())
        {
            cb_id = new int[]{ 10073, 10070, 10071, 10072, 10089, 10108, 10127, 10178, 10191, 10207 };
        }
        else
        {
            cb_id = new int[] { 10155, 10156, 10153, 10159, 10154, 10158, 10157, 10178, 10191, 10207 };
        }

        // Called after cb_id is chosen, because GetCeleBadgeData walks that array.
        GetMyBadgeData();
        GetCeleBadgeData();

        if (dataMgr.currData.mType == PlayerType.Boy)
        {
            charaImage1.gameObject.SetActive(true);
        }
        else
        {
            charaImage2.gameObject.SetActive(true);
        }

        UIEventListener.Get(renameBtn).onClick = go =>
        {
            ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);

            rename.SetActive(true);
            inputName.value = null;
        };

        UIEventListener.Get(badgeViewBtn).onClick = go =>
        {
            ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);

            badge.SetActive(true);
            // Each open appends a new set of items to the table; the popup's close button destroys
            // them, so only one set is shown at a time.
            LoadMyBadge();

            // Reset after filling so the scroll view and table lay out the new children from the
            // top.
            badgeSV.ResetPosition();
            table.Reposition();

            badgeTitleLab.text = Localization.Get("k6059");
        };

        UIEventListener.Get(celeMonChallViewBtn).onClick = go =>
        {
            ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);

            badge.SetActive(true);
            LoadCeleBadge();

            badgeSV.ResetPosition();
            table.Reposition();

            badgeTitleLab.text = Localization.Get("k6119");
        };

        UIEventListener.Get(closeBtn).onClick = go =>
        {
            ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);

            UISingleton<Panel_Money>.Instance.Show(false);
            // Updates the stored play time before the panel is removed.
            dataMgr.currData.GetEndPlayTime();
            GameUIControl.Instance.DeletePanel(gameObject);
        };

        UIEventListener.Get(renameConfirmBtn).onClick = go =>
        {
            ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);

            // Rejects an empty name or one over six characters, e.g. a seven-letter name shows
            // renameTips, clears the field and leaves the stored name unchanged.
            if (inputName.value == string.Empty || inputName.value.Length > 6)
            {
                renameTips.SetActive(true);
                inputName.value = null;
                return;
            }

            renameTips.SetActive(false);
            // The saved name changes at once, and both name labels are refreshed to match.
            dataMgr.currData.playerName = inputName.value;
            rename.SetActive(false);
            playerNameLab1.text = dataMgr.currData.playerName;
            playerNameLab2.text = dataMgr.currData.playerName;
        };

        UIEventListener.Get(renameCloseBtn).onClick = go =>
        {
            ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);

            rename.SetActive(false);
        };

        UIEventListener.Get(badgeCloseBtn).onClick = go =>
        {
            ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);

            // Items are destroyed before the popup hides, so the next open of either badge list
            // starts from an empty table.
            DestoryChild();
            badge.SetActive(false);
        };

        // The settings button is optional, hence the null check; this panel deletes itself only
        // after the settings panel has loaded.
        if (btnSettings != null)
			UIEventListener.Get(btnSettings).onClick = go =>
			{
				ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);

				GameUIControl.Instance.LoadUIToPoolNP(GameUIType.Panel_SystemSetting, panel =>
				{
					UISingleton<Panel_Money>.Instance.Show(false);
					GameUIControl.Instance.DeletePanel(gameObject);
				});
			};
    }

    /// <summary>
    /// Fills every label from the save and reads mybadge, which Awake builds. Hours and minutes
    /// below ten get a leading zero, e.g. 5 h 7 min gives "05:07", while 123 h 45 min gives
    /// "123:45".
    /// </summary>
    public void GetData()
    {
        // Refreshes the stored play time counters before they are read below.
        dataMgr.currData.GetEndPlayTime();

        playerNameLab1.text = dataMgr.currData.playerName;
        playerNameLab2.text = dataMgr.currData.playerName;
        hour = dataMgr.currData.playHourCount;
        minute = dataMgr.currData.playMinuteCount;

        string hourstr = string.Empty;
        string minutestr = string.Empty;

        if (hour < 10)
        {
            hourstr = "0" + hour;
        }
        else
        {
            hourstr = hour.ToString();
        }

        if (minute < 10)
        {
            minutestr = "0" + minute;
        }
        else
        {
            minutestr = minute.ToString();
        }

        playeTime.text = hourstr + ":" + minutestr;
        beginPlayTime.text = dataMgr.currData.logBeginPlayGameTime;

        haveBadgeCount.text = GetBadgeAmount().ToString();
        challangeCeleCount.text = GetCeleAmount().ToString();
        havePokeAmount.text = GetPokeAmount().ToString();
        haveMaxPokeAmount.text = GetMaxPokeAmount().ToString();
    }

    private int GetPokeAmount()
    {
        // Total of the storage size plus the team size.
        return dataMgr.currData.GetStoreSize() + dataMgr.currData.GetPokemonSize();
    }

    /// <summary>
    /// Counts monsters at exactly level 100 across storage and team, e.g. two in storage and one in
    /// the team gives 3.
    /// </summary>
    private int GetMaxPokeAmount()
    {
        var amount = 0;
        for (int i = 0; i < dataMgr.currData.store.Count; i++)
        {
            if (dataMgr.currData.store[i].lv == 100)
            {
                amount++;
            }
        }

        for (int i = 0; i < dataMgr.currData.pokemons.Count; i++)
        {
            if (dataMgr.currData.pokemons[i].lv == 100)
            {
                amount++;
            }
        }

        return amount;
    }

    private int GetBadgeAmount()
    {
        var amount = 0;
        for (int i = 0; i < badgelen; i++)
        {
            if (mybadge[i])
            {
                amount++;
            }
        }
        return amount;
    }

    /// <summary>
    /// Reads the ten challenge flags live from the save, while celebadge holds the values copied in
    /// Awake.
    /// </summary>
    private int GetCeleAmount()
    {
        var amount = 0;
        if (dataMgr.currData.isChallangeWoodCelestialMonster)
            amount++;
        if (dataMgr.currData.isChallangeWaterCelestialMonster)
            amount++;
        if (dataMgr.currData.isChallangeWindCelestialMonster)
            amount++;
        if (dataMgr.currData.isChallangeFireCelestialMonster)
            amount++;
        if (dataMgr.currData.isChallangeMachineCelestialMonster)
            amount++;
        if (dataMgr.currData.isChallangeThunderCelestialMonster)
            amount++;
        if (dataMgr.currData.isChallangeSoilCelestialMonster)
            amount++;
        if (dataMgr.currData.isChallangeWrestleCelestialMonster)
            amount++;
        if (dataMgr.currData.isChallangeLightCelestialMonster)
            amount++;
        if (dataMgr.currData.isChallangeDarkCelestialMonster)
            amount++;

        return amount;
    }

    private void GetMyBadgeList()
    {
        for (int i = 0; i < badgelen; i++)
        {
            // True when at least one of that item is held.
            mybadge.Add(HaveItem(mb_id[i]));
        }
    }

    private void GetCeleBadgeList()
    {
        celebadge.Add(dataMgr.currData.isChallangeWoodCelestialMonster);
        celebadge.Add(dataMgr.currData.isChallangeWaterCelestialMonster);
        celebadge.Add(dataMgr.currData.isChallangeWindCelestialMonster);
        celebadge.Add(dataMgr.currData.isChallangeFireCelestialMonster);
        celebadge.Add(dataMgr.currData.isChallangeMachineCelestialMonster);
        celebadge.Add(dataMgr.currData.isChallangeThunderCelestialMonster);
        celebadge.Add(dataMgr.currData.isChallangeSoilCelestialMonster);
        celebadge.Add(dataMgr.currData.isChallangeWrestleCelestialMonster);
        celebadge.Add(dataMgr.currData.isChallangeLightCelestialMonster);
        celebadge.Add(dataMgr.currData.isChallangeDarkCelestialMonster);
    }

    private void LoadMyBadge()
    {
        for (int i = 0; i < badgelen; i++)
        {
            // Each badge appears lit or unlit according to the flag captured in Awake.
            AddBadge(mybadgePrefab, mb_iconname[i], mb_name[i], mybadge[i]);
        }
    }

    private void LoadCeleBadge()
    {
        for (int i = 0; i < cb_id.Length; i++)
        {
            AddBadge(celebadgePrefab, cb_iconname[i], cb_name[i], celebadge[i]);
        }
    }

    private void AddBadge(GameObject prefab, string texname, string labname, bool islight)
    {
        // Instantiates the prefab under the table, then gives its UIBadgeItem the icon, localized
        // name, lit state and group id.
        NGUITools.AddChild(table.gameObject, prefab).GetComponent<UIBadgeItem>().SetBadge(texname, Localization.Get(labname), islight, groupid);
    }

    private bool HaveItem(int id)
    {
        return dataMgr.currData.GetItemAmount(id) > 0;
    }

    private void DestoryChild()
    {
        // Destroy takes effect at the end of the frame, so the child count and indices stay stable
        // during the loop and each child is reached.
        for (int i = 0; i < table.transform.childCount; i++)
        {
            var go = table.transform.GetChild(i).gameObject;
            Destroy(go);
        }
    }

    private void GetMyBadgeData()
    {
        var itemMgr = ItemMgr.Instance;
        for (int i = 0; i < badgelen; i++)
        {
            // Icon and name key lists stay index-aligned with mb_id, one entry per badge.
            mb_iconname.Add(itemMgr.GetItem(mb_id[i]).database.icon);
            mb_name.Add(itemMgr.GetItem(mb_id[i]).database.nameKey);
        }
    }

    private void GetCeleBadgeData()
    {
        var pkmMgr = PokemonMgr.Instance;
        for (int i = 0; i < cb_id.Length; i++)
        {
            PokemonDataInDB data_in_db = new PokemonDataInDB();
            data_in_db = pkmMgr.GetPokemonDataInDB(cb_id[i]);
            // A missing database entry becomes empty icon and name strings, so the lists keep one
            // entry per id and stay aligned with celebadge.
            if (data_in_db == null)
                data_in_db = new PokemonDataInDB { icon = string.Empty, nameKey = string.Empty };
            cb_iconname.Add(data_in_db.icon);
            cb_name.Add(data_in_db.nameKey);
        }
    }
}
