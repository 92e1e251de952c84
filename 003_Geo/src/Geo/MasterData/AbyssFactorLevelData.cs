namespace Geo.MasterData
{
	/// <summary>
	/// マスターデータ
	/// </summary>
	/// <remarks>
	/// マスターデータスクリプトジェネレータで作成したクラスです。
	///     ファイル名：AbyssPlayerCharacter.xlsx
	///     タブ名　　：AbyssFactorLevelData
	///     クラス名　：AbyssFactorLevelData
	/// 
	/// これは自動生成したデータなので編集しないでください。
	/// 編集したい場合は手動でこのクラスを作成してください。
	/// </remarks>
	public class AbyssFactorLevelData
	{
		/// <summary>
		/// マスターデータのファイル名（拡張子なし）
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "AbyssFactorLevelData";

		/// <summary>
		/// マスターデータのファイル拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";

		/// <summary>
		/// マスターデータのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// Base name plus extension gives "AbyssFactorLevelData.txt"; an effect id of 0 in any
			// slot means that slot is empty.
			get
			{
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}


		/// <summary>
		/// ファクターID
		/// </summary>
		public int FactorID { get; set; }

		/// <summary>
		/// レベル
		/// </summary>
		public byte CurrentLv { get; set; }

		/// <summary>
		/// 「レシピ」のマスターID
		/// </summary>
		public int RecipeID { get; set; }

		/// <summary>
		/// 説明文のマスターID
		/// </summary>
		public int FlavorTextID { get; set; }

		/// <summary>
		/// MotionTimelineID
		/// </summary>
		public int MotionTimelineID { get; set; }

		/// <summary>
		/// アタックコリジョンのマスターID
		/// </summary>
		public int AttackCollisionID { get; set; }

		/// <summary>
		/// アタック時の当たり回数
		/// </summary>
		public byte HitNum { get; set; }

		/// <summary>
		/// コンディションID
		/// </summary>
		public int ConditionID { get; set; }

		/// <summary>
		/// 効果ID1
		/// </summary>
		public int EffectID1 { get; set; }

		/// <summary>
		/// 効果値1
		/// </summary>
		public int EffectValue1 { get; set; }

		/// <summary>
		/// 効果値文字1
		/// </summary>
		public int EffectValueText1 { get; set; }

		/// <summary>
		/// 効果ID2
		/// </summary>
		public int EffectID2 { get; set; }

		/// <summary>
		/// 効果値2
		/// </summary>
		public int EffectValue2 { get; set; }

		/// <summary>
		/// 効果値文字2
		/// </summary>
		public int EffectValueText2 { get; set; }

		/// <summary>
		/// 効果ID3
		/// </summary>
		public int EffectID3 { get; set; }

		/// <summary>
		/// 効果値3
		/// </summary>
		public int EffectValue3 { get; set; }

		/// <summary>
		/// 効果値文字3
		/// </summary>
		public int EffectValueText3 { get; set; }

		/// <summary>
		/// 効果ID4
		/// </summary>
		public int EffectID4 { get; set; }

		/// <summary>
		/// 効果値4
		/// </summary>
		public int EffectValue4 { get; set; }

		/// <summary>
		/// 効果値文字4
		/// </summary>
		public int EffectValueText4 { get; set; }

		/// <summary>
		/// 効果ID5
		/// </summary>
		public int EffectID5 { get; set; }

		/// <summary>
		/// 効果値5
		/// </summary>
		public int EffectValue5 { get; set; }

		/// <summary>
		/// 効果値文字5
		/// </summary>
		public int EffectValueText5 { get; set; }

		/// <summary>
		/// 効果ID6
		/// </summary>
		public int EffectID6 { get; set; }

		/// <summary>
		/// 効果値6
		/// </summary>
		public int EffectValue6 { get; set; }

		/// <summary>
		/// 効果値文字6
		/// </summary>
		public int EffectValueText6 { get; set; }

		/// <summary>
		/// 効果ID7
		/// </summary>
		public int EffectID7 { get; set; }

		/// <summary>
		/// 効果値7
		/// </summary>
		public int EffectValue7 { get; set; }

		/// <summary>
		/// 効果値文字7
		/// </summary>
		public int EffectValueText7 { get; set; }

		/// <summary>
		/// 効果ID8
		/// </summary>
		public int EffectID8 { get; set; }

		/// <summary>
		/// 効果値8
		/// </summary>
		public int EffectValue8 { get; set; }

		/// <summary>
		/// 効果値文字8
		/// </summary>
		public int EffectValueText8 { get; set; }
	}
}
