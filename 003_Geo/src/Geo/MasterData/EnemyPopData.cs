namespace Geo.MasterData
{
	/// <summary>
	/// 敵出現位置データ
	/// </summary>
	public class EnemyPopData
	{
		/// <summary>
		/// EnemyPopData.txtのマスター名
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "EnemyPopData";
		/// <summary>
		/// EnemyPopData.txtの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		/// <summary>
		/// EnemyPopData.txtのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// Gives "EnemyPopData.txt". Each row can name up to four pop groups, each with a
			// weight.
			get
			{
				// With weights 3 and 1, the first group would be chosen three times as often as
				// the second if weights are applied in proportion.
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// 敵出現エリアＩＤ
		/// </summary>
		public int EnemyPopAreaId { get; set; }
		/// <summary>
		/// 敵出現エリアグループＩＤ
		/// </summary>
		public int EnemyPopAreaGroupId { get; set; }
		/// <summary>
		/// 敵出現位置Ｘ座標
		/// </summary>
		public float PositionX { get; set; }
		/// <summary>
		/// 敵出現位置Ｙ座標
		/// </summary>
		public float PositionY { get; set; }
		/// <summary>
		/// 敵出現位置Ｚ座標
		/// </summary>
		public float PositionZ { get; set; }
		/// <summary>
		/// 出現半径
		/// </summary>
		public float Radius { get; set; }
		/// <summary>
		/// 初期出現時間
		/// </summary>
		public float FirstPopTime { get; set; }
		/// <summary>
		/// リスポーン間隔
		/// </summary>
		public float IntervalPopTime { get; set; }
		/// <summary>
		/// 敵出現グループＩＤ１
		/// </summary>
		public int EnemyPopGroupId1 { get; set; }
		/// <summary>
		/// 出現の重み１
		/// </summary>
		public int Weight1 { get; set; }
		/// <summary>
		/// 敵出現グループＩＤ２
		/// </summary>
		public int EnemyPopGroupId2 { get; set; }
		/// <summary>
		/// 出現の重み２
		/// </summary>
		public int Weight2 { get; set; }
		/// <summary>
		/// 敵出現グループＩＤ３
		/// </summary>
		public int EnemyPopGroupId3 { get; set; }
		/// <summary>
		/// 出現の重み３
		/// </summary>
		public int Weight3 { get; set; }
		/// <summary>
		/// 敵出現グループＩＤ４
		/// </summary>
		public int EnemyPopGroupId4 { get; set; }
		/// <summary>
		/// 出現の重み４
		/// </summary>
		public int Weight4 { get; set; }
	}
}
