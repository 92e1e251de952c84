namespace Geo.MasterData
{
	/// <summary>
	/// 敵マスターデータ
	/// </summary>
	public class EnemyData
	{
		/// <summary>
		/// EnemyData.txtのマスター名
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "EnemyData";
		/// <summary>
		/// EnemyData.txtの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		/// <summary>
		/// EnemyData.txtのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// Gives "EnemyData.txt". UsePathTable is a byte flag where only 0 and 1 are
			// documented.
			get
			{
				// Resistance fields are documented as 0 to 100, but the int type does not enforce
				// that range.
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// 敵のID
		/// </summary>
		public int MasterId { get; set; }
		/// <summary>
		/// 敵の名前
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// モデルID
		/// </summary>
		public int ModelId { get; set; }
		/// <summary>
		/// モデルの大きさ
		/// </summary>
		public float ModelSize { get; set; }
		/// <summary>
		/// PathTableを使用するかどうか
		/// 0 : 使用しない
		/// 1 : 使用する
		/// </summary>
		public byte UsePathTable { get; set; }
		/// <summary>
		/// 出現エフェクトのサイズvalue
		/// </summary>
		public string PopEffectSize { get; set; }
		/// <summary>
		/// AIタイプ
		/// </summary>
		public int AIId { get; set; }
		/// <summary>
		/// 標的を探知できる範囲
		/// </summary>
		public int AuditoryRange { get; set; }
		/// <summary>
		/// 可視距離
		/// </summary>
		public int VisualRagne { get; set; }
		/// <summary>
		/// 最大HP
		/// </summary>
		public int MaxHp { get; set; }
		/// <summary>
		/// 毒状態耐性確率（0～100）
		/// </summary>
		public int VenomResistance { get; set; }
		/// <summary>
		/// 毒状態耐性確率追加項目（0～100）
		/// </summary>
		public int AddVenomResistance { get; set; }
		/// <summary>
		/// 減防状態耐性確率（0～100）
		/// </summary>
		public int HoldResistance { get; set; }
		/// <summary>
		/// 減防状態耐性確率（0～100）
		/// </summary>
		public int AddHoldResistance { get; set; }
		/// <summary>
		/// 封神状態耐性確率（0～100）
		/// </summary>
		public int SealgodResistance { get; set; }
		/// <summary>
		/// 封神状態耐性確率追加（0～100）
		/// </summary>
		public int AddSealgodResistance { get; set; }
		/// <summary>
		/// 妨害状態耐性確率（0～100）
		/// </summary>
		public int DefenseDecResistance { get; set; }
		/// <summary>
		/// 妨害状態耐性確率追加（0～100）
		/// </summary>
		public int AddDefenseDecResistance { get; set; }
		/// <summary>
		/// 激昂状態耐性確率（0～100）
		/// </summary>
		public int AngerResistance { get; set; }
		/// <summary>
		/// 激昂状態耐性確率追加（0～100）
		/// </summary>
		public int AddAngerResistance { get; set; }
		/// <summary>
		/// 激昂状態時間
		/// </summary>
		public int AngerTime { get; set; }
		/// <summary>
		/// 討伐時の経験値シード
		/// </summary>
		public int ExperientialValue { get; set; }
		/// <summary>
		/// 討伐時に得られる資金
		/// </summary>
		public int Money { get; set; }
		/// <summary>
		/// 編集弾ID
		/// </summary>
		public int BulletEditId { get; set; }
	}
}
