// Account-server message (protobuf-net contract): login request (id 1005).
using ProtoBuf;

namespace gprotocol
{
    [ProtoContract]
    public class LoginReq
    {
        [ProtoMember(1)]
        public string email { get; set; }

        [ProtoMember(2)]
        public string passWord { get; set; }
    }
}
