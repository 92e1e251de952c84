/*
 * Keeps a list of ReqResTimeoutTask objects. Each Update advances every task once and removes the
 * ones that report finished. AddTask registers tasks, and ClearTask drops all of them at once.
 */
using System;
using System.Collections.Generic;

/// <summary>
///リクエスション毎に決められたタイムアウト時間でIDを持って待機するtask
///timeoutタイムを超えて絶ったらerror通知が返ってくる
/// </summary>
public class TimeoutTaskManager
{
    private List<ReqResTimeoutTask> task_list = new List<ReqResTimeoutTask>();

    private bool is_empty{ get { return (task_list.Count <= 0); } }
    
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public TimeoutTaskManager (){}

    /// <summary>
    /// taskリストに追加されたtaskを毎フレーム回し続ける
    /// </summary>
    public void Update()
    {
        if ( is_empty ) return;

        // Walking from the end lets finished tasks be removed without skipping the task that
        // follows.
        for ( int i = task_list.Count - 1; 0 <= i; --i )
        {
            ReqResTimeoutTask _task = task_list[i];
            _task.Update();
            if ( _task.isFinishedTask ) task_list.Remove( _task );
        }
    }

    /// <summary>
    /// タスク登録
    /// </summary>
    /// <param name="_task"></param>
    public void AddTask( ReqResTimeoutTask _task )
    {
        task_list.Add( _task );
    }

    ///登録タスク全クリア
    public void ClearTask()
    {
        task_list.Clear();
    }

}
