namespace Geo.MasterData
{
	/// <summary>
	/// 敵種族ごとのエフェクトデータ
	/// </summary>
	public class EnemyBuffEffectData
	{
		/// <summary>
		/// EnemyBuffEffectData.txtのマスター名
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "EnemyBuffEffectData";
		/// <summary>
		/// EnemyBuffEffectData.txtの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		/// <summary>
		/// EnemyBuffEffectData.txtのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// Gives "EnemyBuffEffectData.txt". It holds one bone name and offset set per status
			// effect for each SpeciesId.
			get
			{
				// Each bone name must match the hierarchy name for its offsets to apply.
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// 敵種族マスタID
		/// </summary>
		public int SpeciesId { get; set; }
		/// <summary>
		/// 毒エフェクト表示ボーン名（UnityのHierarchy上の表記）
		/// </summary>
		public string VenomAttachBone { get; set; }
		/// <summary>
		/// 毒エフェクトのオフセット座標Ｘ
		/// </summary>
		public float VenomOffsetX { get; set; }
		/// <summary>
		/// 毒エフェクトのオフセット座標Ｙ
		/// </summary>
		public float VenomOffsetY { get; set; }
		/// <summary>
		/// 毒エフェクトのオフセット座標Ｚ
		/// </summary>
		public float VenomOffsetZ { get; set; }
		/// <summary>
		/// 封印エフェクト表示ボーン名（UnityのHierarchy上の表記）
		/// </summary>
		public string SealgodAttachBone { get; set; }
		/// <summary>
		/// 封印エフェクトのオフセット座標Ｘ
		/// </summary>
		public float SealgodOffsetX { get; set; }
		/// <summary>
		/// 封印エフェクトのオフセット座標Ｙ
		/// </summary>
		public float SealgodOffsetY { get; set; }
		/// <summary>
		/// 封印エフェクトのオフセット座標Ｚ
		/// </summary>
		public float SealgodOffsetZ { get; set; }
		/// <summary>
		/// 防御ダウンエフェクト表示ボーン名（UnityのHierarchy上の表記）
		/// </summary>
		public string DecreaseDefenseAttachBone { get; set; }
		/// <summary>
		/// 防御ダウンエフェクトのオフセット座標Ｘ
		/// </summary>
		public float DecreaseDefenseOffsetX { get; set; }
		/// <summary>
		/// 防御ダウンエフェクトのオフセット座標Ｙ
		/// </summary>
		public float DecreaseDefenseOffsetY { get; set; }
		/// <summary>
		/// 防御ダウンエフェクトのオフセット座標Ｚ
		/// </summary>
		public float DecreaseDefenseOffsetZ { get; set; }
	}
}
