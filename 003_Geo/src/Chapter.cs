/*
 * Holds one chapter's display title and the missions registered into it, and counts how many of
 * those missions have any clear rank. SetMission is called once per mission after construction. It
 * skips null data and IDs without master data, appends a Mission, raises isNew when a registered
 * mission is new, and bumps the clear count. clearRate and isComplete are computed from that state
 * on each read, and GetMission gives bounds-checked access in registration order.
 */
using System.Collections.Generic;

/// <summary>
/// チャプター管理クラス
/// 併せてチャプター内ミッション情報を保持
/// </summary>
public class Chapter
{
	// プロパティ
	public string		strChapter						{ get; private set; }
	public int			chapterNo						{ get; private set; }
	public bool			isBlackOutDisable				{ get; private set; }		// ブラックアウトによる覆い戸の消えを無効化(ゲーム進捗テストプレイの為アリ実装)

	// クリア率
	public float clearRate
	{
		get
		{
            // Divides the missions with any clear rank by the chapter's total mission count from
            // MissionDataManager, not by list_mission.Count, so missions that were never
            // registered lower the rate; e.g. 3 cleared of 4 gives 0.75. A total of zero gives NaN
            // or infinity from float division.
            return (float)clear_mission_count / (float)Singleton<MissionDataManager>.Instance.GetChapterMissionCount(chapterNo);
		}
	}
	//完了ステート
	public bool isComplete
	{
		get
		{
			// Only rank S on every registered mission counts as complete; an empty list returns
			// true.
			foreach(Mission msn in list_mission)
			{
				if(msn.clearRank != Geo.Common.GameParameter.MissionRank.S)
				{
					return false;
				}
			}
			return true;
		}
	}

	// ミッション数
	public int enableMissionCount
	{
		get { return list_mission.Count; }
	}

	// 新着フラグ(親)
	public bool isNew { get; private set; }

	// ----------------------------------------------- //
	private int	clear_mission_count;               // クリア済みのミッション数

	private List<Mission> list_mission = new List<Mission>();    // チャプター内に属するミッション情報

	// ================================================================================ //

	public Chapter(int _chapter_no, bool _is_black_out_disable)
	{
        // Text entries are looked up one past the chapter number, so chapter 0 reads entry 1 of
        // the Chapter category.
        strChapter = Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.Chapter, _chapter_no + 1);	

		isNew = false;
		// 新着フラグの伝搬
		// 有効なミッションの最大値が、自分のチャプター番号と等しい場合は新着マークを立てておく
		if(_chapter_no == SingletonDeletableMonoBehaviour<MissionSelectManager>.Instance.enableChapterCount - 1)
		{
			isNew = true;
		}

		chapterNo = _chapter_no;

		clear_mission_count = 0;
		isNew = false;

		isBlackOutDisable = _is_black_out_disable;
	}


	// ================================================================================ //
	// ミッション情報の登録
	// ================================================================================ //
	public void SetMission(MissionEnableData _mission_enable_data, bool _is_black_out_disable)
	{
		if(_mission_enable_data == null)
		{
			return;
		}

		MissionMasterData msn_mst = Singleton<MissionDataManager>.Instance.FindMasterData( _mission_enable_data.missionID );
		if (msn_mst == null)
		{
			return;
		}

		Mission msn			= new Mission( _mission_enable_data, _is_black_out_disable );
		list_mission.Add(msn);

        // 新着情報
		if ( !isNew && _mission_enable_data.isNew )
        {
            isNew = true;
        }

		// クリア済みの情報を保存
		// 未クリアは NoData になる
		if( _mission_enable_data.clearRank != Geo.Common.GameParameter.MissionRank.None )
    	{
			clear_mission_count++;
		}
	}


	// ================================================================================ //
	// ミッション情報の取得
	// ================================================================================ //
	public Mission GetMission(int _index)
	{
		if(_index < 0 || _index >= list_mission.Count)
		{
			return null;
		}
		return list_mission[_index];
	}
}
