/*
 * Keeps the mission master table and the player's set of playable missions, and answers lookups on
 * both. RequestLoadOnGameStart clears the master dictionary and loads the mission table;
 * load_mission_data turns each row into a MissionMasterData, indexes it by ID and counts missions
 * per chapter. SetMissionList rebuilds the playable set from a server list. It sends each entry
 * through NextEnableMission, which merges clear ranks and opens follow-on missions from the master
 * row, so the master data must be loaded first or every entry is dropped. Getters give 0, false,
 * null, an empty string or an empty list for an unknown ID.
 */
using System;
using Geo.Common.Tools;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Geo.MasterData;
using Geo.Common;
using Geo.Common.GameParameter;
using Geo.Common.Packet.Utility;

public class MissionDataManager : Singleton<MissionDataManager>, IMasterDataLoader, IReadyCheckable
{
    private static readonly string MASTER_DATA_PATH = MasterDataManager.PATH_MASTER_ROOT + MissionData.MASTER_BASE_NAME;
    
    /// <summary>
    /// Playable missions for the player, keyed by mission ID; this is filled from the seed mission
    /// and server data, not from the master table.
    /// </summary>
    private Dictionary<int, MissionEnableData> enable_mission_data_dictionary = new Dictionary<int, MissionEnableData>();

    /// <summary>
    /// Master rows keyed by mission ID; add_dictionary keeps INVALID_ID and repeated IDs out.
    /// </summary>
    private Dictionary<int, MissionMasterData> mission_master_data_dictionary = new Dictionary<int, MissionMasterData>();

    private AsyncMasterDataLoader<MissionData> master_data_loader = new AsyncMasterDataLoader<MissionData>();

    private HashSet<int> new_mission_ids = new HashSet<int>();          //新しく遊べるミッションID

    public MissionEnableData[] GetEnableMissionDataList
    {
        get
        {
            // Builds a new array on each call, so changing the returned array does not change the
            // dictionary; element order follows dictionary enumeration.
            return new List<MissionEnableData>( enable_mission_data_dictionary.Values ).ToArray();
        }
    }

    /// <summary>
    /// 初期化終わったか判定
    /// </summary>
    public bool isReady
    {
        get
        {
            // IsLoadEndOnStartup is always true here, so this is just whether the game-start load
            // has finished.
            return IsLoadEndOnStartup && IsLoadEndOnGameStart;
        }
    }

    public bool IsLoadEndOnStartup
    {
        get { return true; }
    }

    public bool IsLoadEndOnGameStart
    {
        get { return master_data_loader.IsLoadEnd; }
    }

    public void RequestLoadOnStartup()
    {
    }

    public void RequestLoadOnGameStart()
    {
        // Cleared first so a second load replaces the table; without this, add_dictionary would
        // skip every ID already present and keep the old rows.
        mission_master_data_dictionary.Clear();
        master_data_loader.Load( MissionDataManager.MASTER_DATA_PATH, TSVTextDataImporter.ImportType.Column, load_mission_data );
    }

    public void AttachOnStartup()
    {
    }

    public void AttachOnGameStart()
    {
    }

    private const TSVTextDataImporter.ImportType IMPORT_TYPE = TSVTextDataImporter.ImportType.Column;

    /// <summary>
    /// Mission ID meaning no mission: rows with it are not indexed, and follow-on entries with it
    /// are ignored.
    /// </summary>
    public const int INVALID_ID = 0;

    /// <summary>
    /// Size of the per-chapter count array, so chapters 0 to 998 are counted and 999 or above are
    /// not.
    /// </summary>
    public const int MAX_CHAPTER = 999;

    private bool load_mission_data( MissionData[] _loaded_master_data )
    {
        // Returning false here leaves the dictionary empty and the chapter counts as they were.
        if( _loaded_master_data == null || _loaded_master_data.Length == 0 )
        {
            return false;
        }

        // A fresh array on each load, so counts from an earlier load are not added to.
        array_mission_chapter_count = new int[MAX_CHAPTER];

        //Dictionaryキャッシュ
        foreach( var mission_data in _loaded_master_data )
        {
            MissionMasterData data = new MissionMasterData( mission_data );
            add_dictionary( data );

            //章ごとのミッション数をカウントする
            if( data.chapterNumber < 0 || data.chapterNumber >= array_mission_chapter_count.Length )
            {
                // An out-of-range chapter is skipped only for counting; the row is already in the
                // dictionary. For example, chapterNumber 3 adds one at index 3, while -1 adds
                // nothing.
                continue;
            }

            array_mission_chapter_count[data.chapterNumber]++;
        }

        return true;
    }

