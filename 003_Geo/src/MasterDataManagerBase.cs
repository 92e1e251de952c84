/*
 * Generic base for master-data managers that load rows of Type in two phases: a system table read
 * with LoadFromResources at startup, and a game table read with Load at game start. A null path
 * turns its phase off: the request returns at once and the matching IsLoadEnd reports true.
 * Subclasses get the parsed rows in OnLoadStartup and OnLoadGameStart and keep them in their own
 * storage. ReleaseGameData runs before each game-start load.
 */
using Geo.Common.Tools;
using UnityEngine;

public abstract class MasterDataManagerBase< Type > : IMasterDataLoader
    where Type : class, new()
{
    private string system_data_path;             //システムデータのパス
    private string game_data_path;               //ゲームデータのパス
    private TSVTextDataImporter.ImportType import_type;

    protected abstract bool OnLoadStartup( Type[] _loaded_datas );
    protected abstract bool OnLoadGameStart( Type[] loaded_datas );
    protected abstract void ReleaseGameData();

    AsyncMasterDataLoader<Type> system_data_loader = new AsyncMasterDataLoader<Type>();
    AsyncMasterDataLoader<Type> game_data_loader = new AsyncMasterDataLoader<Type>();

    //ゲームを通して扱うデータはサブクラスのdata_holderに直接格納する為、
    //こちらのクラスでは生データを保持する必要はありません。
    protected MasterDataManagerBase( string _system_data_path, string _game_data_path, TSVTextDataImporter.ImportType _import_type )
    {
        //個別コールデータのパスを設定する
        system_data_path = _system_data_path;

        //共通コールデータのパスを設定する
        game_data_path = _game_data_path;

        import_type = _import_type;
    }

    public bool IsLoadEndOnStartup
    {
        get
        {
            //システムのデータがない時
            if( system_data_path == null )
            {
                return true;
            }

            return system_data_loader.IsLoadEnd;
        }
    }
    public bool IsLoadEndOnGameStart
    {
        get
        {
            //ゲームのデータがない時
            if( game_data_path == null )
            {
                return true;
            }

            return game_data_loader.IsLoadEnd;
        }
    }

    public void RequestLoadOnStartup()
    {
        //システムのデータがない
        if( system_data_path == null )
        {
            return;
        }

        //システムコールデータを読み込む
        system_data_loader.LoadFromResources( system_data_path, import_type, OnLoadStartup );
    }
    public void RequestLoadOnGameStart()
    {
        //ゲームのデータがない
        if( game_data_path == null )
        {
            return;
        }

        //解放して逐次入れ替える
        ReleaseGameData();

        //共通データを読み込む
        game_data_loader.Load( game_data_path, import_type, OnLoadGameStart );
    }
    public void AttachOnStartup()
    {
    }
    public void AttachOnGameStart()
    {
    }

}
