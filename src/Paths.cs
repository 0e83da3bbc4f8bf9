using UnityEngine;

/// <summary>
/// 路径：存档等可写文件在 savePath 下，资源包从 loadPath 下载
/// </summary>
public static class Paths
{
    public static string savePath
    {
        get
        {
            return Application.persistentDataPath + "/";
        }
    }

    public static string loadPath
    {
        get
        {
            return "file://" + Application.persistentDataPath + "/AssetBundles/";
        }
    }
}
