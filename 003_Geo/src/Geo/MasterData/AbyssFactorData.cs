namespace Geo.MasterData
{
	/// <summary>
	/// マスターデータ
	/// </summary>
	/// <remarks>
	/// マスターデータスクリプトジェネレータで作成したクラスです。
	///     ファイル名：AbyssPlayerCharacter.xlsx
	///     タブ名　　：AbyssFactorData
	///     クラス名　：AbyssFactorData
	/// 
	/// これは自動生成したデータなので編集しないでください。
	/// 編集したい場合は手動でこのクラスを作成してください。
	/// </remarks>
	public class AbyssFactorData
	{
		/// <summary>
		/// マスターデータのファイル名（拡張子なし）
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "AbyssFactorData";

		/// <summary>
		/// マスターデータのファイル拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";

		/// <summary>
		/// マスターデータのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// Base name plus extension gives "AbyssFactorData.txt"; MainCategory is cast to
			// FactorMainCategory by AbyssFactorMaster.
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
		/// 名前ID
		/// </summary>
		public int NameID { get; set; }

		/// <summary>
		/// レベルの上限
		/// </summary>
		public int LimitLevel { get; set; }

		/// <summary>
		/// ファクターメインカテゴリ
		/// </summary>
		public int MainCategory { get; set; }
	}
}
