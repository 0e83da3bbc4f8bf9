/*
 * Tracks which tower layer the player is on, 0 when outside, and drives the layer panel.
 * EnterLayer accepts layers 1 to 30 and EnterGodRoom goes to layer 31; both go through Enter,
 * which gives control back to the player and updates the panel, loading the panel first when it
 * does not exist yet. LeaveTS resets the layer to 0 and hides the panel. GetCD loads the cool-down
 * table on first use and picks the row that applies to a layer and a count of entries.
 */
using UnityEngine;

/// <summary>
/// 时空之门（时空塔）：当前所在层、进入某层或神之间、进入冷却
/// </summary>
public class TimeSpaceMgr
{
    public const int GodRoomLayer = 31;

    private static TimeSpaceMgr _instance;

    private TimeSpaceCDDataMgr cdTable;

    private int currLayer;          //  所在层，不在塔内为0

    public static TimeSpaceMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TimeSpaceMgr();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 是否在时空塔内
    /// </summary>
    public bool IsInTS()
    {
        return currLayer > 0;
    }

    public bool EnterLayer(int layer)
    {
        // Layer 31 is refused here; it can only be reached through EnterGodRoom.
        if (layer < 1 || layer >= GodRoomLayer)
        {
            Debug.LogWarning("时空之门没有第" + layer + "层");
            return false;
        }
        Enter(layer);
        return true;
    }

    /// <summary>
    /// 进入神之间（第31层）
    /// </summary>
    public bool EnterGodRoom()
    {
        Enter(GodRoomLayer);
        return true;
    }

    /// <summary>
    /// 离开时空塔（回到塔外时由地图调用）
    /// </summary>
    public void LeaveTS()
    {
        currLayer = 0;
        if (UITimeSpaceLayer.Instance != null)
        {
            UITimeSpaceLayer.Instance.SetActive(false);
        }
    }

    /// <summary>
    /// 该层、当天第 inCount 次进入后的冷却
    /// </summary>
    public TimeSpaceCD GetCD(int layer, int inCount)
    {
        if (cdTable == null)
        {
            cdTable = Resources.Load<TimeSpaceCDDataMgr>("TimeSpaceCDDataMgr");
        }
        TimeSpaceCD result = null;
        foreach (TimeSpaceCD cd in cdTable.database)
        {
            // Keeps the row with the highest layer not above the given one, and among those the
            // highest inCount not above the given count; e.g. rows (1,0), (10,0), (10,3) with
            // layer 12 and count 2 give (10,0). The result is null when no row qualifies.
            if (cd.layer <= layer && cd.inCount <= inCount
                && (result == null || cd.layer > result.layer || cd.layer == result.layer && cd.inCount > result.inCount))
            {
                result = cd;
            }
        }
        return result;
    }

    private void Enter(int layer)
    {
        currLayer = layer;
        GameUIControl.Instance.AllowControl();
        if (UITimeSpaceLayer.Instance != null)
        {
            UITimeSpaceLayer.Instance.UpdatePanel(layer);
        }
        else
        {
            // The panel does not exist yet: it is loaded, and the layer is set in the load
            // callback.
            GameUIControl.Instance.LoadUINoMaskNP(GameUIType.pnl_timespace_layer, go => go.GetComponent<UITimeSpaceLayer>().UpdatePanel(layer));
        }
    }
}
