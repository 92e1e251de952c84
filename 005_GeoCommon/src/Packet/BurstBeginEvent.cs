/*
 * Carries the start of a burst between host and client as a table of byte-keyed parameters.
 * Constructors fill the properties directly, SetValue fills them from a received dictionary, and
 * GetPacket writes them back under the same ParameterCode keys. On read only BurstType is
 * required; the other four keys are applied only when present, so missing ones keep their current
 * values. GetPacket always writes all five keys, with both ids written as their int Value.
 */
using System.Collections.Generic;
using Geo.Common;
using Geo.Common.PacketCode;
namespace Geo.Common.Packet
{
	/// <summary>
	/// Event Host-Client
	/// 
	/// バースト開始　.
	/// </summary>
	[PacketAutoSerialize]
	public class BurstBeginEvent : EventPacketBase
	{
		/// <summary>
		/// Byte keys for each parameter in the dictionary; SetValue and GetPacket both index with
		/// these values, so renumbering one breaks exchange with peers that still use the old key.
		/// </summary>
		private enum ParameterCode : byte
		{
			/// <summary>
			/// （BurstType）
			/// バーストタイプ
			/// </summary>
			BurstType = 0,

			/// <summary>
			/// （@FieldObjectId）
			/// 
			/// バーストを受けたオブジェクトのID（タイプが「Hit」の場合に使用）.
			/// </summary>
			PlayerId = 1,
			
			/// <summary>
			/// （@FieldObjectId）
			/// 
			/// バーストレスポンスで対象の協力キャラのフィールドID（タイプが「Hit」の場合に使用）.
			/// </summary>
			LinkPlayerId = 2,
			
			/// <summary>
			/// （int）
			/// バーストレベル　.
			/// </summary>
			BurstLevel = 3,
			
			/// <summary>
			/// （float）
			/// 寿命　.
			/// </summary>
			Lifetime = 4,
		}
			
		public override Geo.Common.PacketCode.EventCode PacketCode
		{
			get {
				// Fixed event code that marks a packet as this type.
				return Geo.Common.PacketCode.EventCode.BurstBegin;
			}
		}

		/// <summary>
		/// バーストタイプ　.
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.BurstType, IsOptional = false)]
		public byte BurstType {
			set;
			get;
		}

		/// <summary>
		/// （@FieldObjectId）
		/// 
		/// バーストを受けたオブジェクトのID（タイプが「Hit」の場合に使用）.
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.PlayerId, IsOptional = true)]
		public FieldObjectId TargetFieldObjectId
		{
			set;
			get;
		}
		
		/// <summary>
		/// バーストレスポンスで対象の協力キャラのフィールドID（タイプが「Hit」の場合に使用）.
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.LinkPlayerId, IsOptional = true)]
		public FieldObjectId FromFieldObjectId
		{
			set;
			get;
		}
		
		/// <summary>
		/// バーストレベル　.
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.BurstLevel, IsOptional = true)]
		public byte BurstLevel
		{
			set;
			get;
		}
		
		/// <summary>
		/// 寿命　.
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.Lifetime, IsOptional = true)]
		public float Lifetime
		{
			set;
			get;
		}

		/// <summary>
		/// パスショットかどうか
		/// </summary>
		public bool HitPassShot 
		{ 
			get
			{
				// True exactly when BurstLevel is 0, so events built with the single-id
				// constructor, which passes level 0, always report true here.
				return BurstLevel == 0;
			}
		}
		
		/// <summary>
		/// コンストラクタ　.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[System.ComponentModel.Browsable(false)]
		public BurstBeginEvent()
			: base()
		{
		}
			

		/// <summary>
		/// Shortcut constructor: Break type, the given target id, an invalid source id, level 0 and
		/// a lifetime of 1.0.
		/// </summary>
		public BurstBeginEvent(FieldObjectId _objectId)
			: this(Geo.Common.Packet.BurstType.Break, _objectId, FieldObjectId.InvalidFieldObjectId, 0, 1.0f)
		{
		}

		/// <summary>
		/// コンストラクタ　.
		/// </summary>
		public BurstBeginEvent(BurstType _type, FieldObjectId _targetObjectId, FieldObjectId _fromObjectId, int _burst_level, float _lifetime)
			: base()
		{
			// The enum is kept as a raw byte, which is also the type SetValue expects when
			// unboxing this key.
			this.BurstType = (byte)_type;
			this.TargetFieldObjectId = _targetObjectId;
			this.FromFieldObjectId = _fromObjectId;
			// The int level is narrowed to a byte; in the default unchecked context a level of 300
			// would be stored as 44.
			this.BurstLevel = (byte)_burst_level;
			this.Lifetime = _lifetime;
		}
		
		/// <summary>
		/// コンストラクタ　.
		/// </summary>
		/// <param name='_parameters'>
		/// パラメータ　.
		/// </param>
		public BurstBeginEvent(Dictionary<byte, object> _parameters)
			: base(_parameters)
		{
		}
		
		/// <summary>
		/// パラメータを設定　.
		/// </summary>
		/// <param name='parameters'>
		/// 設定するパラメータテーブル　.
		/// </param>
		/// <returns>
		/// true：正しいパラメータの設定　false：パラメーターの指定が異常　.
		/// </returns>
		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			// BurstType is mandatory: a missing key throws KeyNotFoundException, and the value
			// must be a boxed byte or the unboxing cast throws InvalidCastException.
			BurstType = (byte)parameters[(byte)ParameterCode.BurstType];

			if ( parameters.ContainsKey((byte)ParameterCode.PlayerId) ) {
				// The id arrives as a boxed int and is wrapped in a new FieldObjectId; the same
				// applies to LinkPlayerId below.
				TargetFieldObjectId = new FieldObjectId((int)parameters[(byte)ParameterCode.PlayerId]);
			}
			if ( parameters.ContainsKey((byte)ParameterCode.LinkPlayerId) ) {
				FromFieldObjectId = new FieldObjectId((int)parameters[(byte)ParameterCode.LinkPlayerId]);
			}
			if ( parameters.ContainsKey((byte)ParameterCode.BurstLevel) ) {
				// Must be a boxed byte; a boxed int under this key would make the cast throw.
				BurstLevel = (byte)parameters[(byte)ParameterCode.BurstLevel];
			}
			if ( parameters.ContainsKey((byte)ParameterCode.Lifetime) ) {
				Lifetime = (float)parameters[(byte)ParameterCode.Lifetime];
			}
			// Always reports success; malformed input surfaces as an exception rather than a false
			// return.
			return true;
		}

		/// <summary>
		/// 送信できるパラメータに変換　.
		/// </summary>
		/// <returns>
		/// 送信できるパラメータ　.
		/// </returns>
		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> param = new Dictionary<byte, object>();

			param[(byte)ParameterCode.BurstType] = BurstType;
			// Ids are sent as their int Value, matching the (int) unboxing in SetValue so a
			// GetPacket/SetValue round trip restores them.
			param[(byte)ParameterCode.PlayerId] = TargetFieldObjectId.Value;
			param[(byte)ParameterCode.LinkPlayerId] = FromFieldObjectId.Value;
			param[(byte)ParameterCode.BurstLevel] = BurstLevel;
			// Optional parameters are written unconditionally, so a receiver always finds all five
			// keys.
			param[(byte)ParameterCode.Lifetime] = Lifetime;
			
			return param;
		}

	}
}
