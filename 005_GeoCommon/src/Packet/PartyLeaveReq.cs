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
	/// パーティ脱退要求パケット
	/// </summary>
	[PacketAutoSerialize]
	public class PartyLeaveReq : PartyPacketBase
	{
		/// <summary>
		/// パーティ脱退要求パケットを構築します
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public PartyLeaveReq()
		{
		}

		/// <summary>
		/// パーティ脱退要求パケットを構築します
		/// </summary>
		/// <param name="_parameters"></param>
		public PartyLeaveReq(Dictionary<Byte, Object> _parameters)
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
			// This request carries no fields, so any table, including an empty one, is accepted.
			return true;
		}
		/// <summary>
		/// パケットの内容を辞書型に変換します
		/// </summary>
		/// <returns>辞書型に変換されたパケットデータ</returns>
		public override Dictionary<Byte, Object> GetPacket()
		{
			// An empty table is sent; the command type alone identifies the request.
			Dictionary<Byte, Object> dir = new Dictionary<Byte, Object>();

			return dir;
		}
		/// <summary>
		/// パーティ活動コマンドの種類
		/// </summary>
		public override PartyCommandType Command
		{
			get { return PartyCommandType.Leave; }
		}
	}
}
