/*
 * Asks for information on the order currently taken. It has no fields, so SetValue ignores its
 * input and GetPacket returns an empty dictionary.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Geo.Common.GameParameter;
using Garnorex.Photon.Packet;

namespace Geo.Common.Packet
{
	/// <summary>
	/// 受注中オーダー情報要求: パラメータは持たない。コマンドだけでサーバーに用件を伝える。
	/// </summary>
	[PacketAutoSerialize]
	public class OrderReceiveInfoReq : OrderPacketBase
	{
		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			return true;
		}

		public override Dictionary<byte, object> GetPacket()
		{
			return new Dictionary<byte, object>();
		}

		/// <summary>
		/// OrderReq copies this into its CommandType key; it is the only thing that tells this
		/// request apart.
		/// </summary>
		public override OrderCommandType Command { get { return OrderCommandType.ReceiveInfo; } }

		public OrderReceiveInfoReq()
		{
		}

		public OrderReceiveInfoReq(Dictionary<byte, object> _parameters) : base(_parameters) { }
	}
}
