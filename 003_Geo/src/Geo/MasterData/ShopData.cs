/*
 * Holds one row of the shop table from "ShopData.txt". It ties a shop id and a display id to an
 * item master id, a product id and a mission id.
 */
using System;
using Geo.Common;
/// <summary>
/// ユーザーマスターデータローダー
/// entityのデータをアップデートしたら必ず自動生成してください
/// 
/// </summary>
namespace Geo.MasterData
{
	[System.Serializable]
	public class ShopData
	{
		public ShopData()
		{
		}
		public static readonly string	MASTER_BASE_NAME			= "ShopData";
		public static readonly string	MASTER_FILE_EXTENSION		= ".txt";
		/// <summary>
		/// マスターデータのスプレッドシート上の名前。（ファイル名にも利用）
		/// </summary>
		public static string	MASTER_FILE_NAME	{ get { return MASTER_BASE_NAME + MASTER_FILE_EXTENSION; } }
		
		public int ShopID { get ; set ; }
		public int DisplayID { get ; set ; }
		/// <summary>
		/// Has the same name and int type as the ItemMasterID column of Player_EquipData.
		/// </summary>
		public int ItemMasterID { get ; set ; }
		public int ItemProductId { get ; set ; }
		public int MissionID { get ; set ; }
	}
}
