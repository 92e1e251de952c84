namespace Geo.MasterData
{
	/// <summary>
	/// キャラメイク時エディットデータ
	/// </summary>
	public class CharaCreateData
	{
		/// <summary>
		/// CharaCreateData.txtのマスター名
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "CharaCreateData";
		/// <summary>
		/// CharaCreateData.txtの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		/// <summary>
		/// CharaCreateData.txtのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// Gives "CharaCreateData.txt". LooksParameterType and SexType are plain ints, so
			// values outside 0 and 1 are not rejected by the type.
			get
			{
				// The base name and extension are joined with no separator.
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// 見た目パラメータの種類 ( 0:顔 1:体型 )
		/// </summary>
		public int LooksParameterType { get; set; }
		/// <summary>
		/// 選択項目の番号
		/// </summary>
		public int SelectNumber { get; set; }
		/// <summary>
		/// 見た目パラメータの情報を参照する際に使用するテーブルのID
		/// looks_parameter_tableのIDが指定される
		/// </summary>
		public int TargetId { get; set; }
		/// <summary>
		/// 性別 ( 0:男性 1:女性 )
		/// </summary>
		public int SexType { get; set; }
	}
}
