// Account-server message (protobuf-net contract): change a password by the old one (id 1025); both are
// MD5s.
using ProtoBuf;

namespace gprotocol
{
    [ProtoContract]
    public class ModifyPwdNoVerCodeReq
    {
        [ProtoMember(1)]
        public string email { get; set; }

        [ProtoMember(2)]
        public string oldPassWord { get; set; }

        [ProtoMember(3)]
        public string newPassWord { get; set; }
    }
}
