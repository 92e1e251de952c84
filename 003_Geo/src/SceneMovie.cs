/*
 * Movie scene hooks: initialize creates the MovieManager singleton, and finalize calls PreDelete
 * before deleting it.
 */
using System.Collections;

public class SceneMovie : SceneInfo
{
	protected override IEnumerator InitializeCoroutine()
	{
		SingletonDeletableMonoBehaviour<MovieManager>.CreateInstance();
		yield break;
	}
	protected override IEnumerator FinalizeCoroutine()
	{
		SingletonDeletableMonoBehaviour<MovieManager>.Instance.PreDelete();
		SingletonDeletableMonoBehaviour<MovieManager>.DeleteInstance();
		yield break;
	}
}
