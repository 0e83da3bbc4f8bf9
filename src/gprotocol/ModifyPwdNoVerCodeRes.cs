// Account-server message (protobuf-net contract): answer to ModifyPwdNoVerCodeReq (id 1026): ret 0 changed,
// 1 no such account, 2 wrong old password.
using ProtoBuf;

namespace gprotocol
{
    [ProtoContract]
    public class ModifyPwdNoVerCodeRes
    {
        [ProtoMember(1)]
        public int ret { get; set; }
    }
}
