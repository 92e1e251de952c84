/*
 * One reward: an item id and how many of that item.
 */
namespace Geo.Common.Packet
{
    public interface IRewardDataElement
    {
        int ItemId { get; }
        int Count { get; }
    }
}
