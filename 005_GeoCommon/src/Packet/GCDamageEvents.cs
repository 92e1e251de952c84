/*
 * Defines two damage event packets that convert to and from byte-keyed parameter dictionaries: one
 * for an enemy hitting a player, the other for a player hitting an enemy. Each class fills its
 * properties either from a typed constructor or from SetValue, and GetPacket writes them back
 * under the keys of its private ParameterCode enum. The player event also records whether the
 * amount is damage or recovery, plus the other party's position and Y rotation taken from an
 * ITransform. Ids travel as ints and are wrapped into FieldObjectId again on the reading side.
 */
using System.ComponentModel;
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;
using Geo.Common.GameParameter;
using Geo.Common.Enemy;

namespace Geo.Common.Packet {

	/// <summary>
	/// イベント：敵がプレイヤーにダメージを与える。
	/// </summary>
    [PacketAutoSerialize]
	public class DamageToPlayerEvent : EventPacketBase {

		public override EventCode PacketCode
		{
			get {
				return EventCode.PlayersDamage;
			}
		}

		/// <summary>
		/// ダメージを与える敵の識別ID。
		/// </summary>
		[PacketParameter( Code = (byte)ParameterCode.TargetId,IsOptional=false ) ]
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable( false )]
		public int TargetFieldObjectId
		{
			get;
			set;
		}

		/// <summary>
		/// Builds a new FieldObjectId from the stored int on every read; the id can only be set
		/// through TargetFieldObjectId.
		/// </summary>
		public FieldObjectId TargetObjectId
		{
			get
			{
				return new FieldObjectId( TargetFieldObjectId );
			}
		}

