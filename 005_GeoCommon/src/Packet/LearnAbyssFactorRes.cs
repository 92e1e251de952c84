/*
 * Carries the result of learning an abyss factor: a result code, the factor ID and the factor's
 * level. The three values live in private fields behind properties tagged with wire codes.
 * GetPacket writes them into a byte-keyed dictionary, and SetValue reads them back with the same
 * keys and exact types, so the two methods must stay in step. The typed constructor narrows the
 * ResultCode and the level to bytes before storing them.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Geo.Common.Packet
{
	/// <summary>
	/// 深淵要素習得レスポンスパケット
	/// </summary>
	[PacketAutoSerialize]
	public class LearnAbyssFactorRes : PacketBase
	{

		#region ParameterCode定義

		/// <summary>
		/// Each member is the dictionary key for one property, and SetValue, GetPacket and the
		/// property attributes all use it; changing a value moves that field to another key on the
		/// wire.
		/// </summary>
		private enum ParameterCode : byte
		{
			/// <summary>
			/// 深淵要素習得結果コード
			/// </summary>
			LearnAbyssFactorResultCode = 0x00,

			/// <summary>
			/// 深淵要素ID
			/// </summary>
			AbyssFactorId = 0x01,

			/// <summary>
			/// 深淵要素レベル
			/// </summary>
			Level = 0x02,
		}

		#endregion


		#region 変数定義

		byte result;
		/// <summary>深淵要素習得結果</summary>
		[PacketParameterAttribute(Code = (byte)ParameterCode.LearnAbyssFactorResultCode)]
		public byte Result
		{
			get { return result; }
			set { result = value; }
		}

		int abyssFactorId;
		/// <summary>深淵要素ID</summary>
		[PacketParameterAttribute(Code = (byte)ParameterCode.AbyssFactorId)]
		public int AbyssFactorId
		{
			get { return abyssFactorId; }
			set { abyssFactorId = value; }
		}

		byte level;
		/// <summary>深淵要素レベル</summary>
		[PacketParameterAttribute(Code = (byte)ParameterCode.Level)]
		public byte Level
		{
			get { return level; }
			set { level = value; }
		}

		#endregion


		#region コントラクタ

		/// <summary>
		/// デフォルトのコントラクタ。必須
		/// </summary>
		public LearnAbyssFactorRes()
		{
		}

		/// <summary>
		/// Dictionary型をそのまま受けるコントラクタ。必須
		/// </summary>
		/// <param name="_parameters">Disctionary型のパラメータ</param>
		public LearnAbyssFactorRes(Dictionary<byte, object> _parameters)
			: base(_parameters)
		{
		}

		/// <summary>
		/// 結果を指定するコントラクタ
		/// </summary>
		/// <param name="result">深淵要素習得結果コード</param>
		/// <param name="_abyssFactorId">深淵要素ID</param>
		/// <param name="_level">深淵要素レベル</param>
		public LearnAbyssFactorRes(ResultCode result, int _abyssFactorId, int _level)
		{
			this.Result = (byte)result;
			this.AbyssFactorId = _abyssFactorId;
			// Level is stored as a byte, so only levels 0 to 255 keep their value when narrowed
			// from the int argument.
			this.Level = (byte)_level;
		}

		#endregion


		#region 関数定義

		// 通信用のDictionaryからこのパケットに値を設定
		// ※このコードを変更されても動作しません。
		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			// Dictionaryからデータを取り出す。
			this.Result = (byte)parameters[(byte)ParameterCode.LearnAbyssFactorResultCode];
			// Unboxing needs the stored object to be exactly an int, as GetPacket writes it; a
			// missing key throws KeyNotFoundException rather than making the method return false.
			this.AbyssFactorId = (int)parameters[(byte)ParameterCode.AbyssFactorId];
			this.Level = (byte)parameters[(byte)ParameterCode.Level];

			//問題が無ければtrueを返す No Exception
			return true;
		}

		// Dictionaryに変換したものを返す
		// ※このコードを変更されても動作しません。
		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> tmp = new Dictionary<byte, object>();

			// Dictionaryにデータを格納する
			tmp[(byte)ParameterCode.LearnAbyssFactorResultCode] = this.Result;
			// Result and Level go in boxed as bytes and AbyssFactorId as an int; the casts in
			// SetValue depend on these exact boxed types.
			tmp[(byte)ParameterCode.AbyssFactorId] = this.AbyssFactorId;
			tmp[(byte)ParameterCode.Level] = this.Level;

			return tmp;
		}

		// パケットIDを識別する番号を返す（重複禁止）
		public override byte Code
		{
			get { return 118; }
		}

		#region ResultCode
		/// <summary>
		/// 深淵要素習得結果コード定義
		/// </summary>
		public enum ResultCode : byte
		{
			///	<summary>成功</summary>
			Successed = 0,
			///	<summary>深淵要素に存在しないIDです</summary>
			NoSuchFactor,
			///	<summary>深淵要素ポイントが足りません</summary>
			NotEnoughFactorPoint,
			///	<summary>習得するには加算され無いといけない深淵要素に習得していません</summary>
			UnlearnedParentFactor,
			/// <summary>深淵要素レベルアップ習得失敗</summary>
			LearningFailed,
			///	<summary>深淵要素レベルがMAXです</summary>
			MaximumFatorLevel,
			///	<summary>深淵要素レベルIDに存在しない</summary>
			NosuchFactorLevel,
			///	<summary>習得するために必要なアイテム数が不足している</summary>
			NotEnoughCostItem,
			///	<summary>所持しているアイテムの消費に失敗した</summary>
			ItemReduceFailed,
			///	<summary>NPCプレイヤー用のアビスファクター習得処理 </summary>
			NotImplemented,
		}

		#endregion


		#endregion
	}
}
