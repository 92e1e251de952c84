/*
 * Runs the resource download scene by handing download and setup coroutines to a TaskManager,
 * choosing which ones from a static download mode, then choosing the next scene. Awake creates the
 * download UI singleton and opens this window, Start shows the UI and launches run_task, and
 * Update moves to next_scene whenever it is set and the SceneManager is idle. The static mode and
 * scene changer survive between scene entries: a Minimum run switches the mode to MinimumRemnant,
 * and a MinimumRemnant run switches it back to All. A failed task opens a dialog offering title or
 * retry. Progress goes to the UI through StartProgress and UpdateProgress.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Geo.Client;
using Geo.Client.AssetBundle;
using Geo.Common;
using UnityEngine;

/// <summary>
///  リソースダウンロードシーン管理クラス.
/// </summary>
public class ResourceDownloadSceneManager : SingletonDeletableMonoBehaviour<ResourceDownloadSceneManager>, IProgressBar, IWindow {


	//! ダウンロードモード.
	public enum DownloadMode
	{
		/// <summary>
		/// All queues info, manifest, bundles, audio and manager setup and then targets
		/// CharaSelect. Minimum skips audio and filters bundles by the first-time list.
		/// MinimumRemnant queues downloads only and leaves the target scene Invalid.
		/// </summary>
		All,
		Minimum,
		MinimumRemnant,
	}

	/// <summary>
	/// ダウンロードモード設定.
	/// </summary>
	/// <param name="_mode">次に行うダウンローダー.</param>
	static DownloadMode download_mode = DownloadMode.All;
	/// <summary>
	/// The mode is static, so the value set here applies to the next run_task of any instance. It
	/// is read both when tasks are queued and when bundles are filtered.
	/// </summary>
	public static void		SetDownloadMode(DownloadMode _mode) { download_mode = _mode; }

	/// <summary>
	/// Used only at the end of a MinimumRemnant run, then cleared, so each registered changer fires
	/// at most once.
	/// </summary>
	static ITutorialSceneChanger	minimum_remtrant_scene_changer = null;
	public static void		SetMinimumRemnantSceneChanger(ITutorialSceneChanger _scene_changer) { minimum_remtrant_scene_changer = _scene_changer; }

	//!	次のダウンロードモード取得.
	public static DownloadMode NextDownloadMode { get { return download_mode; } }


	//! オープンブラウザ URI.
	const string openbrowserURI = "ignition/openbrowser/";

	//! ファーストダウンロードファイルパス.
	const string first_time_download_asset_bundle_list_path = "Data/FirstTimeDownloadAssetBundleList";

	//! タスクマネージャー.
	TaskManager task_manager = null;

	//! 次に遷移するシーン.
	Scenes next_scene = Scenes.Invalid;

	//! 終了.
	bool is_finish = false;

	public  bool IsEnableControll	{ get { return true; } }
	public  WindowPriority Priority	{ get { return WindowPriority.ResourceDownload; } }
	/// <summary>
	/// Escape is ignored, so the window cannot be dismissed while downloads run.
	/// </summary>
	public	void	OnEscape() {}

	/// <summary>
	/// Awake処理
	/// </summary>
	private void Awake()
	{
		SetParent("SysManager");
		is_finish = false;
		// リソースダウンロード管理クラスを作る.
		SingletonDeletableMonoBehaviour<UIResourceDownloadManager>.CreateInstance();
		// The UI manager must exist before Start calls setup_ui. This window is closed again in
		// terminate_ui.
		Singleton<WindowFocusManager>.Instance.OpenWindow(this);
	}

	/// <summary>
	/// Start処理
	/// </summary>
	private void Start()
	{
		setup_ui();

		// リソースダウンロードスタート.
		StartCoroutine(run_task());
	}

	/// <summary>
	/// Update処理
	/// </summary>
	private void Update()
	{
		// 次のシーンが設定されていたら、シーン遷移.
		if (next_scene != Scenes.Invalid && SingletonMonoBehaviour<SceneManager>.Instance.isIdle) {
			// next_scene is set by run_task after success or by the title button in the error
			// dialog.
			SingletonMonoBehaviour<SceneManager>.Instance.ChangeScene(next_scene, SceneManager.ChangeType.Normal);
		}
	}

	/// <summary>
	/// 破棄直前の処理
	/// </summary>
	public void DestroyAll()
	{
		// Only the bundle download loop polls is_finish. It cancels unfinished downloads and saves
		// bundle versions on its next frame.
		is_finish	= true;	//!	残処理を即座に終わらせる.
		terminate_ui();
	}

	/// <summary>
	/// リソースダウンロードタスク.
	/// </summary>
	/// <returns>タスク.</returns>
	IEnumerator run_task()
	{
		// タスク管理クラスをつくる.
		task_manager = this.gameObject.AddComponent<TaskManager>();

		// In MinimumRemnant the target stays Invalid, so Update does not change scene from the
		// assignment below. The mode switch at the end chooses the scene instead.
		Scenes target_scene = Scenes.Invalid;
		switch (download_mode)
		{
		case DownloadMode.All:
			// アセットバンドル情報のダウンロード
			task_manager.AddTask(download_asset_bundle_info_task());
			// アセットバンドルマニフェストのダウンロード
			task_manager.AddTask(download_asset_bundle_single_manifest_task());
			// 必要なアセットバンドルのダウンロード
			task_manager.AddTask(download_initial_asset_bundle_task());
			// オーディオファイルのダウンロード
			task_manager.AddTask(Singleton<CriAssetsManager>.Instance.InitialInstallCoroutin(this));

			// マネージャー作成.
			task_manager.AddTask(initialize_managers_task());

			// キャラ選択へ
			target_scene = Scenes.CharaSelect;
			break;
		case DownloadMode.Minimum:
			// アセットバンドル情報のダウンロード
			task_manager.AddTask(download_asset_bundle_info_task());
			// アセットバンドルマニフェストのダウンロード
			task_manager.AddTask(download_asset_bundle_single_manifest_task());
			// 必要なアセットバンドルのダウンロード
			task_manager.AddTask(download_initial_asset_bundle_task());

			// マネージャー作成.
			task_manager.AddTask(initialize_managers_task());

			// キャラ選択へ
			target_scene = Scenes.CharaSelect;
			break;
		case DownloadMode.MinimumRemnant:
			task_manager.AddTask(download_asset_bundle_info_task());
			task_manager.AddTask(download_asset_bundle_single_manifest_task());
			task_manager.AddTask(download_initial_asset_bundle_task());
			task_manager.AddTask(Singleton<CriAssetsManager>.Instance.InitialInstallCoroutin(this));
			break;
		}

		// 1フレーム開けないと同じシーンだと遷移失敗するので、1フレームあける.
		yield return null;

		// タスク実行.
		yield return StartCoroutine(task_manager.Run());

		// エラーが発生していたら、終了します.
		if (task_manager.IsError) {
			// The target scene is not applied on error. The dialog's buttons decide what happens,
			// and a retry adds a new TaskManager.
			on_error(task_manager.Error);
			Object.Destroy(task_manager);	task_manager = null;
			yield break;
		}

		// タスク管理クラスを監視されて居るといまいち消せない場合があるので、GameObjectから削除する.
		Object.Destroy(task_manager);
		task_manager = null;

		// Update picks this up once SceneManager reports idle, and the loop below waits until it
		// is idle again.
		next_scene = target_scene;

		// シーンチェンジが終わるまで待つ.
		while (!SingletonMonoBehaviour<SceneManager>.Instance.isIdle)
		{
			yield return null;
		}

		// Example: a Minimum run goes to CharaSelect and leaves MinimumRemnant for the next entry.
		// That run then resets the mode to All and sends the player on. The mode changes only
		// after success, so a retry repeats the same mode.
		switch(download_mode)
		{
		case DownloadMode.Minimum:
			SetDownloadMode(DownloadMode.MinimumRemnant);
			break;
		case DownloadMode.MinimumRemnant:
			SetDownloadMode(DownloadMode.All);
			// With no registered changer the scene goes to Briefing through Update. Otherwise the
			// changer performs the transition and is consumed.
			if(minimum_remtrant_scene_changer == null)
			{
				next_scene = Scenes.Briefing;
			}
			else
			{
				minimum_remtrant_scene_changer.SceneChange();
				minimum_remtrant_scene_changer = null;
			}
			break;
		default:
			break;
		}

	}

	/// <summary>
	/// 認証サービスのログイン処理.
	/// </summary>
	/// <returns>タスク.</returns>
	IEnumerator auth_garnorex_auth()
	{
		SingletonMonoBehaviour<AuthManager>.Instance.Create();
		// 1フレーム目がAuthInitial(x)がsuccessと判定してしまうので、1フレーム開ける必要がある.
		yield return null;

		StartProgress(WordsAndText.MenuTextID.AuthLogin, 1);

		SingletonMonoBehaviour<AuthManager>.Instance.Auth();

		// 1フレーム目がAuthLogin(x)がsuccessと判定してしまうので、1フレーム開ける必要がある.
		yield return null;

		// Polls until AuthManager reports done, and turns a failure into a task error carrying
		// AuthManager's error code.
		while (!SingletonMonoBehaviour<AuthManager>.Instance.IsDone)
		{
			if (SingletonMonoBehaviour<AuthManager>.Instance.IsFailed)
			{
				task_manager.SetError(new ErrorInfo(ErrorCode.AuthCantLoginGarnorexAuth, "Portal Auth Login Failure [" + SingletonMonoBehaviour<AuthManager>.Instance.ErrorCode + "]"));
				yield break;
			}
			yield return null;
		}
		UpdateProgress(1, 1, 0.5f);
	}

	/// <summary>
	/// アセットバンドル情報ダウンロードタスク.
	/// </summary>
	/// <returns>タスク.</returns>
	IEnumerator download_asset_bundle_info_task()
	{
		// アセットバンドル情報をダウンロードするダウンローダーを作る
		AsyncLoadOperation operation = Singleton<Geo.Client.AssetBundle.AssetBundleManager>.Instance.DownloadAssetBundleInfo();
		// A null operation ends the task with no progress display and no error, so the next task
		// runs.
		if (operation == null) { yield break; }

		StartProgress(WordsAndText.MenuTextID.ResourceDownload_GetVersionInfo, 1);

		while (operation.IsDone == false)
		{
			// The count stays at 0 of 1 while the fractional progress follows the operation.
			UpdateProgress(0, 1, operation.Progress);
			yield return null;
		}

		// エラー発生したら終了する
		ErrorInfo error = operation.Error;
		// The error is stored on the TaskManager, and run_task checks IsError after Run returns.
		if (error != null) {
			task_manager.SetError(error);
			yield break;
		}

		UpdateProgress(0, 1, 1f);
	}

	/// <summary>
	/// アセットバンドルマニフェストダウンロードタスク.
	/// </summary>
	/// <returns>タスク.</returns>
	IEnumerator download_asset_bundle_single_manifest_task()
	{
		// アセットバンドル情報をダウンロードするダウンローダーを作る
		AsyncLoadOperation operation = Singleton<Geo.Client.AssetBundle.AssetBundleManager>.Instance.DownloadAssetBundleSingleManifest();
		if (operation == null) { yield break; }

		StartProgress(WordsAndText.MenuTextID.ResourceDownload_GetManifestFile, 1);
		while (operation.IsDone == false)
		{
			UpdateProgress(0, 1, operation.Progress);
			yield return null;
		}

		// エラー発生したら終了する
		ErrorInfo error = operation.Error;
		if (error != null) {
			task_manager.SetError(error);
			yield break;
		}

		UpdateProgress(1, 1, 1f);
		yield return null;
	}

	/// <summary>
	/// アセットバンドルのダウンロードタスク.
	/// </summary>
	/// <returns>タスク</returns>
	IEnumerator download_initial_asset_bundle_task()
	{
		// アップデートの必要があるアセットバンドルのリストを取得する.
		string[] asset_bundle_names = Singleton<Geo.Client.AssetBundle.AssetBundleManager>.Instance.FindNeedUpdateAssetBundles();
		// もう、アップデートが無いので、アセットバンドルのダウンロードは行わないです.
		if (asset_bundle_names == null || asset_bundle_names.Length == 0) { yield break; }

		// Only Minimum mode narrows the list. MinimumRemnant downloads every bundle that still
		// needs updating, including those Minimum skipped.
		if (DownloadMode.Minimum == download_mode)
		{
			List<string> first_time_download_assetbundle_list = GetFirstTimeDownloadAssetBundleList(first_time_download_asset_bundle_list_path);
			asset_bundle_names = FirstTimeDownloadAssetBundleFilter (first_time_download_assetbundle_list, asset_bundle_names);
		}

		int total_count = asset_bundle_names.Length;

		// アセットバンドルのダウンロードを開始する.
		List<AsyncLoadOperation> operations = new List<AsyncLoadOperation>(total_count);
		for (int index=0; index<total_count; ++index)
		{
			// Every download is created up front and then advanced together in the loop below.
			operations.Add(Singleton<Geo.Client.AssetBundle.AssetBundleManager>.Instance.DownloadAssetBundle(asset_bundle_names[index]));
		}

		// 完了個数.
		int finished_count = 0;
		// ダウンロードが完了するまで待つ.
		StartProgress(WordsAndText.MenuTextID.ResourceDownload_GetResource, total_count);
		while (true)
		{
			// チップヘルプを開く開くが正常に動いているときは左クリックで終了する可能性とシーンアップデートで終了する可能性があるので、わりこんで終了する.
			if (is_finish)
			{
				// アセットバンドルのダウンロードを中断する.
				for (int i = 0; i < operations.Count; ++i)
				{
					AsyncLoadOperation operation = operations[i];
					if (operation == null) { continue; }
					operation.Cancel();
				}
				Singleton<Geo.Client.AssetBundle.AssetBundleManager>.Instance.SaveAssetBundleVersion();

				yield break;
			}

			// エラー情報を取得する.
			ErrorInfo error = null;
			// Iterates backwards so that RemoveAt(i) does not skip the next element. A failed
			// operation stays in the list and is not counted as finished.
			for (int i = operations.Count - 1 ; i >= 0 ; --i)
			{
				AsyncLoadOperation operation = operations[i];

				if(operation == null) { continue; }

				// Each operation is stepped by hand once per frame rather than run as its own
				// coroutine.
				operation.MoveNext ();

				// エラーが発生していたら.
				if (operation.Error != null)
				{
					// まだエラーがなかったら.
					if (error == null)
					{
						// Only the first error met in this backward pass is kept and passed on.
						error = operation.Error;
					}
				}
				// ダウンロードが正常に完了していたら.
				else if ( operation.IsDone == true )
				{
					// 完了数をインクリメントする.
					++finished_count;
					// ダウンローダーを削除する.
					operations.RemoveAt(i);
				}
			}

			// 全て完了していたら、ループを抜ける.
			if (total_count == finished_count) { break; }

			// エラー発生時は処理を抜ける.
			if (error != null)
			{
				// アセットバンドルのダウンロードを中断する.
				for (int i = 0; i < operations.Count; ++i)
				{
					AsyncLoadOperation operation = operations[i];
					if (operation == null) { continue; }
					operation.Cancel();
				}
				// Bundle versions are saved on the cancel, error and success paths alike.
				Singleton<Geo.Client.AssetBundle.AssetBundleManager>.Instance.SaveAssetBundleVersion();

				// エラーを引き継ぐ.
				task_manager.SetError(error);
				yield break;
			}

			// 進捗状況の更新.
			UpdateProgress(finished_count, total_count, (float)finished_count / total_count);

			// 1フレーム待機する.
			yield return null;
		}//< while.

		Singleton<Geo.Client.AssetBundle.AssetBundleManager>.Instance.SaveAssetBundleVersion();
		// 進捗状況の更新.
		UpdateProgress(total_count, total_count, 1f);
	}

	/// <summary>
	/// ファーストダウンロードファイルリストを取得.
	/// </summary>
	/// <returns>ファーストダウンロードファイルリスト.</returns>
	/// <param name="_path">パス.</param>
	List<string> GetFirstTimeDownloadAssetBundleList(string _path)
	{
		List<string> names = new List<string>();
		try {
			// A missing resource makes the cast null, and the resulting exception is caught, so
			// the method returns whatever lines were read, possibly none. An empty list makes the
			// filter drop every bundle.
			TextAsset resource = Resources.Load (_path) as TextAsset;
			using (StringReader textReader = new StringReader (resource.text)) {
				while (true) {
					string buf = textReader.ReadLine ();
					if (buf == null) {
						break;
					}
					names.Add (buf);
				}
			}
		} catch (System.Exception) {
			return names;
		}
		return names;
	}

	/// <summary>
	/// ダウンロードすべき、アセットバンドルを絞り込みする.
	/// </summary>
	/// <returns>絞り込まれたアセットバンドルの配列</returns>
	/// <param name="_filter_file_names">標準のファイルリスト.</param>
	/// <param name="_file_names">絞り込み前のファイルリスト.</param>
	string[] FirstTimeDownloadAssetBundleFilter (List<string> _filter_file_names, string[] _file_names)
	{
		List<string> names = new List<string> ();
		for (int _index = 0; _index < _file_names.Length; ++_index) {
			// Matches by substring: a bundle is kept if any list line contains its name. For
			// example, the line "ui/title_bg" keeps the bundle "ui/title". The input order is
			// preserved.
			int hit = _filter_file_names.FindIndex ((string _name) => {
				return _name.IndexOf (_file_names [_index]) >= 0;
			});
			// ファイル名のインデックスが重複しているか、判定している.
			if (hit != -1) {
				names.Add (_file_names [_index]);
			}
		}
		return names.ToArray ();
	}

	IEnumerator initialize_managers_task()
	{
		// Two stages make up the overall count: master data is counted as 0 of 2 while loading,
		// and initial data as 1 of 2.
		StartProgress(WordsAndText.MenuTextID.ResourceDownload_BuildLaunchData, 2);
		Singleton<MasterDataManager>.Instance.RequestLoadOnGameStart();
		while (!Singleton<MasterDataManager>.Instance.IsLoadEndOnGameStart) {
			UpdateProgress(0, 2, Singleton<MasterDataManager>.Instance.GetLoadProgressOnGameStart());
			yield return null;
		}
		// Attaching and chat text setup happen only after master data has finished loading.
		Singleton<MasterDataManager>.Instance.AttachOnGameStart();
		SingletonMonoBehaviour<UICommonChatWindow>.Instance.InitializeText();
		UpdateProgress(1, 2, 1f);
		yield return null;

		SingletonMonoBehaviour<GameManager>.Instance.RequestLoadInitialData();
		// ユーザーデータ等、マスタ以外のロードはサーバー通信がシリアルになっているので挙動が分かりづらい & ポップアップも出ないので
		// ロードの挙動が長すぎるように見えるので、プログレスのインジケーターを別途用意する
		SingletonDeletableMonoBehaviour<UIResourceDownloadManager>.Instance.SetIndivisualProgress(0);
		while (!SingletonMonoBehaviour<GameManager>.Instance.IsEndLoadInitialData()) {
			UpdateProgress(1, 2, SingletonMonoBehaviour<GameManager>.Instance.GetLoadInitialDataProgress());
			yield return null;
		}

		UpdateProgress(2, 2, 1f);
	}

	// GUI関連
	void setup_ui()
	{
		SingletonDeletableMonoBehaviour<UIResourceDownloadManager>.Instance.Show();
		SingletonDeletableMonoBehaviour<UIResourceDownloadManager>.Instance.SetMessage(get_menu_text(WordsAndText.MenuTextID.ResourceDownload_Caution));
	}
	void terminate_ui()
	{
		// Deleting the UI singleton undoes its creation in Awake, and closing the window balances
		// OpenWindow.
		SingletonDeletableMonoBehaviour<UIResourceDownloadManager>.DeleteInstance();
		Singleton<WindowFocusManager>.Instance.CloseWindow(this);
	}


	/// <summary>
	/// プログレスバー開始.
	/// </summary>
	/// <param name="_menu_text_id">プログレスバー上に出す文字.</param>
	/// <param name="_overall_count">全体数.</param>
	public void StartProgress(WordsAndText.MenuTextID _menu_text_id, int _overall_count)
	{
		SingletonDeletableMonoBehaviour<UIResourceDownloadManager>.Instance.SetTitle(get_menu_text(_menu_text_id));
		// Each new stage restarts the bar at 0 of the overall count.
		SingletonDeletableMonoBehaviour<UIResourceDownloadManager>.Instance.SetProgress(0, _overall_count, 0f);
	}

	/// <summary>
	/// プログレスバーを更新.
	/// </summary>
	/// <param name="_current_count">現在の個数.</param>
	/// <param name="_total_count">全体個数.</param>
	/// <param name="_progress">プログレス値.</param>
	public void UpdateProgress(int _current_count, int _total_count, float _progress)
	{
		SingletonDeletableMonoBehaviour<UIResourceDownloadManager>.Instance.SetProgress(_current_count, _total_count, _progress);
	}

	/// <summary>
	/// メニューテキスト取得.
	/// </summary>
	/// <returns>The menu text.</returns>
	/// <param name="_menu_text_id">Menu text identifier.</param>
	string get_menu_text(WordsAndText.MenuTextID _menu_text_id)
	{
		return Singleton<TextDataManager>.Instance.GetMenuTextData(_menu_text_id);
	}

	/// <summary>
	/// エラー発生時の処理.
	/// </summary>
	void on_error(ErrorInfo _error)
	{
		// Title sends the scene to Title through Update. Retry reruns the whole download sequence.
		DialogBoxButtonParameter title = new DialogBoxButtonParameter(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.GoToTitle), on_back_to_title, true);
		DialogBoxButtonParameter retry = new DialogBoxButtonParameter(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Retry), on_retry, false);

		SingletonMonoBehaviour<ErrorDialogManager>.Instance.CreateDialogBox(_error, title, retry);
	}

	/// <summary>
	/// タイトルボタン押下時のイベント.
	/// </summary>
	void on_back_to_title()
	{
		this.next_scene = Scenes.Title;
	}

	/// <summary>
	/// リトライボタン押下時のイベント.
	/// </summary>
	void on_retry()
	{
		// Restarts every task for the current mode from the beginning, including those that
		// already succeeded, on a newly added TaskManager.
		StartCoroutine(run_task());
	}

}
