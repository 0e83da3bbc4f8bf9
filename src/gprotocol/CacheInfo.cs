// Account-server message (protobuf-net contract): one save cache file: its name and content (a hex string;
// "index.unity3d" holds text).
using ProtoBuf;

namespace gprotocol
{
    [ProtoContract]
    public class CacheInfo
    {
        [ProtoMember(1)]
        public string name { get; set; }

        [ProtoMember(2)]
        public string content { get; set; }
    }
}
