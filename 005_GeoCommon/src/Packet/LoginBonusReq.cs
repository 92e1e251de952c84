/*
 * Login bonus request with no parameters: GetPacket returns an empty dictionary and SetValue reads
 * nothing, so the packet is told apart only by RequestCode.LoginBonus.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
	/// <summary>
	/// ログインボーナス要求パケット
	/// </summary>
	[PacketAutoSerialize]
	public class LoginBonusReq : RequestPacketBase
	{

		#region コントラクタ

		/// <summary>
		/// デフォルトのコントラクタ。必須
		/// </summary>
		public LoginBonusReq()
		{
		}

		/// <summary>
		/// Dictionary型をそのまま受けるコントラクタ。必須
		/// </summary>
		/// <param name="_parameters">Disctionary型のパラメータ</param>
		public LoginBonusReq(Dictionary<byte, object> _parameters)
			: base(_parameters)
		{
		}

		#endregion


		#region 関数定義

		// 通信用のDictionaryからこのパケットに値を設定
		// ※このコードを変更されても動作しません。
		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			//問題が無ければtrueを返す No Exception
			return true;
		}

		// Dictionaryに変換したものを返す
		// ※このコードを変更されても動作しません。
		public override Dictionary<byte, object> GetPacket()
		{
			// A new empty dictionary is built on each call, so callers can add to it without
			// affecting any other packet.
			Dictionary<byte, object> tmp = new Dictionary<byte, object>();

			return tmp;
		}

		public override RequestCode PacketCode
		{
			get { return RequestCode.LoginBonus; }
		}
		#endregion
	}
}
