/// <summary>
/// protobuf protoCode对应枚举 
/// </summary>
public enum ProtoCode
{
    /// <summary>
    /// Each odd C2A_ request code is followed by its A2C_ response at the next even number, as
    /// Login shows with 1005 and 1006. Response equals request plus one for every pair listed, from
    /// 1001 up to 1026.
    /// </summary>
    C2A_GetVerCode_REQ = 1001,
    A2C_GetVerCode_RES = 1002,
    C2A_Register_REQ = 1003,
    A2C_Register_RES = 1004,
    C2A_Login_REQ = 1005,
    A2C_Login_RES = 1006,
    C2A_ModifyPwd_REQ = 1007,
    A2C_ModifyPwd_RES = 1008,
    C2A_CheckCache_REQ = 1009,
    A2C_CheckCache_RES = 1010,
    C2A_GetCache_REQ = 1011,
    A2C_GetCache_RES = 1012,
    C2A_UploadCache_REQ = 1013,
    A2C_UploadCache_RES = 1014,
    C2A_DeleteCache_REQ = 1015,
    A2C_DeleteCache_RES = 1016,
    C2A_GetWelfareConfig_REQ = 1017,
    A2C_GetWelfareConfig_RES = 1018,
    C2A_CheckServerCache_REQ = 1019,
    A2C_CheckServerCache_RES = 1020,
    C2A_Jump_REQ = 1021,
    A2C_Jump_RES = 1022,
    C2A_RegisterNoVerCode_REQ = 1023,
    A2C_RegisterNoVerCode_RES = 1024,
    C2A_ModifyPwdNoVerCode_REQ = 1025,
    A2C_ModifyPwdNoVerCode_RES = 1026,
}
