/*
 * Web login scene hooks: initialize creates the WebLoginManager singleton, and finalize calls
 * PreDelete before deleting it.
 */
using System.Collections;

public class SceneWebLogin : SceneInfo
{
	protected override IEnumerator InitializeCoroutine()
	{
		SingletonDeletableMonoBehaviour<WebLoginManager>.CreateInstance();
		yield break;
	}
	protected override IEnumerator FinalizeCoroutine()
	{
		SingletonDeletableMonoBehaviour<WebLoginManager>.Instance.PreDelete();
		SingletonDeletableMonoBehaviour<WebLoginManager>.DeleteInstance();
		yield break;
	}
}
