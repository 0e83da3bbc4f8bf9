// Account-server message (protobuf-net contract): request to e-mail a verification code (id 1001).
using ProtoBuf;

namespace gprotocol
{
    [ProtoContract]
    public class GetVerCodeReq
    {
        [ProtoMember(1)]
        public string email { get; set; }

        [ProtoMember(2)]
        public int country { get; set; }
    }
}
