/*
 * Reply listing the contents of one inventory: its item entries, the inventory type and its
 * capacity. GetPacket turns each ItemPacketParameter into a nested dictionary and collects them in
 * an array. SetValue builds a new ItemPacketParameter from each nested dictionary, so the item
 * list crosses the network as an array of dictionaries. ForEach lets callers visit the items
 * without checking for a null array.
 */
using System.Collections.Generic;
using ResponseCode = Geo.Common.PacketCode.ResponseCode;
using Geo.Common.GameParameter;
using Geo.Common.Packet.Utility;
using System;


namespace Geo.Common.Packet
{
    /// <summary>
    /// インベントリリスト要求（レスポンス用パケットクラス）
    /// </summary>
    [PacketAutoSerialize]
    public class InventoryListRes : ResponsePacketBase
    {
        /// <summary>
        /// Key bytes follow declaration order: ItemParameters is 0, Type is 1 and InventoryCapacity
        /// is 2.
        /// </summary>
        private enum ParameterCode : byte
        {
            ItemParameters,
            Type,
            InventoryCapacity,
        }

        #region パケットに使用するフィールド

        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.ItemParameters, IsOptional = true)]
        public ItemPacketParameter[] ItemPacketArray { get; set; }

        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.Type, IsOptional = true)]
        public InventoryType Type { get; set; }

        [Garnorex.Photon.Packet.PacketParameter(Code=(byte)ParameterCode.InventoryCapacity,IsOptional = true)]
        public int InventoryCapacity { get; set; }
        #endregion


        /// <summary>
        /// Does nothing when ItemPacketArray is null. Otherwise it calls the action once per entry,
        /// in array order.
        /// </summary>
        public void ForEach(Action<ItemPacketParameter> _action)
        {
            if (this.ItemPacketArray == null)
                return;

            for (int i = 0; i < this.ItemPacketArray.Length; i++)
                _action(this.ItemPacketArray[i]);
        }

        #region public

        public InventoryListRes()
        {
        }

        public InventoryListRes(Dictionary<byte, object> _parameter)
            : base(_parameter)
        {
        }

        /// <param name="_item_packet_parameter_array"><see cref="ItemPacketParameter" />を入れた配列</param>
        /// <param name="_type">インベントリタイプ</param>
        /// <param name="_capacity">容量</param>
        public InventoryListRes(ItemPacketParameter[] _item_packet_parameter_array, InventoryType _type, int _capacity)
        {
            this.ItemPacketArray = _item_packet_parameter_array;
            this.Type = _type;
            this.InventoryCapacity = _capacity;
        }

        /// <summary>
        /// Each key is optional, and a missing key leaves that property at its current value.
        /// </summary>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            if (parameters.ContainsKey((byte)ParameterCode.ItemParameters))
            {
                Dictionary<byte, object>[] a = parameters[(byte)ParameterCode.ItemParameters] as Dictionary<byte, object>[];
                // Builds a fresh array of the same length, so an empty incoming array gives an
                // empty ItemPacketArray rather than null.
                ItemPacketParameter[] itemArray = new ItemPacketParameter[a.Length];
                for (int i = 0; i < a.Length; i++)
                {
                    itemArray[i] = new ItemPacketParameter(a[i]);
                }
                this.ItemPacketArray = itemArray;
            }

            if (parameters.ContainsKey((byte)ParameterCode.Type))
            {
                this.Type = (InventoryType)parameters[(byte)ParameterCode.Type];
            }

            if (parameters.ContainsKey((byte)ParameterCode.InventoryCapacity))
            {
                this.InventoryCapacity = (int)parameters[(byte)ParameterCode.InventoryCapacity];
            }

            return true; 
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();

            // A null item array leaves the key out, which SetValue reads back as no change to
            // ItemPacketArray. An empty array is sent as a zero-length array.
            if (this.ItemPacketArray != null)
            {
                Dictionary<byte, object>[] itemArray = new Dictionary<byte, object>[this.ItemPacketArray.Length];
                for (int i = 0; i < this.ItemPacketArray.Length; i++)
                {
                    itemArray[i] = this.ItemPacketArray[i].GetPacket();
                }
                parameters[(byte)ParameterCode.ItemParameters] = itemArray;
            }

            // Type and capacity are always written, so the receiver gets them even when there are
            // no items.
            parameters[(byte)ParameterCode.Type] = this.Type;

            parameters[(byte)ParameterCode.InventoryCapacity] = this.InventoryCapacity;

            return parameters;
        }
        #endregion

        public override ResponseCode PacketCode
        {
            get { return ResponseCode.InventoryList; }
        }
    }
}
