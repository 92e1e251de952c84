/*
 * Asks to use an item, identified either by its master id or by its 64-bit unique id, together
 * with the field object of the user. The two typed constructors each set one id and zero the
 * other, and UseItemMasterID tells a receiver which one was filled. SetValue requires all three
 * keys, and the object id travels as its int Value.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using GameModel = Geo.Common;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize]
    public class UseItemReq : RequestPacketBase
    {
        /// <summary>
        /// Implicit values give keys 0, 1 and 2, and MAX is 3, one past the last key.
        /// </summary>
        protected enum ParameterCode : byte
        {
            ItemMasterID,
            ItemUniqueID,
            UserObjectId,
            MAX,
        }

        //---
        //Public
        //---

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            ItemMasterID = (int)parameters[(byte)ParameterCode.ItemMasterID];
            ItemUniqueID = (long)parameters[(byte)ParameterCode.ItemUniqueID];
            // The user id arrives as a plain int and is wrapped in a new FieldObjectId. A missing
            // key throws KeyNotFoundException.
            UserObjectId = new GameModel.FieldObjectId((int)parameters[(byte)ParameterCode.UserObjectId]);
            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();

            parameters[(byte)ParameterCode.ItemMasterID] = ItemMasterID;
            parameters[(byte)ParameterCode.ItemUniqueID] = ItemUniqueID;
            parameters[(byte)ParameterCode.UserObjectId] = UserObjectId.Value;
            return parameters;
        }

        public override PacketCode.RequestCode PacketCode
        {
            get { return Geo.Common.PacketCode.RequestCode.UseItem; }
        }

        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.ItemMasterID, IsOptional = false)]
        public int ItemMasterID { get; set; }

        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.ItemUniqueID)]
        public Int64 ItemUniqueID { get; set; }
        /// <summary>
        /// True only for a positive master id. For example, new UseItemReq(12) gives true, while
        /// new UseItemReq(900000000000L) leaves the master id at 0 and gives false.
        /// </summary>
        public bool UseItemMasterID
        {
            get
            {
                return ItemMasterID > 0;
            }
        }

        [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.UserObjectId)]
        public GameModel.FieldObjectId UserObjectId { get; set; }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public UseItemReq()
            : base()
        {
        }

        public UseItemReq(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }

        /// <summary>
        /// An int argument binds to this overload and a long one to the next, so a literal such as
        /// 5 picks the master id form. Neither typed constructor sets UserObjectId.
        /// </summary>
        public UseItemReq(Int32 _target_item_master_id)
        {
            this.ItemMasterID = _target_item_master_id;
            this.ItemUniqueID = 0;
        }

        public UseItemReq(Int64 _target_item_unique_id)
        {
            this.ItemUniqueID = _target_item_unique_id;
            this.ItemMasterID = 0;
        }
    }
}
