/*
 * Wraps the request to discard a mission as a one-entry byte-keyed dictionary holding the mission
 * ID. GetPacket always writes the ID and SetValue reads it back without a presence check, so the
 * key is required in both directions.
 */
namespace Geo.Common.Packet
{
	using System.Collections.Generic;
	using Geo.Common;
	using Geo.Common.PacketCode;
	using Garnorex.Photon.Packet;
	
	/// <summary>
	/// ミッション破棄依頼.
	/// </summary>
	[PacketAutoSerialize]
	public class MissionDisposeReq : RequestPacketBase
	{
		/// <summary>
		/// パラメータコード
		/// </summary>
		private enum ParameterCode : byte
		{
			MissionId = 0,
		}

		/// <summary>無効なミッションID</summary>
		public int INVALID_MISSION_ID = 0;

		/// <summary>
		/// パケットコード
		/// </summary>
		public override RequestCode PacketCode
		{
			get { return RequestCode.MissionDispose; }
		}

		/// <summary>
		/// ミッションID
		/// </summary>
		[PacketParameter(Code = (byte)ParameterCode.MissionId, IsOptional=false)]
		public int MissionId { get; set; }

		/// <summary>
		/// パケットクエリからオブジェクトを作成
		/// </summary>
		/// <returns>セット出来た場合true</returns>
		/// <param name="parameters">Parameters.</param>
		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			// A missing key throws KeyNotFoundException and a value that is not a boxed int throws
			// InvalidCastException; neither is caught here, so true is returned only after a
			// successful read.
			this.MissionId = (int)parameters[(byte)ParameterCode.MissionId];

			return true;
		}
		
		/// <summary>
		/// オブジェクトからパケットクエリを作成
		/// </summary>
		/// <returns>通信用クエリ</returns>
		public override Dictionary<byte, object> GetPacket()
		{
			var parameters = new Dictionary<byte, object>();
			parameters[(byte)ParameterCode.MissionId] = this.MissionId;

			return parameters;
		}

		/// <summary>
		/// デフォルトのコンストラクタ
		/// </summary>
		public MissionDisposeReq() : base() 
		{
			// Field initializers run before this body, so the ID starts as 0, the not-yet-chosen
			// marker, until a caller assigns a real one.
			this.MissionId = INVALID_MISSION_ID;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MissionDisposeReq(int _mission_id) : base() 
		{
			this.MissionId = _mission_id;
		}

		/// <summary>
		/// クエリ有りのコンストラクタ
		/// </summary>
		public MissionDisposeReq(Dictionary<byte, object> _parameters) : base(_parameters)
		{
		}
	}
}
