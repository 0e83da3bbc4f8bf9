// Account-server message (protobuf-net contract): answer to CheckServerCacheReq (id 1020): isSame = the
// local caches are the account's stored ones (same names and contents; the index file left out).
using ProtoBuf;

namespace gprotocol
{
    [ProtoContract]
    public class CheckServerCacheRes
    {
        [ProtoMember(1)]
        public bool isSame { get; set; }
    }
}
