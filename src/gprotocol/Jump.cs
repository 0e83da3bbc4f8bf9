// Account-server message (protobuf-net contract): the heartbeat, sent as id 1021 and answered as id 1022.
using ProtoBuf;

namespace gprotocol
{
    [ProtoContract]
    public class Jump
    {
    }
}
