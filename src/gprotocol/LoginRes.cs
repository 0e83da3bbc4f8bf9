// Account-server message (protobuf-net contract): login answer (id 1006): ret 0 ok, 1 account name refused,
// 2 wrong password, 3 no such account.
using ProtoBuf;

namespace gprotocol
{
    [ProtoContract]
    public class LoginRes
    {
        [ProtoMember(1)]
        public int ret { get; set; }

        [ProtoMember(2)]
        public bool isHadCache { get; set; }
    }
}
