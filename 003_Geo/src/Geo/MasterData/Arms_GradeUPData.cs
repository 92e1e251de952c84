namespace Geo.MasterData
{
	/// <summary>
	/// Grade-up record that turns BaseItemMasterID into TargetItemMasterID. RecipeID is a byte, so
	/// it only holds 0 to 255. The key field names here use "ID", where the craft table uses "Id".
	/// </summary>
	public class Arms_GradeUPData
	{
		/// <summary>
		/// Arms_GradeUPData.txtのマスター名
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "Arms_GradeUPData";
		/// <summary>
		/// Arms_GradeUPData.txtの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		/// <summary>
		/// Arms_GradeUPData.txtのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// Gives "Arms_GradeUPData.txt". The mixed case of the base name is part of the file
			// name.
			get
			{
				// The base name and extension are joined with no separator.
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// 素材武器MasterID
		/// </summary>
		public int BaseItemMasterID { get; set; }
		/// <summary>
		/// 使用レシピID
		/// </summary>
		public byte RecipeID { get; set; }
		/// <summary>
		/// 生成武器MasterID
		/// </summary>
		public int TargetItemMasterID { get; set; }
		/// <summary>
		/// 生成金額
		/// </summary>
		public int Money { get; set; }
		/// <summary>
		/// 素材1必要数
		/// </summary>
		public int MaterialAmount1 { get; set; }
		/// <summary>
		/// 素材1MasterID
		/// </summary>
		public int MaterialID1 { get; set; }
		/// <summary>
		/// 素材2必要数
		/// </summary>
		public int MaterialAmount2 { get; set; }
		/// <summary>
		/// 素材2MasterID
		/// </summary>
		public int MaterialID2 { get; set; }
		/// <summary>
		/// 素材3必要数
		/// </summary>
		public int MaterialAmount3 { get; set; }
		/// <summary>
		/// 素材3MasterID
		/// </summary>
		public int MaterialID3 { get; set; }
		/// <summary>
		/// 素材4必要数
		/// </summary>
		public int MaterialAmount4 { get; set; }
		/// <summary>
		/// 素材4MasterID
		/// </summary>
		public int MaterialID4 { get; set; }
		/// <summary>
		/// 素材5必要数
		/// </summary>
		public int MaterialAmount5 { get; set; }
		/// <summary>
		/// 素材5MasterID
		/// </summary>
		public int MaterialID5 { get; set; }
		/// <summary>
		/// AS基準 スキルレベル1
		/// </summary>
		public int ArmsSkillLv1 { get; set; }
		/// <summary>
		/// スキルID1
		/// </summary>
		public int ArmsSkillID1 { get; set; }
		/// <summary>
		/// AS基準 スキルレベル2
		/// </summary>
		public int ArmsSkillLv2 { get; set; }
		/// <summary>
		/// スキルID2
		/// </summary>
		public int ArmsSkillID2 { get; set; }
		/// <summary>
		/// AS基準 スキルレベル3
		/// </summary>
		public int ArmsSkillLv3 { get; set; }
		/// <summary>
		/// スキルID3
		/// </summary>
		public int ArmsSkillID3 { get; set; }
		/// <summary>
		/// AS基準 スキルレベル4
		/// </summary>
		public int ArmsSkillLv4 { get; set; }
		/// <summary>
		/// スキルID4
		/// </summary>
		public int ArmsSkillID4 { get; set; }
	}
}
