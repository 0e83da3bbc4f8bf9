/// <summary>
/// 帐号服务器协议号 (account-server message ids, the same numbers as ProtoCode)
/// </summary>
public enum ENUM_CMD
{
    GET_VER_CODE_REQ = 1001,
    GET_VER_CODE_RES = 1002,
    LOGIN_REQ = 1005,
    LOGIN_RES = 1006,
    CHECK_CACHE_REQ = 1009,
    CHECK_CACHE_RES = 1010,
    GET_CACHE_REQ = 1011,
    GET_CACHE_RES = 1012,
    UPLOAD_VER_CACHE_REQ = 1013,
    UPLOAD_VER_CACHE_RES = 1014,
    REGISTER_NO_VER_CODE_REQ = 1023,
    REGISTER_NO_VER_CODE_RES = 1024,
    MODIFY_PWD_NO_VER_CODE_REQ = 1025,
    MODIFY_PWD_NO_VER_CODE_RES = 1026,
}
