namespace Geo.Common.Packet
{
	using System.Collections.Generic;
	using Geo.Common;
	using Geo.Common.PacketCode;
	using Garnorex.Photon.Packet;
	
	/// <summary>
	/// ミッション撤退依頼.
	/// </summary>
	[PacketAutoSerialize]
	public class MissionRetireReq : RetryableRequestPacketBase
	{
		/// <summary>
		/// パケットコード
		/// </summary>
		public override RequestCode PacketCode
		{
			get { return RequestCode.MissionRetire; }
		}

		/// <summary>
		/// パケットクエリからオブジェクトを作成
		/// </summary>
		/// <returns>セット出来た場合true</returns>
		/// <param name="parameters">Parameters.</param>
		public override bool SetValue(Dictionary<byte, object> parameters)
		{

			// This request has no parameters; any map is accepted and left unread.
			return true;
		}
		
		/// <summary>
		/// オブジェクトからパケットクエリを作成
		/// </summary>
		/// <returns>通信用クエリ</returns>
		public override Dictionary<byte, object> GetPacket()
		{
			var parameters = new Dictionary<byte, object>();

			// An empty map is always returned, never null.
			return parameters;
		}

		/// <summary>
		/// デフォルトのコンストラクタ
		/// </summary>
		public MissionRetireReq() : base() 
		{
		}

		/// <summary>
		/// クエリ有りのコンストラクタ
		/// </summary>
		public MissionRetireReq(Dictionary<byte, object> _parameters) : base(_parameters)
		{
		}
	}
}
