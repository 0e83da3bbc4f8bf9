// Account-server message (protobuf-net contract): compare the local save caches with an account's stored
// ones (id 1019).
using System.Collections.Generic;
using ProtoBuf;

namespace gprotocol
{
    [ProtoContract]
    public class CheckServerCacheReq
    {
        [ProtoMember(1)]
        public string email { get; set; }

        [ProtoMember(2)]
        public List<CacheInfo> cacheInfos { get; } = new List<CacheInfo>();
    }
}
