/*
 * A request with no fields that asks for mail folder status. GetPacket sends an empty dictionary
 * and SetValue ignores its input, so the Status command tag is all a wrapping MailReq carries.
 */
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
using Geo.Common.PacketCode;
using System.Collections.Generic;

namespace Geo.Common.Packet
{
	/// <summary>
	/// 「メールフォルダー状態の取得」のリクエスト。
	/// </summary>
	[PacketAutoSerialize]
	public class MailStatusReq : MailPacketBase
	{
		/// <summary>
		/// デフォルトコンストラクタ。
		/// </summary>
		public MailStatusReq() : base()
		{
		}

		/// <summary>
		/// コンストラクタ。
		/// </summary>
		public MailStatusReq(Dictionary<byte, object> _parameters)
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
			// Returns an empty dictionary rather than null, so the Parameter key of the envelope
			// always holds a dictionary.
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();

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
