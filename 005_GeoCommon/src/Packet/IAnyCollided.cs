/*
 * Adds an attack parameter id on top of the shared collision fields of IFieldObjectCollided.
 */
namespace Geo.Common.Packet
{
    public interface IAnyCollided : IFieldObjectCollided
    {
        int AttackParameterId { get; set; }
    }
}
