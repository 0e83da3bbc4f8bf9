// Account-server message (protobuf-net contract): register an account without a code (id 1023); passWord is
// the MD5 the client makes.
using ProtoBuf;

namespace gprotocol
{
    [ProtoContract]
    public class RegisterNoVerCodeReq
    {
        [ProtoMember(1)]
        public string email { get; set; }

        [ProtoMember(2)]
        public string passWord { get; set; }
    }
}
