/*
 * Asks for the inbox mails of one kind, player or admin. This is the inner mail packet: its single
 * field travels under key 0, and Command returns Inbox so that a MailReq wrapping it is tagged for
 * the inbox command.
 */
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
using Geo.Common.PacketCode;
using System.Collections.Generic;

namespace Geo.Common.Packet
{
	/// <summary>
	/// 「メールを受け取る」のリクエスト。
	/// </summary>
	[PacketAutoSerialize]
	public class MailInboxReq : MailPacketBase
	{
		#region enum

		/// <summary>
		/// 通信用パラメーターキー。
		/// </summary>
		private enum ParameterCode : byte
		{
			/// <summary>
			/// メールタイプ。
			/// </summary>
			InboxType,
		}

		/// <summary>
		/// 受信箱のメール種別。
		/// </summary>
		public enum InboxType : byte
		{
			/// <summary>
			/// プレイヤー用。
			/// </summary>
			Player,

			/// <summary>
			/// 管理者用。
			/// </summary>
			Admin,
		}

		#endregion

		#region parameter

		/// <summary>
		/// 受信箱のメール種別。
		/// </summary>
		[PacketParameter(Code = (byte)ParameterCode.InboxType, IsOptional = false)]
		public InboxType Type { get; set; }

		#endregion

		/// <summary>
		/// デフォルトコンストラクタ。
		/// </summary>
		public MailInboxReq() : base()
		{
		}

		/// <summary>
		/// コンストラクタ。
		/// </summary>
		public MailInboxReq(InboxType _type)
			: base()
		{
			// The only state this request holds. The default constructor leaves Type at Player,
			// the enum's zero value.
			Type = _type;
		}


		/// <summary>
		/// コンストラクタ。
		/// </summary>
		public MailInboxReq(Dictionary<byte, object> _parameters)
			: base(_parameters)
		{
		}

		#region Override.MailPacketBase

		override public bool SetValue(Dictionary<byte, object> parameters)
		{
			// The key is required, so a missing key throws KeyNotFoundException. The stored value
			// must be a boxed InboxType or its byte underlying type to cast back.
			Type = (InboxType)parameters[(byte)ParameterCode.InboxType];
			return true;
		}

		override public Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();

			parameters[(byte)ParameterCode.InboxType] = Type;

			return parameters;
		}

		/// <summary>
		/// MailInboxRes also returns Inbox. The command tag alone does not tell this request apart
		/// from its response.
		/// </summary>
		override public MailCommandType Command {
			get {
				return MailCommandType.Inbox;
			}
		}

		#endregion
	}
}
