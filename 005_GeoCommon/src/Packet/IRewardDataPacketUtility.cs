using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Geo.Common.Packet
{
    /// <summary>
    /// Turns a reward list into the two parallel arrays IRewardDataPacket carries (item id i goes
    /// with count i) and back.
    /// </summary>
    public static class IRewardDataPacketUtility
    {
        private class RewardDataElement : IRewardDataElement
        {
            public int ItemId { get; set; }
            public int Count { get; set; }
        }

        private class RewardDataPacket : IRewardDataPacket
        {
            public int[] ItemIdPacket { get; set; }
            public int[] CountPacket { get; set; }

            public ReadOnlyCollection<IRewardDataElement> GetRewardData()
            {
                return CreateRewardData(this);
            }
        }

        /// <summary>
        /// One entry per index of the shorter array; a missing array gives an empty list.
        /// </summary>
        public static ReadOnlyCollection<IRewardDataElement> CreateRewardData(IRewardDataPacket _packet)
        {
            var list = new List<IRewardDataElement>();
            if (_packet.ItemIdPacket != null && _packet.CountPacket != null)
            {
                int count = System.Math.Min(_packet.ItemIdPacket.Length, _packet.CountPacket.Length);
                for (int i = 0; i < count; i++)
                {
                    list.Add(new RewardDataElement() { ItemId = _packet.ItemIdPacket[i], Count = _packet.CountPacket[i] });
                }
            }
            return list.AsReadOnly();
        }

        public static IRewardDataPacket CreatePacket(IEnumerable<IRewardDataElement> _rewards)
        {
            var ids = new List<int>();
            var counts = new List<int>();
            foreach (var reward in _rewards)
            {
                ids.Add(reward.ItemId);
                counts.Add(reward.Count);
            }
            return new RewardDataPacket() { ItemIdPacket = ids.ToArray(), CountPacket = counts.ToArray() };
        }
    }
}
