// Account-server message (protobuf-net contract): answer to GetVerCodeReq (id 1002): ret 0 code mailed, 1
// address refused.
using ProtoBuf;

namespace gprotocol
{
    [ProtoContract]
    public class GetVerCodeRes
    {
        [ProtoMember(1)]
        public int ret { get; set; }
    }
}
