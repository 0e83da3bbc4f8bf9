using System;

/// <summary>
/// 一个返回码与它的提示文字
/// </summary>
[Serializable]
public class ConnectTip
{
    public uint code;
    public string text;
}
