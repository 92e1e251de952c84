/*
 * Turns one MissionData row into a read-only mission record. The numbered slot fields become
 * collections: the next-open IDs go into a fixed three-entry array, and the target enemy groups
 * and reward items go into lists that leave out zero entries. Chapter and story numbers are
 * derived from the digits of the mission ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Norrarix.MasterData;
using Geo.MasterData;
using Norrarix.Global;

[System.Serializable]
public class MissionMasterData
{
	private int[]		array_open_mission_id;

	/// <summary>
	/// Mission IDs carry the chapter in their hundreds and thousands digits and the story in their
	/// last two digits.
	/// </summary>
	private const	int	CHAPTER_DIGIT = 10000;
	private const	int	STORY_DIGIT = 100;

	public	const	int MAX_OPEN_MISSION_ID = 3;

	public MissionMasterData(MissionData _mission_data)
	{
		this.missionID						= _mission_data.MissionID;
		this.missionNameID					= _mission_data.MissionNameID;
		this.missionHelpID					= _mission_data.MissionHelpID;
		this.startStoryPartID				= _mission_data.StartStoryPartID;
		this.endStoryPartID					= _mission_data.EndStoryPartID;
		this.startPlayerSpawnID             = _mission_data.StartSpawnID;
		this.Stamina						= _mission_data.Stamina;
		this.timeLimitMinute				= _mission_data.TimeLimitMinute;
		this.rewardFC						= _mission_data.RewardFC;
		this.isStory						= _mission_data.IsStory;
		// The raw number is cast to the enum with no range check.
		this.missionType					= (MissionSuccessType)_mission_data.MissionSuccessType;

		// All three slots are kept even when zero, unlike the enemy and reward lists.
		this.array_open_mission_id			= new int[MAX_OPEN_MISSION_ID];
		this.array_open_mission_id[0]		= _mission_data.NextOpenMissionID1;
		this.array_open_mission_id[1]		= _mission_data.NextOpenMissionID2;
		this.array_open_mission_id[2]		= _mission_data.NextOpenMissionID3;

		// For missionID 12345, 12345 % 10000 = 2345 and 2345 / 100 = 23 is the chapter; 12345 %
		// 100 = 45 is the story. Digits above the 10000 place are dropped.
		this.chapterNumber					= (this.missionID % CHAPTER_DIGIT) / STORY_DIGIT;
		this.storyNumber					= (this.missionID % STORY_DIGIT);

		var enemies = new List<int>();
		// Zero marks an empty slot and order is kept, so groups 5, 0, 7, 0, 0 become [5, 7].
		if (_mission_data.TargetEnemyGroupID1 != 0)
		{
			enemies.Add(_mission_data.TargetEnemyGroupID1);
		}
		if (_mission_data.TargetEnemyGroupID2 != 0)
		{
			enemies.Add(_mission_data.TargetEnemyGroupID2);
		}
		if (_mission_data.TargetEnemyGroupID3 != 0)
		{
			enemies.Add(_mission_data.TargetEnemyGroupID3);
		}
		if (_mission_data.TargetEnemyGroupID4 != 0)
		{
			enemies.Add(_mission_data.TargetEnemyGroupID4);
		}
		if (_mission_data.TargetEnemyGroupID5 != 0)
		{
			enemies.Add(_mission_data.TargetEnemyGroupID5);
		}
		this.targetEnemyGroupIds = enemies;

		var rewardItemMasterIds = new List<int>();
		if (_mission_data.RewardItemMasterID1 != 0)
		{
			rewardItemMasterIds.Add(_mission_data.RewardItemMasterID1);
		}
		if (_mission_data.RewardItemMasterID2 != 0)
		{
			rewardItemMasterIds.Add(_mission_data.RewardItemMasterID2);
		}
		this.rewardItemMasterIds = rewardItemMasterIds;
	}

	// ミッションＩＤ
	public	int				missionID { get; private set; }
	// ミッション名文言ＩＤ
	public int				missionNameID { get; private set; }
	// ミッション開始時の助言文言ＩＤ 
	public int				missionHelpID { get; private set; }
	// スタートストーリー区画
	public	int				startStoryPartID { get; private set; }
	// エンドストーリー区画
	public int 				endStoryPartID { get; private set; }
	// 出現位置ＩＤ
	public int				startPlayerSpawnID { get; private set; }
	// ミッション消費体力
	public int				Stamina { get; private set; }
	// ミッションタイムリミット（分）
	public	int				timeLimitMinute { get; private set; }
	// 報酬ＦＣ 
	public int				rewardFC { get; private set; }
	// ストーリーかどうか
	public bool				isStory { get; private set; }

	public MissionSuccessType	missionType { get; private set; }
	// チャプター番号	
	public int					chapterNumber { get; private set; }
	// ストーリー番号
	public int					storyNumber { get; private set; }


	// ミッションオープン
	public	int[]			arrayNextOpenMission { get { return (int[])this.array_open_mission_id.Clone(); } }

	// 目標討伐グループ
	public IEnumerable<int>		targetEnemyGroupIds { get; private set; }
	// 報酬アイテム
	public IEnumerable<int>		rewardItemMasterIds { get; private set; }
}
