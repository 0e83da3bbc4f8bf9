// Account-server message (protobuf-net contract): answer to UploadCacheReq (id 1014): ret 0 stored, 1 no
// such account.
using ProtoBuf;

namespace gprotocol
{
    [ProtoContract]
    public class UploadCacheRes
    {
        [ProtoMember(1)]
        public int ret { get; set; }
    }
}
