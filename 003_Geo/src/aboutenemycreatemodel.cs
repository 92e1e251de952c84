/*
 * Creates an enemy instance from a model prefab and hands it, with its Puppeteer and the caller's
 * ids, to a callback. Create checks its inputs and builds the model path. If the
 * ResourceHolderManager already holds that path, the prefab is instantiated at once. Otherwise a
 * new AsyncEnemyCreator joins a static pending list and asks the ResourceManager for the asset.
 * When the load finishes, the holder is added to the manager, and the prefab is instantiated
 * unless the creator was canceled. The entry leaves the pending list on failure or after the
 * callback. IsInCreatingPopId and CancelAll work on that shared list.
 */
using System.Collections.Generic;
using Geo.Common;
using UnityEngine;

/// <summary>
/// Receives the instantiated object, which is still inactive, and the enemy, pop and group ids
/// passed unchanged from Create.
/// </summary>
public delegate void CreateEnemyCallback( GameObject _enemy_gobj, Puppeteer _puppeteer, EnemyID _enemy_id, int _pop_id, int _group_id );


public class AsyncEnemyCreator
{
    /// <summary>
    /// Prefix added in BuildEnemyResourcePath, so a model path "Boss01" becomes
    /// "Models/Enemy/Boss01".
    /// </summary>
    const string path_enemy_model_root = "Models/Enemy";
    /// <summary>
    /// Direct children that instantiate_model_and_setup requires on the instance; if either is
    /// missing, no callback is made.
    /// </summary>
    public const string path_chara_node = "Chara";
    public const string path_move_node  = "Move";

    EnemyID enemy_id = null;
    CreateEnemyCallback creation_callback = null;
    int pop_id   = 0;
    int group_id = 0;
    /// <summary>
    /// Set only by cancel and read only when the load completes, so a canceled load still runs to
    /// the end but produces no enemy.
    /// </summary>
    bool is_canceled = false;
    ResourceHolderManager resource_holder_manager = null;

    private AsyncEnemyCreator( string _load_path, EnemyID _enemy_id, CreateEnemyCallback _callback, int _pop_id, int _group_id, ResourceHolderManager _resource_holder_manager )
    {
        this.enemy_id = _enemy_id;
        this.creation_callback = _callback;
        this.pop_id = _pop_id;
        this.group_id = _group_id;
        this.resource_holder_manager = _resource_holder_manager;
        // The load starts in the constructor, so a new instance always begins loading. The
        // callback may fire before the constructor returns, so the instance is added to the
        // pending list first.
        list_now_creating_elems.Add( this );
        Singleton<ResourceManager>.Instance.LoadResourceFromAssetBundleResourcesAsync<GameObject>( _load_path, 0, this.load_async_model_callback );
    }

    /// <summary>
    /// Shared by every creator and holds only asynchronous loads; a cache hit in Create never
    /// enters it.
    /// </summary>
    static List<AsyncEnemyCreator> list_now_creating_elems = new List<AsyncEnemyCreator>();
    /**
     * @brief  敵の生成、失敗しても _callback は呼ばれません
     * @param  _enemy_id
     * @param  _callback
     * @param  _pop_id
     * @return bool 生成できたらtrue
     *
     * @attention _callback の返しの GameObject　は UnityEngine.Object.Destroy で終了処理を行ってください。
     */
    public static bool Create( EnemyID _enemy_id, CreateEnemyCallback _creation_callback, int _pop_id, int _group_id, ResourceHolderManager _resource_holder_manager )
    {
        // Each rejected input returns false without calling the callback; pop id 0 counts as
        // invalid.
        if( null == _enemy_id )
        {
            return false;
        }

        if( null == _creation_callback )
        {
            return false;
        }

        if( _pop_id == 0 )
        {
            return false;
        }


        var __enemy_creation_path = string.Empty;
        if ( ! AsyncEnemyCreator.BuildEnemyResourcePath( _enemy_id, out __enemy_creation_path ) )
        {
            return false;
        }

        // With the resource already cached, the enemy is instantiated and the callback runs before
        // Create returns, with no pending entry.
        if( null != _resource_holder_manager )
        {
            ResourceHolder __holder = null;
            if( _resource_holder_manager.TryGetResource( __enemy_creation_path, out __holder ) )
            {
                GameObject __model = __holder.GetResource<GameObject>();
                // A holder that has no GameObject falls through to a fresh asynchronous load of
                // the same path.
                if( null != __model )
                {
                    AsyncEnemyCreator.instantiate_model_and_setup( _enemy_id, __model, (_enemy_gobj, _puppeteer) => 
                        {
                            if( null != _creation_callback )
                            {
                                _creation_callback.Invoke( _enemy_gobj, _puppeteer, _enemy_id, _pop_id, _group_id );
                            }
                        } );

                    // True only means the model was found; instantiate_model_and_setup still skips
                    // the callback when the Chara or Move child is missing.
                    return true;
                }
            }
        }


        // The static pending list keeps the instance reachable, so the local is never read.
        var __async_container = new AsyncEnemyCreator( __enemy_creation_path, _enemy_id, _creation_callback, _pop_id, _group_id, _resource_holder_manager );

        return true;
    }

