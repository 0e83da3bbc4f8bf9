/*
 * Drives the world map panel. It places the player marker on the node for the current game area,
 * and a click on an area or road node fills the name and description labels, the enter button and
 * up to two quick-entry site items for that node. The enter button runs a chain of checks before a
 * flight animation hands a fast-travel point to the map manager. currAreaNode is the selection
 * that ChangeMsgShow sets and that HandleBtnEnter, FlyToArea and InitQuickEnterSite read. GetAreas
 * and GetRoads rebuild the node lists from the scene hierarchy and rename each node to the numeric
 * index that ChangeMsgShow later parses.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_Map : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever no map panel is alive.
    /// </summary>
    public static Panel_Map Instance { get; private set; }

    public Transform player;
    public UITexture playerImg;
    public Texture[] playerIcons;
    public GameObject closeBtn;
    public UILabel areaName;
    public UILabel areaDes;
    public Transform allArea;
    public Transform allRoad;
    /// <summary>
    /// Indexed by area number; GetAreas fills it in child order, so a node's list index equals its
    /// name.
    /// </summary>
    public List<MapAreaNode> areas;
    /// <summary>
    /// Indexed directly by the road number from GetAreaTypeAndID; GetRoads skips children 23 and
    /// 24, so later entries sit two places before their child index.
    /// </summary>
    public List<MapAreaNode> roads;
    public UISprite btnEnter;
    public UISprite lockIcon;
    public UILabel enterText;
    public QuickEnterSiteItem quickEnterSiteItem;
    public QuickEnterSiteItem quickEnterSiteItem2;

    /// <summary>
    /// Hidden by HideLockMap together with the locked area at index 23; duodanLoad goes with index
    /// 24.
    /// </summary>
    public GameObject shenmiLoad;
    public GameObject duodanLoad;

    /// <summary>
    /// Node last passed to ChangeMsgShow; null until the first selection.
    /// </summary>
    MapAreaNode currAreaNode;
    TransferManager tranMar;
    AudioManager audioMgr;

    void Awake()
    {
        Instance = this;
        // Cached here because OnEnable, which runs before Start on first activation, already calls
        // SetPlayerPoint.
        tranMar = TransferManager.Instance;
        audioMgr = ResourceMgr<AudioClip, AudioManager>.Instance;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    void Start()
    {
        UIEventListener.Get(closeBtn).onClick = (GameObject go) =>
        {
            audioMgr.ClickPlay(SoundType.Click);
            GameUIControl.Instance.DeletePanel(gameObject);
        };

        // Areas and roads get separate handlers so ChangeMsgShow knows which lock rule and key
        // ranges apply.
        foreach (var item in areas)
        {
            UIEventListener.Get(item.gameObject).onClick = GameAreaClick;
        }

        foreach (var item in roads)
        {
            UIEventListener.Get(item.gameObject).onClick = GameRoadClick;
        }

        UIEventListener.Get(btnEnter.gameObject).onClick = HandleBtnEnter;
    }

    void HideLockMap(List<MapAreaNode> areaList)
    {
        for (int i = 0; i < areaList.Count; i++)
        {
            MapAreaNode ma = areaList[i];
            // Locked means the transfer manager refuses the area or it has no game area, the same
            // rule ChangeMsgShow uses for area nodes.
            bool bLock = !tranMar.CheckAreaAction(ma.mapArea, ma.gameArea) || ma.gameArea == GameAreaType.Undefined;

            if (bLock)
            {
                ma.gameObject.SetActive(false);

                // Indices 23 and 24 each carry an extra object that is hidden along with the node.
                if (i == 23)
                {
                    shenmiLoad.SetActive(false);
                }
                else if (i == 24)
                {
                    duodanLoad.SetActive(false);
                }
            }
        }
    }

    void OnEnable()
    {
        if (DataManager.I.currData.mType == PlayerType.Boy)
        {
            playerImg.mainTexture = playerIcons[0];
        }
        else
        {
            playerImg.mainTexture = playerIcons[1];
        }

        // Moving the marker also selects that node, so the labels and enter button show the
        // player's location whenever the panel opens.
        SetPlayerPoint(tranMar.currGameArea);

        StopAllCoroutines();
    }

    void HandleBtnEnter(GameObject go)
    {
        audioMgr.ClickPlay(SoundType.Click);
        UIConfirmationBox dialog = UISingleton<UIConfirmationBox>.Instance;

        // The lock icon is visible exactly when ChangeMsgShow judged the node locked, so its
        // active state serves as the lock flag.
        if (lockIcon.gameObject.activeSelf)
        {
            dialog.Show(Localization.Get("k111004"), () => { });
            return;
        }

        // Checks run in order: flight allowed, not IsInTS, then item 3049 held; only the last case
        // reaches the confirmation dialog.
        if(tranMar.IsAllowFly())
        {
            if(TimeSpaceMgr.Instance.IsInTS() == true)
            {
                dialog.Show(Localization.Get("k5028"), null);
                return;
            }

            if(DataManager.I.currData.HasItem(3049))
            {
                // Confirming plays the flight sound and starts FlyToArea; cancelling does nothing.
                dialog.Show(string.Format(Localization.Get("k111006"),tranMar.GetGameAreaName(currAreaNode.gameArea)),()=> 
                {
                    ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.SpecialFlight);
                    FlyToArea();
                },()=> { });
            }
            else
            {
                dialog.Show(Localization.Get("k111018"), () => { });
            }
        }
        else
        {
            dialog.Show(Localization.Get("k111005"), () => { });
        }
    }

    void FlyToArea()
    {
        // Returns silently when nothing is selected or the node has no fast-travel point.
        if (currAreaNode == null)
        {
            return;
        }

        FastTravelPoint ftp = tranMar.GetFastTravelPoint(currAreaNode.mapArea, currAreaNode.gameArea);

        if (ftp == null)
        {
            return;
        }

        // The panel is only hidden here; it is deleted later by FastTravel's first callback.
        gameObject.SetActive(false);

        GameUIControl.Instance.PlayMutAnim(MutAnimType.Fly, () =>
        {
            // FastTravel receives two callbacks: one deletes this panel, OnReach releases the
            // FruitLandMgr singleton.
            MapManager.Instance.FastTravel(ftp, () => {
                GameUIControl.Instance.DeletePanel(gameObject);
            },OnReach);
        });
    }

    void OnReach()
    {
        MonoSingleton<FruitLandMgr>.Instance.Release();
    }

    void ChangeEnterBtnShow(bool bShow, bool bLock)
    {
        // The lock icon and enter text are exclusive, so exactly one of them shows.
        btnEnter.gameObject.SetActive(bShow);
        lockIcon.gameObject.SetActive(bLock);
        enterText.gameObject.SetActive(!bLock);
    }

    void GameAreaClick(GameObject go)
    {
        audioMgr.ClickPlay(SoundType.Click);
        ChangeMsgShow(go.GetComponent<MapAreaNode>(), true);
    }

    void GameRoadClick(GameObject go)
    {
        audioMgr.ClickPlay(SoundType.Click);
        ChangeMsgShow(go.GetComponent<MapAreaNode>(), false);
    }

    void ChangeMsgShow(MapAreaNode node, bool isArea)
    {
        currAreaNode = node;

        bool bLock;
        if (isArea)
        {
            bLock = !tranMar.CheckAreaAction(node.mapArea, node.gameArea) || node.gameArea == GameAreaType.Undefined;
        }
        else
        {
            // Road nodes are treated as locked regardless of the transfer manager.
            bLock = true;
        }

        // Node names must parse as integers, as GetAreas and GetRoads write them; ToInt32 throws
        // otherwise.
        int i = System.Convert.ToInt32(node.name);

        // Nodes 23 and 24 never show the enter button.
        if(i == 23 || i == 24)
        {
            ChangeEnterBtnShow(false, bLock);
        }
        else
        {
            ChangeEnterBtnShow(node.showEnter, bLock);
        }


        if (isArea)
        {
            // Keys derive from the index: area 5 gives name key k100006 and description k102006;
            // roads use bases 101001 and 103001. Incomplete nodes show k112001, except areas 23
            // and 24, whose description is always shown.
            areaName.text = Localization.Get("k" + (100001 + i));
            if (i == 23 || i == 24)
            {
                areaDes.text = Localization.Get("k" + (102001 + i));
            }
            else
            {
                if (node.complete)
                {
                    areaDes.text = Localization.Get("k" + (102001 + i));
                }
                else
                {
                    areaDes.text = Localization.Get("k112001");
                }
            }
        }
        else
        {
            areaName.text = Localization.Get("k" + (101001 + i));

            if (node.complete)
            {
                areaDes.text = Localization.Get("k" + (103001 + i));
            }
            else
            {
                areaDes.text = Localization.Get("k112001");
            }
        }

        // Passes the localized name rather than the index, so quick-entry matching depends on the
        // displayed text.
        InitQuickEnterSite(areaName.text);
    }

    public void SetPlayerPoint(GameAreaType area)
    {
        bool bArea = true;
        int index = 0;
        // The refs report whether the area is an area node or a road and its index; the defaults
        // true and 0 stay if the call sets neither.
        tranMar.GetAreaTypeAndID(area, ref bArea,ref index);

        // These two game areas are forced to index 24 and 23 whatever the lookup returned.
        if(area == GameAreaType.FT_F1_A1)
        {
            index = 24;
        }
        else if(area == GameAreaType.FT_F2_A1)
        {
            index = 23;
        }

        MapAreaNode node = null;
        if (bArea)
        {
            node = areas[index];
        }
        else
        {
            node = roads[index];
        }

        // Indexing the list throws when the index is out of range; this check only covers a slot
        // holding null.
        if(node != null)
        {
            player.position = node.transform.position;
            ChangeMsgShow(node,bArea);
        }
    }

    public List<MapAreaNodeData> GetAreas()
    {
        List<MapAreaNodeData> result = new List<MapAreaNodeData>();

        // Rebuilds the list from the children of allArea in hierarchy order.
        areas = new List<MapAreaNode>();

        int count = allArea.childCount;
        int index = 0;

        for (int j = 0; j < count; j++)
        {
            MapAreaNode m = allArea.GetChild(j).GetComponent<MapAreaNode>();

            areas.Add(m);

            // Renaming each node to its child index lets ChangeMsgShow recover the index later.
            m.name = index.ToString();;

            MapAreaNodeData mand = new MapAreaNodeData();
            mand.gameAreasList = m.gameAreasList;
            mand.kID = index;

            result.Add(mand);
            index++;
        }

        return result;
    }

    public List<MapAreaNodeData> GetRoads()
    {
        List<MapAreaNodeData> result = new List<MapAreaNodeData>();

        roads = new List<MapAreaNode>();

        int count = allRoad.childCount;
        for (int j = 0; j < count; j++)
        {
            // Children 23 and 24 produce neither a road node nor a data entry.
            if(j == 23 || j == 24)
            {
                continue;
            }

            // Each road child holds the node as its first child, and the node's first child is a
            // label with numeric text.
            MapAreaNode m = allRoad.GetChild(j).GetChild(0).GetComponent<MapAreaNode>();
            roads.Add(m);

            UILabel label = m.transform.GetChild(0).GetComponent<UILabel>();
            // The label's object takes the label's own text as its name.
            label.gameObject.name = label.text;

            // Label text is offset by 101: a label reading 128 yields node name and kID 27.
            int index= System.Convert.ToInt32(label.text);

            m.name = (index - 101).ToString();

            MapAreaNodeData mand = new MapAreaNodeData();
            mand.gameAreasList = m.gameAreasList;
            mand.kID = index - 101;

            result.Add(mand);
        }

        return result;
    }

    void InitQuickEnterSite(string strName)
    {
        string firstSiteName = string.Empty;
        string secondSiteName = string.Empty;

        // Maps the localized area name to quick-entry site names; only the k100006 branch sets a
        // second site.
        if (strName == Localization.Get("k100008"))
        {
            firstSiteName = Localization.Get("k100008");
            secondSiteName = string.Empty;
        }
        else if (strName == Localization.Get("k100007"))
        {
            firstSiteName = Localization.Get("k101129");
            secondSiteName = string.Empty;
        }
        else if (strName == Localization.Get("k100002"))
        {
            firstSiteName = Localization.Get("k50539");
            secondSiteName = string.Empty;
        }
        else if (strName == Localization.Get("k100006"))
        {
            firstSiteName = Localization.Get("k101147");
            secondSiteName = Localization.Get("k900095");
        }
        else if (strName == Localization.Get("k100011"))
        {
            firstSiteName = Localization.Get("k101100");
            secondSiteName = string.Empty;
        }
        else if (strName == Localization.Get("k100015"))
        {
            firstSiteName = Localization.Get("k100015");
            secondSiteName = string.Empty;
        }
        else if (strName == Localization.Get("k100013"))
        {
            firstSiteName = Localization.Get("k101124");
            secondSiteName = string.Empty;
        }
        else if (strName == Localization.Get("k100025"))
        {
            firstSiteName = Localization.Get("k101150");
            secondSiteName = string.Empty;
        }
        else if (strName == Localization.Get("k100005"))
        {
            firstSiteName = Localization.Get("k50535");
            secondSiteName = string.Empty;
        }
        else if (strName == Localization.Get("k100016"))
        {
            firstSiteName = Localization.Get("k72056");
            secondSiteName = string.Empty;
        }
        else if (strName == Localization.Get("k100010"))
        {
            firstSiteName = Localization.Get("k51573");
            secondSiteName = string.Empty;
        }
        else
        {
            firstSiteName = string.Empty;
            secondSiteName = string.Empty;
        }

        // An empty site name hides its item; otherwise the item reads index 0 of the node's dxy
        // and type lists.
        if (firstSiteName == string.Empty)
        {
            quickEnterSiteItem.gameObject.SetActive(false);
        }
        else
        {
            quickEnterSiteItem.gameObject.SetActive(true);
            quickEnterSiteItem.SetUI(firstSiteName,currAreaNode.dxy[0], currAreaNode.mapAreaTypeList[0], currAreaNode.gameAreaTypeList[0]);
        }


        if (secondSiteName == string.Empty)
        {
            quickEnterSiteItem2.gameObject.SetActive(false);
        }
        else
        {
            // Reads index 1, so nodes reaching the two-site branch need at least two entries in
            // dxy and both type lists.
            quickEnterSiteItem2.gameObject.SetActive(true);
            quickEnterSiteItem2.SetUI(secondSiteName, currAreaNode.dxy[1], currAreaNode.mapAreaTypeList[1], currAreaNode.gameAreaTypeList[1]);
        }
    }
}
