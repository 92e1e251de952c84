/*
 * Queues tasks and runs them one after another in the Run coroutine. Run stops at the first task
 * that leaves an error, after starting that task's AbnormalRun when it has one. Progress combines
 * finished tasks with the current task's own progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TaskManager : MonoBehaviour {
	private TaskData current_task;
	private int task_num;
	private int task_count;
	private ErrorInfo error;
	private Queue<TaskData> task_queue = new Queue<TaskData>();

	public float Progress {
		get {
			if (task_num <= 0) {
				return 1f;
			}
			// e.g. 4 tasks, 1 finished, current at 0.5 gives 0.25 + 0.25 * 0.5 = 0.375.
			return ProgressTask + 1f / task_num * ProgressCurrent;
		}
	}

	public float ProgressTask {
		get {
			if (task_num <= 0) {
				return 1f;
			}
			return (float)task_count / (float)task_num;
		}
	}

	public float ProgressCurrent {
		get {
			if (current_task == null) {
				return 0f;
			}
			if (current_task.CoroutineTask != null) {
				return current_task.CoroutineTask.Progress;
			}
			return 0f;
		}
	}

	public ErrorInfo Error {
		get {
			return error;
		}
	}

	public bool IsError {
		get {
			return error != null;
		}
	}

	public ActionTaskBase AddTask(ActionTaskBase _action_task) {
		AddTask(new TaskData(_action_task));
		return _action_task;
	}

	public CoroutineTaskBase AddTask(CoroutineTaskBase _coroutine_task) {
		AddTask(new TaskData(_coroutine_task));
		return _coroutine_task;
	}

	public T AddTask<T>(ActionTaskBase _action_task) where T : ActionTaskBase {
		// The as cast gives null when the task is not a T.
		return AddTask(_action_task) as T;
	}

	public T AddTask<T>(CoroutineTaskBase _coroutine_task) where T : CoroutineTaskBase {
		return AddTask(_coroutine_task) as T;
	}

	public void AddTask(Action _action_func) {
		AddTask(new TaskData(_action_func));
	}

	public void AddTask(IEnumerator _coroutine_func) {
		AddTask(new TaskData(_coroutine_func));
	}

	private void AddTask(TaskData _task_data) {
		task_queue.Enqueue(_task_data);
	}

	public void ClearTask() {
		// Drops only pending tasks; a task already running is not affected.
		task_queue.Clear();
	}

	public void SetError(ErrorInfo _error) {
		error = _error;
	}

	/// <summary>
	/// Snapshots the task total and clears any old error before starting.
	/// </summary>
	public IEnumerator Run() {
		task_count = 0;
		task_num = task_queue.Count;
		error = null;
		while (task_queue.Count > 0) {
			current_task = task_queue.Dequeue();
			if (current_task.CoroutineTask != null) {
				yield return StartCoroutine(current_task.CoroutineTask.Run());
				error = current_task.CoroutineTask.Error;
			} else if (current_task.ActionTask != null) {
				// Action tasks wait one frame before running synchronously.
				yield return null;
				current_task.ActionTask.Run();
				error = current_task.ActionTask.Error;
			} else if (current_task.CoroutineFunc != null) {
				yield return StartCoroutine(current_task.CoroutineFunc);
			} else if (current_task.ActionFunc != null) {
				yield return null;
				current_task.ActionFunc();
			}
			// Raw functions do not write error, so only an error set through SetError stops the
			// run after them. On a stop, remaining tasks stay queued and task_count is not
			// incremented.
			if (error != null) {
				if (current_task.CoroutineTask != null && current_task.CoroutineTask is CoroutineTaskWithAbnormalBase) {
					CoroutineTaskWithAbnormalBase task = current_task.CoroutineTask as CoroutineTaskWithAbnormalBase;
					yield return StartCoroutine(task.AbnormalRun());
				}
				yield break;
			}
			task_count++;
		}
		current_task = null;
	}

	/// <summary>
	/// Holds exactly one task kind; Run checks the kinds in a fixed order.
	/// </summary>
	private class TaskData {
		public TaskData(ActionTaskBase _action_task) {
			ActionTask = _action_task;
		}

		public TaskData(CoroutineTaskBase _coroutine_task) {
			CoroutineTask = _coroutine_task;
		}

		public TaskData(Action _action_func) {
			ActionFunc = _action_func;
		}

		public TaskData(IEnumerator _coroutine_func) {
			CoroutineFunc = _coroutine_func;
		}

		public ActionTaskBase ActionTask {
			get;
			private set;
		}

		public CoroutineTaskBase CoroutineTask {
			get;
			private set;
		}

		public Action ActionFunc {
			get;
			private set;
		}

		public IEnumerator CoroutineFunc {
			get;
			private set;
		}
	}
}
