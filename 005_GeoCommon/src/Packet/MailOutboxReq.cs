/*
 * A request with no fields that asks for the mails the caller has sent. SetValue reads nothing and
 * GetPacket returns an empty dictionary, so only the Outbox command tag carries meaning when
 * MailReq wraps it.
 */
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
using Geo.Common.PacketCode;
using System.Collections.Generic;

namespace Geo.Common.Packet
{
	/// <summary>
	/// 「自分が送信したメールを受け取る」のリクエスト。
	/// </summary>
	[PacketAutoSerialize]
	public class MailOutboxReq : MailPacketBase
	{
		/// <summary>
		/// デフォルトコンストラクタ。
		/// </summary>
		public MailOutboxReq() : base()
		{
		}

		/// <summary>
		/// コンストラクタ。
		/// </summary>
		public MailOutboxReq(Dictionary<byte, object> _parameters)
			: base(_parameters)
		{
		}

		#region Override.MailPacketBase

		override public bool SetValue(Dictionary<byte, object> parameters)
		{
			return true;
		}

		override public Dictionary<byte, object> GetPacket()
		{
			// An empty dictionary is still returned instead of null, so a wrapping MailReq always
			// sends a dictionary under its Parameter key.
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();

			return parameters;
		}

		public override MailCommandType Command {
			get {
				return MailCommandType.Outbox;
			}
		}

		#endregion
	}
}
