using Geo.Common;

namespace Geo.MasterData
{
	/// <summary>
	/// アバタースキル装着レシピマスター
	/// </summary>
	public class AvatarSkillInstallRecipe
	{
		/// <summary>
		/// AvatarSkillInstallRecipe.txtのマスター名
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "AvatarSkillInstallRecipe";
		/// <summary>
		/// AvatarSkillInstallRecipe.txtの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		/// <summary>
		/// AvatarSkillInstallRecipe.txtのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// Gives "AvatarSkillInstallRecipe.txt" from the base name and extension.
			get
			{
				// TableId must name a TableId present in AvatarSkillInstallLotTable.txt.
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// 指揮官の指輪MasterId
		/// </summary>
		public int ItemMasterId { get; set; }
		/// <summary>
		/// アバタースキル装着リストテーブルId(AvatarSkillInstallLotTable.txt)
		/// </summary>
		public int TableId { get; set; }
		/// <summary>
		/// リストテーブルを指定できるアバターの種別
		/// </summary>
		public Geo.Common.GameParameter.AvatarType PermissionType { get; set; }
	}
}
