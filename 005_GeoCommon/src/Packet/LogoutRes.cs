/*
 * Logout response carrying no data; both conversion methods work with an empty dictionary, and the
 * type is told apart only by ResponseCode.Logout.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
	/// <summary>
	/// ログアウト応答パケット
	/// </summary>
	[PacketAutoSerialize]
	public class LogoutRes : ResponsePacketBase
	{

		#region コントラクタ

		/// <summary>
		/// デフォルトのコントラクタ。必須
		/// </summary>
		public LogoutRes()
		{
		}
		/// <summary>
		/// Dictionary型をそのまま受けるコントラクタ。必須
		/// </summary>
		/// <param name="_parameters">Disctionary型のパラメータ</param>
		public LogoutRes(Dictionary<byte, object> _parameters)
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
			// A new empty dictionary is built on every call, so the parameter set sent is always
			// empty.
			Dictionary<byte, object> tmp = new Dictionary<byte, object>();

			return tmp;
		}

		/// <summary>
		/// Receivers can tell this response apart only by this code, since the packet carries no
		/// fields.
		/// </summary>
		public override ResponseCode PacketCode
		{
			get { return ResponseCode.Logout; }
		}
		#endregion
	}
}
