// Account-server message (protobuf-net contract): answer to GetCacheReq (id 1012): ret 0 with the caches, 1
// no such account.
using System.Collections.Generic;
using ProtoBuf;

namespace gprotocol
{
    [ProtoContract]
    public class GetCacheRes
    {
        [ProtoMember(1)]
        public int ret { get; set; }

        [ProtoMember(2)]
        public List<CacheInfo> cacheInfos { get; } = new List<CacheInfo>();
    }
}
