using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
using Geo.Common.PacketCode;
using System.Collections.Generic;

namespace Geo.Common.Packet
{
	/// <summary>
	/// Orderサーバ用リクエスト。
	/// </summary>
	[PacketAutoSerialize]
	public class OrderReq : RequestPacketBase
	{
		#region enum

		/// <summary>
		/// 通信用パラメーターキー。
		/// </summary>
		private enum ParameterCode : byte
		{
			/// <summary>
			/// 要求コマンド種別。
			/// </summary>
			CommandType,

			/// <summary>
			/// コマンドによって内容が変わるパラメタ。
			/// </summary>
			Parameter,
		}

		#endregion

		#region parameter

		/// <summary>
		/// 要求コマンド種別。
		/// </summary>
		[PacketParameterAttribute(Code = (byte)ParameterCode.CommandType, IsOptional = false)]
		public OrderCommandType Command { get; set; }

		/// <summary>
		/// コマンドによって内容が変わるパラメタ。
		/// </summary>
		[PacketParameterAttribute(Code = (byte)ParameterCode.Parameter, IsOptional = false)]
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public Dictionary<byte, object> PacketParamter { get; set; }

		#endregion

		#region Constructor

		/// <summary>
		/// デフォルトコンストラクタ。
		/// </summary>
		public OrderReq() : base()
		{
		}

		/// <summary>
		/// コンストラクタ。
		/// </summary>
		public OrderReq(OrderPacketBase _packet)
			: base()
		{
			// Command is read from the inner packet, so the wrapper always names the packet it
			// carries.
			Command = _packet.Command;
			// The inner packet is flattened once here; later changes to _packet are not reflected
			// in this request.
			PacketParamter = _packet.GetPacket();
		}

		/// <summary>
		/// コンストラクタ。
		/// </summary>
		public OrderReq(Dictionary<byte, object> _parameteres)
			: base(_parameteres)
		{
		}

		/// <summary>
		/// Orderサーバ受信用Packetを生成。
		/// </summary>
		public T CreateOrderPacket<T>()
			where T : OrderPacketBase, new()
		{
			T ret = new T();
			ret.SetValue(PacketParamter);
			return ret;
		}

		#endregion

		#region Override.RequestPacketBase

		/// <summary>
		/// Both keys are required; the inner dictionary is stored as is and decoded only later by
		/// CreateOrderPacket.
		/// </summary>
		override public bool SetValue(Dictionary<byte, object> parameters)
		{
			Command = (OrderCommandType)parameters[(byte)ParameterCode.CommandType];
			PacketParamter = (Dictionary<byte, object>)parameters[(byte)ParameterCode.Parameter];
			return true;
		}

		override public Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();

			parameters[(byte)ParameterCode.CommandType] = Command;
			parameters[(byte)ParameterCode.Parameter] = PacketParamter;

			return parameters;
		}

		override public RequestCode PacketCode { get { return RequestCode.Order; } }

		#endregion
	}
}
