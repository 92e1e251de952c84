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
	/// 招待要求パケット
	/// </summary>
	[PacketAutoSerialize]
	public class PartyInviteReq : PartyPacketBase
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
			/// 招待種別
			/// </summary>
			InviteType = 1
		}

		/// <summary>
		/// 招待種別
		/// </summary>
		[PacketParameter(IsOptional = true, Code = (byte) ParameterCode.InviteType)]
		public InviteType InviteType { get; set; }

		/// <summary>
		/// プレイヤーID
		/// </summary>
		[PacketParameter(IsOptional = false, Code = (byte) ParameterCode.PlayerId)]
		public Int32 PlayerId { get; set; }

		/// <summary>
		/// 招待要求パケットを構築します
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public PartyInviteReq()
		{
		}

		/// <summary>
		/// 招待要求パケットを構築します
		/// </summary>
		public PartyInviteReq(Int32 _playerId)
		{
			// InviteType is left at its enum default, and GetPacket still writes that default
			// under its key.
			PlayerId = _playerId;
		}

		/// <summary>
		/// 招待要求パケットを構築します
		/// </summary>
		/// <param name="_parameters"></param>
		public PartyInviteReq(Dictionary<Byte, Object> _parameters)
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
			// InviteType is optional on read; when absent the property keeps whatever value it
			// already had, not necessarily the default.
			if (parameters.ContainsKey((Byte)ParameterCode.InviteType))
			{
				this.InviteType = (InviteType)parameters[(Byte)ParameterCode.InviteType];
			}
			// PlayerId is required, so a table without key 0 throws here.
			this.PlayerId = (Int32)parameters[(Byte)ParameterCode.PlayerId];
			return true;
		}
		/// <summary>
		/// パケットの内容を辞書型に変換します
		/// </summary>
		/// <returns>辞書型に変換されたパケットデータ</returns>
		public override Dictionary<Byte, Object> GetPacket()
		{
			Dictionary<Byte, Object> dir = new Dictionary<Byte, Object>();
			// The optional field is always written, so tables produced here always contain both
			// keys.
			dir[(Byte)ParameterCode.InviteType] = InviteType;
			dir[(Byte)ParameterCode.PlayerId] = PlayerId;
			return dir;
		}
		/// <summary>
		/// パーティ活動コマンドの種類
		/// </summary>
		public override PartyCommandType Command
		{
			get { return PartyCommandType.Invite; }
		}
	}
}
