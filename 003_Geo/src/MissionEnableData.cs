/*
 * Holds a mission's id, best clear rank and new flag, built either from explicit values or from a
 * packet's mission data. It also decides whether a newly earned rank should replace the stored
 * one.
 */
using UnityEngine;
using Geo.Common;

/// <summary>
/// ミッションで有効なデータ.
/// </summary>
public class MissionEnableData
{
	public MissionEnableData( int _mission_id, GameParameter.MissionRank _clear_rank, bool _is_new ) {
		this.missionID = _mission_id;
		this.clearRank = _clear_rank;
		this.isNew	   = _is_new;
	}
	
	public MissionEnableData( Geo.Common.Packet.Utility.IMissionSimpleData _mission_data )
	{
		this.missionID = _mission_data.MissionId;
		this.clearRank = _mission_data.MaxRank;
		this.isNew = _mission_data.IsFirstTime;
	}
	
	public int missionID { get; private set; }
	public GameParameter.MissionRank clearRank { get; private set; }
	public bool isNew { get; private set; }
	
	/// <summary>
	/// ランクの記録を書き換えるべきか.
	/// </summary>
	public bool IsOverwriteRank( GameParameter.MissionRank _rank )
	{
		if( GameParameter.MissionRank.GUEST == this.clearRank ){
			// ゲストの場合は常に書き換え.
			return true;	
		}

		if( GameParameter.MissionRank.GUEST == _rank ){
			// ゲストは書き換えられない.
			return false;
		}

		// Ranks compare by enum value: with stored 2, a new 3 keeps the record, while a new 1 or
		// an equal 2 overwrites it.
		if( (int)this.clearRank < (int)_rank ){
			// 記録しているランクより、現在のランクが小さければ書き換えない.
			return false;
		}

		return true;
	}
};
