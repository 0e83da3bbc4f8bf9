/*
 * Finds door plate records in a serialized list held by a ScriptableObject, by door id, by area
 * type plus event id, or by matching an area type's name against each record's position strings.
 * Each lookup returns the first match in list order, or null. A record's display name is its
 * localized key with the player or rival name put in.
 */
using UnityEngine;
using System.Collections.Generic;

public class DoorPlateDataMgr : ScriptableObject
{
    [SerializeField]
    private List<DoorPlateItem> doorList;

    public DoorPlateItem GetDoorPlateById(int doorId)
    {
        for (int i = 0; i < doorList.Count; i++)
        { 
            if (doorList[i].doorId == doorId)
            {
                return doorList[i];
            }
        }

        return null;
    }
    public DoorPlateItem GetDoorPlateByAreaAndEventId(GameAreaType type, int eventId)
    {
        for (int i = 0; i < doorList.Count; i++)
        { 
            if (doorList[i].areType == type && doorList[i].EventID == eventId)
            {
                return doorList[i];
            }
        }

        return null;
    }

    public DoorPlateItem GetDoorPlateByType(GameAreaType type)
    { 
        for (int i = 0; i < doorList.Count; i++)
        {
            DoorPlateItem d = doorList[i];
            for (int j = 0; j < d.position.Count; j++)
            { 
                // Compares the enum's name as text, so a position entry must spell the
                // GameAreaType member exactly, with matching case.
                if (type.ToString() == d.position[j])
                {
                    return d;
                }
            }
        }
        return null;
    }
}


[System.Serializable]
public class DoorPlateItem
{
    private const string PlayerNameKey = "#1#";
    private const string RivalNameKey = "#2#";

    public int doorId;
    public List<string> position;
    public string nameKey;
    public int EventID;
    public GameAreaType areType;

    void Awake()
    {
        if (EventID == 0)
        {
			EventID = -1;
        }
    }

    public string GetName()
    {
        string name = Localization.Get(nameKey);
        // Only one placeholder is replaced: the player name if #1# is present, otherwise the rival
        // name for #2#.
        if (name.Contains(DoorPlateItem.PlayerNameKey))
        {
            name = name.Replace(DoorPlateItem.PlayerNameKey, DataManager.I.currData.playerName);
        }
        else if (name.Contains(DoorPlateItem.RivalNameKey))
        {
            name = name.Replace(DoorPlateItem.RivalNameKey, DataManager.I.currData.rivalName);
        }

        return name;
    }
}
