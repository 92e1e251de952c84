namespace Geo.Common.Packet
{
	using System.Collections.Generic;
	using Geo.Common;
	using Geo.Common.PacketCode;
	using Garnorex.Photon.Packet;
	
	/// <summary>
	/// ミッションリスト依頼.
	/// </summary>
	[PacketAutoSerialize]
	public class MissionListReq : RetryableRequestPacketBase
	{
		/// <summary>
		/// パケットコード
		/// </summary>
		public override RequestCode PacketCode
		{
			get { return RequestCode.MissionList; }
		}

		/// <summary>
		/// パケットクエリからオブジェクトを作成
		/// </summary>
		/// <returns>セット出来た場合true</returns>
		/// <param name="parameters">Parameters.</param>
		public override bool SetValue(Dictionary<byte, object> parameters)
		{

			// This request carries no parameters, so there is nothing to read and the map is
			// always accepted.
			return true;
		}
		
		/// <summary>
		/// オブジェクトからパケットクエリを作成
		/// </summary>
		/// <returns>通信用クエリ</returns>
		public override Dictionary<byte, object> GetPacket()
		{
			var parameters = new Dictionary<byte, object>();

			// An empty map is still returned, never null, so callers can send it as is.
			return parameters;
		}

		/// <summary>
		/// デフォルトのコンストラクタ
		/// </summary>
		public MissionListReq() : base() 
		{
		}

		/// <summary>
		/// クエリ有りのコンストラクタ
		/// </summary>
		public MissionListReq(Dictionary<byte, object> _parameters) : base(_parameters)
		{
		}
	}
}
