namespace Geo.Common.Packet
{
	using System.Collections.Generic;
	using Geo.Common;
	using Geo.Common.PacketCode;
	using Garnorex.Photon.Packet;
	
	/// <summary>
	/// ミッション破棄結果.
	/// </summary>
	[PacketAutoSerialize]
	public class MissionDisposeRes : ResponsePacketBase
	{
		/// <summary>
		/// パラメータコード
		/// </summary>
		private enum ParameterCode : byte
		{
			ResultCode = 0,
		}

		/// <summary>
		/// 結果コード
		/// </summary>
		public enum Result : byte
		{
			/// <summary>無し</summary>
			None		= 0,

			/// <summary>成功</summary>
			Success,

			/// <summary>受注中のミッションがない</summary>
			Error_NotReceivingMission,

			/// <summary>不正な受注中ミッションID</summary>
			Error_NotReceiveMissionId,

			/// <summary>ミッション保存失敗</summary>
			Error_SaveMissionFailure,
		}

		/// <summary>
		/// パケットコード
		/// </summary>
		public override ResponseCode PacketCode
		{
			get { return ResponseCode.MissionDispose; }
		}

		/// <summary>
		/// 結果コード
		/// </summary>
		[PacketParameter(Code = (byte)ParameterCode.ResultCode, IsOptional=false)]
		public Result ResultCode { get; set; }

		/// <summary>
		/// パケットクエリからオブジェクトを作成
		/// </summary>
		/// <returns>セット出来た場合true</returns>
		/// <param name="parameters">Parameters.</param>
		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			// ResultCode is required; the cast throws unless the stored object is exactly a boxed
			// Result.
			this.ResultCode = (Result)parameters[(byte)ParameterCode.ResultCode];

			return true;
		}
		
		/// <summary>
		/// オブジェクトからパケットクエリを作成
		/// </summary>
		/// <returns>通信用クエリ</returns>
		public override Dictionary<byte, object> GetPacket()
		{
			var parameters = new Dictionary<byte, object>();
			// The enum goes into the map boxed as Result, which is the type SetValue expects when
			// it reads it back.
			parameters[(byte)ParameterCode.ResultCode] = this.ResultCode;

			return parameters;
		}

		/// <summary>
		/// デフォルトのコンストラクタ
		/// </summary>
		public MissionDisposeRes() : base() 
		{
			// None marks a result that was never decided, kept apart from Success so an unset
			// response is not read as success.
			this.ResultCode = Result.None;
		}

		/// <summary>
		/// パラメタ有りのコンストラクタ
		/// </summary>
		public MissionDisposeRes(Result _result_code) : base()
		{
			this.ResultCode = _result_code;
		}

		/// <summary>
		/// クエリ有りのコンストラクタ
		/// </summary>
		public MissionDisposeRes(Dictionary<byte, object> _parameters) : base(_parameters)
		{
		}
	}
}
