/// <summary>
/// 帐号服务器协议号 (account-server message ids used by Panel_Start, the same numbers as ProtoCode)
/// </summary>
public enum ProtoIndexs
{
    C_UPLOAD_CACHE_REQ = 1013,
    S_UPLOAD_CACHE_RES = 1014,
    C_CHECK_SERVER_CACHE_REQ = 1019,
    S_CHECK_SERVER_CACHE_RES = 1020,
}
