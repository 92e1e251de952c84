namespace Geo.Common.Packet
{
	using System;
	using System.Collections.Generic;
	using Geo.Common;
	using Geo.Common.PacketCode;
	using Garnorex.Photon.Packet;
	
	/// <summary>
	/// ミッション報酬.
	/// </summary>
	[PacketAutoSerialize]
	public class MissionRewardReq : RetryableRequestPacketBase
	{
		/// <summary>
		/// パラメータコード
		/// </summary>
		private enum ParameterCode : byte
		{
			RequestType = 0,
			SelectNumber = 1,
		}

		#region 構造体・クラス

		/// <summary>
		/// リクエストの種類
		/// </summary>
		public enum RequestType : byte
		{
			/// <summary>ランダム報酬選択</summary>
			SelectRandomReward = 0,
			/// <summary>報酬ブレイク取得</summary>
			CashOutBreakReward,
			/// <summary>ランダム報酬取得</summary>
			CashOutRandomReward,
			/// <summary>Finish前に成功結果を返して良いか確認</summary>
			FinishResult,
			/// <summary>５５ランダム報酬全取得要求</summary>
			GetAllRandomReward,
			// The same values under the names the client uses.
			Randam = SelectRandomReward,
		}

		#endregion
		/// <summary>
		/// パケットコード
		/// </summary>
		public override RequestCode PacketCode
		{
			// The packet code picks the handler, so it must match the code the server registers
			// for this request.
			get { return RequestCode.MissionReward; }
		}

		/// <summary>
		/// リクエストの種類
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.RequestType)]
		public RequestType Type { get; set; }

		/// <summary>
		/// 選択番号
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.SelectNumber)]
		public int SlectNumber { get; set; }

		/// <summary>
		/// パケットクエリからオブジェクトを作成
		/// </summary>
		/// <returns>セット出来た場合true</returns>
		/// <param name="parameters">Parameters.</param>
		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			// Both keys are required here: a missing key throws KeyNotFoundException, and each
			// value must be boxed exactly as RequestType and int.
			Type = (RequestType)parameters[(byte)ParameterCode.RequestType];
			SlectNumber = (int)parameters[(byte)ParameterCode.SelectNumber];

			return true;
		}
		
		/// <summary>
		/// オブジェクトからパケットクエリを作成
		/// </summary>
		/// <returns>通信用クエリ</returns>
		public override Dictionary<byte, object> GetPacket()
		{
			var parameters = new Dictionary<byte, object>();
			// The map uses these keys, so SetValue on the other end must read the same ones.
			parameters[(byte)ParameterCode.RequestType] = this.Type;
			parameters[(byte)ParameterCode.SelectNumber] = this.SlectNumber;

			return parameters;
		}

		/// <summary>
		/// デフォルトのコンストラクタ
		/// </summary>
		public MissionRewardReq() : base() 
		{
		}

		/// <summary>
		/// クエリ有りのコンストラクタ
		/// </summary>
		public MissionRewardReq(Dictionary<byte, object> _parameters) : base(_parameters)
		{
		}

		/// <summary>
		/// パラメタ有りのコンストラクタ
		/// </summary>
		public MissionRewardReq(RequestType _type) : base()
		{
			// SlectNumber stays 0 unless it is set, so only the request types that use a selection
			// need to set it.
			Type = _type;
		}
	}
}
