/*
 * Moves equipment between a list of part and item pairs and the two parallel arrays of
 * IAnyoneEquipPacket. CreatePacket splits the pairs into arrays of equal length, and
 * CreateEquipData zips any packet's arrays back into pairs. The private packet class calls
 * CreateEquipData from GetEquipData.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Geo.Common.GameParameter;

namespace Geo.Common.Packet
{
    /// <summary>
    /// Turns a player's equipment list into the two parallel arrays IAnyoneEquipPacket carries
    /// (parts type i goes with item master id i) and back.
    /// </summary>
    public static class IAnyoneEquipPacketUtility
    {
        /// <summary>
        /// The setters are private, so a pair cannot change after construction.
        /// </summary>
        private class EquipSimpleData : IEquipSimpleData
        {
            public EquipPartsType PartsType { get; private set; }
            public int ItemMasterId { get; private set; }

            public EquipSimpleData(EquipPartsType _parts_type, int _item_master_id)
            {
                this.PartsType = _parts_type;
                this.ItemMasterId = _item_master_id;
            }
        }

        private class AnyoneEquipPacket : IAnyoneEquipPacket
        {
            public EquipPartsType[] EquipPartsTypePacket { get; set; }
            public int[] EquipItemMasterIdPacket { get; set; }

            public ReadOnlyCollection<IEquipSimpleData> GetEquipData()
            {
                // Pairs the arrays again on every call and returns a new list each time.
                return CreateEquipData(this);
            }
        }

        /// <summary>
        /// One entry per index of the shorter array; missing arrays give an empty list.
        /// </summary>
        public static ReadOnlyCollection<IEquipSimpleData> CreateEquipData(IAnyoneEquipPacket _packet)
        {
            var list = new List<IEquipSimpleData>();
            // A null _packet throws NullReferenceException here, while a null array on either side
            // yields an empty list.
            if (_packet.EquipPartsTypePacket != null && _packet.EquipItemMasterIdPacket != null)
            {
                // For example, three parts types and two item ids give two pairs, and the third
                // parts type is dropped.
                int count = System.Math.Min(_packet.EquipPartsTypePacket.Length, _packet.EquipItemMasterIdPacket.Length);
                for (int i = 0; i < count; i++)
                {
                    list.Add(new EquipSimpleData(_packet.EquipPartsTypePacket[i], _packet.EquipItemMasterIdPacket[i]));
                }
            }
            return list.AsReadOnly();
        }

        public static IAnyoneEquipPacket CreatePacket(IEnumerable<IEquipSimpleData> _equips)
        {
            // Both lists grow in the same loop, so the arrays always have equal length; an empty
            // sequence gives two empty arrays.
            var parts_types = new List<EquipPartsType>();
            var item_master_ids = new List<int>();
            foreach (var equip in _equips)
            {
                parts_types.Add(equip.PartsType);
                item_master_ids.Add(equip.ItemMasterId);
            }
            return new AnyoneEquipPacket()
            {
                EquipPartsTypePacket = parts_types.ToArray(),
                EquipItemMasterIdPacket = item_master_ids.ToArray(),
            };
        }
    }
}
