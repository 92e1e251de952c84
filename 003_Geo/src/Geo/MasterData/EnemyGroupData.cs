namespace Geo.MasterData
{
	/// <summary>
	/// 敵グループマスターデータ
	/// </summary>
	public class EnemyGroupData
	{
		/// <summary>
		/// EnemyGroupData.txtのマスター名
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "EnemyGroupData";
		/// <summary>
		/// EnemyGroupData.txtの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		/// <summary>
		/// EnemyGroupData.txtのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// Gives "EnemyGroupData.txt". Each group lists up to four enemy and level pairs.
			get
			{
				// DoesNotMove, DoesNotAttack and DoesNotVanishUntilEat are negative flags, so
				// false keeps the normal behaviour.
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// 敵出現グループＩＤ
		/// </summary>
		public int EnemyPopGroupId { get; set; }
		/// <summary>
		/// エネミーマスタID１
		/// </summary>
		public int EnemyId1 { get; set; }
		/// <summary>
		/// 敵レベル１
		/// </summary>
		public int EnemyLevel1 { get; set; }
		/// <summary>
		/// エネミーマスタID２
		/// </summary>
		public int EnemyId2 { get; set; }
		/// <summary>
		/// 敵レベル２
		/// </summary>
		public int EnemyLevel2 { get; set; }
		/// <summary>
		/// エネミーマスタID３
		/// </summary>
		public int EnemyId3 { get; set; }
		/// <summary>
		/// 敵レベル３
		/// </summary>
		public int EnemyLevel3 { get; set; }
		/// <summary>
		/// エネミーマスタID４
		/// </summary>
		public int EnemyId4 { get; set; }
		/// <summary>
		/// 敵レベル４
		/// </summary>
		public int EnemyLevel4 { get; set; }
		/// <summary>
		/// 敵が移動を行わない設定の場合
		/// true : 移動しない
		/// false : 移動する
		/// </summary>
		public bool DoesNotMove { get; set; }
		/// <summary>
		/// 敵が攻撃を行わない設定の場合
		/// true : 攻撃しない
		/// false : 攻撃する
		/// </summary>
		public bool DoesNotAttack { get; set; }
		/// <summary>
		/// 敵が時間経過で消えず、倒さない限り消えない設定にする場合
		/// true : 勝手に消えない
		/// false : 消える場合がある
		/// </summary>
		public bool DoesNotVanishUntilEat { get; set; }
	}
}
