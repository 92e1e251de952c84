namespace Geo.MasterData
{
	/// <summary>
	/// フィールド移動ポイント調整データ
	/// </summary>
	public class FieldChangePointData
	{
		/// <summary>
		/// FieldChangePointData.txtのマスター名
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "FieldChangePointData";
		/// <summary>
		/// FieldChangePointData.txtの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		/// <summary>
		/// FieldChangePointData.txtのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// Gives "FieldChangePointData.txt". Positions store only X and Z, so the height is
			// resolved elsewhere.
			get
			{
				// TargetSpawnID names the spawn point used after the move, and GoalPosX and
				// GoalPosZ give the player's arrival position.
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// フィールド移動ポイント調整ID
		/// </summary>
		public int FieldChangePointID { get; set; }
		/// <summary>
		/// フィールド移動ポイント調整グループＩＤ
		/// </summary>
		public int FieldChangePointGroupID { get; set; }
		/// <summary>
		/// 移動先スポーンポイント
		/// </summary>
		public int TargetSpawnID { get; set; }
		/// <summary>
		/// オブジェクト配置位置（Ｘ座標）
		/// </summary>
		public float StartPosX { get; set; }
		/// <summary>
		/// オブジェクト配置位置（Ｚ座標）
		/// </summary>
		public float StartPosZ { get; set; }
		/// <summary>
		/// 移動後のプレイヤー座標（Ｘ座標）
		/// </summary>
		public float GoalPosX { get; set; }
		/// <summary>
		/// 移動後のプレイヤー座標（Ｚ座標）
		/// </summary>
		public float GoalPosZ { get; set; }
		/// <summary>
		/// 表示半径
		/// </summary>
		public int Size { get; set; }
		/// <summary>
		/// 表示高さ
		/// </summary>
		public int TextHeight { get; set; }
		/// <summary>
		/// Raderの表示位置ID
		/// </summary>
		public int RadermapTextPosID { get; set; }
	}
}
