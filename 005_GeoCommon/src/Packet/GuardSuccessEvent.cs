using System.Collections.Generic;
using Geo.Common;
using Geo.Common.PacketCode;
namespace Geo.Common.Packet
{
	/// <summary>
	/// Event Host-Client
	/// 
	/// ガード成功　.
	/// </summary>
	[PacketAutoSerialize]
	public class GuardSuccessEvent : EventPacketBase
	{
		private enum ParameterCode : byte
		{
			/// <summary>
			/// （@FieldObjectId）
			/// 
			/// フィールド上のオブジェクトID　.
			/// </summary>
			FieldObjectId = 0,
			
			/// <summary>
			/// （bool）
			/// 
			/// ジャストガード　.
			/// </summary>
			JustGuard,
		}
		
		public override Geo.Common.PacketCode.EventCode PacketCode { get { return Geo.Common.PacketCode.EventCode.GuardSuccess; } }
		
		/// <summary>
		/// フィールド上のオブジェクトID　.
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter(Code=(byte)ParameterCode.FieldObjectId)]
		public FieldObjectId FieldObjectId
		{
			set;
			get;
		}
		
		/// <summary>
		/// ジャストガード　.
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter(Code=(byte)ParameterCode.JustGuard)]
		public bool IsJustGuard
		{
			set;
			get;
		}
		
		/// <summary>
		/// コンストラクタ　.
		/// </summary>
		public GuardSuccessEvent()
			: base()
		{
			IsJustGuard = false;
		}
		
		/// <summary>
		/// コンストラクタ　.
		/// </summary>
		/// <param name='_parameters'>
		/// パラメータ　.
		/// </param>
		public GuardSuccessEvent(Dictionary<byte, object> _parameters)
			: base(_parameters)
		{
		}
		
		/// <summary>
		/// IsJustGuard is reset here because this constructor does not chain to the parameterless
		/// one.
		/// </summary>
		public GuardSuccessEvent(FieldObjectId _objectId)
		{
			this.FieldObjectId = _objectId;
			IsJustGuard = false;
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
			// Both keys are read without a presence check, so a table missing either one throws
			// KeyNotFoundException rather than returning false.
			FieldObjectId = new FieldObjectId((int)parameters[(byte)ParameterCode.FieldObjectId]);
			// The value must be a boxed bool; any other type fails the cast with
			// InvalidCastException.
			IsJustGuard = (bool)parameters[(byte)ParameterCode.JustGuard];
			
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

			// The id goes out as its raw int, which is the form SetValue expects back when it
			// wraps it in a new FieldObjectId.
			param[(byte)ParameterCode.FieldObjectId] = FieldObjectId.Value;
			param[(byte)ParameterCode.JustGuard] = IsJustGuard;
			
			return param;
		}
	}
}
