/*
 * Carries a client's request to enter a field as a byte-keyed parameter dictionary. GetPacket
 * flattens the properties into that dictionary, and SetValue copies whichever keys are present
 * back onto the properties. A request either names a field and spawn point (through
 * CreateFieldEntrantRequest or the numeric constructors) or sets RequestLastEntryField with no
 * field (through CreateLastFieldEntrantRequest), and both kinds carry an arms mode. The byte-array
 * FieldSetId parameter is only passed through: it is sent when set and decoded to a UInt16 on
 * demand.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Garnorex.Buffers;
using Garnorex.Photon.Packet;

namespace Geo.Common.Packet
{
	[PacketAutoSerialize]
	public class FieldEntrantReq : RequestPacketBase
	{
		/// <summary>
		/// Wire keys for each property. SetValue and GetPacket both index by these values cast to
		/// byte, so renumbering one changes the packet layout.
		/// </summary>
		private enum ParameterCode : byte
		{
			FieldSetId = 0, 			// フィールドセットID Obsolete
			SpawnId = 1,				// 出現位置のID
			FieldId=2,					// フィールド概念ID
			RequestLastEntryField=3,	// 前回入ったフィールドをリクエストする
			ArmsModeType=4,
		};
		
		[PacketParameter(Code = (byte)ParameterCode.FieldSetId, IsOptional = true)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[System.Obsolete("もう使いません")]
		public byte[] FieldSetIdPacket { get; set; }

		/// <summary>
		/// フィールド概念ID
		/// </summary>
		[PacketParameter(Code = (byte)ParameterCode.FieldId, IsOptional = true)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int FieldIdParameter { get; set; }

		/// <summary>
		/// 入場出現位置ID
		/// </summary>
		[PacketParameter(Code = (byte)ParameterCode.SpawnId, IsOptional = true)]
		public int SpwanId { get; set; }

		/// <summary>
		/// 前回入ったフィールドをリクエストする
		/// </summary>
		[PacketParameter(Code = (byte)ParameterCode.RequestLastEntryField, IsOptional = true)]
		public bool RequestLastEntryField { get; set; }

		/// <summary>
		/// どの武器構成でフィールドに入るようとしているか
		/// </summary>
		[PacketParameter(Code = (byte)ParameterCode.ArmsModeType, IsOptional = true)]
		public Geo.Common.GameParameter.ArmsModeType ArmsMode { get; set; }


		/// <summary>
		/// Builds a new FieldId from FieldIdParameter on every call. A request made by
		/// CreateLastFieldEntrantRequest yields the id for 0, because its field is left unset.
		/// </summary>
		public FieldId FieldId()
		{
			return new FieldId(FieldIdParameter);
		}

		[Obsolete("もう使いません")]
		public UInt16 FieldSetId
		{
			get
			{
				// Null means the parameter was never set or received, and it reads as 0. Otherwise
				// the first two bytes are read in the machine's byte order, and an array shorter
				// than two bytes makes BitConverter throw.
				if (FieldSetIdPacket == null) return 0;
				return BitConverter.ToUInt16(FieldSetIdPacket, 0);
			}
		}

		[PacketContainerCtor]
		public FieldEntrantReq() { }

		public FieldEntrantReq(Dictionary<byte, object> _parameters)
			: base(_parameters) { }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="_field_set_id"></param>
		public FieldEntrantReq( UInt16 _field_set_id, bool _requestLastEntryField = false )
		{
			// The UInt16 argument widens into the int FieldIdParameter, so 65535 is the largest id
			// this constructor can express. SpwanId is reset to 0.
			this.FieldIdParameter = _field_set_id;
			this.SpwanId = 0;
			this.RequestLastEntryField = _requestLastEntryField;
		}

		/// <summary>
		/// Chains to the two-argument constructor for the field id, then overwrites SpwanId and
		/// RequestLastEntryField, so the false passed up the chain has no effect on the result.
		/// </summary>
		public FieldEntrantReq(UInt16 _field_set_id, int _spawn_id, Geo.Common.GameParameter.ArmsModeType _arms_mode, bool _requestLastEntryField = false)
			: this(_field_set_id, false)
		{
			this.SpwanId = _spawn_id;
			this.ArmsMode = _arms_mode;
			this.RequestLastEntryField = _requestLastEntryField;
		}

		/// <summary>
		/// 前回入ったフィールドをリクエストする
		/// </summary>
		/// <returns></returns>
		public static FieldEntrantReq CreateLastFieldEntrantRequest( Geo.Common.GameParameter.ArmsModeType _arms_mode)
		{
			// Only ArmsMode and the flag are set. FieldIdParameter and SpwanId stay 0 and are
			// still written by GetPacket.
			return new FieldEntrantReq() { ArmsMode = _arms_mode, RequestLastEntryField = true };
		}

		/// <summary>
		/// フィールドに入るリクエストを生成する
		/// </summary>
		public static FieldEntrantReq CreateFieldEntrantRequest(FieldId _field_id, int _spawn_id, Geo.Common.GameParameter.ArmsModeType _arms_mode)
		{
			// Takes the raw int from FieldId.Value and clears the last-field flag explicitly.
			return new FieldEntrantReq() { FieldIdParameter = _field_id.Value, SpwanId = _spawn_id, ArmsMode = _arms_mode, RequestLastEntryField = false };
		}

		/// <summary>
		/// Each key is optional: a missing key leaves the property as it was. A present key must
		/// hold a boxed value of the cast type, or the unboxing throws InvalidCastException.
		/// </summary>
		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			if (parameters.ContainsKey((byte)ParameterCode.FieldId))
			{
				this.FieldIdParameter = (int)parameters[(byte)ParameterCode.FieldId];
			}
			if (parameters.ContainsKey((byte)ParameterCode.FieldSetId))
			{
				this.FieldSetIdPacket = (byte[])parameters[(byte)ParameterCode.FieldSetId];
			}
			if (parameters.ContainsKey((byte)ParameterCode.SpawnId))
			{
				this.SpwanId = (int)parameters[(byte)ParameterCode.SpawnId];
			}
			if (parameters.ContainsKey((byte)ParameterCode.RequestLastEntryField))
			{
				this.RequestLastEntryField = (bool)parameters[(byte)ParameterCode.RequestLastEntryField];
			}
			if (parameters.ContainsKey((byte)ParameterCode.ArmsModeType))
			{
				this.ArmsMode = (Geo.Common.GameParameter.ArmsModeType)parameters[(byte)ParameterCode.ArmsModeType];
			}
			// Always reports success, so type problems surface as exceptions rather than as false.
			return true;
		}

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> results = new Dictionary<byte, object>();
			// FieldId, SpawnId, RequestLastEntryField and ArmsModeType are always written, even at
			// their defaults. FieldSetId appears only when its byte array is non-null.
			results[(byte)ParameterCode.FieldId] = this.FieldIdParameter;
			if (this.FieldSetIdPacket != null)
			{
				results[(byte)ParameterCode.FieldSetId] = this.FieldSetIdPacket;
			}
			results[(byte)ParameterCode.SpawnId] = this.SpwanId;
			results[(byte)ParameterCode.RequestLastEntryField] = this.RequestLastEntryField;
			results[(byte)ParameterCode.ArmsModeType] = this.ArmsMode;
			return results;
		}

		public override Geo.Common.PacketCode.RequestCode PacketCode
		{
			get { return Geo.Common.PacketCode.RequestCode.FieldEntrant; }
		}
	}
}
