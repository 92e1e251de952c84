/*
 * Extends the player motion packet with the acting object's id and an abyss factor id.
 */
using Geo.Common.GameParameter;

namespace Geo.Common.Packet
{
    public interface IPlayerMotionEvent : IPlayerMotionPacket
    {
        FieldObjectId OwnerFieldObjectId { get; }
        int AbyssFactorId { get; }
    }
}
