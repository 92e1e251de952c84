using Geo.Common;

namespace Geo.MasterData
{
	/// <summary>
	/// 武器属性強化素材データマスター
	/// </summary>
	public class ArmsAttributeEnhanceMaterialData
	{
		/// <summary>
		/// ArmsAttributeEnhanceMaterialData.txtのマスター名
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "ArmsAttributeEnhanceMaterialData";
		/// <summary>
		/// ArmsAttributeEnhanceMaterialData.txtの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		/// <summary>
		/// ArmsAttributeEnhanceMaterialData.txtのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// Built from the two static fields on every read: "ArmsAttributeEnhanceMaterialData" +
			// ".txt".
			get
			{
				// No separator is added, so the extension field must keep its leading dot.
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// 強化種別
		/// </summary>
		public Geo.Common.GameParameter.ArmsAttributeEnhanceType EnhanceType { get; set; }
		/// <summary>
		/// MasterId 素材E
		/// </summary>
		public int ItemMasterIdMaterial_E { get; set; }
		/// <summary>
		/// MasterId 素材D
		/// </summary>
		public int ItemMasterIdMaterial_D { get; set; }
		/// <summary>
		/// MasterId 素材C
		/// </summary>
		public int ItemMasterIdMaterial_C { get; set; }
		/// <summary>
		/// MasterId 素材B
		/// </summary>
		public int ItemMasterIdMaterial_B { get; set; }
		/// <summary>
		/// MasterId 素材A
		/// </summary>
		public int ItemMasterIdMaterial_A { get; set; }
		/// <summary>
		/// MasterId 素材S
		/// </summary>
		public int ItemMasterIdMaterial_S { get; set; }
		/// <summary>
		/// メニュー画面表示用文言ID
		/// </summary>
		public int MenuTextId { get; set; }
		/// <summary>
		/// アイコンID
		/// </summary>
		public int IconId { get; set; }
	}
}
