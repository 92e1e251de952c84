/*
 * Title scene hooks: initialize prepares GameManager for the title when one exists, creates
 * TitleManager and yields one frame; finalize destroys and deletes TitleManager.
 */
using System.Collections;

sealed class SceneTitle : SceneInfo {

	public SceneTitle() {	}

	protected override IEnumerator InitializeCoroutine() {
		initialize();

		yield return null;
	}

	protected override IEnumerator FinalizeCoroutine() {
		SingletonDeletableMonoBehaviour<TitleManager>.Instance.DestroyAll();
		SingletonDeletableMonoBehaviour<TitleManager>.DeleteInstance();
		yield break;
	}
	
	private bool initialize() {

		if( SingletonMonoBehaviour<GameManager>.IsEntity ) SingletonMonoBehaviour<GameManager>.Instance.InitializeOnTitle();

		SingletonDeletableMonoBehaviour<TitleManager>.CreateInstance();

		return true;
	}
}
