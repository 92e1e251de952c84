/*
 * Queues startup work in four forms: action or coroutine task objects, plain delegates and raw
 * enumerators. Run executes them one at a time, in the order added, from a coroutine. Task objects
 * carry an error code, and a non-zero code after a task ends stops the run. Progress combines the
 * share of finished tasks with the current coroutine task's own progress. Tasks should be added
 * before Run, because Run fixes the task count when it starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



//-----------------------------------------------------------------------------
#region タスク用クラスたち
public abstract class StartupTaskBase
{
	protected StartupTaskBase(){}

	public int		ErrorCode		{ get; private set; }
	public string	ErrorMessage	{ get; private set; }

	/// <summary>
	/// Zero means no error, so SetError with code 0 clears the error state.
	/// </summary>
	public bool		IsError			{ get { return (this.ErrorCode != 0); } }
	protected void SetError( int _error_code )
	{
		SetError( _error_code, "StartupTaskError ErrorCode:" + _error_code );
	}
	public void SetError( int _error_code, string _error_message )
	{
		ErrorCode	 = _error_code;
		ErrorMessage = _error_message;
	}
}
public abstract class StartupActionTask : StartupTaskBase
{
	public abstract void Run();
}
public abstract class StartupCoroutineTask : StartupTaskBase
{
	public abstract IEnumerator Run();
	/// <summary>
	/// Defaults to 0 for tasks that do not override it.
	/// </summary>
	public virtual float Progress
	{
		get { return 0; }
	}
}
#endregion


//-----------------------------------------------------------------------------
public class StartupTaskManager : MonoBehaviour
{
	/// <summary>
	/// Only the property matching the constructor used is set, and Run tests them in a fixed order.
	/// </summary>
	class StartupTaskData
	{
		public StartupTaskData( StartupActionTask _action_task     ){ this.ActionTask    = _action_task; }
		public StartupTaskData( StartupCoroutineTask _coroutine_task ){ this.CoroutineTask = _coroutine_task; }
		public StartupTaskData( Action _action_func						){ this.ActionFunc    = _action_func; }
		public StartupTaskData( IEnumerator _coroutine_func				){ this.CoroutineFunc = _coroutine_func; }
		
		public StartupActionTask	ActionTask    { get; private set; }
		public StartupCoroutineTask	CoroutineTask { get; private set; }
		public Action				ActionFunc    { get; private set; }
		public IEnumerator			CoroutineFunc { get; private set; }
	}
	

	Queue<StartupTaskData>	task_queue = new Queue<StartupTaskData>();
	StartupTaskData			current_task = null;


	//------------------------------
	private	int			task_num   = 0;		//!< タスク数
	/// <summary>
	/// Counts the tasks that finished without error; when a task stops the run, this stays at that
	/// task's index.
	/// </summary>
	private	int			task_count = 0;		//!< 現在行っているタスク（進捗把握用）


	public float Progress
	{
		get
		{
			if( this.task_num <= 0 ){ return 1; }

			// Example: with 4 tasks, 1 finished and the current coroutine task at 0.5, the result
			// is 0.25 + 0.25 * 0.5 = 0.375.
			return this.ProgressTask + 1f/this.task_num * this.ProgressCurrent;
		}
	}

	public float ProgressTask
	{
		get
		{
			// Returns 1 before Run or when the queue was empty, since task_num is 0 then.
			if( this.task_num <= 0 ){ return 1; }

			return this.task_count / (float)this.task_num;
		}
	}

	public float ProgressCurrent
	{
		get
		{
			if( this.current_task == null )
			{
				return 0;
			}
			if( this.current_task.CoroutineTask != null )
			{
				return this.current_task.CoroutineTask.Progress;
			}

			// Action tasks and plain delegates report no partial progress.
			return 0;
		}
	}

	public StartupActionTask AddTask( StartupActionTask _action_task )
	{
		AddTask( new StartupTaskData( _action_task ) );
		return _action_task;
	}

	public StartupCoroutineTask AddTask( StartupCoroutineTask _coroutine_task )
	{
		AddTask( new StartupTaskData( _coroutine_task ) );
		return _coroutine_task;
	}

	public T AddTask<T>( StartupActionTask _action_task ) where T : StartupActionTask
	{
		// Returns the same object cast to T, or null if it is some other StartupActionTask type.
		return AddTask( _action_task ) as T;
	}
	public T AddTask<T>( StartupCoroutineTask _coroutine_task ) where T : StartupCoroutineTask
	{
		return AddTask( _coroutine_task ) as T;
	}

	public void AddTask( Action _action_func )
	{
		AddTask( new StartupTaskData( _action_func ) );
	}

	public void AddTask( IEnumerator  _coroutine_func )
	{
		AddTask( new StartupTaskData( _coroutine_func ) );
	}
	
	private void AddTask( StartupTaskData  _task_data )
	{
		task_queue.Enqueue( _task_data );
	}




	/// <summary>
	/// 登録されたタスクの実行
	/// </summary>
	/// <returns>置かれたタスクすべてを実行し終わるまで</returns>
	public IEnumerator Run()
	{
		task_count = 0;
		// The loop re-checks the queue, so tasks added during the run still execute.
		task_num = task_queue.Count;

		
		// タスクキューの中を実行
		while( task_queue.Count > 0 )
		{
			current_task = task_queue.Dequeue();

			bool is_error = false;
			if( current_task.CoroutineTask != null )
			{
				// Coroutine tasks are awaited fully as nested coroutines on this component, and
				// their error state is read afterwards.
				yield return base.StartCoroutine( current_task.CoroutineTask.Run() );
				is_error = current_task.CoroutineTask.IsError;
			}
			else if( current_task.ActionTask != null )
			{
				yield return null;	// 1frame回された方がボトルネックにならない
				current_task.ActionTask.Run();
				is_error = current_task.ActionTask.IsError;
			}
			else if( current_task.CoroutineFunc != null )
			{
				// Raw enumerators and delegates have no error state, so they never stop the run.
				yield return base.StartCoroutine( current_task.CoroutineFunc );
			}
			else if( current_task.ActionFunc != null )
			{
				yield return null;	// 1frame回された方がボトルネックにならない
				current_task.ActionFunc();
			}

			// On error, current_task stays set and any remaining tasks stay in the queue.
			if( is_error )
			{
				// 中断
				yield break;
			}

			// タスク完了
			task_count++;
		}

		// Cleared so that ProgressCurrent returns 0 after a complete run.
		current_task = null;
		yield break;
	}

}
