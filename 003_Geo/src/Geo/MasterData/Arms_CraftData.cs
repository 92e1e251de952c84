namespace Geo.MasterData
{
	/// <summary>
	/// Craft recipe record. Every rate is in units of 1/10000: SuccessRate 7500 means 75% and
	/// GreatSuccessRate 100 means 1%. The ushort type caps a rate at 65535, so values above 10000
	/// are not rejected by the type. Material slot 1 needs an amount of 1 or more, and an amount of
	/// 0 in a later slot means the slot is unused.
	/// </summary>
	public class Arms_CraftData
	{
		/// <summary>
		/// Arms_CraftData.txtのマスター名
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "Arms_CraftData";
		/// <summary>
		/// Arms_CraftData.txtの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		/// <summary>
		/// Arms_CraftData.txtのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// Gives "Arms_CraftData.txt". It is recomputed on each read because the fields are
			// static readonly, not const.
			get
			{
				// No separator is inserted, so the extension field must keep its leading dot.
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// レシピID
		/// </summary>
		public int CraftRecipeId { get; set; }
		/// <summary>
		/// 生成武器MasterID
		/// </summary>
		public int CraftItemMasterId { get; set; }
		/// <summary>
		/// 生成金額
		/// </summary>
		public int Money { get; set; }
		/// <summary>
		/// 表示するミッションID
		/// </summary>
		public int DisplayMissionId { get; set; }
		/// <summary>
		/// 成功率
		/// 1/10000
		/// </summary>
		public ushort SuccessRate { get; set; }
		/// <summary>
		/// 素材1必要数
		/// 1～
		/// </summary>
		public int MaterialAmount1 { get; set; }
		/// <summary>
		/// 素材1損失率
		/// 1/10000
		/// </summary>
		public ushort MaterialLossRate1 { get; set; }
		/// <summary>
		/// 素材1MasterID
		/// </summary>
		public int MaterialId1 { get; set; }
		/// <summary>
		/// 素材2必要数
		/// 0は無し
		/// </summary>
		public int MaterialAmount2 { get; set; }
		/// <summary>
		/// 素材2損失率
		/// 1/10000
		/// </summary>
		public ushort MaterialLossRate2 { get; set; }
		/// <summary>
		/// 素材2MasterID
		/// </summary>
		public int MaterialId2 { get; set; }
		/// <summary>
		/// 素材3必要数
		/// </summary>
		public int MaterialAmount3 { get; set; }
		/// <summary>
		/// 素材3損失率
		/// 1/10000
		/// </summary>
		public ushort MaterialLossRate3 { get; set; }
		/// <summary>
		/// 素材3MasterID
		/// </summary>
		public int MaterialId3 { get; set; }
		/// <summary>
		/// 素材4必要数
		/// </summary>
		public int MaterialAmount4 { get; set; }
		/// <summary>
		/// 素材4損失率
		/// 1/10000
		/// </summary>
		public ushort MaterialLossRate4 { get; set; }
		/// <summary>
		/// 素材4MasterID
		/// </summary>
		public int MaterialId4 { get; set; }
		/// <summary>
		/// 素材5必要数
		/// </summary>
		public int MaterialAmount5 { get; set; }
		/// <summary>
		/// 素材5損失率
		/// 1/10000
		/// </summary>
		public ushort MaterialLossRate5 { get; set; }
		/// <summary>
		/// 素材5MasterID
		/// </summary>
		public int MaterialId5 { get; set; }
		/// <summary>
		/// AS基準 スキルレベル1
		/// </summary>
		public int ArmsSkillLv1 { get; set; }
		/// <summary>
		/// スキルID1
		/// </summary>
		public int ArmsSkillId1 { get; set; }
		/// <summary>
		/// AS基準 スキルレベル2
		/// </summary>
		public int ArmsSkillLv2 { get; set; }
		/// <summary>
		/// スキルID2
		/// </summary>
		public int ArmsSkillId2 { get; set; }
		/// <summary>
		/// AS基準 スキルレベル3
		/// </summary>
		public int ArmsSkillLv3 { get; set; }
		/// <summary>
		/// スキルID3
		/// </summary>
		public int ArmsSkillId3 { get; set; }
		/// <summary>
		/// AS基準 スキルレベル4
		/// </summary>
		public int ArmsSkillLv4 { get; set; }
		/// <summary>
		/// スキルID4
		/// </summary>
		public int ArmsSkillId4 { get; set; }
		/// <summary>
		/// 大成功確率
		/// 1/10000
		/// </summary>
		public ushort GreatSuccessRate { get; set; }
		/// <summary>
		/// 大成功時必ず装着するスキル1レベル下限値
		/// 裏スキルは除く
		/// </summary>
		public int GreatSuccessArmsSkillLowerLimitLv1 { get; set; }
		/// <summary>
		/// 大成功時必ず装着するスキル1レベル上限値
		/// 裏スキルは除く
		/// </summary>
		public int GreatSuccessArmsSkillUpperLimitLv1 { get; set; }
		/// <summary>
		/// 大成功時必ず装着するスキルID1
		/// </summary>
		public int GreatSuccessArmsSkillId1 { get; set; }
		/// <summary>
		/// 大成功時必ず装着するスキル2レベル下限値
		/// 裏スキルは除く
		/// </summary>
		public int GreatSuccessArmsSkillLowerLimitLv2 { get; set; }
		/// <summary>
		/// 大成功時必ず装着するスキル2レベル上限値
		/// 裏スキルは除く
		/// </summary>
		public int GreatSuccessArmsSkillUpperLimitLv2 { get; set; }
		/// <summary>
		/// 大成功時必ず装着するスキルID2
		/// </summary>
		public int GreatSuccessArmsSkillId2 { get; set; }
	}
}