    static void on_finish_element( AsyncEnemyCreator _remove_elem )
    {
        if( null != _remove_elem )
        {
            list_now_creating_elems.Remove( _remove_elem );
        }
    }

    public static bool IsInCreatingPopId( int _pop_id )
    {
        // Linear scan; true while any pending load carries this pop id.
        var __hit_elem = list_now_creating_elems.Find( _elem => { return _elem.pop_id == _pop_id; } );
        return null != __hit_elem;
    }

    public static void CancelAll()
    {
        // Flags each pending creator and then empties the list, so their later loads find
        // is_canceled set and are already out of the list.
        foreach( var _elem in list_now_creating_elems )
        {
            _elem.cancel();
        }

        list_now_creating_elems.Clear();
    }

    void cancel()
    {
        is_canceled = true;
    }

    void load_async_model_callback( ResourceHolder _loaded_object, int _kickback_id )
    {
        // A failed load or a holder without a GameObject leaves the pending list without any
        // callback.
        if( null == _loaded_object )
        {
            on_finish_element( this );
            return;
        }

        var __loaded_object_unity = _loaded_object.GetResource<UnityEngine.GameObject>();
        if( null == __loaded_object_unity )
        {
            on_finish_element( this );
            return;
        }

        if( null != resource_holder_manager )
        {
            // Registering the holder lets later Create calls for the same path take the
            // synchronous cache path.
            resource_holder_manager.Add(_loaded_object);
        }

        this.on_finish_creation( __loaded_object_unity );
    }

    void on_finish_creation( GameObject _model_prefab )
    {
        // On cancel, Release is called on the shared manager and nothing is instantiated.
        if( is_canceled )
        {
            if( null != resource_holder_manager )
            {
                resource_holder_manager.Release();
            }
            return;
        }

        if( null == _model_prefab )
        {
            on_finish_element( this );
            return;
        }

        AsyncEnemyCreator.instantiate_model_and_setup( this.enemy_id, _model_prefab, (_enemy_gobj, _puppeteer) =>
            {
                if( null != creation_callback )
                {
                    creation_callback.Invoke( _enemy_gobj, _puppeteer, this.enemy_id, this.pop_id, this.group_id );
                }

                // Removal follows the callback, so IsInCreatingPopId still reports this pop id
                // while the callback runs.
                on_finish_element( this );
            } );
    }

    static void instantiate_model_and_setup( EnemyID _enemy_id, GameObject _prefab, System.Action<GameObject, Puppeteer> _action )
    {
        if( _enemy_id == null )
        {
            return;
        }

        if( null == _prefab )
        {
            return;
        }

        var __enemy_gobj = GameObject.Instantiate<GameObject>( _prefab );
        if( null == __enemy_gobj )
        {
            return;
        }
        // Left inactive; Enemy.create_enemy_callback activates it after its checks.
        __enemy_gobj.SetActive( false );

        Transform __bone_root = __enemy_gobj.transform.FindChild( AsyncEnemyCreator.path_chara_node );
        Transform __move_root = __enemy_gobj.transform.FindChild( AsyncEnemyCreator.path_move_node );
        // Returns without invoking _action, so neither the callback nor the removal inside it
        // happens.
        if( null == __bone_root || null == __move_root )
        {
            return;
        }

        Puppeteer __puppetter = __enemy_gobj.GetComponentWithAdd<Puppeteer>();

        _action.Invoke( __enemy_gobj, __puppetter );
    }

    /// <summary>
    /// Returns false with an empty path when EnemyResources has no model path for the id.
    /// </summary>
    public static bool BuildEnemyResourcePath( EnemyID _enemy_id, out string _out_path )
    {
        _out_path = string.Empty;

        string _model_path_resource = EnemyResources.FindModelPathFromEnemyId( _enemy_id );

        if( string.IsNullOrEmpty( _model_path_resource ) )
        {
            return false;
        }

        _out_path = AsyncEnemyCreator.path_enemy_model_root + "/" + _model_path_resource;

        return true;
    }
}// class AsyncEnemyCreator
