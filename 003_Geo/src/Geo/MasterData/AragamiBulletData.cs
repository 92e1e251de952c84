namespace Geo.MasterData
{
	/// <summary>
	/// マスターデータ
	/// </summary>
	/// <remarks>
	/// マスターデータスクリプトジェネレータで作成したクラスです。
	///     ファイル名：AbyssPlayerCharacter.xlsx
	///     タブ名　　：AragamiBulletData
	///     クラス名　：AragamiBulletData
	/// 
	/// これは自動生成したデータなので編集しないでください。
	/// 編集したい場合は手動でこのクラスを作成してください。
	/// </remarks>
	public class AragamiBulletData
	{
		/// <summary>
		/// マスターデータのファイル名（拡張子なし）
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "AragamiBulletData";

		/// <summary>
		/// マスターデータのファイル拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";

		/// <summary>
		/// マスターデータのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// Base name plus extension gives "AragamiBulletData.txt".
			get
			{
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}


		/// <summary>
		/// ガンのマスターID
		/// </summary>
		public int AragamiBulletId { get; set; }

		/// <summary>
		/// アラガミバレットの色ID
		/// </summary>
		public int IconColorId { get; set; }

		/// <summary>
		/// アラガミバレットのサイズID
		/// </summary>
		public int IconSizeId { get; set; }

		/// <summary>
		/// アサルト系統のガンのマスターID
		/// </summary>
		public int AssaultId { get; set; }

		/// <summary>
		/// ブラスト系統のガンのマスターID
		/// </summary>
		public int BlustId { get; set; }

		/// <summary>
		/// スナイパー系統のガンのマスターID
		/// </summary>
		public int SniperId { get; set; }

		/// <summary>
		/// ショットガン系統のガンのマスターID
		/// </summary>
		public int ShotgunId { get; set; }
	}
}
