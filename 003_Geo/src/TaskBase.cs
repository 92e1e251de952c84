/*
 * Base types for tasks run by TaskManager. Tasks report failure through Error, and coroutine tasks
 * may report progress and a recovery routine.
 */
using System.Collections;

public abstract class TaskBase {
	public ErrorInfo Error {
		get;
		private set;
	}

	protected void SetError(ErrorInfo _error) {
		Error = _error;
	}
}

public abstract class ActionTaskBase : TaskBase {
	public abstract void Run();
}

public abstract class CoroutineTaskBase : TaskBase {
	public abstract IEnumerator Run();

	/// <summary>
	/// Defaults to 0 for tasks that do not report progress.
	/// </summary>
	public virtual float Progress {
		get {
			return 0f;
		}
	}
}

public abstract class CoroutineTaskWithAbnormalBase : CoroutineTaskBase {
	/// <summary>
	/// Started by TaskManager only after this task's Run has left an Error.
	/// </summary>
	public abstract IEnumerator AbnormalRun();
}
