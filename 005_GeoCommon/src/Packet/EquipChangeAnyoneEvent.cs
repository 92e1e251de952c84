/*
 * Announces another player's equipment change, made of the owner's player id, the equipment as two
 * parallel arrays, and an abyss factor id and level. The list constructor gives the equipment
 * collection to IAnyoneEquipPacketUtility.CreatePacket and keeps the two arrays it returns.
 * GetEquipData hands this object back to the same utility's CreateEquipData to rebuild the
 * collection. GetPacket writes five entries keyed by ParameterCode values, and SetValue reads the
 * same five by direct cast, so the enum, the PacketParameter codes and both methods must agree.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>他者の装備換装通知</summary>
    [PacketAutoSerialize]
    public class EquipChangeAnyoneEvent
        : EventPacketBase
        , IAnyoneEquipPacket
        , IAnyoneEquipData
        , IAbyssFactorPacket
    {
        public override EventCode PacketCode { get { return EventCode.EquipChangeAnyone; } }

        /// <summary>
        /// These values are the byte keys of the dictionary form, so changing one changes the wire
        /// layout for GetPacket, SetValue and the attribute codes at once.
        /// </summary>
        private enum ParameterCode : int
        {
             OwnerPlayerId = 0
            ,ItemMasterId = 1
            ,EquipPartsParam = 2   // 使用部位 : EquipPartsType
            ,EquipItemMasterParam = 3 // 装備アイテムMasterID
            ,AbyssDriveId = 4      // カオスドライブ
            ,AbyssDriveLevel = 5   // カオスドライブ強化レベル
        }

        /// <summary>自分自身のプレイヤーID</summary>
        [PacketParameter(Code = (byte)ParameterCode.OwnerPlayerId)]
        public int OwnerPlayerId { get; set; }

        /// <summary>装備部位一覧</summary>
        [PacketParameter(Code = (byte)ParameterCode.EquipPartsParam)]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public GameParameter.EquipPartsType[] EquipPartsTypePacket { get; set; }

        /// <summary>装備アイテムMasterId一覧</summary>
        /// <remarks>全fieldはEquipPartsTypeに対応</remarks>
        [PacketParameter(Code = (byte)ParameterCode.EquipItemMasterParam)]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public int[] EquipItemMasterIdPacket { get; set; }

        /// <summary>カオスドライブId</summary>
        [PacketParameter(Code = (byte)ParameterCode.AbyssDriveId)]
        public int AbyssFactorId { get; set; }

        /// <summary>カオスドライブレベル</summary>
        [PacketParameter(Code = (byte)ParameterCode.AbyssDriveLevel)]
        public int AbyssFactorLevel { get; set; }

        /// <summary>
        /// Rebuilds the equipment list from the two parallel arrays through the shared utility,
        /// which reverses the conversion done in the list constructor.
        /// </summary>
        public ReadOnlyCollection<IEquipSimpleData> GetEquipData()
        {
            return IAnyoneEquipPacketUtility.CreateEquipData( this );
        }

        public EquipChangeAnyoneEvent()
            : base()
        {
        }

        public EquipChangeAnyoneEvent( Dictionary<byte, object> _parameters )
            : base( _parameters )
        {
        }

        public EquipChangeAnyoneEvent(
              int _owner_player_id
            , ReadOnlyCollection< IEquipSimpleData > _equips
            , int _abyssDriveId
            , int _abyssDriveLevel
            )
            : base()
        {
            this.OwnerPlayerId   = _owner_player_id;
            // The utility turns the collection into an intermediate packet, and only its two
            // arrays are kept; the remark on EquipItemMasterIdPacket says each entry lines up with
            // the same index in EquipPartsTypePacket.
            IAnyoneEquipPacket bufPak = IAnyoneEquipPacketUtility.CreatePacket( _equips );
            this.EquipPartsTypePacket   = bufPak.EquipPartsTypePacket;
            this.EquipItemMasterIdPacket = bufPak.EquipItemMasterIdPacket;
            this.AbyssFactorId    = _abyssDriveId;
            this.AbyssFactorLevel = _abyssDriveLevel;
        }

        /// <summary>
        /// Every entry is read by indexer and direct cast, so a missing key or a wrongly typed
        /// value throws instead of making this return false.
        /// </summary>
        public override bool SetValue( Dictionary<byte, object> parameters )
        {
            this.OwnerPlayerId   = (int)parameters[ (byte)ParameterCode.OwnerPlayerId ];
            // The arrays are cast whole, so the stored objects must already be an EquipPartsType[]
            // and an int[] and not some other collection.
            this.EquipPartsTypePacket   = (GameParameter.EquipPartsType[])parameters[(byte)ParameterCode.EquipPartsParam ];
            this.EquipItemMasterIdPacket = (int[])parameters[ (byte)ParameterCode.EquipItemMasterParam ];
            this.AbyssFactorId    = (int)parameters[ (byte)ParameterCode.AbyssDriveId    ];
            this.AbyssFactorLevel = (int)parameters[ (byte)ParameterCode.AbyssDriveLevel ];
            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> packet = new Dictionary<byte, object>();
            
            // Arrays go into the dictionary by reference, so later changes to EquipPartsTypePacket
            // or EquipItemMasterIdPacket show through in a packet already built.
            packet [ (byte)ParameterCode.OwnerPlayerId ]       = this.OwnerPlayerId;
            packet [ (byte)ParameterCode.EquipPartsParam ]     = this.EquipPartsTypePacket;
            packet [ (byte)ParameterCode.EquipItemMasterParam ]= this.EquipItemMasterIdPacket;
            packet [ (byte)ParameterCode.AbyssDriveId ]        = this.AbyssFactorId;
            packet [ (byte)ParameterCode.AbyssDriveLevel ]     = this.AbyssFactorLevel;
            
            return packet;
        }
    }

}
