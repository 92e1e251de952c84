/*
 * Reports four inbox counters: the total and new counts for player mail and for admin mail. The
 * values are set together by the four-argument constructor, sent as four required keys by
 * GetPacket, and read back by SetValue. Each counter is a short, so each counter's range is -32768
 * to 32767.
 */
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
using Geo.Common.PacketCode;
using System.Collections.Generic;

namespace Geo.Common.Packet
{
	/// <summary>
	/// 「メールフォルダー状態の取得」のレスポンス。
	/// </summary>
	[PacketAutoSerialize]
	public class MailStatusRes : MailPacketBase
	{
		#region enum

		/// <summary>
		/// 通信用パラメーターキー。
		/// </summary>
		private enum ParameterCode : byte
		{
			/// <summary>
			/// プレイヤーメールの全件数。
			/// </summary>
			InboxPlayerMailTotalCount,

			/// <summary>
			/// 管理者メールの全件数。
			/// </summary>
			InboxAdminMailTotalCount,

			/// <summary>
			/// プレイヤーメールの新着件数。
			/// </summary>
			InboxNewPlayerMailCount,

			/// <summary>
			/// 管理者メールの新着件数。
			/// </summary>
			InboxNewAdminMailCount,
		}

		#endregion

		#region parameter

		/// <summary>
		/// プレイヤーメールの全件数。
		/// </summary>
		[PacketParameterAttribute(Code = (byte)ParameterCode.InboxPlayerMailTotalCount, IsOptional = false)]
		public short InboxPlayerMailTotalCount { get; set; }

		/// <summary>
		/// 管理者メールの全件数。
		/// </summary>
		[PacketParameterAttribute(Code = (byte)ParameterCode.InboxAdminMailTotalCount, IsOptional = false)]
		public short InboxAdminMailTotalCount { get; set; }

		/// <summary>
		/// プレイヤーメールの新着件数。
		/// </summary>
		[PacketParameterAttribute(Code = (byte)ParameterCode.InboxNewPlayerMailCount, IsOptional = false)]
		public short InboxNewPlayerMailCount { get; set; }

		/// <summary>
		/// 管理者メールの新着件数。
		/// </summary>
		[PacketParameterAttribute(Code = (byte)ParameterCode.InboxNewAdminMailCount, IsOptional = false)]
		public short InboxNewAdminMailCount { get; set; }

		#endregion

		/// <summary>
		/// デフォルトコンストラクタ。
		/// </summary>
		public MailStatusRes() : base()
		{
		}

		/// <summary>
		/// コンストラクタ。
		/// </summary>
		public MailStatusRes(short _inboxPlayerMailTotalCount, short _inboxAdminMailTotalCount, short _inboxNewPlayerMailCount, short _inboxNewAdminMailCount)
			: base()
		{
			// The constructor arguments are assigned as given, with no check that the new counts
			// are at most the totals.
			this.InboxPlayerMailTotalCount = _inboxPlayerMailTotalCount;
			this.InboxAdminMailTotalCount = _inboxAdminMailTotalCount;
			this.InboxNewPlayerMailCount = _inboxNewPlayerMailCount;
			this.InboxNewAdminMailCount = _inboxNewAdminMailCount;
		}

		/// <summary>
		/// コンストラクタ。
		/// </summary>
		public MailStatusRes(Dictionary<byte, object> _parameters)
			: base(_parameters)
		{
		}


		#region Override.MailPacketBase

		override public bool SetValue(Dictionary<byte, object> parameters)
		{
			// Each value is unboxed as short. Under C# unboxing rules, a value boxed as int throws
			// InvalidCastException here, even if it is small. All four keys are required.
			InboxPlayerMailTotalCount = (short)parameters[(byte)ParameterCode.InboxPlayerMailTotalCount];
			InboxAdminMailTotalCount = (short)parameters[(byte)ParameterCode.InboxAdminMailTotalCount];
			InboxNewPlayerMailCount = (short)parameters[(byte)ParameterCode.InboxNewPlayerMailCount];
			InboxNewAdminMailCount = (short)parameters[(byte)ParameterCode.InboxNewAdminMailCount];
			return true;
		}

		override public Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();

			// The short properties are boxed as short, which matches the unboxing casts in
			// SetValue.
			parameters[(byte)ParameterCode.InboxPlayerMailTotalCount] = InboxPlayerMailTotalCount;
			parameters[(byte)ParameterCode.InboxAdminMailTotalCount] = InboxAdminMailTotalCount;
			parameters[(byte)ParameterCode.InboxNewPlayerMailCount] = InboxNewPlayerMailCount;
			parameters[(byte)ParameterCode.InboxNewAdminMailCount] = InboxNewAdminMailCount;

			return parameters;
		}

		override public MailCommandType Command {
			get {
				return MailCommandType.Status;
			}
		}

		#endregion
	}
}
