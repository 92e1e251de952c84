namespace Geo.MasterData
{
	/// <summary>
	/// 敵パーツ破壊データ
	/// </summary>
	public class EnemyPartBreakData
	{
		/// <summary>
		/// EnemyPartBreakData.txtのマスター名
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "EnemyPartBreakData";
		/// <summary>
		/// EnemyPartBreakData.txtの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		/// <summary>
		/// EnemyPartBreakData.txtのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// Gives "EnemyPartBreakData.txt".
			get
			{
				// PartsIndex values 0 to 7 are fixed body parts, and 8 to 999 are free for added
				// parts.
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// 敵種族マスタID
		/// </summary>
		public int EnemySpeciesID { get; set; }
		/// <summary>
		/// 部位IDセット　配列で作られているもののindex値
		///  
		/// 0:頭
		/// 1:左手
		/// 2:右手
		/// 3:足
		/// 4:尻尾
		/// 5:尻尾1
		/// 6:尻尾2
		/// 7:尻尾3
		/// 8-999:任意で追加
		/// </summary>
		public int PartsIndex { get; set; }
		/// <summary>
		/// 部位ID種類の名称
		/// </summary>
		public string PartsName { get; set; }
		/// <summary>
		/// 部位名称 TextId
		/// </summary>
		public int PartsTextId { get; set; }
		/// <summary>
		/// 部位エフェクトの燃焼ボーン名
		/// </summary>
		public string EffectBoneName { get; set; }
		/// <summary>
		/// 部位破壊エフェクトのボーン名
		/// </summary>
		public string DamagedBoneName { get; set; }
	}
}
