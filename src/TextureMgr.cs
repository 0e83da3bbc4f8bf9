using UnityEngine;

/// <summary>
/// 贴图管理
/// </summary>
public class TextureMgr : ResourceMgr<Texture, TextureMgr>
{
}
