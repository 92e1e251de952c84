/*
 * Pairs a current integer with its maximum, kept as two separate values.
 */
namespace Geo.Common.Packet
{
    public interface ICurrentAndMaxValue
    {
        int Current { get; }
        int Max { get; }
    }
}
