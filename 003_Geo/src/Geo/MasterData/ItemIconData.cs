using JsonFx.Json;
using System.Xml.Serialization;
using Geo.Common;

namespace Geo.MasterData
{
	/// <summary>
	/// アイテムアイコンData[itemIconData.txt]
	/// </summary>
	public class ItemIconData
	{
		/// <summary>
		/// マスターファイルの名前の基礎の部分
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "ItemIconData";
		
		/// <summary>
		/// マスターファイルの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		
		/// <summary>
		/// マスターファイルの名前
		/// </summary>
		public static string MASTER_FILE_NAME {
			// Joins the base name and extension on each read, giving "ItemIconData.txt" with the
			// values shown.
			get {
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// アイコンID
		/// 金額アイコンの場合は0を使用
		/// </summary>
		public int IconID { get; set; }

		/// <summary>
		/// アイコンタイプID
		/// 金額アイコンの場合は0を使用
		/// </summary>
		public int IconTypeID { get; set; }

		/// <summary>
		/// アイコン名称1
		/// 金額アイコンの場合は0を使用
		/// </summary>
		public string IconName1 { get; set; }

		/// <summary>
		/// アイコン名称1の表示カラー
		/// 金額アイコンの場合は0を使用
		/// </summary>
		public int IconColorID1 { get; set; }

		/// <summary>
		/// アイコン名称2
		/// 金額アイコンの場合は0を使用
		/// </summary>
		public string IconName2 { get; set; }

		/// <summary>
		/// アイコン名称2の表示カラー
		/// 金額アイコンの場合は0を使用
		/// </summary>
		public int IconColorID2 { get; set; }

		/// <summary>
		/// ベース画像タイプ
		/// 金額アイコンの場合は0を使用
		/// </summary>
		public int BaseImageType { get; set; }

	}
}
