namespace Geo.MasterData
{
	/// <summary>
	/// ファクターツリー位置情報マスター
	/// </summary>
	public class FactorTreePlaceData
	{
		/// <summary>
		/// FactorTreePlaceData.txtのマスター名
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "FactorTreePlaceData";
		/// <summary>
		/// FactorTreePlaceData.txtの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		/// <summary>
		/// FactorTreePlaceData.txtのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// Gives "FactorTreePlaceData.txt".
			get
			{
				// FactorTreeId is the value other records write as their derived factor tree ID.
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// ファクターツリーの場所を特定するＩＤ
		/// 派生先のファクターツリーIDに書き込んだりする
		/// </summary>
		public int FactorTreeId { get; set; }
		/// <summary>
		/// 大区分の指定
		/// </summary>
		public int WeaponCategory { get; set; }
		/// <summary>
		/// 名称　※開発工程初期は直接入力
		/// </summary>
		public int NameId { get; set; }
		/// <summary>
		/// カテゴリ追加に関するテキスト
		/// </summary>
		public int ExplainTextId { get; set; }
	}
}
