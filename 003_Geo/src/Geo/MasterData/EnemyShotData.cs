namespace Geo.MasterData
{
	/// <summary>
	/// 敵発射データ
	/// </summary>
	public class EnemyShotData
	{
		/// <summary>
		/// EnemyShotData.txtのマスター名
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "EnemyShotData";
		/// <summary>
		/// EnemyShotData.txtの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		/// <summary>
		/// EnemyShotData.txtのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// Gives "EnemyShotData.txt". ShotType runs from 1 to 4: body, body bone, eye and world
			// position.
			get
			{
				// MaxReviseX and MaxReviseY cap how far the aim may be corrected on each axis.
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// 発射ID
		/// </summary>
		public int ShotId { get; set; }
		/// <summary>
		/// 編集弾ID
		/// </summary>
		public int UseEditProjectileId { get; set; }
		/// <summary>
		/// 発射タイプ
		/// 1 : 本体（おそらくモデルデータ）
		/// 2 : 本体ボーン
		/// 3 : 目
		/// 4 : 世界座標
		/// </summary>
		public int ShotType { get; set; }
		/// <summary>
		/// 攻撃対象を補正するＹ座標の最大値
		/// </summary>
		public float MaxReviseY { get; set; }
		/// <summary>
		/// 攻撃対象を補正するＸ座標の最大値
		/// </summary>
		public float MaxReviseX { get; set; }
	}
}
