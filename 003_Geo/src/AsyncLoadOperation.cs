/*
 * Wraps an AsyncLoadObject as an IEnumerator so a coroutine can yield on it until loading finishes
 * or fails. Progress, content, error and cancel requests are forwarded to that object.
 */
using UnityEngine;
using System.Collections;

public class AsyncLoadOperation : IEnumerator {

	public	AsyncLoadOperation( AsyncLoadObject _load_object )
	{
		load_object = _load_object;
	}

	protected	AsyncLoadObject		load_object;

	public object Current {
		get {
			return null;
		}
	}

	public virtual bool MoveNext() {
		return !IsDone;
	}

	public void Reset() {
	}

	public virtual float Progress {
		get { return load_object.Progress; }
	}

	public virtual bool IsDone {
		// An error ends the wait even if the load never reports done.
		get { return load_object.IsDone || null != load_object.Error; }
	}

	public virtual object Content {
		get { return load_object.Content; }
	}

	public virtual ErrorInfo Error {
		get { return load_object.Error; }
	}

	public virtual void Cancel()
	{
		// Only sets a flag, which whoever drives the load must check and act on.
		load_object.CancelReqeusted = true;
	}
}
