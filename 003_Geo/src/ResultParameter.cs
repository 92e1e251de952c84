/*
 * Collects one play's result: a reward amount from SetCommonData, rank statistics set together by
 * SetRankData, and two lists of reward items appended one at a time. Both array properties build a
 * new array from their list on each read and keep the order in which the items were added.
 */
using System.Collections.Generic;
using System.Linq;

public class ResultParameter
{
	#region Field
	List<ResultItemData> list_break_reward = new List<ResultItemData>();
	List<ResultItemData> list_mission_reward = new List<ResultItemData>();
	#endregion

	#region Property
	public int gainFc{ get; private set; }
	public int clearTime{ get; private set; }
	public int eatNum{ get; private set; }
	public int aragamiBulletGiftNum{ get; private set; }
	public int aragamiBulletReceiveNum{ get; private set; }
	public int atagamiBulletAttackNum{ get; private set; }
	public int linkaidNum{ get; private set; }
	public int deathNum{ get; private set; }
	public Geo.Common.GameParameter.MissionRank clearRank{ get; private set; }

	public ResultItemData[] breakRewardDatas {
		get{ return list_break_reward.ToArray(); }
	}
	public ResultItemData[] sortedMissionRewardDatas {
		get{ return list_mission_reward.ToArray(); }
	}
	#endregion

	public void SetCommonData( int _rewardFc )
	{
		gainFc = _rewardFc;
	}
	public void SetRankData( int _time, int _eatNum, int _aragamiBulletGiftNum, int _aragamiBulletReceiveNum, int _aragamiBulletAttackNum, int _linkaidNum, int _deathNum, Geo.Common.GameParameter.MissionRank _clearRank )
	{
		clearTime = _time;
		eatNum = _eatNum;
		aragamiBulletGiftNum = _aragamiBulletGiftNum;
		aragamiBulletReceiveNum = _aragamiBulletReceiveNum;
		atagamiBulletAttackNum = _aragamiBulletAttackNum;
		linkaidNum = _linkaidNum;
		deathNum = _deathNum;
		clearRank = _clearRank;
	}

	public void AddBreakRewardItem( ResultItemData _item )
	{
		list_break_reward.Add( _item );
	}

	public void AddMissionRewardItem( ResultItemData _item )
	{
		list_mission_reward.Add( _item );
	}

	/// <summary>
	/// Holds an item id and count, both fixed at construction. The private parameterless
	/// constructor forces both values to be given.
	/// </summary>
	public class ResultItemData
	{
		public int itemID { get; private set; }
		public int itemNum { get; private set; }
		private ResultItemData() {}

		public ResultItemData( int _itemID, int _num )
		{
			itemID = _itemID;
			itemNum = _num;
		}
	}
}
