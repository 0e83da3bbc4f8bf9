/*
 * Holds dialog scripts in a ScriptableObject asset that is loaded from Resources on first access
 * and searched by hash id. Each record is an ordered list of lines that callers walk by index.
 * Each line resolves its speaker name, text and portrait from localization keys and DataManager's
 * current player data.
 */
using System.Collections.Generic;
using UnityEngine;

#region UtilityEx

[System.Serializable]
public class DialogDataInDB
{
    public int hashId = -1;

    public List<DialogItem> items = new List<DialogItem>();


    public bool IsLastDialogItem(int index)
    {
        return (index == (items.Count - 1));
    }

    /// <summary>
    /// Returns null instead of throwing for any index outside 0..Count-1, including on an empty
    /// list.
    /// </summary>
    public DialogItem GetDialogItem(int index)
    {
        if (index >= 0 && index < items.Count)
            return items[index];
        return null;
    }

    /// <summary>
    /// Collects distinct non-empty portrait names in first-seen order, after GetImageName has
    /// resolved the #1# placeholder.
    /// </summary>
    public List<string> GetImageAssetNames()
    {
        List<string> names = new List<string>();

        string name = string.Empty;
        for (int i = 0, imax = items.Count; i < imax; i++)
        {
            name = items[i].GetImageName();
            if (!string.IsNullOrEmpty(name) && !names.Contains(name))
                names.Add(name);
        }

        return names;
    }
}

[System.Serializable]
public class DialogItem
{
    private const string PNameKey = "#1#";
    private const string RNameKey = "#2#";
    private const string Colon = ":";

    /// <summary>
    /// 点名前面的名称
    /// 热转换
    /// </summary>
    public string nameKey;

    /// <summary>
    /// 内容
    /// </summary>
    public string contentKey;

    public string image;

    public bool left;


    /// <summary>
    /// Substitutes the player's name for #1# and the rival's for #2#; an empty key skips the
    /// lookup.
    /// </summary>
    public string GetName()
    {
        if (string.IsNullOrEmpty(nameKey))
            return string.Empty;
        return Localization.Get(nameKey).Replace(PNameKey, DataManager.I.currData.playerName).Replace(RNameKey, DataManager.I.currData.rivalName);
    }

    public string GetNameWithColon()
    {
        return GetName() + Colon;
    }

    public string GetContent()
    {
        if (string.IsNullOrEmpty(contentKey))
            return string.Empty;
        return LocalizationEx.Get(contentKey);
    }

    public Texture GetImage(int groupId)
    {
        return ResourceMgr<Texture, TextureMgr>.Instance.Get2(GetImageName(), groupId);
    }

    public string GetImageName()
    {
        if (string.IsNullOrEmpty(image))
            return string.Empty;
        // An image of exactly #1# picks the portrait by PlayerType; any other value is the asset
        // name as-is.
        if (image == PNameKey)
        {
            return DataManager.I.currData.mType == PlayerType.Boy ? "bust_Leadboy" : "bust_Leadgirl";
        }
        return image;
    }
}
#endregion

public class DialogMgr : ScriptableObject
{
    public DialogMgr() { }

    #region instance
    private static DialogMgr _instance;
    public static DialogMgr Instance
    {
        get
        {
            // Caches the loaded asset; if none is found this stays null and the load is retried on
            // the next access.
            if (_instance == null)
                _instance = Resources.Load<DialogMgr>("DialogMgr");
            return _instance;
        }
    }
    #endregion

    #region database

    [SerializeField]
    private List<DialogDataInDB> database = new List<DialogDataInDB>();

    #endregion

    /// <summary>
    /// Returns the first record whose hashId matches, or null; later duplicates are never reached.
    /// </summary>
    public DialogDataInDB GetDialogDataInDB(int id)
    {
        DialogDataInDB data = null;
        for (int i = 0, imax = database.Count; i < imax; i++)
        {
            data = database[i];
            if (data.hashId == id)
                return data;
        }
        return null;
    }
}
