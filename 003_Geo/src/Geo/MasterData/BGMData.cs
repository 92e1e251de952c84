namespace Geo.MasterData
{
	/// <summary>
	/// BGMマスターデータ
	/// </summary>
	public class BGMData
	{
		/// <summary>
		/// BGMData.txtのマスター名
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "BGMData";
		/// <summary>
		/// BGMData.txtの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		/// <summary>
		/// BGMData.txtのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// Gives "BGMData.txt".
			get
			{
				// The joined name carries no directory, so only the file name is encoded here.
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// BGMID
		/// </summary>
		public int BGMID { get; set; }
		/// <summary>
		/// サウンドファイル名
		/// </summary>
		public string FileName { get; set; }
	}
}
