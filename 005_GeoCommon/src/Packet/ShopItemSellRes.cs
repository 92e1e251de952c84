/*
 * Carries the outcome of a shop item sale as packet code 22. GetPacket stores the single Result
 * value in a byte-keyed dictionary, and SetValue reads it back by casting the same entry.
 */
using System.Collections.Generic;

using Garnorex.Photon.Packet;

namespace Geo.Common.Packet
{
	/// <summary>
	/// アイテム売却応答
	/// </summary>
	[PacketAutoSerialize]
	public class ShopItemSellRes : PacketBase
	{
		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			// 判定
			this.Result = (GameParameter.RequestResult)parameters[(byte)Key.Result];
			return true;
		}

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> ret = new Dictionary<byte, object>();

			// 結果
			ret[(byte)Key.Result] = this.Result;

			return ret;
		}

		public override byte Code { get { return 22; } }

		/// <summary>
		/// 値のキー
		/// </summary>
		private enum Key
			: byte
		{
			/// <summary>
			/// As the first member, Result has the value 0, which is the key used on both sides.
			/// </summary>
			Result,     // 成否
		}

		/// <summary>
		/// 処理判定
		/// </summary>
		private GameParameter.RequestResult _result;

		#region アクセサ

		/// <summary>
		/// 処理判定
		/// </summary>
		[PacketParameter(Code = (byte)Key.Result)]
		public GameParameter.RequestResult Result
		{
			get { return _result; }
			set { _result = value; }
		}
		#endregion

		public ShopItemSellRes() : base() { }
		public ShopItemSellRes(Dictionary<byte, object> _parameters) : base(_parameters) { }
		public ShopItemSellRes(
			GameParameter.RequestResult _result)
		{
			this.Result = _result;
		}
	}
}
