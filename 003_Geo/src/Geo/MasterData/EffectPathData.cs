namespace Geo.MasterData
{
	/// <summary>
	/// エフェクトマスターデータ
	/// </summary>
	public class EffectPathData
	{
		/// <summary>
		/// EffectPathData.txtのマスター名
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "EffectPathData";
		/// <summary>
		/// EffectPathData.txtの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		/// <summary>
		/// EffectPathData.txtのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// Gives "EffectPathData.txt". EffectID is a string key, unlike the int IDs in most
			// tables.
			get
			{
				// ResourcePath is relative to a Resources folder, as the field comment states.
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// エフェクトID
		/// </summary>
		public string EffectID { get; set; }
		/// <summary>
		/// リソースパス(/Resources以下のpath)
		/// </summary>
		public string ResourcePath { get; set; }
	}
}
