namespace Geo.MasterData
{
	/// <summary>
	/// マスターデータ
	/// </summary>
	/// <remarks>
	/// マスターデータスクリプトジェネレータで作成したクラスです。
	///     ファイル名：AreaMapData.xlsx
	///     タブ名　　：AreaMapData
	///     クラス名　：AreaMapData
	/// 
	/// これは自動生成したデータなので編集しないでください。
	/// 編集したい場合は手動でこのクラスを作成してください。
	/// </remarks>
	public class AreaMapData
	{
		/// <summary>
		/// マスターデータのファイル名（拡張子なし）
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "AreaMapData";

		/// <summary>
		/// マスターデータのファイル拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";

		/// <summary>
		/// マスターデータのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// Base name plus extension gives "AreaMapData.txt"; there are eight fixed spawn slots,
			// each with its own X and Y.
			get
			{
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}


		/// <summary>
		/// エリアのマスターID
		/// </summary>
		public int AreaId { get; set; }

		/// <summary>
		/// マスターエリア名ID
		/// </summary>
		public int NameId { get; set; }

		/// <summary>
		/// 背景ファイル名ファイル名
		/// </summary>
		public string BackGroundFileName { get; set; }

		/// <summary>
		/// 出現エネミーID1
		/// </summary>
		public int SpawnId1 { get; set; }

		/// <summary>
		/// エネミー位置調整用X座標
		/// </summary>
		public float PosX1 { get; set; }

		/// <summary>
		/// エネミー位置調整用Y座標
		/// </summary>
		public float PosY1 { get; set; }

		/// <summary>
		/// 出現エネミーID2
		/// </summary>
		public int SpawnId2 { get; set; }

		/// <summary>
		/// エネミー位置調整用X座標
		/// </summary>
		public float PosX2 { get; set; }

		/// <summary>
		/// エネミー位置調整用Y座標
		/// </summary>
		public float PosY2 { get; set; }

		/// <summary>
		/// 出現エネミーID3
		/// </summary>
		public int SpawnId3 { get; set; }

		/// <summary>
		/// エネミー位置調整用X座標
		/// </summary>
		public float PosX3 { get; set; }

		/// <summary>
		/// エネミー位置調整用Y座標
		/// </summary>
		public float PosY3 { get; set; }

		/// <summary>
		/// 出現エネミーID4
		/// </summary>
		public int SpawnId4 { get; set; }

		/// <summary>
		/// エネミー位置調整用X座標
		/// </summary>
		public float PosX4 { get; set; }

		/// <summary>
		/// エネミー位置調整用Y座標
		/// </summary>
		public float PosY4 { get; set; }

		/// <summary>
		/// 出現エネミーID5
		/// </summary>
		public int SpawnId5 { get; set; }

		/// <summary>
		/// エネミー位置調整用X座標
		/// </summary>
		public float PosX5 { get; set; }

		/// <summary>
		/// エネミー位置調整用Y座標
		/// </summary>
		public float PosY5 { get; set; }

		/// <summary>
		/// 出現エネミーID6
		/// </summary>
		public int SpawnId6 { get; set; }

		/// <summary>
		/// エネミー位置調整用X座標
		/// </summary>
		public float PosX6 { get; set; }

		/// <summary>
		/// エネミー位置調整用Y座標
		/// </summary>
		public float PosY6 { get; set; }

		/// <summary>
		/// 出現エネミーID7
		/// </summary>
		public int SpawnId7 { get; set; }

		/// <summary>
		/// エネミー位置調整用X座標
		/// </summary>
		public float PosX7 { get; set; }

		/// <summary>
		/// エネミー位置調整用Y座標
		/// </summary>
		public float PosY7 { get; set; }

		/// <summary>
		/// 出現エネミーID8
		/// </summary>
		public int SpawnId8 { get; set; }

		/// <summary>
		/// エネミー位置調整用X座標
		/// </summary>
		public float PosX8 { get; set; }

		/// <summary>
		/// エネミー位置調整用Y座標
		/// </summary>
		public float PosY8 { get; set; }
	}
}
