/*
 * Holds one row of the login bonus data master file: a bonus type and table pair, a day, dialog
 * text, and four reward slots, each made of a type, an item id and a count.
 */
using JsonFx.Json;
using System.Xml.Serialization;
using Geo.Common;

namespace Geo.MasterData
{
	/// <summary>
	/// ログインボーナスData[loginBonusData.txt]
	/// </summary>
	public class LoginBonusData
	{
		public static readonly string MASTER_BASE_NAME = "LoginBonusData";
		
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		
		public static string MASTER_FILE_NAME {
			get {
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// Declared as byte, so only values from 0 to 255 fit here, while LoginBonusCampaign
		/// declares BonusType and TableId as int.
		/// </summary>
		public byte BonusType { get; set; }

		public byte TableId { get; set; }

		public int Day { get; set; }

		public string DialogText { get; set; }

		public int RewardType01 { get; set; }

		public int ItemId01 { get; set; }

		public int NumberOf01 { get; set; }

		public int RewardType02 { get; set; }

		public int ItemId02 { get; set; }

		public int NumberOf02 { get; set; }

		public int RewardType03 { get; set; }

		public int ItemId03 { get; set; }

		public int NumberOf03 { get; set; }

		public int RewardType04 { get; set; }

		public int ItemId04 { get; set; }

		public int NumberOf04 { get; set; }
		
	}
}
