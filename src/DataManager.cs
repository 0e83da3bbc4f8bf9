/*
 * Keeps the local save slots under the Save folder: one JSON data file per slot, plus an index
 * file that holds each slot's file name, time, area and display name and is mirrored in m_Entries.
 * A slot's position in m_Entries is the index used by the load, delete and getter methods, and
 * currIndex points at the slot that currData came from. Every slot write or delete rewrites the
 * whole index afterwards. The same entries can also be handed out as CacheInfo for sync with the
 * account server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using gprotocol;
using Newtonsoft.Json;

/// <summary>
/// 存档管理：本地存档位（Save/ 下每个存档一个文件，index.unity3d 为索引）、当前游戏数据、与帐号服务器同步的缓存信息
/// </summary>
public class DataManager
{
    public const string IndexFileName = "index.unity3d";

    public static DataManager I = new DataManager();

    /// <summary>
    /// 当前游戏数据
    /// </summary>
    public GameData currData;

    /// <summary>
    /// 当前数据所在的存档位，-1 表示还没有存到本地
    /// </summary>
    public int currIndex = -1;

    /// <summary>
    /// In-memory copy of the index; its order is the slot order, and WriteIndex serializes it as it
    /// stands.
    /// </summary>
    private List<SaveIndexEntry> m_Entries = new List<SaveIndexEntry>();

    private static string SaveFolder
    {
        get { return Paths.savePath + "Save/"; }
    }

    /// <summary>
    /// 启动时检查存档文件：建立目录，读索引，去掉文件已不在的存档位
    /// </summary>
    public void FirstLoadCheckCacheFile()
    {
        FileUtils.CreateDirectory(SaveFolder);
        Init();
        // Entries whose data file is gone are dropped, and the index is rewritten only when at
        // least one entry was removed.
        if (m_Entries.RemoveAll(e => !File.Exists(SaveFolder + e.file)) > 0)
        {
            WriteIndex();
        }
    }

    /// <summary>
    /// 重新读取存档索引
    /// </summary>
    public void Init()
    {
        string path = SaveFolder + IndexFileName;
        // A missing index file means there are no slots yet, not an error.
        m_Entries = File.Exists(path)
            ? JsonConvert.DeserializeObject<List<SaveIndexEntry>>(File.ReadAllText(path))
            : new List<SaveIndexEntry>();
    }

    public int Size()
    {
        return m_Entries.Count;
    }

    public string GetDataTime(int index)
    {
        return m_Entries[index].time;
    }

    public string GetDataAre(int index)
    {
        return m_Entries[index].area;
    }

    public string GetSave_Name(int index)
    {
        return m_Entries[index].name;
    }

    /// <summary>
    /// 第 number 个存档（从1数）的缓存信息：上传时带整个文件（十六进制），核对时只带文件的MD5
    /// </summary>
    public CacheInfo GetAllCacheInfo(int number, bool withContent = false)
    {
        // number counts from 1, so number 1 reads m_Entries[0].
        SaveIndexEntry entry = m_Entries[number - 1];
        byte[] data = File.ReadAllBytes(SaveFolder + entry.file);
        CacheInfo info = new CacheInfo();
        info.name = entry.file;
        // The full-content form is uppercase hex, two characters per byte; the check form is the
        // 32-character lowercase MD5 string of the same bytes.
        info.content = withContent ? Convert.ToHexString(data) : FileUtils.GetMD5HashString(data);
        return info;
    }

    public CacheInfo GetIndexInfo()
    {
        CacheInfo info = new CacheInfo();
        info.name = IndexFileName;
        // Serialized from m_Entries in memory rather than read back from the index file.
        info.content = JsonConvert.SerializeObject(m_Entries);
        return info;
    }

    public static byte[] strToToHexByte(string hexString)
    {
        // Reverses the hex form from GetAllCacheInfo; spaces are removed first, and an odd length
        // or a non-hex character throws FormatException.
        return Convert.FromHexString(hexString.Replace(" ", string.Empty));
    }

    public void LoadData(int index)
    {
        string json = Encoding.UTF8.GetString(File.ReadAllBytes(SaveFolder + m_Entries[index].file));
        currData = JCUtils.DeserializeNotEncrypt<GameData>(json);
        currIndex = index;
        // 挑战开战前存的档里还有借来的助战精灵：还回去
        if (currData.isUsePkmRentToFighting)
        {
            // The flag is cleared together with the bag reset, so a later save of this data does
            // not remove a bag pokemon a second time on the next load.
            currData.isUsePkmRentToFighting = false;
            currData.ResetPokemonBag(true);
        }
    }

    /// <summary>
    /// 当前数据存到一个新的存档位；name 为空时用数据里的存档名
    /// </summary>
    public void SaveData(string name)
    {
        if (!string.IsNullOrEmpty(name))
        {
            currData.fileName = name;
        }
        SaveIndexEntry entry = new SaveIndexEntry();
        // Ticks give each call a distinct file name; the slot is appended, so currIndex becomes
        // the last position.
        entry.file = "save" + DateTime.Now.Ticks + ".unity3d";
        m_Entries.Add(entry);
        currIndex = m_Entries.Count - 1;
        WriteSlot(entry);
    }

    /// <summary>
    /// 当前数据覆盖它所在的存档位
    /// </summary>
    public void ReplaceData()
    {
        // Requires currIndex to be a valid slot; data loaded from the server has currIndex -1 and
        // must get a slot through SaveData first.
        WriteSlot(m_Entries[currIndex]);
    }

    public void DeleteData(int index)
    {
        FileUtils.DeleteFile(SaveFolder + m_Entries[index].file);
        m_Entries.RemoveAt(index);
        // Keeps currIndex on the same data after the removal: with currIndex 3, deleting slot 1
        // shifts it to 2, while deleting slot 3 itself leaves the data without a slot (-1).
        if (currIndex == index)
        {
            currIndex = -1;
        }
        else if (currIndex > index)
        {
            currIndex--;
        }
        WriteIndex();
    }

    /// <summary>
    /// 记下当前的游戏进度（在游戏世界里时所在的区域，日期、时长）
    /// </summary>
    public void SaveCurrentData()
    {
        // The area is refreshed only while the player object exists; otherwise the last stored
        // area is kept.
        if (PlayerControl.Instance != null)
        {
            currData.areaType = TransferManager.Instance.currGameArea;
        }
        currData.BeforeSave();
    }

    /// <summary>
    /// 读入服务器上的存档（还没有本地存档位）
    /// </summary>
    public void LoadNetData(GameData data)
    {
        currData = data;
        // With -1, TrySaveGameData will not overwrite any local slot with this data.
        currIndex = -1;
    }

    /// <summary>
    /// 游戏中用服务器存档替换当前数据
    /// </summary>
    public void ReplaceNetData(GameData data)
    {
        // currIndex is left as it was, so the next TrySaveGameData writes the server data over the
        // current local slot.
        currData = data;
    }

    /// <summary>
    /// 自动存档：数据已有存档位时覆盖它，然后继续 onDone
    /// </summary>
    public void TrySaveGameData(Action onDone)
    {
        // Data without a slot is not written, but onDone still runs, after the save when there is
        // one.
        if (currIndex >= 0)
        {
            SaveCurrentData();
            ReplaceData();
        }
        if (onDone != null)
        {
            onDone();
        }
    }

    private void WriteSlot(SaveIndexEntry entry)
    {
        // Runs first so that date and areaType are current before they are copied into the index
        // entry.
        SaveCurrentData();
        entry.time = currData.date;
        entry.area = TransferManager.Instance.GetGameAreaName(currData.areaType);
        entry.name = currData.fileName;
        // The data file is written before the index, and the index is rewritten in full on every
        // slot write.
        FileUtils.WriteFileByte(SaveFolder + entry.file, Encoding.UTF8.GetBytes(JCUtils.SerializeNotEncrypt(currData)));
        WriteIndex();
    }

    private void WriteIndex()
    {
        FileUtils.WriteAllText(SaveFolder + IndexFileName, JsonConvert.SerializeObject(m_Entries));
    }
}
