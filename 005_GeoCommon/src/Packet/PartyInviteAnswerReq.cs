/*
 * Carries a reply to a party invitation as three required values: a player ID, a mail ID and the
 * response type, under parameter codes 0, 1 and 2. GetPacket writes the properties into a
 * byte-keyed dictionary and SetValue reads the same codes back, so a dictionary from GetPacket
 * round-trips through SetValue. Command fixes the packet's kind as InviteAnswer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Garnorex.Extensions;
using Garnorex.Photon;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;

namespace Geo.Common.Packet
{
	/// <summary>
	/// 招待への回答要求パケット
	/// </summary>
	[PacketAutoSerialize]
	public class PartyInviteAnswerReq : PartyPacketBase
	{
		/// <summary>
		/// パラメーターコード列挙
		/// </summary>
		private enum ParameterCode
		{
			/// <summary>
			/// プレイヤーID
			/// </summary>
			PlayerId = 0,
			
			/// <summary>
			/// メールID
			/// </summary>
			MailId = 1,
			/// <summary>
			/// 招待回答
			/// </summary>
			PartyRequestResponseType = 2
		}

		/// <summary>
		/// プレイヤーID
		/// </summary>
		[PacketParameter(IsOptional = false, Code = (byte) ParameterCode.PlayerId)]
		public Int32 PlayerId { get; set; }

		/// <summary>
		/// メールID
		/// </summary>
		[PacketParameter(IsOptional = false, Code = (byte) ParameterCode.MailId)]
		public Int64 MailId { get; set; }


		/// <summary>
		/// 招待回答
		/// </summary>
		[PacketParameter(IsOptional = false, Code = (byte) ParameterCode.PartyRequestResponseType)]
		public PartyRequestResponseType ResponseType { get; set; }

		/// <summary>
		/// 招待回答要求パケットを構築します
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public PartyInviteAnswerReq()
		{
		}

		/// <summary>
		/// 招待回答要求パケットを構築します
		/// </summary>
		public PartyInviteAnswerReq(Int32 _playerId, Int64 _mailId)
		{
			// ResponseType is not set here, so it keeps its default enum value (the member equal
			// to 0) until it is assigned.
			PlayerId = _playerId;
			MailId = _mailId;
		}

		/// <summary>
		/// 招待回答要求パケットを構築します
		/// </summary>
		/// <param name="_parameters"></param>
		public PartyInviteAnswerReq(Dictionary<Byte, Object> _parameters)
			: base(_parameters)
		{
		}
		/// <summary>
		/// パケットの内容をセットします
		/// </summary>
		/// <param name="parameters"></param>
		/// <returns>true:パケットのセット成功/false:セット失敗</returns>
		public override bool SetValue(Dictionary<Byte, Object> parameters)
		{
			// Every key is read by direct indexing, so a missing code throws KeyNotFoundException
			// and a value boxed as another type fails the cast. Failures surface as exceptions,
			// never as a false return.
			this.PlayerId = (Int32)parameters[(Byte)ParameterCode.PlayerId];
			this.MailId = (Int64)parameters[(Byte)ParameterCode.MailId];
			this.ResponseType = (PartyRequestResponseType)parameters[(Byte)ParameterCode.PartyRequestResponseType];
			return true;
		}
		/// <summary>
		/// パケットの内容を辞書型に変換します
		/// </summary>
		/// <returns>辞書型に変換されたパケットデータ</returns>
		public override Dictionary<Byte, Object> GetPacket()
		{
			// A new dictionary is built on each call and holds all three codes whatever the
			// property values are.
			Dictionary<Byte, Object> dir = new Dictionary<Byte, Object>();
			dir[(Byte)ParameterCode.PlayerId] = PlayerId;
			dir[(Byte)ParameterCode.MailId] = MailId;
			dir[(Byte)ParameterCode.PartyRequestResponseType] = ResponseType;
			return dir;
		}
		/// <summary>
		/// パーティ活動コマンドの種類
		/// </summary>
		public override PartyCommandType Command
		{
			get { return PartyCommandType.InviteAnswer; }
		}
	}
}
