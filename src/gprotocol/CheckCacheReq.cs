// Account-server message (protobuf-net contract): after login: the local save caches, for the account
// logged in on this connection (id 1009).
using System.Collections.Generic;
using ProtoBuf;

namespace gprotocol
{
    [ProtoContract]
    public class CheckCacheReq
    {
        [ProtoMember(1)]
        public List<CacheInfo> cacheInfos { get; } = new List<CacheInfo>();
    }
}
