// Account-server message (protobuf-net contract): answer to GetWelfareConfigReq (id 1018): ret 0, the
// configuration's version and one config per gift.
using System.Collections.Generic;
using ProtoBuf;

namespace gprotocol
{
    [ProtoContract]
    public class GetWelfareConfigRes
    {
        [ProtoMember(1)]
        public int ret { get; set; }

        [ProtoMember(2)]
        public int version { get; set; }

        [ProtoMember(3)]
        public List<WelfareConfig> configs { get; } = new List<WelfareConfig>();
    }
}
