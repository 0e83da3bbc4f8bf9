// Account-server message (protobuf-net contract): ask for the welfare (activity gift) configuration (id
// 1017).
using ProtoBuf;

namespace gprotocol
{
    [ProtoContract]
    public class GetWelfareConfigReq
    {
    }
}
