/*
 * Converts between a sequence of mission entries and the three parallel arrays of
 * IMissionDataPacket, using two private implementations of the interfaces. CreatePacket fills the
 * id, first-time and rank lists in step in one pass. CreateMissionData joins them back by index,
 * and MissionDataPacket.GetMissionData calls it, so a built packet decodes itself the same way.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Geo.Common.GameParameter;

namespace Geo.Common.Packet.Utility
{
    /// <summary>
    /// Turns a mission list into the three parallel arrays IMissionDataPacket carries (index i of
    /// each describes one mission) and back.
    /// </summary>
    public static class IMissionDataPacketUtility
    {
        private class MissionSimpleData : IMissionSimpleData
        {
            public int MissionId { get; set; }
            public bool IsFirstTime { get; set; }
            public MissionRank MaxRank { get; set; }
        }

        /// <summary>
        /// Holds only the arrays; each call to GetMissionData rebuilds the list from them.
        /// </summary>
        private class MissionDataPacket : IMissionDataPacket
        {
            public int[] MissionIdPacket { get; set; }
            public bool[] IsFirstTimePacket { get; set; }
            public MissionRank[] MaxRankPacket { get; set; }

            public ReadOnlyCollection<IMissionSimpleData> GetMissionData()
            {
                return CreateMissionData(this);
            }
        }

        /// <summary>
        /// One entry per index of the shortest array; a missing array gives an empty list.
        /// </summary>
        public static ReadOnlyCollection<IMissionSimpleData> CreateMissionData(IMissionDataPacket _packet)
        {
            var list = new List<IMissionSimpleData>();
            // If any of the three arrays is null, the result is an empty list rather than an
            // exception.
            if (_packet.MissionIdPacket != null && _packet.IsFirstTimePacket != null && _packet.MaxRankPacket != null)
            {
                // For example, lengths 3, 2 and 3 give two entries, and the third id and rank are
                // dropped.
                int count = System.Math.Min(_packet.MissionIdPacket.Length, System.Math.Min(_packet.IsFirstTimePacket.Length, _packet.MaxRankPacket.Length));
                for (int i = 0; i < count; i++)
                {
                    list.Add(new MissionSimpleData() { MissionId = _packet.MissionIdPacket[i], IsFirstTime = _packet.IsFirstTimePacket[i], MaxRank = _packet.MaxRankPacket[i] });
                }
            }
            // The wrapper stops callers from adding or removing entries.
            return list.AsReadOnly();
        }

        /// <summary>
        /// An empty input gives three zero-length arrays, not null, so decoding the result gives an
        /// empty list. A null input throws at the foreach.
        /// </summary>
        public static IMissionDataPacket CreatePacket(IEnumerable<IMissionSimpleData> _datas)
        {
            var ids = new List<int>();
            var first_times = new List<bool>();
            var ranks = new List<MissionRank>();
            foreach (var data in _datas)
            {
                ids.Add(data.MissionId);
                first_times.Add(data.IsFirstTime);
                ranks.Add(data.MaxRank);
            }
            return new MissionDataPacket() { MissionIdPacket = ids.ToArray(), IsFirstTimePacket = first_times.ToArray(), MaxRankPacket = ranks.ToArray() };
        }
    }
}
