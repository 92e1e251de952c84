namespace Geo.MasterData
{
	/// <summary>
	/// アバタースキル装着ルーレットマスター
	/// </summary>
	public class AvatarSkillInstallLotTable
	{
		/// <summary>
		/// AvatarSkillInstallLotTable.txtのマスター名
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "AvatarSkillInstallLotTable";
		/// <summary>
		/// AvatarSkillInstallLotTable.txtの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		/// <summary>
		/// AvatarSkillInstallLotTable.txtのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// Gives "AvatarSkillInstallLotTable.txt". Rows are grouped by TableId, which
			// AvatarSkillInstallRecipe.TableId refers to.
			get
			{
				// Percentage is stored next to Weight rather than derived here, so editing a
				// Weight leaves Percentage stale until it is recomputed.
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// スキルテーブルを指定するID
		/// </summary>
		public int TableId { get; set; }
		/// <summary>
		/// アバタースキルID（AvatarSkill.txt）
		/// </summary>
		public int ArmsSkillId { get; set; }
		/// <summary>
		/// 抽選スキルレベル
		/// </summary>
		public byte Level { get; set; }
		/// <summary>
		/// 重み（レア度）
		/// </summary>
		public int Weight { get; set; }
		/// <summary>
		/// 抽選される確率　※小数点3位まで
		/// 計算式：（対象レコードの武器Id合計）＊　100/（テーブル単位で全武器レコードの武器Id合計）
		/// </summary>
		public float Percentage { get; set; }
	}
}
