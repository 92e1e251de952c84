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
	/// パーティメンバー一覧要求パケット
	/// </summary>
	[PacketAutoSerialize]
	public class PartyMemberListReq : PartyPacketBase
	{
		/// <summary>
		/// パラメーターコード列挙
		/// </summary>
		private enum ParameterCode
		{
			/// <summary>
			/// プレイヤーID
			/// </summary>
			PlayerId = 0
		}
		/// <summary>
		/// パーティメンバー一覧要求パケットを構築します
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public PartyMemberListReq()
		{
		}

		/// <summary>
		/// パーティメンバー一覧要求パケットを構築します
		/// </summary>
		/// <param name="_parameters"></param>
		public PartyMemberListReq(Dictionary<Byte, Object> _parameters)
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
			// ParameterCode.PlayerId is declared but never read, so any table is accepted here.
			return true;
		}
		/// <summary>
		/// パケットの内容を辞書型に変換します
		/// </summary>
		/// <returns>辞書型に変換されたパケットデータ</returns>
		public override Dictionary<Byte, Object> GetPacket()
		{
			// No entries are written, so the PlayerId code is never sent by this packet.
			Dictionary<Byte, Object> dir = new Dictionary<Byte, Object>();
			
			return dir;
		}
		/// <summary>
		/// パーティ活動コマンドの種類
		/// </summary>
		public override PartyCommandType Command
		{
			get { return PartyCommandType.MemberList; }
		}
	}
}
