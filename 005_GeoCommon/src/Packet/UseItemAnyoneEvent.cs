/*
 * Announces that an item was used, naming the item's master id and the field object that used it.
 * The object id is sent as its plain int Value and rebuilt with new FieldObjectId(int) when read,
 * so only the number crosses the wire. SetValue requires both keys and throws KeyNotFoundException
 * if either is missing.
 */
using System.ComponentModel;
using System.Collections.Generic;
using GameModel = Geo.Common;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize]
    public sealed class UseItemAnyoneEvent : EventPacketBase
    {
        /// <summary>
        /// The members have implicit values, so ItemMasterId is key 0 and UserObjectId is key 1.
        /// Reordering them swaps the keys on the wire.
        /// </summary>
        private enum ParameterCode : byte
        {
            ItemMasterId,
            UserObjectId,
        }

        //---
        //Public
        //---

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            ItemMasterId = (int)parameters[(byte)ParameterCode.ItemMasterId];
            // The stored value must be a boxed int, because it is unboxed before being wrapped in
            // a new FieldObjectId.
            UserObjectId = new GameModel.FieldObjectId((int)parameters[(byte)ParameterCode.UserObjectId]);
            
            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();

            parameters[(byte)ParameterCode.ItemMasterId] = ItemMasterId;
            parameters[(byte)ParameterCode.UserObjectId] = UserObjectId.Value;
            
            return parameters;
        }

        public override PacketCode.EventCode PacketCode
        {
            get { return Geo.Common.PacketCode.EventCode.UseItem; }
        }

        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.ItemMasterId, IsOptional = false)]
        public int ItemMasterId { get; set; }

        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.UserObjectId, IsOptional = false)]
        public GameModel.FieldObjectId UserObjectId { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public UseItemAnyoneEvent()
            : base()
        {
        }

        public UseItemAnyoneEvent(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }

        /// <summary>
        /// The arguments take the object id first and the master id second, the reverse of the key
        /// order.
        /// </summary>
        public UseItemAnyoneEvent(GameModel.FieldObjectId _userObjectId, int _item_master_id)
        {
            this.ItemMasterId = _item_master_id;
            this.UserObjectId = _userObjectId;
        }
    }
}
