/*
 * Holds one row of the mission master file: text ids, a story part range, up to three missions
 * opened next, stamina, a time limit and a spawn, up to five target enemy groups with counts, a
 * target NPC and rewards.
 */
using JsonFx.Json;
using System.Xml.Serialization;
using Geo.Common;

namespace Geo.MasterData
{
	/// <summary>
	/// ミッションData[missionData.txt]
	/// </summary>
	public class MissionData
	{
		public static readonly string MASTER_BASE_NAME = "MissionData";
		
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		
		public static string MASTER_FILE_NAME {
			get {
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		public int MissionID { get; set; }

		public int MissionNameID { get; set; }

		public int MissionHelpID { get; set; }

		public int StartStoryPartID { get; set; }

		public int EndStoryPartID { get; set; }

		public bool IsStory { get; set; }

		/// <summary>
		/// Three fixed slots rather than an array, so each column maps to exactly one property.
		/// </summary>
		public int NextOpenMissionID1 { get; set; }

		public int NextOpenMissionID2 { get; set; }

		public int NextOpenMissionID3 { get; set; }

		public int Stamina { get; set; }

		public int TimeLimitMinute { get; set; }

		public int StartSpawnID { get; set; }

		public int MissionSuccessType { get; set; }

		/// <summary>
		/// Each group id pairs with the count that follows it, numbered 1 to 5.
		/// </summary>
		public int TargetEnemyGroupID1 { get; set; }

		public int TargetEnemyCount1 { get; set; }

		public int TargetEnemyGroupID2 { get; set; }

		public int TargetEnemyCount2 { get; set; }

		public int TargetEnemyGroupID3 { get; set; }

		public int TargetEnemyCount3 { get; set; }

		public int TargetEnemyGroupID4 { get; set; }

		public int TargetEnemyCount4 { get; set; }

		public int TargetEnemyGroupID5 { get; set; }

		public int TargetEnemyCount5 { get; set; }

		public int TargetNPCID { get; set; }

		public int RewardFC { get; set; }

		/// <summary>
		/// Two reward item slots sit beside RewardFC.
		/// </summary>
		public int RewardItemMasterID1 { get; set; }

		public int RewardItemMasterID2 { get; set; }

		public int ResultScore { get; set; }

		public bool IsNoDamage { get; set; }

		public byte OrderConditionType { get; set; }
	}
}
