/*
 * Startup scene hooks: initialize creates StartupManager unless SysManager.isTestScene is set, and
 * finalize removes its logo and deletes it.
 */
using System.Collections;

/// <summary>
/// アプリ起動シーン処理クラス
/// </summary>
sealed class SceneStartup : SceneInfo {
	#region 継承

	protected override IEnumerator InitializeCoroutine() {
		if( !SysManager.isTestScene ){
			SingletonDeletableMonoBehaviour<StartupManager>.CreateInstance();
		}

		yield break;
	}

	protected override IEnumerator FinalizeCoroutine() {
		// DestroyLogo must run before DeleteInstance, while the instance still exists.
		SingletonDeletableMonoBehaviour<StartupManager>.Instance.DestroyLogo();
		SingletonDeletableMonoBehaviour<StartupManager>.DeleteInstance();

		yield break;
	}
	#endregion

	/// <summary>
	/// 初期化
	/// </summary>
	/// <returns>完了したらtrue</returns>
	private bool initialize() {
		return true;
	}
}
