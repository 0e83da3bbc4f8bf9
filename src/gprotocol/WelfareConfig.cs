// Account-server message (protobuf-net contract): one welfare gift: its id (1000, 1001, 1002), the pokemon
// and items it gives, and whether a new version resets its claim.
using System.Collections.Generic;
using ProtoBuf;

namespace gprotocol
{
    [ProtoContract]
    public class WelfareConfig
    {
        [ProtoMember(1)]
        public int id { get; set; }

        [ProtoMember(2)]
        public List<int> pokemonIds { get; } = new List<int>();

        [ProtoMember(3)]
        public List<WelfareItem> items { get; } = new List<WelfareItem>();

        [ProtoMember(4)]
        public bool isReset { get; set; }
    }
}
