/*
 * Loads navigation message rows at game start into a flat list and turns matching rows into
 * NavigationText objects when asked. Each lookup scans the whole list and keeps table order: one
 * overload matches group and link ID, the other only group ID. Both give nothing while the load is
 * unfinished or when no row matches, so the two cases look the same to callers.
 */
using System.Collections.Generic;
using Geo.Common.Tools;
using Geo.MasterData;

public class NavigationMessageDataManager : IMasterDataLoader
{
    private static readonly string MASTER_DATA_PATH = MasterDataManager.PATH_MASTER_ROOT + Geo.MasterData.NavigationMessage.MASTER_BASE_NAME;
    private const TSVTextDataImporter.ImportType IMPORT_TYPE = TSVTextDataImporter.ImportType.Column;

    private AsyncMasterDataLoader< NavigationMessage > master_data_loader = new AsyncMasterDataLoader<NavigationMessage>();

    private List<NavigationMessage> list_navigation = new List<NavigationMessage>();

    /// <summary>
    /// 初期化終わったか判定
    /// </summary>
    public bool isReady
    {
        get
        {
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
        // Cleared before loading, so repeated game-start loads do not add a second copy of every
        // row.
        list_navigation.Clear();
        master_data_loader.Load( MASTER_DATA_PATH, IMPORT_TYPE, convert_data );
    }

    public void AttachOnStartup()
    {
    }

    public void AttachOnGameStart()
    {
    }

    /// <summary>
    /// Returns false with a null array both before the load finishes and when no row has this group
    /// ID and link ID; _state_id is compared with the LinkId column.
    /// </summary>
    public bool GetNavigationTexts( int _group_id, int _state_id, out NavigationText[] _navigation_texts )
    {
        if( !isReady )
        {
            _navigation_texts = null;
            return false;
        }

        List<Geo.MasterData.NavigationMessage> list = new List<Geo.MasterData.NavigationMessage>();
        foreach( var navigation in list_navigation )
        {
            if( _group_id == navigation.GroupId && _state_id == navigation.LinkId )
            {
                list.Add( navigation );
            }
        }

        if( list.Count == 0 )
        {
            _navigation_texts = null;
            return false;
        }

        List<NavigationText> navi_list = new List<NavigationText>();
        foreach( var navi in list )
        {
            var navigate = new NavigationText( navi.CharacterName, navi.Message, navi.VoiceId, navi.DrawTime );
            navi_list.Add( navigate );
        }

        _navigation_texts = navi_list.ToArray();
        return true;
    }

    /// <summary>
    /// Same as the overload above without the LinkId condition; callers get null in place of false.
    /// </summary>
    public NavigationText[] GetNavigationTexts( int _group_id )
    {
        if( !isReady )
        {
            return null;
        }

        List<Geo.MasterData.NavigationMessage> list = new List<Geo.MasterData.NavigationMessage>();
        foreach( var navigation in list_navigation )
        {
            if( _group_id == navigation.GroupId )
            {
                list.Add( navigation );
            }
        }

        if( list.Count == 0 )
        {
            return null;
        }

        List<NavigationText> navi_list = new List<NavigationText>();
        foreach( var navi in list )
        {
            var navigate = new NavigationText( navi.CharacterName, navi.Message, navi.VoiceId, navi.DrawTime );
            navi_list.Add( navigate );
        }

        return navi_list.ToArray();
    }

    private bool convert_data( Geo.MasterData.NavigationMessage[] _loaded_master_datas )
    {
        // A null or empty load leaves the list empty, because it was cleared in
        // RequestLoadOnGameStart.
        if( _loaded_master_datas == null || _loaded_master_datas.Length == 0 )
        {
            return false;
        }

        foreach( Geo.MasterData.NavigationMessage data in _loaded_master_datas )
        {
            list_navigation.Add( data );
        }

        return true;
    }
}
