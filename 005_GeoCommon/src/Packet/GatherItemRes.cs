/*
 * Builds and reads the reply to a gather request: a result, a gather point id, and a list of item
 * id and amount pairs, with each pair packed as its own byte-keyed dictionary. On the sending
 * side, AddGatherItem appends encoded pairs to a private list, and GetPacket first copies that
 * list into the itemMasterIdAndAmounts array before writing it out. On the receiving side,
 * SetValue fills the array directly and GetGatherItem decodes one entry by index. MAX_GATHER_ITEM
 * and GetGatherItem look only at the array, so added items are not visible to them until GetPacket
 * has run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

using Geo.Common.GameParameter;
using ResponseCode = Geo.Common.PacketCode.ResponseCode;


namespace Geo.Common.Packet
{
    [PacketAutoSerialize]
    public class GatherItemRes : ResponsePacketBase
    {
        private enum ParameterCode : byte
        {
            Result,
            GatherPointID,
            ItemMasterIdAndAmounts,
        }

        /// <summary>
        /// Keys inside each pair dictionary: ItemMasterId is 0 and Amount is 1.
        /// </summary>
        private enum ItemMasterIdAndAmounParamsCode : byte
        {
            ItemMasterId,
            Amount,
        }

        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.Result)]
        public RequestResult Result { get; set; }

        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.GatherPointID)]
        public int gatherPointID { get; set; }

        /// <summary>
        /// Staging list that AddGatherItem writes to. Only the parameterless constructor and the
        /// result constructor create it.
        /// </summary>
        List<Dictionary<byte, Object>> item_master_id_and_amount_list = null;

        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.ItemMasterIdAndAmounts, IsOptional = false), EditorBrowsable(EditorBrowsableState.Never)]
        public Dictionary<byte, Object>[] itemMasterIdAndAmounts { get; set; }

        /// <summary>
        /// Counts the array, not the staging list, and returns 0 while the array is null.
        /// </summary>
        public int MAX_GATHER_ITEM { get { if (null == this.itemMasterIdAndAmounts) { return 0; } return this.itemMasterIdAndAmounts.Length; } }

        /// <summary>
        ///     採取できるアイテムを追加する
        /// </summary>
        public void AddGatherItem(int _drop_item_master_ids, ushort _amount)
        {
            ItemMasterIDAndAmount id_and_amount = new ItemMasterIDAndAmount(_drop_item_master_ids, _amount);
            this.item_master_id_and_amount_list.Add(id_and_amount.GetPacket());
        }

        public bool GetGatherItem(int _index, out int _item_master_id, out ushort _amount)
        {
            // An out-of-range index sets both outputs to 0 and returns false instead of throwing.
            if (_index < 0 || _index >= this.MAX_GATHER_ITEM)
            {
                _item_master_id = 0;
                _amount = 0;
                return false;
            }

            Dictionary<byte, Object> id_and_amount_pak = this.itemMasterIdAndAmounts[_index];
            ItemMasterIDAndAmount id_and_amount = new ItemMasterIDAndAmount(id_and_amount_pak);
            _item_master_id = id_and_amount.itemMasterID;
            _amount = id_and_amount.Amount;
            return true;
        }

        public override ResponseCode PacketCode
        {
            get { return ResponseCode.GatherItem; }
        }

        private class ItemMasterIDAndAmount
        {
            public int itemMasterID { get; set; }
            public ushort Amount { get; set; }

            public ItemMasterIDAndAmount(int _item_master_id, ushort _amount)
            {
                this.itemMasterID = _item_master_id;
                this.Amount = _amount;
            }

            /// <summary>
            /// Both fields start at 0, so a null dictionary or a missing key yields zeros.
            /// </summary>
            public ItemMasterIDAndAmount(Dictionary<byte, Object> _pak)
            {
                this.itemMasterID = 0;
                this.Amount = 0;

                if (null == _pak)
                {
                    return;
                }

                if (_pak.ContainsKey((byte)ItemMasterIdAndAmounParamsCode.ItemMasterId))
                {
                    this.itemMasterID = (int)_pak[(byte)ItemMasterIdAndAmounParamsCode.ItemMasterId];
                }

                if (_pak.ContainsKey((byte)ItemMasterIdAndAmounParamsCode.Amount))
                {
                    // Amount travels as the byte array produced by BitConverter.GetBytes. ToUInt16
                    // reads its first two bytes back in the same machine byte order.
                    this.Amount = BitConverter.ToUInt16((byte[])_pak[(byte)ItemMasterIdAndAmounParamsCode.Amount], 0);
                }
            }

            public Dictionary<byte, Object> GetPacket()
            {
                Dictionary<byte, Object> param = new Dictionary<byte, Object>();
                param[(byte)ItemMasterIdAndAmounParamsCode.ItemMasterId] = this.itemMasterID;
                // Example: an Amount of 300 is 0x012C. On a little-endian machine it is sent as
                // {0x2C, 0x01}, and the dictionary constructor above decodes it back to 300.
                param[(byte)ItemMasterIdAndAmounParamsCode.Amount] = BitConverter.GetBytes(this.Amount);
                return param;
            }
        }

        public GatherItemRes()
        {
            this.item_master_id_and_amount_list = new List<Dictionary<byte, object>>();
        }

        public GatherItemRes(Dictionary<byte, object> parameter)
            : base(parameter)
        {
        }

        public GatherItemRes(RequestResult _result)
        {
            this.Result = _result;
            this.item_master_id_and_amount_list = new List<Dictionary<byte, object>>();
        }

        /// <summary>
        /// Snapshots the staging list into the array. Items added after this call are only sent by
        /// a later GetPacket.
        /// </summary>
        private void OnBeginGetPacket()
        {
            this.itemMasterIdAndAmounts = this.item_master_id_and_amount_list.ToArray();
        }


        /// <summary>
        /// Unlike the optional fields in the other packets, all three keys must be present here.
        /// Each is read by indexer, which throws KeyNotFoundException when a key is missing.
        /// </summary>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            this.Result = (RequestResult)parameters[(byte)ParameterCode.Result];
            this.gatherPointID = (int)parameters[(byte)ParameterCode.GatherPointID];
            this.itemMasterIdAndAmounts = (Dictionary<byte, Object>[])parameters[(byte)ParameterCode.ItemMasterIdAndAmounts];
            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            this.OnBeginGetPacket();
            Dictionary<byte, Object> param = new Dictionary<byte, Object>();
            param[(byte)ParameterCode.Result] = this.Result;
            param[(byte)ParameterCode.GatherPointID] = this.gatherPointID;
            param[(byte)ParameterCode.ItemMasterIdAndAmounts] = this.itemMasterIdAndAmounts;
            return param;
        }
    }
}
