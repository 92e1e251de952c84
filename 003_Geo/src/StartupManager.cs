/*
 * Runs app startup. Awake attaches this manager under the system manager, adds a task runner and
 * creates the HTTP manager. Start initializes the logo sequence, queues a loading coroutine, a
 * version check and a maintenance check, and runs them in order. If the runner reports an error,
 * Start ends there and the logo sequence never starts. Otherwise the sound settings are applied,
 * the runner is destroyed and the flag that releases the logo sequence is set. Update passes that
 * flag to the logo controller every frame.
 */
using UnityEngine;
using System.Collections;
using Geo;

public class StartupManager : SingletonDeletableMonoBehaviour<StartupManager>
{	
	private TaskManager task_manager;

	StartUpLogoController logo_controller = new StartUpLogoController();

	private bool	finish_initialize_task = false;

	private bool	log_once_a = false;


	/// <summary>
	/// 初期化タスク起動
	/// </summary>
	private void init_startup_task()
	{
		task_manager.AddTask( this.launch_task() );
		// 文言とダイアログを使うので読み込みの後
		task_manager.AddTask( new StartupTask_CheckAppVersion() );
		task_manager.AddTask( new StartupTask_CheckMaintenance() );
	}

	/// <summary>
	/// Awake
	/// </summary>
	private void Awake()
	{
		this.SetParent("SysManager");
		task_manager = base.gameObject.AddComponent<TaskManager>();

		finish_initialize_task = false;

		//Httpマネージャを生成
		SingletonMonoBehaviour<HttpManager>.Instance.Create();
	}


	/// <summary>
	/// Start
	/// </summary>
	private IEnumerator Start()
	{
		logo_controller.Initialize();

		this.init_startup_task();

		// Waits until the runner has finished all queued tasks or stopped.
		yield return base.StartCoroutine( task_manager.Run() );

		// バージョン、メンテナンスの確認で止まったら起動を続けない
		if( task_manager.IsError )
		{
			yield break;
		}

		// 設定サウンドのロード
		setting_sound();


		//使命終了
		GameObject.Destroy( task_manager );

		// Set last: only from now on does the logo controller's Update advance.
		finish_initialize_task = true;

	}


	/// <summary>
	/// Update
	/// </summary>
	private void Update()
	{
		logo_controller.Update( finish_initialize_task );
	}
	
	
	/// <summary>
	/// ロード処理用タスク
	/// </summary>
	/// <returns>The task.</returns>
	private IEnumerator launch_task()
	{
		Singleton<PlayerPrefsManager>.Instance.LoadInitialData();

		// Polls once per frame until master data reports loaded, then attaches it; there is no
		// time limit.
		Singleton<MasterDataManager>.Instance.RequestLoadOnStartup();
		while( !Singleton<MasterDataManager>.Instance.IsLoadEndOnStartup )
		{
			if( log_once_a == false )
			{
				log_once_a = true;
			}
			yield return null;
		}
		Singleton<MasterDataManager>.Instance.AttachOnStartup();

		// UI data and then sound data load one after the other, each awaited as a nested
		// coroutine.
		yield return base.StartCoroutine( SingletonMonoBehaviour<UIManager>.Instance.LoadInitialDataCoroutine() );
		
		// サウンド初期化
		yield return base.StartCoroutine( SingletonMonoBehaviour<SoundManager>.Instance.LoadInitialDataCoroutine() );
	}


	/// <summary>
	/// ロゴを消す
	/// </summary>
	public void DestroyLogo()
	{
		logo_controller.DeleteObjet();
	}



	/// <summary>
	/// 設定サウンドのロード
	/// </summary>
	private void setting_sound()
	{
		// Runs after the sound manager's initial data has loaded in launch_task, and applies the
		// stored BGM and SE volume and mute values.
		UiOptionSoundData	sound_data = Singleton<PlayerPrefsManager>.Instance.GetOptionSoundData();

		UiOptionMenuSound.bgm_volue_update( sound_data.BgmPoint, sound_data.BgmMute );
		UiOptionMenuSound.se_volue_update( sound_data.SePoint, sound_data.SeMute );


	}
}