    private const WordsAndTextCategory MISSION_NAME_CATEGORY = WordsAndTextCategory.Mission;

    private const WordsAndTextCategory MISSION_INFO_CATEGORY = WordsAndTextCategory.MissionInfomation;

    /// <summary>
    /// Dictionary登録処理
    /// </summary>
    private void add_dictionary( MissionMasterData _data )
    {
        if( _data.missionID == INVALID_ID )
        {
            return;           
        }

        //重複チェック
        if( mission_master_data_dictionary.ContainsKey( _data.missionID ) )
        {
            //マスタデータが誤っています。

            return;
        }

        mission_master_data_dictionary.Add( _data.missionID, _data );
    }

    /// <summary>
    /// Replaces the playable set with the given array, skipping null entries and keeping the first
    /// record for a repeated ID; a null array leaves the current set unchanged. IDs flagged isNew
    /// go into new_mission_ids, which this method does not clear.
    /// </summary>
    private void set_enable_mission( MissionEnableData[] _array_mission_data )
    {
        if( _array_mission_data == null )
        {
            return;
        }

        enable_mission_data_dictionary.Clear();

        foreach( var mission_data in _array_mission_data )
        {
            if( mission_data == null )
            {
                continue;
            }

            //重複
            if( enable_mission_data_dictionary.ContainsKey( mission_data.missionID ) )
            {
                continue;
            }

            if( mission_data.isNew )
            {
                new_mission_ids.Add( mission_data.missionID );
            }

            enable_mission_data_dictionary.Add( mission_data.missionID, mission_data );
        }
    }

    private void initalize_data()
    {
        enable_mission_data_dictionary.Clear();

        // Mission 1 is seeded as not cleared and new before the server list is merged, so it is
        // playable even when the server list does not mention it.
        var start_mission_id = 1;
        //Playerが持つ遊べるミッションはとりあえず、1にしてます
        MissionEnableData[] array_mission_data = 
        {
            new MissionEnableData( start_mission_id, MissionRank.NotClear, true ), 
        };

        set_enable_mission( array_mission_data );
    }

    public void SetMissionList( ReadOnlyCollection<IMissionSimpleData> _mission_list )
    {
        // Resets the playable set to the seed mission. Each server entry then goes through the
        // same merge as a single update, so follow-on missions of cleared entries open while the
        // loop runs.
        initalize_data();

        foreach( var mission in _mission_list )
        {
            MissionEnableData data = new MissionEnableData( mission );
            // Order matters: if an earlier entry already opened this mission, the entry takes the
            // overwrite path instead of being added.
            NextEnableMission( data );
        }
    }

