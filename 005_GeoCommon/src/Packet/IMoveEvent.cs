/*
 * Gives a moved object's id, its position array and its Y rotation in degrees.
 */
namespace Geo.Common.Packet
{
    public interface IMoveEvent
    {
        FieldObjectId FieldObjectId { get; }
        float[] Position { get; }
        float RotationYDegree { get; }
    }
}
