/*
 * Carries a link-aid action between host and client: which object performs it, which object
 * receives it, and a recovery rate. All three parameters are optional on read; SetValue applies
 * only the keys present and leaves the others unchanged. GetPacket always writes all three keys,
 * with ids sent as their int Value.
 */
using System.Collections.Generic;
using Geo.Common;
using Geo.Common.PacketCode;
namespace Geo.Common.Packet
{
	/// <summary>
	/// Event Host-Client
	/// 
	/// リンクエイド処理　.
	/// </summary>
	[PacketAutoSerialize]
	public class LinkAidEvent : EventPacketBase
	{
		/// <summary>
		/// Byte keys shared by SetValue and GetPacket; peers must agree on these values.
		/// </summary>
		private enum ParameterCode : byte
		{
			/// <summary>
			/// （@FieldObjectId）
			/// 
			/// リンクエイドを行うオブジェクトのフィールド上のオブジェクトID　.
			/// </summary>
			ExecutorObjectId = 0,
			
			/// <summary>
			/// （@FieldObjectId）
			/// 
			/// リンクエイド対象のオブジェクトのフィールド上のオブジェクトID　.
			/// </summary>
			TargetObjectId = 1,

			/// <summary>
			/// （float）
			/// 
			/// リンクエイドで連続した場合のHP回復速度　.
			/// </summary>
			MaxHpRecoverySec = 2,
		}
		
		/// <summary>
		/// Fixed event code that marks a packet as this type.
		/// </summary>
		public override Geo.Common.PacketCode.EventCode PacketCode { get { return Geo.Common.PacketCode.EventCode.LinkAid; } }
		
		/// <summary>
		/// （@FieldObjectId）
		/// 
		/// リンクエイドを行うオブジェクトのフィールド上のオブジェクトID　.
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.ExecutorObjectId, IsOptional = true)]
		public FieldObjectId ExecutorObjectId
		{
			set;
			get;
		}
		
		/// <summary>
		/// リンクエイド対象のオブジェクトのフィールド上のオブジェクトID　.
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.TargetObjectId, IsOptional = true)]
		public FieldObjectId TargetObjectId
		{
			set;
			get;
		}
			
		/// <summary>
		/// リンクエイドで連続した場合のHP回復速度　.
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter (Code = (byte)ParameterCode.MaxHpRecoverySec, IsOptional = true)]
		public float MaxHpRecoverySec
		{
			set;
			get;
		}

		/// <summary>
		/// コンストラクタ　.
		/// </summary>
		public LinkAidEvent()
			: base()
		{
		}
		
		/// <summary>
		/// コンストラクタ　.
		/// </summary>
		/// <param name='_parameters'>
		/// パラメータ　.
		/// </param>
		public LinkAidEvent(Dictionary<byte, object> _parameters)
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
			// Each key is applied only when present, so a partial dictionary updates just those
			// properties.
			if ( parameters.ContainsKey((byte)ParameterCode.ExecutorObjectId) ) {
				// The id must arrive as a boxed int; any other boxed type makes the unboxing cast
				// throw.
				ExecutorObjectId = new FieldObjectId((int)parameters[(byte)ParameterCode.ExecutorObjectId]);
			}
			if ( parameters.ContainsKey((byte)ParameterCode.TargetObjectId) ) {
				TargetObjectId = new FieldObjectId((int)parameters[(byte)ParameterCode.TargetObjectId]);
			}
			if ( parameters.ContainsKey((byte)ParameterCode.MaxHpRecoverySec) ) {
				// Must be a boxed float; a boxed double would fail this cast.
				MaxHpRecoverySec = (float)parameters[(byte)ParameterCode.MaxHpRecoverySec];
			}
			
			// Always reports success; bad values surface as exceptions instead.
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

			// All three keys are written even though they are optional on read, and ids go out as
			// int so SetValue's (int) cast accepts them.
			param[(byte)ParameterCode.ExecutorObjectId] = ExecutorObjectId.Value;
			param[(byte)ParameterCode.TargetObjectId] = TargetObjectId.Value;
			param[(byte)ParameterCode.MaxHpRecoverySec] = MaxHpRecoverySec;
			return param;
		}
	}
}
