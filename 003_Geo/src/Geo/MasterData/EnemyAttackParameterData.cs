namespace Geo.MasterData
{
	/// <summary>
	/// 敵が弾に乗せるパラメータデータ
	/// </summary>
	public class EnemyAttackParameterData
	{
		/// <summary>
		/// EnemyAttackParameterData.txtのマスター名
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "EnemyAttackParameterData";
		/// <summary>
		/// EnemyAttackParameterData.txtの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		/// <summary>
		/// EnemyAttackParameterData.txtのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// Gives "EnemyAttackParameterData.txt". Rows are keyed by EnemyId together with
			// EnemyParameterId.
			get
			{
				// DamageLevel is a byte, so it holds 0 to 255. The status chances are plain ints
				// with no range enforced here.
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// 敵masterId
		/// </summary>
		public int EnemyId { get; set; }
		/// <summary>
		/// 各攻撃のパラメータID
		/// </summary>
		public int EnemyParameterId { get; set; }
		/// <summary>
		/// 攻撃のレベル
		/// </summary>
		public byte DamageLevel { get; set; }
		/// <summary>
		/// クリティカル発生率
		/// </summary>
		public int CriticalRate { get; set; }
		/// <summary>
		/// 斬属性
		/// </summary>
		public int Sunder { get; set; }
		/// <summary>
		/// 突属性
		/// </summary>
		public int Pierce { get; set; }
		/// <summary>
		/// 殴属性
		/// </summary>
		public int Crush { get; set; }
		/// <summary>
		/// 炎属性
		/// </summary>
		public int Fire { get; set; }
		/// <summary>
		/// 氷属性
		/// </summary>
		public int Ice { get; set; }
		/// <summary>
		/// 雷属性
		/// </summary>
		public int Thunder { get; set; }
		/// <summary>
		/// 神属性
		/// </summary>
		public int God { get; set; }
		/// <summary>
		/// 毒発生確率
		/// </summary>
		public int Venom { get; set; }
		/// <summary>
		/// 猛毒発生確率
		/// </summary>
		public int DeadlyVenom { get; set; }
		/// <summary>
		/// 減防発生確率
		/// </summary>
		public int Leak { get; set; }
		/// <summary>
		/// 重減防発生確率
		/// </summary>
		public int FatalLeak { get; set; }
		/// <summary>
		/// 妨害発生確率
		/// </summary>
		public int Jamming { get; set; }
		/// <summary>
		/// 封神発生確率
		/// </summary>
		public int Stun { get; set; }
		/// <summary>
		/// 回復発生確率
		/// </summary>
		public int Heal { get; set; }
	}
}
