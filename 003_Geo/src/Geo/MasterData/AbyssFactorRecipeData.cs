namespace Geo.MasterData
{
	/// <summary>
	/// マスターデータ
	/// </summary>
	/// <remarks>
	/// マスターデータスクリプトジェネレータで作成したクラスです。
	///     ファイル名：AbyssPlayerCharacter.xlsx
	///     タブ名　　：AbyssFactorRecipeData
	///     クラス名　：AbyssFactorRecipeData
	/// 
	/// これは自動生成したデータなので編集しないでください。
	/// 編集したい場合は手動でこのクラスを作成してください。
	/// </remarks>
	public class AbyssFactorRecipeData
	{
		/// <summary>
		/// マスターデータのファイル名（拡張子なし）
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "AbyssFactorRecipeData";

		/// <summary>
		/// マスターデータのファイル拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";

		/// <summary>
		/// マスターデータのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// Base name plus extension gives "AbyssFactorRecipeData.txt"; CostFP is a byte, so its
			// values must fit 0 to 255.
			get
			{
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}


		/// <summary>
		/// レシピID
		/// </summary>
		public int RecipeID { get; set; }

		/// <summary>
		/// 必要なベースのファクターID1
		/// </summary>
		public int NeedFactorID1 { get; set; }

		/// <summary>
		/// 必要なベースのファクターLV1
		/// </summary>
		public byte NeedFactorLv1 { get; set; }

		/// <summary>
		/// 必要なベースのファクターID2
		/// </summary>
		public int NeedFactorID2 { get; set; }

		/// <summary>
		/// 必要なベースのファクターLV2
		/// </summary>
		public byte NeedFactorLv2 { get; set; }

		/// <summary>
		/// 消費FP
		/// </summary>
		public byte CostFP { get; set; }

		/// <summary>
		/// アイテム1
		/// </summary>
		public int CostItem1 { get; set; }

		/// <summary>
		/// アイテム2
		/// </summary>
		public int CostItem2 { get; set; }

		/// <summary>
		/// アイテム3
		/// </summary>
		public int CostItem3 { get; set; }

		/// <summary>
		/// アイテム4
		/// </summary>
		public int CostItem4 { get; set; }
	}
}
