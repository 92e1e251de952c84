/*
 * Event telling clients that a player reached a new level, carrying the player ID and that level.
 * GetPacket boxes the int ID and the short level under two keys, and SetValue unboxes them with
 * matching casts, so a level boxed as any other numeric type would fail to read.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
	/// <summary>
	/// 誰かがレベルアップしたときのイベントデータ
	/// </summary>
	[PacketAutoSerialize]
	public class LevelUpAnyoneEvent : EventPacketBase
	{

		#region ParameterCode定義

		private enum ParameterCode : byte
		{
			/// <summary>
			/// プレイヤーID
			/// </summary>
			PlayerId = 0x00,

			/// <summary>
			/// レベル
			/// </summary>
			Level = 0x01,
		}

		#endregion


		#region 変数定義

		int ownerPlayerID;
		/// <summary>レベルアップしたプレイヤーID</summary>
		[PacketParameterAttribute(Code = (byte)ParameterCode.PlayerId)]
		public int PlayerID
		{
			get { return ownerPlayerID; }
			set { ownerPlayerID = value; }
		}

		short currentLevel;
		/// <summary>現在のレベル</summary>
		[PacketParameterAttribute(Code = (byte)ParameterCode.Level)]
		public short Level
		{
			get { return currentLevel; }
			set { currentLevel = value; }
		}

		#endregion


		#region コントラクタ

		/// <summary>
		/// デフォルトのコントラクタ。必須
		/// </summary>
		public LevelUpAnyoneEvent()
		{
		}

		/// <summary>
		/// Dictionary型をそのまま受けるコントラクタ。必須
		/// </summary>
		/// <param name="_parameters">Disctionary型のパラメータ</param>
		public LevelUpAnyoneEvent(Dictionary<byte, object> _parameters)
			: base(_parameters)
		{
		}

		public LevelUpAnyoneEvent(int _owner_player_id, short _current_level)
		{
			this.PlayerID = _owner_player_id;
			this.Level = _current_level;
		}

		#endregion


		#region 関数定義

		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			var playerID = (int)parameters[(byte)ParameterCode.PlayerId];
			// The level must arrive boxed as a short; an int or byte in that slot throws
			// InvalidCastException, and a missing key throws KeyNotFoundException.
			var level = (short)parameters[(byte)ParameterCode.Level];

			this.PlayerID = playerID;
			this.Level = level;

			//問題が無ければtrueを返す No Exception
			return true;
		}

		// Dictionaryに変換したものを返す
		// ※このコードを変更されても動作しません。
		public override Dictionary<byte, object> GetPacket()
		{
			//Dictionaryを新規作成
			var tmp = new Dictionary<byte, object>();

			//Dictionaryにデータを格納する
			tmp[(byte)ParameterCode.PlayerId] = this.PlayerID;
			tmp[(byte)ParameterCode.Level] = this.Level;

			return tmp;
		}

		public override EventCode PacketCode
		{
			// Events identify themselves by an EventCode, whereas the request and response packets
			// use RequestCode and ResponseCode.
			get { return EventCode.LevelUp; }
		}
		#endregion
	}
}
