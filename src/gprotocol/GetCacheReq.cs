// Account-server message (protobuf-net contract): ask for an account's stored save caches (id 1011).
using ProtoBuf;

namespace gprotocol
{
    [ProtoContract]
    public class GetCacheReq
    {
        [ProtoMember(1)]
        public string email { get; set; }
    }
}
