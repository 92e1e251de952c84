/*
 * Returns the caller's sent mails as a result code and an array of per-mail dictionaries. The
 * building constructor serializes each OutboxMailElement with GetPacket. GetMails rebuilds
 * OutboxMailElement objects from those dictionaries in the same order. Both keys are required.
 * This response has no attachment list, unlike the inbox response.
 */
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
using Geo.Common.PacketCode;
using System.Collections.Generic;

namespace Geo.Common.Packet
{
	/// <summary>
	/// 「自分が送信したメールを受け取る」のレスポンス。
	/// </summary>
	[PacketAutoSerialize]
	public class MailOutboxRes : MailPacketBase
	{
		#region enum

		/// <summary>
		/// 通信用パラメーターキー。
		/// </summary>
		public enum ParameterCode : byte
		{
			/// <summary>
			/// 結果。
			/// </summary>
			Result,

			/// <summary>
			/// メール一覧。
			/// </summary>
			MailList,
		}

		/// <summary>
		/// 返却結果。
		/// </summary>
		public enum ResultCode : byte
		{
			/// <summary>
			/// 成功。
			/// </summary>
			Success,

			/// <summary>
			/// メール取得失敗。
			/// </summary>
			FailedMailList,

			/// <summary>
			/// 未対応リクエスト。
			/// </summary>
			NotImplement,

			/// <summary>
			/// 未知のエラー。
			/// </summary>
			UnknownError,
		}

		#endregion

		#region parameter

		/// <summary>
		/// 結果。
		/// </summary>
		[PacketParameterAttribute(Code = (byte)ParameterCode.Result)]
		public ResultCode Result { get; set; }

		/// <summary>
		/// メール一覧。
		/// </summary>
		[PacketParameterAttribute(Code = (byte)ParameterCode.MailList)]
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public Dictionary<byte, object>[] MailParameters { get; set; }

		#endregion

		/// <summary>
		/// デフォルトコンストラクタ。
		/// </summary>
		public MailOutboxRes() : base()
		{
		}

		/// <summary>
		/// コンストラクタ。
		/// </summary>
		public MailOutboxRes(ResultCode _result, OutboxMailElement[] _mails)
			: base()
		{
			// The result code is kept alongside the list. A failure code does not clear the mails.
			this.Result = _result;

			// A null _mails becomes MailParameter.EmptyOutbox, so the Length read below has an
			// array to read.
			if (_mails == null) {
				// 初期化
				_mails = MailParameter.EmptyOutbox;
			}

			// The array length equals the mail count. For example, two mails give two dictionaries
			// at indexes 0 and 1.
			MailParameters = new Dictionary<byte, object>[_mails.Length];

			for (int i = 0; i < MailParameters.Length; ++i) {
				// Each element must be non-null; a null entry throws when GetPacket is called on
				// it.
				MailParameters[i] = _mails[i].GetPacket();
			}
		}

		/// <summary>
		/// コンストラクタ。
		/// </summary>
		public MailOutboxRes(Dictionary<byte, object> _parameters)
			: base(_parameters)
		{
		}

		/// <summary>
		/// メール一覧取得。
		/// </summary>
		public OutboxMailElement[] GetMails()
		{
			// This throws if MailParameters is null, as it is after the default constructor with
			// no SetValue. Every call creates fresh element objects.
			OutboxMailElement[] ret = new OutboxMailElement[MailParameters.Length];

			for (int i = 0; i < MailParameters.Length; ++i) {
				ret[i] = new OutboxMailElement(MailParameters[i]);
			}
			return ret;
		}


		#region Override.MailPacketBase

		override public bool SetValue(Dictionary<byte, object> parameters)
		{
			Result = (ResultCode)parameters[(byte)ParameterCode.Result];
			// Both keys are read with direct indexing. A missing key throws KeyNotFoundException,
			// and a value that is not a Dictionary<byte, object>[] throws InvalidCastException.
			MailParameters = (Dictionary<byte, object>[])parameters[(byte)ParameterCode.MailList];
			return true;
		}

		override public Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();

			parameters[(byte)ParameterCode.Result] = Result;
			// No null check: a null list is sent as a null value under key 1.
			parameters[(byte)ParameterCode.MailList] = MailParameters;

			return parameters;
		}

		override public MailCommandType Command {
			get {
				return MailCommandType.Outbox;
			}
		}

		#endregion
	}
}
