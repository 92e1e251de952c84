/*
 * Resource download scene hooks: initialize creates the ResourceDownloadSceneManager singleton,
 * and finalize destroys its objects, then deletes it.
 */
using System.Collections;

/// <summary>
/// リソースダウンロードシーン処理クラス
/// </summary>
sealed class SceneResourceDownload : SceneInfo {

	protected override IEnumerator InitializeCoroutine() {
		// initialize returns true on its first call, so this loop ends without yielding.
		while( !initialize() ){
			yield return null;
		}
	}

	protected override IEnumerator FinalizeCoroutine() {
        var instance = SingletonDeletableMonoBehaviour<ResourceDownloadSceneManager>.Instance;
        instance.DestroyAll();
        SingletonDeletableMonoBehaviour<ResourceDownloadSceneManager>.DeleteInstance();
		yield break;
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	/// <returns>完了したらtrue</returns>
	private bool initialize() {
        SingletonDeletableMonoBehaviour<ResourceDownloadSceneManager>.CreateInstance();

		return true;
	}
}
