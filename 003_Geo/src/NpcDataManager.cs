/*
 * Loads NPC rows at game start into a dictionary keyed by NPC Id and answers lookups by Id or by
 * NPC group. NpcTextId and NpcText are small holders that are read-only from outside: the first
 * pairs a text category with a text group ID, the second pairs a text string with a voice ID.
 */
using System.Collections.Generic;
using Geo.Common.Tools;
using Geo.MasterData;
public class NpcDataManager : IMasterDataLoader
{
    private static readonly string MASTER_DATA_PATH = MasterDataManager.PATH_MASTER_ROOT + Geo.MasterData.NpcData.MASTER_BASE_NAME;
    private const TSVTextDataImporter.ImportType IMPORT_TYPE = TSVTextDataImporter.ImportType.Column;

    private Dictionary<int, Geo.MasterData.NpcData> npc_data = new Dictionary<int, Geo.MasterData.NpcData>();

    private AsyncMasterDataLoader<Geo.MasterData.NpcData> master_data_loader = new AsyncMasterDataLoader<NpcData>();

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
        // Cleared first because convert_data uses Dictionary.Add, which throws on a key already
        // present; a repeated Id within one table throws the same way.
        npc_data.Clear();
        master_data_loader.Load( MASTER_DATA_PATH, IMPORT_TYPE, convert_data );
    }

    public void AttachOnStartup()
    {
    }

    public void AttachOnGameStart()
    {
    }

    public Geo.MasterData.NpcData[] FindNpcDatasByNpcGroupId( int _npc_group_id )
    {
        // Both finders return null until the load ends, so null does not mean an empty group; a
        // loaded group with no match gives an empty array.
        if( !master_data_loader.IsLoadEnd )
        {
            return null;
        }

        List<Geo.MasterData.NpcData> data_ptrs = new List<Geo.MasterData.NpcData>();

        // Scans every NPC, because the dictionary is keyed by Id rather than group; result order
        // follows dictionary enumeration.
        foreach( Geo.MasterData.NpcData npc_data_ptr in npc_data.Values )
        {
            if( npc_data_ptr.NpcGroupId == _npc_group_id )
            {
                data_ptrs.Add( npc_data_ptr );
            }
        }

        return data_ptrs.ToArray();
    }

    public Geo.MasterData.NpcData FindNpcDataByNpcId( int _id )
    {
        if( !master_data_loader.IsLoadEnd )
        {
            return null;
        }

        // An unknown ID returns null.
        Geo.MasterData.NpcData data;
        return npc_data.TryGetValue( _id, out data ) ? data : null;
    }

    private bool convert_data( Geo.MasterData.NpcData[] _loaded_master_datas )
    {
        if( _loaded_master_datas == null || _loaded_master_datas.Length == 0 )
        {
            return false;
        }

        foreach( Geo.MasterData.NpcData data in _loaded_master_datas )
        {
            npc_data.Add( data.Id, data );
        }

        return true;
    }
}

/// <summary>
/// NPCのテキストを特定するためのIDデータ
/// </summary>
public class NpcTextId
{
    public NpcTextId( NpcTextCategory _category_id, int _text_group_id )
    {
        CategoryId = _category_id;
        TextGroupId = _text_group_id;
    }

    /// <summary>
    /// テキストカテゴリID
    /// </summary>
    public NpcTextCategory CategoryId { get; private set; }

    /// <summary>
    /// テキストグループID
    /// </summary>
    public int TextGroupId { get; private set; }
}

/// <summary>
/// NPCの文言、ならびに声のデータ
/// </summary>
public class NpcText
{
    public NpcText( string _text, int _voice_id )
    {
        Text = _text;
        VoiceId = _voice_id;
    }

    /// <summary>
    /// テキスト
    /// </summary>
    public string Text { get; private set; }

    /// <summary>
    /// 音声ID
    /// </summary>
    public int VoiceId { get; private set; }
}
