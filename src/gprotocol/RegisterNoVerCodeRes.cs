// Account-server message (protobuf-net contract): answer to RegisterNoVerCodeReq (id 1024): ret 0 made, 1
// password refused, 2 account exists, 3 account name refused.
using ProtoBuf;

namespace gprotocol
{
    [ProtoContract]
    public class RegisterNoVerCodeRes
    {
        [ProtoMember(1)]
        public int ret { get; set; }
    }
}
