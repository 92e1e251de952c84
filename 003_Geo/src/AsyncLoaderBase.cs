/*
 * Drives one asynchronous resource load per instance through a state machine that the owner
 * advances by calling Update repeatedly. Start rejects an empty path. WaitLoadingOther waits while
 * another loader holds the same path in the static loading_path_list, then tries the
 * ResourceManager cache. WaitLoad polls the subclass until it is done. Subclasses supply the four
 * hooks that start, poll, report progress for and collect the load; OnFinish ends the machine, and
 * the generic subclass forwards the result and a caller id to a callback. Because the path list is
 * static, loaders of every subclass and type argument share it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary> 非同期読み込むクラス </summary>
public abstract class AsyncLoaderBase
{
    public AsyncLoaderBase(string _path)
    {
        path = _path;
        state = State.Start;
    }

    /// <summary> 読み込み状態 </summary>
    private enum State
    {
        Start,              // 開始
        /// <summary>
        /// The loader stays in this state for as many Update calls as another loader holds the same
        /// path.
        /// </summary>
        WaitLoadingOther,
        WaitLoad,           // 読み込み待機状態
        Finished,           // 終了状態
    }

    /// <summary> 読み込み状態 </summary>
    protected enum AsyncLoadState
    {
        /// <summary>
        /// This class passes only Successed, ErrorPrameter and ErrorNullGameObj to OnFinish.
        /// </summary>
        Loading = 0,                // 読み込み中
        Successed,                  // 読み込み完了
        ErrorPrameter,              // パラメータが異常
        ErrorNullAsset,             // 指定されたアセットが見つからなかった
        ErrorNullGameObj,           // 指定したアセットからオブジェクトを取得出来なかった
    }


    /// <summary> ロード中のファイル </summary>
    private static List<string> loading_path_list = new List<string>();

    // 読み込みパス
    protected string path;

    // 進捗状態
    protected float progress;

    // 読み込み完了
    private bool is_done;

    // 動作情報
    protected AsyncLoadOperation operation;


    // 状態
    private State state;


    // 進捗状態
    public float Progress { get { return progress; } }

    // 終了
    public bool IsDone { get { return is_done; } }

    // 結果を取得するための動作情報の取得
    public AsyncLoadOperation Operation { get { return operation; } }


    /// <summary> 毎フレーム更新 </summary>
    public void Update()
    {
        // Each call performs at most one step, so even a cached resource needs two Update calls:
        // one to leave Start and one to find the cache.
        switch (state)
        {
            case State.Start:               // 開始
                start_load();
                break;

            case State.WaitLoadingOther:    // 同じものを読み込み中かチェック
                wait_loading_other();
                break;

            case State.WaitLoad:            // 終了待ち
                wait_load();
                break;

            case State.Finished:            // 終了
                break;

            default:
                break;
        }
    }


    // 非同期ロード開始
    void start_load()
    {
        // パスがないものは無理
        if (string.IsNullOrEmpty(path))
        {
            // OnFinish also sets the state to Finished, so later Update calls do nothing.
            OnFinish(AsyncLoadState.ErrorPrameter , null);
            return;
        }

        //同じものを読み込んでいるものはないだろうか
        state = State.WaitLoadingOther;
    }

    // 同じものを読み込んでいないかをチェック
    void wait_loading_other( )
    {
        // 読み込みが終わるまで待つ
        if (is_loading_path(path))
        {
            // Waiting here means the cache check below runs only after the other load for this
            // path has ended.
            return;
        }

        // キャッシュにあればそれを返す
        ResourceHolder resource_holder = Singleton<ResourceManager>.Instance.GetCacheResourceHolder(path);
        if (resource_holder != null)
        {
            OnFinish(AsyncLoadState.Successed, resource_holder);
            return;
        }

        // まだ読み込んでいないので、読み込み実行
        add_loading_path(path);
        begin_load_async( );
        state = State.WaitLoad;
    }

    // 読み込み終了待ち
    private void wait_load()
    {
        // 読み込みが終わるまで待つ
        if (is_end_load_async() == false)
        {
            // Progress is refreshed only while the load is still running.
            update_progress();
            return;
        }

        // The path is released before the result is checked, so waiting loaders are freed on
        // failure as well as on success.
        remove_loading_path(path);

        // 失敗したり、オブジェクトが結びつかないのはエラー
        ResourceHolder resource_holder = get_loaded_object();
        if (resource_holder == null)
        {
            // Any null result is reported as ErrorNullGameObj, whatever its cause in the subclass.
            OnFinish(AsyncLoadState.ErrorNullGameObj, null);
            return;
        }

        // 返却
        OnFinish(AsyncLoadState.Successed, resource_holder);
        state = State.Finished;
    }

    // 読み込み開始処理
    protected abstract void begin_load_async();

    // 進捗状態の更新用
    protected abstract void update_progress();

    // 読み込みが終了したか
    protected abstract bool is_end_load_async();

    // 読み込み結果の取得
    protected abstract ResourceHolder get_loaded_object();


    /// <summary> 読みこみ終了した時に呼ばれる </summary>
    protected virtual void OnFinish( AsyncLoadState _async_load_state , ResourceHolder _resource_holder)
    {
        // Overrides must call this to stop the machine. The generic subclass calls it after its
        // callback, so IsDone is still false while that callback runs.
        state = State.Finished;
        is_done = true;
    }


    // 同じパスを読み込み中かを調べる

    bool is_loading_path(string _path)
    {
        // A plain List search, linear in the number of paths being loaded at the same time.
        return loading_path_list.Contains(_path);
    }
    void add_loading_path(string _path)
    {
        // These checks keep each path in the list at most once.
        if (loading_path_list.Contains(_path) == false)
        {
            loading_path_list.Add(_path);
        }
    }
    void remove_loading_path(string _path)
    {
        if (loading_path_list.Contains(_path))
        {
            loading_path_list.Remove(_path);
        }
    }
}


/// <summary>
/// 読み込み終了時にコールバックを呼ぶ非同期読み込みクラス
/// </summary>
public abstract class AsyncLoaderBase<T_KickbackId> : AsyncLoaderBase where T_KickbackId : struct
{


    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="_path">パス</param>
    /// <param name="_kickback_id">コールバックに渡す識別id</param>
    /// <param name="_callback">コールバック</param>
    public AsyncLoaderBase(string _path,  T_KickbackId _kickback_id, Action<ResourceHolder, T_KickbackId> _callback) : base(_path)
    {
        // コールバック情報を保存
        kickback_id = _kickback_id;
        callback = _callback;
    }


    // コールバック情報
    readonly T_KickbackId kickback_id;
    /// <summary>
    /// May be null; OnFinish then only ends the state machine.
    /// </summary>
    readonly Action<ResourceHolder, T_KickbackId> callback;


    /// <summary>
    /// 読みこみ終了した時に呼ばれる(MonoBehaviourを通していないので、複雑処理はNG)
    /// </summary>
    protected override void OnFinish( AsyncLoadState _async_load_state , ResourceHolder _resource_holder)
    {
        // コルーチン関係ないところからのコールバック
        if (callback != null)
        {
            // The holder is null for every error result, so the callback must handle null;
            // kickback_id lets one callback tell apart the loads it started.
            callback(_resource_holder, kickback_id);
        }

        base.OnFinish(_async_load_state,_resource_holder);
    }
}
