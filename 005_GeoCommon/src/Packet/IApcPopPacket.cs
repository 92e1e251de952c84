/*
 * Describes an APC appearing on the field: its object id, master id, owner object, position array,
 * Y rotation in degrees and arms mode.
 */
using Geo.Common.GameParameter;

namespace Geo.Common.Packet
{
    public interface IApcPopPacket
    {
        FieldObjectId FieldObjectId { get; }
        int ApcMasterId { get; }
        FieldObjectId OwnerObjectId { get; }
        float[] Position { get; }
        float RotationYDegree { get; }
        ArmsModeType ArmsMode { get; }
    }
}
