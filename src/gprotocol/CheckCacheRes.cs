// Account-server message (protobuf-net contract): answer to CheckCacheReq (id 1010): isUse = the local
// caches are stored on the server under another account.
using ProtoBuf;

namespace gprotocol
{
    [ProtoContract]
    public class CheckCacheRes
    {
        [ProtoMember(1)]
        public bool isUse { get; set; }
    }
}