        /// <summary>
        /// ダメージの種別
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.DamageType, IsOptional = true)]
        public Type DamageType { get; set; }

        /// <summary>
        /// ダメージ量。
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Damage, IsOptional = false)]
        public int Damage
        {
            get;
            set;
        }

        /// <summary>
        /// スタッガータイプ.
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.SttagerType, IsOptional = false)]
        public DamageLevel Sttager { get; set; }

        /// <summary>
        /// ガードタイプ。
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.GuardLevel, IsOptional = false)]
        public GuardLevel Guard { get; set; }

        /// <summary>
        /// 相手の座標。
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Position, IsOptional = true)]
        public float[] Postion { get; set; }

        /// <summary>
        /// 相手の向き(y軸のみ)
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.RotationY, IsOptional = true)]
        public float RotationY { get; set; }

        /// <summary>
        /// パケットコード。
        /// </summary>
        private enum ParameterCode : byte
		{
			/// <summary>
			/// Of keys 0 to 6, DamageType, Position and RotationY are the ones SetValue accepts as
			/// missing; the rest must be present.
			/// </summary>
			TargetId = 0,
			Damage = 1,
            SttagerType = 2,
            GuardLevel = 3,
            DamageType = 4,
            Position = 5,
            RotationY = 6,
		}

        /// <summary>
        /// Says whether Damage lowers or raises the target's value; the recovery constructor picks
        /// Recover and the other public constructor picks Damage.
        /// </summary>
        public enum Type : byte
        {
            Damage = 0,
            Recover = 1,
            // The same values under the names the client uses.
            DAMAGE = Damage,
            RECOVCERY = Recover,
        }

		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable( false )]
        public DamageToPlayerEvent()
        {

        }


		public DamageToPlayerEvent( Dictionary<byte, object> _parameters )
			:
			base( _parameters )
		{

		}

        /// <summary>
        /// Shared by both public constructors, it stores the transform's position as a float array
        /// and keeps only the Y component of the rotation, so no X or Z rotation is sent.
        /// </summary>
        private DamageToPlayerEvent(
            FieldObjectId _objectId,
            int _damage,
            Type damageType,
            DamageLevel _sttager,
            GuardLevel _guard,
            ITransform transform)
        {
            this.TargetFieldObjectId = _objectId.Value;
            this.Damage = _damage;
            this.Sttager = _sttager;
            this.Guard = _guard;
            this.DamageType = damageType;
            this.Postion = transform.Position.ToFloats();
            this.RotationY = transform.Rotate.Y;
        }

        /// <summary>
        /// イベント：敵がプレイヤーにダメージを与える。
        /// </summary>
        public DamageToPlayerEvent(FieldObjectId _objectId, int _damage, DamageLevel _sttager, GuardLevel _guard, ITransform transform)
            :
            this(_objectId, _damage, Type.Damage, _sttager, _guard, transform)
        {
        }

        /// <summary>
        /// Recovery form: the amount goes into Damage with Type.Recover, and stagger and guard are
        /// fixed at LV0.
        /// </summary>
        public DamageToPlayerEvent(FieldObjectId _objectId, int _recover_damage, ITransform transform)
            :
            this(_objectId, _recover_damage, Type.Recover, DamageLevel.LV0, GuardLevel.LV0, transform)
        {
        }

        public override bool SetValue( Dictionary<byte, object> parameters )
		{
            // TargetId, Damage, SttagerType and GuardLevel are indexed directly, so a missing key
            // throws KeyNotFoundException. The other three keep their current values when absent,
            // which for a default-constructed event means Type.Damage, a null position and zero
            // rotation.
            this.TargetFieldObjectId = (int)parameters[(byte)ParameterCode.TargetId];
            if (parameters.ContainsKey((byte)ParameterCode.DamageType)) { this.DamageType = (Type)parameters[(byte)ParameterCode.DamageType]; }
            this.Damage = (int)parameters[(byte)ParameterCode.Damage];
            this.Sttager = (DamageLevel)parameters[(byte)ParameterCode.SttagerType];
            this.Guard = (GuardLevel)parameters[(byte)ParameterCode.GuardLevel];
            if (parameters.ContainsKey((byte)ParameterCode.Position)) { this.Postion = (float[])parameters[(byte)ParameterCode.Position]; }
            if (parameters.ContainsKey((byte)ParameterCode.RotationY)) { this.RotationY = (float)parameters[(byte)ParameterCode.RotationY]; }

            return true;
		}

		public override Dictionary<byte, object> GetPacket()
		{
			var _parameters = new Dictionary<byte,object>();
			_parameters[ (byte)ParameterCode.TargetId] = this.TargetFieldObjectId;
            // DamageType and RotationY are always written, but Position is skipped when null, and
            // in that case SetValue leaves Postion unchanged on the reading side.
            _parameters[ (byte)ParameterCode.DamageType] = this.DamageType;
            _parameters[ (byte)ParameterCode.Damage] = this.Damage;
            _parameters[ (byte)ParameterCode.SttagerType] = this.Sttager;
            _parameters[ (byte)ParameterCode.GuardLevel] = this.Guard;
            if (Postion != null)
            {
                _parameters[ (byte)ParameterCode.Position] = Postion;
            }
            _parameters[ (byte)ParameterCode.RotationY] = RotationY;
			return _parameters;
		}

	}

	
	/// <summary>
	/// イベント：プレイヤーが敵にダメージを与える
	/// </summary>
    [PacketAutoSerialize]
	public class DamageToEnemyEvent : EventPacketBase {

		public override EventCode PacketCode
		{
			get {
				return EventCode.EnemysDamage;
			}
		}

		/// <summary>
		/// ダメージを受けるオブジェクトのФID。
		/// </summary>
		[PacketParameter( Code = ( byte )ParameterCode.TargetId, IsOptional = false )]
		public FieldObjectId TargetId
		{
			get;
			set;
		}

		/// <summary>
		/// 攻撃を仕掛けたオブジェクトのФID。
		/// </summary>
		[PacketParameter( Code = ( byte )ParameterCode.AttackerId, IsOptional = false )]
		public FieldObjectId AttackerId { get; set; }

		/// <summary>
		/// ダメージ 減らす場合は マイナス
		/// </summary>
		[PacketParameter( Code = ( byte )ParameterCode.Damage, IsOptional = false )]
		public int Damage
		{
			get;
			set;
		}

		/// <summary>
		/// ダメージの与える先の部位(オプション)
		/// </summary>
		[PacketParameter( Code = ( byte )ParameterCode.PartsId, IsOptional = true )]
		public EnemyPartsId TargetPartsId
		{
			get;
			set;
		}

		/// <summary>
		/// クリティカルかどうか
		/// </summary>
		[PacketParameter( Code = ( byte )ParameterCode.IsCritical, IsOptional = false )]
		public bool IsCritical
		{
			get;
			set;
		}

		/// <summary>
		/// Unlike the player event, this enum is int-based, so each use casts it to byte for the
		/// key; the values stay 0 to 4.
		/// </summary>
		private enum ParameterCode : int
		{
			TargetId = 0,
			AttackerId = 1,
			Damage = 2,
			PartsId = 3,
			IsCritical = 4,
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable( false )]
		public DamageToEnemyEvent()
		{

		}

		public DamageToEnemyEvent( Dictionary<byte, object> _parameters )
			:
			base( _parameters )
		{

		}

		/// <summary>
		/// イベント：プレイヤーが敵にダメージを与える
		/// </summary>
		public DamageToEnemyEvent( FieldObjectId targetId, FieldObjectId attakerId, int damage, EnemyPartsId enemyPartsId, bool isCritical )
		{
			this.TargetId = targetId;
			this.AttackerId = attakerId;
			this.Damage = damage;
			this.TargetPartsId = enemyPartsId;
			this.IsCritical = isCritical;

		}

		public override bool SetValue( Dictionary<byte, object> parameters )
		{
			// Ids arrive as plain ints, matching GetPacket's use of Value, and are wrapped into
			// new FieldObjectId instances.
			this.TargetId = new FieldObjectId( ( int )parameters[ ( byte )ParameterCode.TargetId ] );
			this.AttackerId = new FieldObjectId( ( int )parameters[ ( byte )ParameterCode.AttackerId ] );
			this.Damage = ( int )parameters[ ( byte )ParameterCode.Damage ];
			// Only the part id is optional here; if any of the four other keys is missing, the
			// indexer throws KeyNotFoundException.
			if ( parameters.ContainsKey( ( byte )ParameterCode.PartsId ) ) {
				this.TargetPartsId = ( EnemyPartsId )parameters[ ( byte )ParameterCode.PartsId ];
			}
			this.IsCritical = ( bool )parameters[ ( byte )ParameterCode.IsCritical ];

			return true;
		}

		public override Dictionary<byte, object> GetPacket()
		{
			var _parameters = new Dictionary<byte, object>();
			_parameters[ ( byte )ParameterCode.TargetId ] = this.TargetId.Value;
			_parameters[ ( byte )ParameterCode.AttackerId ] = this.AttackerId.Value;
			_parameters[ ( byte )ParameterCode.Damage ] = this.Damage;
			// TargetPartsId is written even when it was never set and still holds its default
			// value, so SetValue on the reading side finds the key.
			_parameters[ ( byte )ParameterCode.PartsId ] = this.TargetPartsId;
			_parameters[ ( byte )ParameterCode.IsCritical ] = this.IsCritical;

			return _parameters;
		}
	}
}
