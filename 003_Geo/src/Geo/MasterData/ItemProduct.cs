using JsonFx.Json;
using System.Xml.Serialization;
using Geo.Common;

namespace Geo.MasterData
{
	/// <summary>
	/// アイテムProductData[itemProduct.txt]
	/// </summary>
	public class ItemProduct
	{
		/// <summary>
		/// マスターファイルの名前の基礎の部分
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "ItemProduct";
		
		/// <summary>
		/// マスターファイルの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		
		/// <summary>
		/// マスターファイルの名前
		/// </summary>
		public static string MASTER_FILE_NAME {
			// Joins the base name and extension on each read, giving "ItemProduct.txt" with the
			// values shown.
			get {
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// アイテムProductID
		/// </summary>
		public int ItemProductId { get; set; }

		/// <summary>
		/// アイテムマスターID
		/// </summary>
		public int ItemMasterId { get; set; }

		/// <summary>
		/// アーツスキルID１
		/// </summary>
		public int ArmsSkillId1 { get; set; }

		/// <summary>
		/// アーツスキルLV1
		/// </summary>
		public byte ArmsSkillLv1 { get; set; }

		/// <summary>
		/// アーツスキルID2
		/// </summary>
		public int ArmsSkillId2 { get; set; }

		/// <summary>
		/// アーツスキルLV2
		/// </summary>
		public byte ArmsSkillLv2 { get; set; }

		/// <summary>
		/// アーツスキルID3
		/// </summary>
		public int ArmsSkillId3 { get; set; }

		/// <summary>
		/// アーツスキルLV3
		/// </summary>
		public byte ArmsSkillLv3 { get; set; }

		/// <summary>
		/// アーツスキルID4
		/// </summary>
		public int ArmsSkillId4 { get; set; }

		/// <summary>
		/// アーツスキルLV4
		/// </summary>
		public byte ArmsSkillLv4 { get; set; }
	}
}
