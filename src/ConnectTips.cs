/*
 * Asset loaded lazily from Resources that maps a server return code to its text. A code with no
 * entry falls back to its decimal form, e.g. 404 gives "404".
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 服务器返回码对应的提示文字（Resources/ConnectTips）
/// </summary>
public class ConnectTips : ScriptableObject
{
    private static ConnectTips _instance;

    public List<ConnectTip> tips;

    public static ConnectTips Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load<ConnectTips>("ConnectTips");
            }
            return _instance;
        }
    }

    public string GetErrorInfo(uint code)
    {
        // With duplicate codes, the first entry in the list wins.
        ConnectTip tip = tips.Find(t => t.code == code);
        return tip != null ? tip.text : code.ToString();
    }
}
