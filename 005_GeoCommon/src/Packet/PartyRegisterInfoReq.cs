/*
 * Requests party posting info with no parameters. SetValue ignores its input and GetPacket returns
 * an empty dictionary, so only the type and Command carry meaning.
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
	/// 投稿情報要求パケット
	/// </summary>
	[PacketAutoSerialize]
	public class PartyRegisterInfoReq : PartyPacketBase
	{
		/// <summary>
		/// パーティ投稿情報要求パケットを構築します
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public PartyRegisterInfoReq()
		{
		}

		/// <summary>
		/// パーティ投稿情報要求パケットを構築します
		/// </summary>
		/// <param name="_parameters"></param>
		public PartyRegisterInfoReq(Dictionary<Byte, Object> _parameters)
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
			// Always succeeds, since there is nothing to read.
			return true;
		}
		/// <summary>
		/// パケットの内容を辞書型に変換します
		/// </summary>
		/// <returns>辞書型に変換されたパケットデータ</returns>
		public override Dictionary<Byte, Object> GetPacket()
		{
			Dictionary<Byte, Object> dir = new Dictionary<Byte, Object>();
			
			return dir;
		}
		/// <summary>
		/// パーティ活動コマンドの種類
		/// </summary>
		public override PartyCommandType Command
		{
			// PartyRegisterInfoRes returns the same RegisterInfo value, so the command value alone
			// does not separate this request from that response.
			get { return PartyCommandType.RegisterInfo; }
		}
	}
}
