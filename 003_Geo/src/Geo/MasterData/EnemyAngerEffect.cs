namespace Geo.MasterData
{
	/// <summary>
	/// 敵種族ごとのエフェクトデータ
	/// </summary>
	public class EnemyAngerEffect
	{
		/// <summary>
		/// EnemyAngerEffect.txtのマスター名
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "EnemyAngerEffect";
		/// <summary>
		/// EnemyAngerEffect.txtの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		/// <summary>
		/// EnemyAngerEffect.txtのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// Gives "EnemyAngerEffect.txt". The rows are keyed by SpeciesId.
			get
			{
				// The offsets are relative to TargetBone, which must match a name in the model
				// hierarchy.
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// 敵種族マスタID
		/// </summary>
		public int SpeciesId { get; set; }
		/// <summary>
		/// 強化エフェクト名
		/// </summary>
		public string EffectName { get; set; }
		/// <summary>
		/// エフェクト表示ボーン名（UnityのHierarchy上の表記）
		/// </summary>
		public string TargetBone { get; set; }
		/// <summary>
		/// エフェクトのオフセット座標Ｘ（未指定時ボーンの座標）
		/// </summary>
		public float OffsetX { get; set; }
		/// <summary>
		/// エフェクトのオフセット座標Ｙ（未指定時ボーンの座標）
		/// </summary>
		public float OffsetY { get; set; }
		/// <summary>
		/// エフェクトのオフセット座標Ｚ（未指定時ボーンの座標）
		/// </summary>
		public float OffsetZ { get; set; }
	}
}
