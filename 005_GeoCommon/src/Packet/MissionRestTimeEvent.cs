using System.Collections.Generic;
using Geo.Common;
using Geo.Common.PacketCode;
namespace Geo.Common.Packet
{
	/// <summary>
	/// Event Host-Client
	/// 
	/// ミッション通達　.
	/// </summary>
	[PacketAutoSerialize]
	public class MissionRestTimeEvent : EventPacketBase
	{
		private enum ParameterCode : byte
		{
			/// <summary>
			/// （float）
			/// 
			/// 残り時間　.
			/// </summary>
			RestTimeSecond= 0,
		}
		
		public override Geo.Common.PacketCode.EventCode PacketCode { get { return Geo.Common.PacketCode.EventCode.MissionRestTime; } }
		
		/// <summary>
		/// 残り時間　.
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.RestTimeSecond)]
		public float RestTimeSecond
		{
			set;
			get;
		}
		
		/// <summary>
		/// コンストラクタ　.
		/// </summary>
		public MissionRestTimeEvent()
			: base()
		{
		}
		
		/// <summary>
		/// コンストラクタ　.
		/// </summary>
		/// <param name='_parameters'>
		/// パラメータ　.
		/// </param>
		public MissionRestTimeEvent(Dictionary<byte, object> _parameters)
			: base(_parameters)
		{
		}

		/// <summary>
		/// This constructor does not chain to the parameterless one, so the base runs with its
		/// default constructor.
		/// </summary>
		public MissionRestTimeEvent(float _rest_time_sec)
		{
			RestTimeSecond = _rest_time_sec;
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
			// The key is required; a table without it throws KeyNotFoundException.
			RestTimeSecond = (float)parameters[(byte)ParameterCode.RestTimeSecond];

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

			// The remaining time travels as a float number of seconds.
			param[(byte)ParameterCode.RestTimeSecond] = RestTimeSecond;
			
			return param;
		}
	}
}
