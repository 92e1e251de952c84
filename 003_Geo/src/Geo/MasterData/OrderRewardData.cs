using System;
using JsonFx.Json;
using System.Xml.Serialization;
using Geo.Common;

namespace Geo.MasterData
{
	/// <summary>
	/// オーダー用Data[orderRewardData.txt]
	/// </summary>
	public class OrderRewardData
	{
		/// <summary>
		/// マスターファイルの名前の基礎の部分
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "OrderRewardData";
		
		/// <summary>
		/// マスターファイルの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		
		/// <summary>
		/// マスターファイルの名前
		/// </summary>
		public static string MASTER_FILE_NAME {
			// Joins the base name and extension on each read, giving "OrderRewardData.txt".
			get {
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// 報酬ID
		/// </summary>
		public int RewardId { get; set; }

		/// <summary>
		/// アイテムマスターID
		/// </summary>
		public int ItemMasterId { get; set; }

		/// <summary>
		/// 報酬量
		/// </summary>
		public int Amount { get; set; }

		/// <summary>
		/// 報酬が出る乱数の幅
		/// </summary>
		public int Range { get; set; }

	}
}
