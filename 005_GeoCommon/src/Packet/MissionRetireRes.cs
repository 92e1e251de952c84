namespace Geo.Common.Packet
{
	using System.Collections.Generic;
	using Geo.Common;
	using Geo.Common.PacketCode;
	using Garnorex.Photon.Packet;
	
	/// <summary>
	/// ミッション撤退レスポンス.
	/// </summary>
	[PacketAutoSerialize]
	public class MissionRetireRes : ResponsePacketBase
	{
		#region 定数・列挙型

		/// <summary>
		/// パラメータコード
		/// </summary>
		public enum ParameterCode : int
		{
			/// <summary>結果</summary>
			Result = 0,
		}

		/// <summary>
		/// 結果コード
		/// </summary>
		public enum ResultCode : byte
		{
			/// <summary>成功</summary>
			Success,
			/// <summary>フィールド上に存在しない</summary>
			NotOnField,
			/// <summary>ミッション用のフィールドではない</summary>
			NotMissionField,
			/// <summary>撤退対象のミッションを受注していない</summary>
			NotRunningMission,
			/// <summary>既にミッションがクリアされている</summary>
			AlreadyMissionFinish,
			/// <summary>結果のDB保存に失敗</summary>
			SaveMissionFailure,
			/// <summary>その他のエラー</summary>
			UnknownError,
			// The same values under the names the client uses.
			Successful = Success,
			ErrorAlreadySucceeded = AlreadyMissionFinish,
		}
		/// <summary>
		/// 結果
		/// </summary>
		[PacketParameter(Code = (byte)ParameterCode.Result, IsOptional = true)]
		public ResultCode Result { get; set; }
		#endregion

		#region プロパティ

		/// <summary>
		/// パケットコード
		/// </summary>
		public override ResponseCode PacketCode
		{
			get { return ResponseCode.MissionRetire; }
		}
		#endregion

		#region 公開メソッド

		/// <summary>
		/// パケットクエリからオブジェクトを作成
		/// </summary>
		/// <returns>セット出来た場合true</returns>
		/// <param name="parameters">Parameters.</param>
		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			// Result is optional on read; when the key is missing, the value set by the
			// constructor is kept.
			if (parameters.ContainsKey((byte)ParameterCode.Result))
			{
				this.Result = (ResultCode)parameters[(byte)ParameterCode.Result];
			}

			return true;
		}			

		/// <summary>
		/// オブジェクトからパケットクエリを作成
		/// </summary>
		/// <returns>通信用クエリ</returns>
		public override Dictionary<byte, object> GetPacket()
		{
			// Result is always written, although the attribute marks it optional.
			var parameters = new Dictionary<byte, object>
			{
				[(byte)ParameterCode.Result] = this.Result
			};
			return parameters;
		}

		/// <summary>
		/// デフォルトのコンストラクタ
		/// </summary>
		public MissionRetireRes() : base()
		{
			// Success is the first enum member, value 0, so it is also what default(ResultCode)
			// gives; a default-built response therefore reports success.
			this.Result = ResultCode.Success;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MissionRetireRes(ResultCode _result) : base()
		{
			this.Result = _result;
		}

		/// <summary>
		/// クエリ有りのコンストラクタ
		/// </summary>
		public MissionRetireRes(Dictionary<byte, object> _parameters) : base(_parameters)
		{
		}

		#endregion
	}
}
