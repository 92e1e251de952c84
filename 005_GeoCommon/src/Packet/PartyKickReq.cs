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
	/// パーティ除名要求パケット
	/// </summary>
	[PacketAutoSerialize]
	public class PartyKickReq : PartyPacketBase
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
		/// プレイヤーID
		/// </summary>
		[PacketParameter(IsOptional = false, Code = (byte) ParameterCode.PlayerId)]
		public Int32 PlayerId { get; set; }

		/// <summary>
		/// パーティ除名要求パケットを構築します
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public PartyKickReq()
		{
		}

		/// <summary>
		/// パーティ除名要求パケットを構築します
		/// </summary>
		public PartyKickReq(Int32 _playerId)
		{
			PlayerId = _playerId;
		}

		/// <summary>
		/// パーティ除名要求パケットを構築します
		/// </summary>
		/// <param name="_parameters"></param>
		public PartyKickReq(Dictionary<Byte, Object> _parameters)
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
			// Key 0 must be present and hold a boxed Int32; otherwise this throws instead of
			// returning false.
			this.PlayerId = (Int32)parameters[(Byte)ParameterCode.PlayerId];
			return true;
		}
		/// <summary>
		/// パケットの内容を辞書型に変換します
		/// </summary>
		/// <returns>辞書型に変換されたパケットデータ</returns>
		public override Dictionary<Byte, Object> GetPacket()
		{
			// The only entry is key 0, matching what SetValue reads.
			Dictionary<Byte, Object> dir = new Dictionary<Byte, Object>();
			dir[(Byte)ParameterCode.PlayerId] = PlayerId;
			return dir;
		}
		/// <summary>
		/// パーティ活動コマンドの種類
		/// </summary>
		public override PartyCommandType Command
		{
			get { return PartyCommandType.Kick; }
		}
	}
}