    public void NextEnableMission( MissionEnableData _mission_enable_data )
    {
        if( _mission_enable_data == null )
        {
            return;
        }

        // Only missions in the master table are accepted, because the master row supplies the
        // follow-on list; an unknown ID is ignored entirely.
        var current_master = find_mission_master_data( _mission_enable_data.missionID );

        if( current_master == null )
        {
            //マスターにないミッションがプレイヤーデータにある
            return;
        }

        //データ上書き
        MissionEnableData old_data = null;

        // When the ID is not yet enabled, the record is stored as it is. Its follow-on missions may
        // then be unlocked below.
        if( enable_mission_data_dictionary.TryGetValue( _mission_enable_data.missionID, out old_data ) )
        {
            //上書き処理

            if( old_data.IsOverwriteRank( _mission_enable_data.clearRank ) )
            {
                // Reached only when IsOverwriteRank accepts the new rank; otherwise the old record
                // stays. Either way, the follow-on step below still runs.
                enable_mission_data_dictionary.Remove( _mission_enable_data.missionID );
                enable_mission_data_dictionary.Add( _mission_enable_data.missionID, _mission_enable_data );

                // A replaced mission stops counting as new, whatever the isNew flag of the
                // incoming record.
                if( new_mission_ids.Contains( _mission_enable_data.missionID ) )
                {
                    new_mission_ids.Remove( _mission_enable_data.missionID );
                }
            }
        }
        else
        {
            enable_mission_data_dictionary.Add( _mission_enable_data.missionID, _mission_enable_data );

            if( _mission_enable_data.isNew )
            {
                new_mission_ids.Add( _mission_enable_data.missionID );
            }
        }

        //新しいミッションが開くかもしれない
        if( _mission_enable_data.clearRank == MissionRank.NotClear )
        {
            return;
        }

        // For example, clearing mission 1 whose row lists next missions 2 and 0 adds mission 2 as
        // not cleared and new, skips 0, and leaves any ID already present unchanged.
        foreach( var next_mission_id in current_master.arrayNextOpenMission )
        {
            if( next_mission_id == INVALID_ID )
            {
                //次に進めない
                continue;
            }

            if( enable_mission_data_dictionary.ContainsKey( next_mission_id ) )
            {
                //すでに何かのクリアランクがある
                continue;
            }

            enable_mission_data_dictionary.Add(
                next_mission_id, new MissionEnableData( next_mission_id, MissionRank.NotClear, true )
            );
            new_mission_ids.Add( next_mission_id );
        }
    }

    /// <summary>
    /// 保持してるIDがクリアしているかどうか
    /// </summary>
    public bool IsCleardMissionID( int _mission_id )
    {
        MissionEnableData mission = FindEnableMissionData( _mission_id );

        if( mission == null )
        {
            return false;
        }

        // Any rank whose integer value is above zero counts as cleared; a mission outside the
        // playable set reports false.
        if( (int) mission.clearRank > 0 )
        {
            return true;
        }

        return false;
    }

    public bool hasNewMission
    {
        get
        {
            // Only the overwrite branch in NextEnableMission removes IDs from this set, so it
            // stays true until those missions are replaced.
            return new_mission_ids.Count > 0;
        }
    }

    /// <summary>
    /// 見つからなかった時はnullを返す
    /// </summary>
    public MissionMasterData FindMasterData( int _target_mission_id )
    {
        MissionMasterData mission_list = null;

        if( mission_master_data_dictionary.TryGetValue( _target_mission_id, out mission_list ) )
        {
            return mission_list;
        }

        //該当のミッションがない
        return null;
    }

    /// <summary>
    /// Looks up the player's playable record, not the master row; the result is null when the
    /// mission is not unlocked.
    /// </summary>
    public MissionEnableData FindEnableMissionData( int _target_mission_id )
    {
        MissionEnableData mission_list = null;

        if( enable_mission_data_dictionary.TryGetValue( _target_mission_id, out mission_list ) )
        {
            return mission_list;
        }

        //該当のミッションがない
        return null;
    }

    private MissionMasterData find_mission_master_data( int _target_master_id )
    {
        MissionMasterData mission_list = null;

        if( mission_master_data_dictionary.TryGetValue( _target_master_id, out mission_list ) )
        {
            return mission_list;
        }

        //該当のミッションがない
        return null;
    }

    private int[] array_mission_chapter_count = new int[MAX_CHAPTER];          //章ごとのミッション数配列

    /// <summary> 指定のチャプター数ミッション数 </summary>
    public int GetChapterMissionCount( int _chapter_number ) 
    {
        // Uses the same range as load_mission_data, so a chapter that was never counted reads as
        // 0.
        if( _chapter_number < 0 || _chapter_number >= array_mission_chapter_count.Length )
        {
            //チャプターが取得できませんでした。
            return 0;
        }

        return array_mission_chapter_count[_chapter_number];
    }

    /// <summary>指定のミッションと章数を返す</summary>
    public int GetChapterNumber( int _mission_id ) 
    {
        MissionMasterData data = find_mission_master_data( _mission_id );

        if( data == null )
        {
            // 0 is also a valid chapter index, so this value alone does not separate a missing
            // mission from chapter 0.
            return 0; 
        }
        else
        {
            return data.chapterNumber;
        } 
    } 

