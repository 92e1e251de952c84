/*
 * Describes one play-history entry; OrderId and HasCommonFriend can be set after creation, and
 * GetPacket turns the entry into a byte-keyed dictionary.
 */
using System;
using System.Collections.Generic;

namespace Geo.Common.GameParameter
{
    public interface IPlayedElement
    {
        Int32 PlayerId { get; }
        String Name { get; }
        Int32 Level { get; }
        PlayedType Type { get; }
        Int32 OrderId { get; set; }
        Boolean HasCommonFriend { get; set; }
        DateTime TimeStamp { get; }
        Dictionary<Byte, Object> GetPacket();
    }
}
