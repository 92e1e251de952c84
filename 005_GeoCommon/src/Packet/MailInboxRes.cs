/*
 * Returns the inbox contents as a result code and an array of per-mail dictionaries. The building
 * constructor turns each MailElement into a dictionary through its GetPacket. GetMails reverses
 * that by constructing a MailElement from each dictionary, keeping the same order. The
 * PostItemList field is marked obsolete; it is read and written only when present.
 */
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
using Geo.Common.PacketCode;
using System;
using System.Collections.Generic;

namespace Geo.Common.Packet
{
	/// <summary>
	/// 「メールを受け取る」のレスポンス。
	/// </summary>
	[PacketAutoSerialize]
	public class MailInboxRes : MailPacketBase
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

			/// <summary>
			/// 添付アイテム一覧。
			/// </summary>
			[Obsolete]
			PostItemList,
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
			/// 添付アイテム取得失敗。
			/// </summary>
			FailedPostItemList,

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

		/// <summary>
		/// 添付アイテム。
		/// </summary>
		[Obsolete]
		[PacketParameterAttribute(Code = (byte)ParameterCode.PostItemList, IsOptional = true)]
		public Dictionary<byte, object>[] PostItemParameters { get; set; }

		#endregion

		/// <summary>
		/// デフォルトコンストラクタ。
		/// </summary>
		public MailInboxRes() : base()
		{
		}

		/// <summary>
		/// コンストラクタ。
		/// </summary>
		public MailInboxRes(ResultCode _result, MailElement[] _mails)
			: base()
		{
			// The result is stored even when it is a failure code. The mail list is still built
			// from whatever _mails holds.
			this.Result = _result;

			// A null _mails is replaced by MailParameter.EmptyInbox before its Length is read.
			if (_mails == null) {
				// 初期化
				_mails = MailParameter.EmptyInbox;
			}

			// One dictionary is made per mail, in the same order. A null element inside _mails
			// would throw a NullReferenceException in the loop.
			MailParameters = new Dictionary<byte, object>[_mails.Length];

			for (int i = 0; i < MailParameters.Length; ++i) {
				MailParameters[i] = _mails[i].GetPacket();
			}
		}

		/// <summary>
		/// コンストラクタ。
		/// </summary>
		public MailInboxRes(Dictionary<byte, object> _parameters)
			: base(_parameters)
		{
		}

		/// <summary>
		/// メール一覧取得。
		/// </summary>
		public MailElement[] GetMails()
		{
			// MailParameters must already be set by the building constructor or SetValue. After
			// the default constructor it is null, and this line throws. Each call builds new
			// MailElement objects, so three dictionaries give three new elements in the same
			// order.
			MailElement[] ret = new MailElement[MailParameters.Length];

			for (int i = 0; i < MailParameters.Length; ++i) {
				ret[i] = new MailElement(MailParameters[i]);
			}
			return ret;
		}


		#region Override.MailPacketBase

		override public bool SetValue(Dictionary<byte, object> parameters)
		{
			// Result and MailList are required keys. PostItemList is read only when the key
			// exists, which is why only it carries IsOptional = true.
			Result = (ResultCode)parameters[(byte)ParameterCode.Result];
			MailParameters = (Dictionary<byte, object>[])parameters[(byte)ParameterCode.MailList];
			if (parameters.ContainsKey((byte)ParameterCode.PostItemList)) {
				PostItemParameters = (Dictionary<byte, object>[])parameters[(byte)ParameterCode.PostItemList];
			}
			return true;
		}

		override public Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();

			parameters[(byte)ParameterCode.Result] = Result;
			// The mail list is written even if it is null. PostItemParameters is left out when it
			// is null, so SetValue's ContainsKey check skips it.
			parameters[(byte)ParameterCode.MailList] = MailParameters;
			if (PostItemParameters != null) {
				parameters[(byte)ParameterCode.PostItemList] = PostItemParameters;
			}

			return parameters;
		}

		/// <summary>
		/// The command tag matches MailInboxReq, so a MailRes wrapping this packet is tagged Inbox.
		/// </summary>
		override public MailCommandType Command {
			get {
				return MailCommandType.Inbox;
			}
		}

		#endregion
	}
}