    /// <summary>指定のミッションIDから最初から又は最後までの章構成か返す</summary> 
    public bool IsMissionStory( int _mission_id )
    {
        MissionMasterData data = find_mission_master_data( _mission_id );

        if( data == null )
        {
            //ミッションが見つからなかった。
            return false;
        }
        else
        {
            return data.isStory;
        }
    }

    /// <summary>指定のミッションIDからミッション名</summary> 
    public string GetMissionName( int _mission_id )
    {
        MissionMasterData data = find_mission_master_data( _mission_id );

        if( data == null )
        {
            //ミッションナンバーが見つからなかった。
            return null;
        }

        // The master row holds only a text ID; the name comes from TextDataManager under the
        // mission category.
        return Singleton<TextDataManager>.Instance.GetCategorizeTextData( MissionDataManager.MISSION_NAME_CATEGORY, data.missionNameID );
    }

    public int GetStamina( int _mission_id )
    {
        MissionMasterData data = find_mission_master_data( _mission_id );

        if( data == null )
        {
            //情報なし
            return 0;
        }

        return data.Stamina;
    }

    public IEnumerable<EnemyID> GetEnemyIds( int _mission_id )
    {
        var enemys = new List<EnemyID>();

        MissionMasterData data = find_mission_master_data( _mission_id );

        if( data == null )
        {
            return enemys;
        }

        foreach( var group_id in data.targetEnemyGroupIds )
        {
            // Group IDs without a group master are skipped.
            EnemyGroupMaster enemy_group_master = MasterDataManager.enemyGroupData.Find( group_id );

            if( enemy_group_master == null )
            {
                continue;
            }

            foreach( var enemy_id in enemy_group_master.ListEnemyIds )
            {
                // Keeps the first EnemyID for each server ID across all groups, so an enemy listed
                // in two groups appears once, in first-seen order.
                if( enemys.Find( ( _tmp_enemy_id ) => { return _tmp_enemy_id.GetEnemyIDServer() == enemy_id.GetEnemyIDServer(); } ) == null )
                {
                    enemys.Add( enemy_id );
                }
            }

        }

        return enemys;
    }

    public int GetTime( int _mission_id )
    {
        MissionMasterData data = find_mission_master_data( _mission_id );

        if( data == null )
        {
            return 0; //取れない
        }

        return data.timeLimitMinute;
    }

    public string GetFieldName( int _mission_id )
    {
        MissionMasterData data = find_mission_master_data( _mission_id );

        if( data == null )
        {
            return string.Empty; //取れない
        }

        // startPlayerSpawnID is cast to FieldPlayerSpawnID, and FieldDataManager resolves the
        // field name from that spawn point.
        return Singleton<FieldDataManager>.Instance.GetFieldName( (FieldPlayerSpawnID) data.startPlayerSpawnID );
    }

    /// <summary> フィールドセットID取得</summary>
    public ushort GetFieldSetId( int _mission_id )
    {
        MissionMasterData data = find_mission_master_data( _mission_id );

        if( data == null )
        {
            return 0;//見つからない場合はおかしい
        }

        // Same spawn-point route as GetFieldName, but it returns the field set ID.
        return Singleton<FieldDataManager>.Instance.GetFieldSetIdFromSpawnPoint( (FieldPlayerSpawnID) data.startPlayerSpawnID );
    }

    public int GetMoney( int _mission_id )
    {
        MissionMasterData data = find_mission_master_data( _mission_id );

        if( data == null )
        {
            return 0;//取れない
        }

        return data.rewardFC;
    }

    public IEnumerable<int> GetRewardItemMasterIds( int _mission_id )
    {
        MissionMasterData data = find_mission_master_data( _mission_id );

        if( data == null )
        {
            return new List<int>();
        }

        return data.rewardItemMasterIds;
    }

    public string GetMissionHelpText( int _mission_id )
    {
        MissionMasterData data = find_mission_master_data( _mission_id );

        if( data == null )
        {
            //ミッションナンバーが見つからなかった。
            return null;
        }

        // Same lookup as GetMissionName, but with the mission-information category and
        // missionHelpID.
        return Singleton<TextDataManager>.Instance.GetCategorizeTextData( MissionDataManager.MISSION_INFO_CATEGORY, data.missionHelpID );
    }
}
