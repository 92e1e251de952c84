/*
 * Sends a request to advance the current mission, carrying only the kind of progress wanted. The
 * type travels under a single required key, written by GetPacket and read back by SetValue.
 */
namespace Geo.Common.Packet
{
	using System.Collections.Generic;
	using Geo.Common;
	using Geo.Common.PacketCode;
	using Garnorex.Photon.Packet;
	
	/// <summary>
	/// ミッションの進行を要求.
	/// </summary>
	[PacketAutoSerialize]
	public class MissionProgressReq : RetryableRequestPacketBase
	{
		/// <summary>
		/// パラメータコード
		/// </summary>
		private enum ParameterCode : byte
		{
			ProgressType = 0,
		}

		/// <summary>
		/// パケットコード
		/// </summary>
		public override RequestCode PacketCode
		{
			get { return RequestCode.MissionProgress; }
		}

		/// <summary>
		/// 進行要求
		/// </summary>
		[PacketParameter(Code = (byte)ParameterCode.ProgressType, IsOptional=false)]
		public MissionProgressRequestType ProgressType { get; set; }

		/// <summary>
		/// パケットクエリからオブジェクトを作成
		/// </summary>
		/// <returns>セット出来た場合true</returns>
		/// <param name="parameters">Parameters.</param>
		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			// There is no presence check, so a missing key throws KeyNotFoundException. The value
			// must be a boxed MissionProgressRequestType or its underlying byte type for the
			// unboxing cast to succeed.
			this.ProgressType = (MissionProgressRequestType)parameters[(byte)ParameterCode.ProgressType];

			return true;
		}
		
		/// <summary>
		/// オブジェクトからパケットクエリを作成
		/// </summary>
		/// <returns>通信用クエリ</returns>
		public override Dictionary<byte, object> GetPacket()
		{
			var parameters = new Dictionary<byte, object>();
			parameters[(byte)ParameterCode.ProgressType] = this.ProgressType;

			return parameters;
		}

		/// <summary>
		/// デフォルトのコンストラクタ
		/// </summary>
		public MissionProgressReq() : base() 
		{
			// Starts at None, so a request sent without setting a type carries None rather than a
			// real progress kind.
			this.ProgressType = MissionProgressRequestType.None;
		}

		/// <summary>
		/// クエリ有りのコンストラクタ
		/// </summary>
		public MissionProgressReq(Dictionary<byte, object> _parameters) : base(_parameters)
		{
		}
	}
}
