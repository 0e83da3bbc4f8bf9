// Account-server message (protobuf-net contract): store the local save caches for an account, replacing
// what it had (id 1013).
using System.Collections.Generic;
using ProtoBuf;

namespace gprotocol
{
    [ProtoContract]
    public class UploadCacheReq
    {
        [ProtoMember(1)]
        public string email { get; set; }

        [ProtoMember(2)]
        public List<CacheInfo> cacheInfos { get; } = new List<CacheInfo>();
    }
}
