/*
 * Describes a nearby player who is re-sent to a client: object id, looks, equipment arrays, HP,
 * position and Y rotation, arms mode, abyss factor, level, link aid remaining time, field id and
 * buffs. The parameterless constructor marks HP as -1 and the position as three float.MinValue
 * entries, and IsValidPosition, the PositionX/Y/Z accessors and IsDeadState read those markers.
 * The full constructor gathers its values from a transform and an IAnyoneEquipData source.
 * SetValue and GetPacket map the properties to LocalParamCode byte keys and nest Looks and Buffs
 * as dictionaries of their own. SetValue reads optional entries only when they are present.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Garnorex.Photon.Packet;
using Geo.Common.Packet.Utility;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>
    /// 再入場通知(近くにいたプレイヤーの再送通知).
    /// 情報をすべてGSで保持しているプレイヤー情報と同じ.
    /// </summary>
	//!< EV_FIELD_ENTRANT_OTHERの後継.
    [PacketAutoSerialize]
    public class FieldEntrantOtherEvent
        : EventPacketBase
        , IAnyoneEquipPacket
        , IAnyoneEquipData
        , IPopObjectPacket
    {
        /// <summary>処理区分別イベントコード</summary>
        public override EventCode PacketCode { get { return EventCode.FieldEntrantRenew; } }
        #region IPopObjectPacket メンバ

        /// <summary>
        /// Sentinel for an unset coordinate; because it is float.MinValue rather than NaN, the
        /// plain != comparison in IsValidPosition can detect it.
        /// </summary>
        private const float InvalidPosValue = float.MinValue;
        /// <summary>
        /// Marks HP as not yet set; being negative, it also makes IsDeadState report true until a
        /// real HP is assigned.
        /// </summary>
        private const int HP_IS_UNINITIALIZED = -1;

         /// <summary>
        /// パケット領域内のフィールドパラメーターの型.Subでは本クラスを利用する
        /// </summary>
        private enum LocalParamCode : byte
        {
            //IPopObjectPacket
            ObjectId = 0,
            /// <summary>
            /// The members take implicit values counting up from ObjectId = 0, so Looks is 1, Hp is
            /// 4, PlayerLevel is 10 and Buffs is 13; inserting or reordering a member shifts every
            /// later key on the wire.
            /// </summary>
            Looks,
            EquipPartsParam,
            EquipItemMasterParam,
            Hp,
            Position,
            RotateYDeg,
            ArmsMode,
            AbyssDriveId,
            AbyssDriveLevel,
            //以下FIELD_ENTRANTイベント(FieldEntrantEvent)では使用しない	
            PlayerLevel,
            LinkAidRemainMSec,
            FieldId,
            Buffs
        }
        /// <summary>プレイヤーオブジェクトID</summary>
        [PacketParameter(Code = (byte)LocalParamCode.ObjectId, IsOptional = false)]
        public FieldObjectId ObjectId { get; set; }

        /// <summary>
        /// Travels as a nested dictionary: GetPacket stores Looks.GetPacket() under key 1, and
        /// SetValue wraps that dictionary in a new PlayerLooksPacketParameter.
        /// </summary>
        [PacketParameter(Code = (byte)LocalParamCode.Looks, IsOptional = false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PlayerLooksPacketParameter Looks { get; set; }

        /// <summary>使用装備部位一覧</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [PacketParameter(Code = (byte)LocalParamCode.EquipPartsParam, IsOptional = true)]
        public GameParameter.EquipPartsType[] EquipPartsTypePacket { get; set; } 

        /// <summary>装備品一覧</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [PacketParameter(Code = (byte)LocalParamCode.EquipItemMasterParam, IsOptional = true)]
        public int[] EquipItemMasterIdPacket { get; set; }


        /// <summary>ヒットポイント</summary>
        [PacketParameter(Code = (byte)LocalParamCode.Hp, IsOptional = false) ]
        public int Hp { get; set; }     // IPopObjectPacket

        /// <summary>座標(x,y,z)※Int不可</summary>
        /// <remarks>座標データ未設定時は、float[ 3 ] { MinValue, MinValue, MinValue};</remarks>
        [PacketParameter(Code = (byte)LocalParamCode.Position, IsOptional = false) ]
        public float[] Position { get; set; }

        /// <summary>回転角度(degree)</summary>
        [PacketParameter(Code = (byte)LocalParamCode.RotateYDeg, IsOptional = false) ]
        public float RotateYDegree { get; set; }

        /// <summary>モード</summary>
        [PacketParameter(Code = (byte)LocalParamCode.ArmsMode, IsOptional = true) ]
        public GameParameter.ArmsModeType ArmsMode { get; set; }

        /// <summary>カオスドライブId</summary>
        [PacketParameter(Code = (byte)LocalParamCode.AbyssDriveId)]
        public int AbyssFactorId { get; set; }

        /// <summary>カオスドライブレベル</summary>
        [PacketParameter(Code = (byte)LocalParamCode.AbyssDriveLevel)]
        public int AbyssFactorLevel { get; set; }

        /// <summary>プレイヤーレベル</summary>
        [PacketParameter(Code = (byte)LocalParamCode.PlayerLevel, IsOptional = true) ]
        public int PlayerLevel { get; set; }

        /// <summary>ライン救援状態残り時間(ミリ秒)</summary>
        [PacketParameter(Code = (byte)LocalParamCode.LinkAidRemainMSec, IsOptional = true) ]
        public int LinkAidRemainMSec { get; set; }

        /// <summary>フィールドID</summary>
        [PacketParameter(Code = (byte)LocalParamCode.FieldId, IsOptional = true) ]
        public FieldId FieldId { get; set; }

        /// <summary>プレイヤーID</summary>
        public int PlayerId { get { return ObjectId.toPlayerId; } }

        /// <summary>
        /// Optional nested event: GetPacket writes it only when it is not null, and SetValue
        /// rebuilds it only when key 13 is present.
        /// </summary>
        [PacketParameter(Code = (byte)LocalParamCode.Buffs, IsOptional = true) ]
        public BuffEvent Buffs { get; set; }

        /// <summary>位置情報が設定されているかのフラグ</summary>
        public bool IsValidPosition
        {
            get
            {
                // The position counts as set only when all three components differ from the
                // sentinel, so {10, MinValue, 3} counts as unset; Position[0] to [2] are indexed
                // directly, so the array must have at least three elements here.
                return (InvalidPosValue != Position[0])
                  && (InvalidPosValue != Position[1])
                  && (InvalidPosValue != Position[2]);
            }
        }

        /// <summary>位置 x</summary>
        public float PositionX
        {
            get{
                // All three accessors go through get_position_index, so each returns 0 while the
                // position is unset.
                return get_position_index(0);
            }
        }

        /// <summary>位置 y</summary>
        public float PositionY
        {
            get{
                return get_position_index(1);
            }
        }

        /// <summary>位置 z</summary>
        public float PositionZ
        {
            get{
                return get_position_index(2);
            }
        }

        /// <summary>死亡フラグOnです</summary>
        public bool IsDeadState { get { return (Hp <= 0); } }
        #endregion
         //EventPacketBase
        /// <summary>
        /// ハッシュ値からセットする.サーバー向け
        /// </summary>
        /// <param name="parameters">ハッシュ値</param>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Required entries are read by indexer and direct cast, so a dictionary missing
            // ObjectId, Looks, Hp, Position, RotateYDeg or either abyss key throws instead of
            // returning false; ObjectId arrives as a plain int and is wrapped again here.
            this.ObjectId                  = new FieldObjectId((int)parameters[(byte)LocalParamCode.ObjectId]);
            this.Looks                     = new PlayerLooksPacketParameter((Dictionary<byte, object>)parameters[(byte)LocalParamCode.Looks]);
						
			// Optional entries are guarded with ContainsKey; when one is absent, its property
			// keeps whatever value it held before this call.
			if( parameters.ContainsKey( (byte)LocalParamCode.EquipPartsParam )){
                this.EquipPartsTypePacket = (GameParameter.EquipPartsType[])parameters[ (byte)LocalParamCode.EquipPartsParam];
            }
            if (parameters.ContainsKey((byte)LocalParamCode.EquipItemMasterParam))
            {
                this.EquipItemMasterIdPacket = (int[])parameters[(byte)LocalParamCode.EquipItemMasterParam];
            }
			
            this.Hp            = (int)parameters[(byte)LocalParamCode.Hp];
            // The position array is taken by reference, and its length is not checked here.
            this.Position      = (float[])parameters[ (byte)LocalParamCode.Position ];
            this.RotateYDegree = (float)parameters[(byte)LocalParamCode.RotateYDeg];

            if( parameters.ContainsKey( (byte)LocalParamCode.ArmsMode ) ){
                this.ArmsMode = (GameParameter.ArmsModeType)parameters[ (byte)LocalParamCode.ArmsMode ];
            }

            this.AbyssFactorId    = (int)parameters[ (byte)LocalParamCode.AbyssDriveId    ];
            this.AbyssFactorLevel = (int)parameters[ (byte)LocalParamCode.AbyssDriveLevel ];
            
            if (parameters.ContainsKey((byte)LocalParamCode.PlayerLevel))
            {
                this.PlayerLevel = (int)parameters[(byte)LocalParamCode.PlayerLevel];
            }

            if (parameters.ContainsKey((byte)LocalParamCode.LinkAidRemainMSec)) {
                this.LinkAidRemainMSec = (int)parameters[(byte)LocalParamCode.LinkAidRemainMSec];
            }

            if (parameters.ContainsKey((byte)LocalParamCode.FieldId)) {
                // FieldId travels as its int Value and is wrapped again here, the same way
                // ObjectId is handled.
                this.FieldId = new FieldId((int)parameters[(byte)LocalParamCode.FieldId]);
            }

            if (parameters.ContainsKey((byte)LocalParamCode.Buffs)) {
                // The nested buffs dictionary is turned back into an event through BuffEvent's
                // dictionary constructor.
                this.Buffs = new BuffEvent((Dictionary<byte, object>)parameters[(byte)LocalParamCode.Buffs]);
            }

            return true;
        }

        /// <summary>
        /// ハッシュ値を取得する.サーバー向け
        /// </summary>
        /// <returns>ハッシュ値</returns>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> packet = new Dictionary<byte, object>();
            
            // ObjectId is stored as its Value and Looks as its own dictionary, which are the forms
            // SetValue unwraps.
            packet [ (byte)LocalParamCode.ObjectId ]     = this.ObjectId.Value;
            packet [ (byte)LocalParamCode.Looks ]        = this.Looks.GetPacket();
            
            // The equipment arrays are left out when null, and SetValue copes with that through
            // ContainsKey.
            if (null != EquipPartsTypePacket)            {
                packet[(byte)LocalParamCode.EquipPartsParam] = this.EquipPartsTypePacket;
            }

            if (null != EquipItemMasterIdPacket)            {
                packet[(byte)LocalParamCode.EquipItemMasterParam] = this.EquipItemMasterIdPacket;
            }
            
            packet [ (byte)LocalParamCode.Hp ]           = this.Hp;
            packet [ (byte)LocalParamCode.Position ]     = this.Position;
            packet [ (byte)LocalParamCode.RotateYDeg ]   = this.RotateYDegree;
            // ArmsMode, PlayerLevel, LinkAidRemainMSec and FieldId are written on every call,
            // unlike the equipment arrays and Buffs, so any packet built here carries keys 7 and
            // 10 to 12.
            packet [ (byte)LocalParamCode.ArmsMode ]   = this.ArmsMode;
            packet [ (byte)LocalParamCode.AbyssDriveId ]          = this.AbyssFactorId;
            packet [ (byte)LocalParamCode.AbyssDriveLevel ]       = this.AbyssFactorLevel;
            packet [ (byte)LocalParamCode.PlayerLevel ]              = this.PlayerLevel;
            packet [ (byte)LocalParamCode.LinkAidRemainMSec ]        = this.LinkAidRemainMSec;
            packet [ (byte)LocalParamCode.FieldId ]        	         = this.FieldId.Value;

            if (null != Buffs) {
                packet[(byte)LocalParamCode.Buffs] = Buffs.GetPacket();
            }

            return packet;
        }

        /// <summary>自分の装備品情報を取得する</summary>
        public ReadOnlyCollection<IEquipSimpleData> GetEquipData()
        {
            // Rebuilds the equipment list from the two parallel arrays through the shared utility.
            return IAnyoneEquipPacketUtility.CreateEquipData( this );
        }

        /// <summary>コンストラクタ</summary>
        public FieldEntrantOtherEvent()
            : base()
        {
            // These defaults make a packet that is never filled in read as uninitialized:
            // IsValidPosition is false, the Position accessors return 0 and IsDeadState is true.
            Hp            = HP_IS_UNINITIALIZED;
            Position      = new float[] { InvalidPosValue , InvalidPosValue , InvalidPosValue };
            RotateYDegree = 0f;
        }

        /// <summary>コンストラクタ</summary>
        public FieldEntrantOtherEvent
        (
            FieldObjectId                 _objectId,
            PlayerLooksPacketParameter _looks,
            IAnyoneEquipData _equip,
            int _hp,
            ITransform transform,
            GameParameter.ArmsModeType _arms_mode,
            int _abyssDriveId,
            int _abyssDriveLevel,
            int _player_level,
            int _link_aid_remain_millisecond,
            FieldId _field_id,
            BuffEvent buffs
        )
            : base()
        {
            this.ObjectId = _objectId;
            this.Looks    = _looks;
            this.Hp       = _hp;
            // Position comes from the transform as a float array, and only the Y angle of the
            // rotation is kept, in degrees.
            this.Position = transform.Position.GetFloats();
            this.RotateYDegree = transform.Rotate.Y;
            this.ArmsMode = _arms_mode;

            // The equipment makes a round trip through the collection form: the source's
            // GetEquipData list goes to CreatePacket, and only the two arrays it produces are
            // kept.
            IAnyoneEquipPacket bufPak = IAnyoneEquipPacketUtility.CreatePacket( _equip.GetEquipData() );
            this.EquipPartsTypePacket   = bufPak.EquipPartsTypePacket;
            this.EquipItemMasterIdPacket = bufPak.EquipItemMasterIdPacket;
            
            this.AbyssFactorId    = _abyssDriveId;
            this.AbyssFactorLevel = _abyssDriveLevel;
            

            this.PlayerLevel = _player_level;
            this.LinkAidRemainMSec = _link_aid_remain_millisecond;

            this.FieldId = _field_id;

            // Buffs may be null here; GetPacket then leaves key 13 out of the dictionary.
            this.Buffs = buffs;
        }

        /// <summary>
        /// コンストラクタ
        /// 通信用コンストラクタ.
        /// </summary>
        /// <param name="_parameters">ハッシュ値</param>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public FieldEntrantOtherEvent(Dictionary<byte, object> _parameters) : base(_parameters) { }

        private float get_position_index(int _index)
        {
            // Returns 0 when any component is the sentinel or the array is shorter than three;
            // otherwise indexes 0, 1 and 2 give x, y and z.
            if (!IsValidPosition) { return 0f; }
            else if (Position.Length < 3) {return 0f; }

            return Position[_index];
        }

        /// <summary>イベント詳細文字列</summary>
        public string dbgString
        {
            get
            {
                return "";
            }
        }
    }
    
}
