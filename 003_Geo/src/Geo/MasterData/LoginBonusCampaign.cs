/*
 * Holds one row of the login bonus campaign master file as plain settable properties, with the
 * file name built from a base name and an extension.
 */
using JsonFx.Json;
using System.Xml.Serialization;
using Geo.Common;

namespace Geo.MasterData
{
	/// <summary>
	/// ログインボーナスキャンペーン[loginBonusCampaign.txt]
	/// </summary>
	public class LoginBonusCampaign
	{
		public static readonly string MASTER_BASE_NAME = "LoginBonusCampaign";
		
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		
		/// <summary>
		/// Joins the two readonly fields on each read, giving "LoginBonusCampaign.txt".
		/// </summary>
		public static string MASTER_FILE_NAME {
			get {
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		public int CampaignId { get; set; }

		public int BonusType { get; set; }

		public int TableId { get; set; }

		public int StartDate { get; set; }

		public int ServiceDays { get; set; }

		public string LoginBonusName { get; set; }
	}
}
