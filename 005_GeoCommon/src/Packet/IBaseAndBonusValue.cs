/*
 * Pairs a base integer with a bonus integer, kept as two separate values.
 */
namespace Geo.Common.Packet
{
    public interface IBaseAndBonusValue
    {
        int Base { get; }
        int Bonus { get; }
    }
}
