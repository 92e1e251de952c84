namespace Geo.MasterData
{
	/// <summary>
	/// マスターデータ
	/// </summary>
	/// <remarks>
	/// マスターデータスクリプトジェネレータで作成したクラスです。
	///     ファイル名：AbyssPlayerCharacter.xlsx
	///     タブ名　　：APCSettingData
	///     クラス名　：APCSettingData
	/// 
	/// これは自動生成したデータなので編集しないでください。
	/// 編集したい場合は手動でこのクラスを作成してください。
	/// </remarks>
	public class APCSettingData
	{
		/// <summary>
		/// マスターデータのファイル名（拡張子なし）
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "APCSettingData";

		/// <summary>
		/// マスターデータのファイル拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";

		/// <summary>
		/// マスターデータのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// Base name plus extension gives "APCSettingData.txt".
			get
			{
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}


		/// <summary>
		/// APCのマスターID
		/// </summary>
		public int ApcId { get; set; }

		/// <summary>
		/// APC名ID
		/// </summary>
		public int NameId { get; set; }

		/// <summary>
		/// APCのモデル名のリソース
		/// </summary>
		public string ModelResourceName { get; set; }

		/// <summary>
		/// 声種
		/// </summary>
		public int VoiceTypeId { get; set; }

		/// <summary>
		/// 初期BladeのマスターID
		/// </summary>
		public int BladeId { get; set; }

		/// <summary>
		/// 初期GunのマスターID
		/// </summary>
		public int GunId { get; set; }

		/// <summary>
		/// 初期ShieldのマスターID
		/// </summary>
		public int ShieldId { get; set; }

		/// <summary>
		/// 初装備アビスファクターID
		/// </summary>
		public int EquipedAbyssFactorId { get; set; }

		/// <summary>
		/// 力量
		/// </summary>
		public int Power { get; set; }

		/// <summary>
		/// 技巧
		/// </summary>
		public int Technique { get; set; }

		/// <summary>
		/// 耐久
		/// </summary>
		public int Vitality { get; set; }

		/// <summary>
		/// 知力
		/// </summary>
		public int Intelligence { get; set; }

		/// <summary>
		/// 精神
		/// </summary>
		public int Mind { get; set; }

		/// <summary>
		/// 幸運
		/// </summary>
		public int Luck { get; set; }
	}
}
