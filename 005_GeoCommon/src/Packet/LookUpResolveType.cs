/*
 * Byte flag that chooses forward or reverse resolution; Forward is the zero default.
 */
namespace Geo.Common.Packet
{
    public enum LookUpResolveType : byte
    {
        Forward,
        Reverse
    }
}
