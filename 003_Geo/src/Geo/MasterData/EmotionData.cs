namespace Geo.MasterData
{
	/// <summary>
	/// 感情データ
	/// </summary>
	public class EmotionData
	{
		/// <summary>
		/// EmotionData.txtのマスター名
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "EmotionData";
		/// <summary>
		/// EmotionData.txtの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		/// <summary>
		/// EmotionData.txtのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// Gives "EmotionData.txt". TargetGender uses -1 to mean shared by both genders.
			get
			{
				// ResourceNumber and IconId are strings, so leading zeros such as "001" are
				// preserved.
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// 感情ID
		/// </summary>
		public int EmotionId { get; set; }
		/// <summary>
		/// テキストID
		/// </summary>
		public int TextId { get; set; }
		/// <summary>
		/// 対象性別(0:male 1:female -1:共通)
		/// </summary>
		public int TargetGender { get; set; }
		/// <summary>
		/// animation loop 再生かどうか
		/// </summary>
		public bool IsLoop { get; set; }
		/// <summary>
		/// リソースから読み込む際の、感情パスについた数字(リソースパス:Man_@_001)
		/// </summary>
		public string ResourceNumber { get; set; }
		/// <summary>
		/// アイコンID
		/// </summary>
		public string IconId { get; set; }
	}
}
