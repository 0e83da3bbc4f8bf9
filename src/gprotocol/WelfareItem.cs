// Account-server message (protobuf-net contract): an item of a welfare gift: item id and amount.
using ProtoBuf;

namespace gprotocol
{
    [ProtoContract]
    public class WelfareItem
    {
        [ProtoMember(1)]
        public int id { get; set; }

        [ProtoMember(2)]
        public int amount { get; set; }
    }
}
