namespace Geo.MasterData
{
	/// <summary>
	/// 敵種別編集弾ターゲットパターンデータ
	/// </summary>
	public class EnemyBulletTargetData
	{
		/// <summary>
		/// EnemyBulletTargetData.txtのマスター名
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "EnemyBulletTargetData";
		/// <summary>
		/// EnemyBulletTargetData.txtの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		/// <summary>
		/// EnemyBulletTargetData.txtのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// Gives "EnemyBulletTargetData.txt".
			get
			{
				// The offsets correct the target position for the bullet named by BulletEditId.
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// 固有弾登録Id
		/// </summary>
		public int EnemyBulletId { get; set; }
		/// <summary>
		/// 編集弾ID
		/// </summary>
		public int BulletEditId { get; set; }
		/// <summary>
		/// 座標補正X
		/// </summary>
		public float OffsetX { get; set; }
		/// <summary>
		/// 座標補正Y
		/// </summary>
		public float OffsetY { get; set; }
		/// <summary>
		/// 座標補正Z
		/// </summary>
		public float OffsetZ { get; set; }
	}
}
