/*
 * Returns the outcome of a mission progress request together with the mission's time limit in
 * seconds. Both values always travel in the byte-keyed dictionary, written by GetPacket and read
 * by SetValue without presence checks. The constructors differ in the time limit they leave: the
 * default one leaves 0, the result-only one sets -1, and the two-argument one takes the caller's
 * value.
 */
namespace Geo.Common.Packet
{
	using System;
	using System.Collections.Generic;
	using Geo.Common;
	using Geo.Common.PacketCode;
	using Garnorex.Photon.Packet;
	
	/// <summary>
	/// ミッション進行の結果.
	/// </summary>
	[PacketAutoSerialize]
	public class MissionProgressRes : ResponsePacketBase
	{
		/// <summary>
		/// パラメータコード
		/// </summary>
		private enum ParameterCode : byte
		{
			ResultCode = 0,
			LimitTimeToSec = 1,
		}

		/// <summary>
		/// 結果コード
		/// </summary>
		public enum Result : byte
		{
			/// <summary>無し</summary>
			None = 0,

			/// <summary>成功</summary>
			Success,

			/// <summary>未定義の進行要求</summary>
			Error_UnDefinedProgressType,

			/// <summary>フィールドの取得に失敗</summary>
			Error_FailedOnGetField,

			/// <summary>フィールドのインスタンスが確認できない</summary>
			Error_DontInstanceField,

			/// <summary>進行情報の取得に失敗</summary>
			Error_FailedUpdateProgress,
		}

		/// <summary>
		/// パケットコード
		/// </summary>
		public override ResponseCode PacketCode
		{
			get { return ResponseCode.MissionProgress; }
		}

		/// <summary>
		/// 結果コード
		/// </summary>
		[PacketParameter(Code = (byte)ParameterCode.ResultCode, IsOptional=false)]
		public Result ResultCode { get; set; }

		/// <summary>
		/// 進行中のミッションの制限時間
		/// </summary>
		[PacketParameter(Code = (byte)ParameterCode.LimitTimeToSec, IsOptional=false)]
		public int LimitTimeSecond { get; set; }

		/// <summary>
		/// パケットクエリからオブジェクトを作成
		/// </summary>
		/// <returns>セット出来た場合true</returns>
		/// <param name="parameters">Parameters.</param>
		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			// Both keys are required. ResultCode must unbox to Result or byte and LimitTimeToSec
			// to int, or an exception escapes before true is returned.
			this.ResultCode = (Result)parameters[(byte)ParameterCode.ResultCode];
			this.LimitTimeSecond = (Int32)parameters[(byte)ParameterCode.LimitTimeToSec];

			return true;
		}
		
		/// <summary>
		/// オブジェクトからパケットクエリを作成
		/// </summary>
		/// <returns>通信用クエリ</returns>
		public override Dictionary<byte, object> GetPacket()
		{
			var parameters = new Dictionary<byte, object>();
			parameters[(byte)ParameterCode.ResultCode] = this.ResultCode;
			parameters[(byte)ParameterCode.LimitTimeToSec] = this.LimitTimeSecond;

			return parameters;
		}

		/// <summary>
		/// デフォルトのコンストラクタ
		/// </summary>
		public MissionProgressRes() : base() 
		{
			// Only ResultCode is set, so LimitTimeSecond keeps the int default of 0, unlike the -1
			// used by the result-only constructor.
			this.ResultCode = Result.None;
		}

		/// <summary>
		/// クエリ有りのコンストラクタ
		/// </summary>
		public MissionProgressRes(Dictionary<byte, object> _parameters) : base(_parameters)
		{
		}

		/// <summary>
		/// パラメータ付きのコンストラクタ
		/// </summary>
		public MissionProgressRes(Result _progress_result, int _limit_time_sec) : base()
		{
			// The limit is stored as given, with no range check; for example, 300 is sent
			// unchanged as 300 seconds.
			this.ResultCode = _progress_result;
			this.LimitTimeSecond = _limit_time_sec;
		}

		/// <summary>
		/// パラメータ付きのコンストラクタ
		/// </summary>
		public MissionProgressRes(Result _progress_result) : base()
		{
			this.ResultCode = _progress_result;

			// 制限時間は未設定を示す値を初期条件に
			this.LimitTimeSecond = -1;
		}
	}
}
