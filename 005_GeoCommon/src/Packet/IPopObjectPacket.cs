/*
 * Exposes the FieldId that the popped object belongs to.
 */
using Geo.Common.GameParameter;

namespace Geo.Common.Packet
{
    public interface IPopObjectPacket
    {
        FieldId FieldId { get; }
    }
}
