/*
 * Drives the gasha animation sequence. It loads two prefabs and a table of sound effects and
 * voices, shows the animation controller on demand, switches the UI to a camera-space canvas while
 * playing, and ends on timeout or skip. The owner calls Load and polls IsEndLoad until both prefab
 * callbacks have run and every sound is loaded, then calls Begin with the lottery data and a
 * finish callback. Update must be called each frame to detect the end; End restores the normal
 * camera and fires the callback once. PreDelete unloads the sounds, destroys the instances and
 * disposes the loaded holders.
 */
using UnityEngine;

public class GashaTheater {

	/* =========================================================================================================== 
	*		class GashaTheaterResourceData
	* =========================================================================================================== */
	class GashaTheaterResourceData
	{
		/// <summary>
		/// Tracks one asynchronous prefab load: the path requested, the holder handed to the load
		/// callback, and whether that callback has run.
		/// </summary>
		public string resource_path;
		public ResourceHolder load_object;
		public bool is_load_end;

		public GashaTheaterResourceData(string _resource_path, ResourceHolder _load_object = null, bool _is_load_end = false) 
		{
			resource_path = _resource_path;
			load_object = _load_object;
			is_load_end = _is_load_end;
		}
	}

	/* =========================================================================================================== 
	*		gasha_theater_resource_type
	* =========================================================================================================== */
	enum GashaTheaterResourceType
	{
		/// <summary>
		/// Enum values double as indices into resource_data and as load kickback ids, so Theater2
		/// is 0 and GashaPush is 1. The enum order and the array order must match.
		/// </summary>
		Theater2,
		GashaPush,
	}

	/* =========================================================================================================== 
	*		se_id
	* =========================================================================================================== */
	public const int GASHA_SE_PUSH_BUTTON_SHOW = 100022;
	/// <summary>
	/// These constants, with the one above, are not in gasha_se_data, so load_se, is_end_load_se
	/// and unload_se handle them separately: the two button ids as SE and the two voice ids as
	/// VOICE.
	/// </summary>
	public const int GASHA_SE_PUSH_BUTTON_ON = 100023;
	public const int GASHA_VOICE_JJ = 100034;
	public const int GASHA_VOICE_HOMURA = 100035;

	/* =========================================================================================================== 
	*		member
	* =========================================================================================================== */
	public bool IsPlayingTheater { get; private set; } 

	// ガシャ演出
	GashaController gasha_theater;

	// ボタン演出
	GameObject gasha_button;

	// リソース周り
	GashaTheaterResourceData[] resource_data = new GashaTheaterResourceData[] {
		new GashaTheaterResourceData("Gasha/Theater2"),
		new GashaTheaterResourceData("Gasha/PushButton/gasha_push"),
	};

	// se関連
	GashaController.GashaSeData[] gasha_se_data = new GashaController.GashaSeData[] {
		new GashaController.GashaSeData(00.0f, 0.000f, false, 100001, false, GashaController.GashaSeRule.All),

		new GashaController.GashaSeData(01.0f, 0.000f, false, 100002, false, GashaController.GashaSeRule.CharacterJj),
		new GashaController.GashaSeData(01.2f, 0.000f, false, 100030, true , GashaController.GashaSeRule.CharacterJj),
		new GashaController.GashaSeData(01.0f, 0.000f, false, 100003, false, GashaController.GashaSeRule.CharacterKarina),
		new GashaController.GashaSeData(01.2f, 0.000f, false, 100031, true , GashaController.GashaSeRule.CharacterKarina),
		new GashaController.GashaSeData(01.0f, 0.000f, false, 100004, false, GashaController.GashaSeRule.CharacterLayla),
		new GashaController.GashaSeData(01.2f, 0.000f, false, 100032, true , GashaController.GashaSeRule.CharacterLayla),
		new GashaController.GashaSeData(01.0f, 0.000f, false, 100005, false, GashaController.GashaSeRule.CharacterHomura),
		new GashaController.GashaSeData(01.2f, 0.000f, false, 100033, true , GashaController.GashaSeRule.CharacterHomura),
		new GashaController.GashaSeData(01.5f, 0.000f, false, 100006, false, GashaController.GashaSeRule.All),
		new GashaController.GashaSeData(01.8f, 0.000f, false, 100007, false, GashaController.GashaSeRule.All),

		new GashaController.GashaSeData(02.0f, 0.000f, false, 100008, false, GashaController.GashaSeRule.All),
		new GashaController.GashaSeData(03.0f, 0.000f, false, 100009, false, GashaController.GashaSeRule.All),
		new GashaController.GashaSeData(03.0f, 0.000f, false, 100010, false, GashaController.GashaSeRule.All),
		new GashaController.GashaSeData(03.5f, 0.000f, false, 100011, false, GashaController.GashaSeRule.All),
		new GashaController.GashaSeData(06.0f, 0.000f, false, 100012, false, GashaController.GashaSeRule.All),

		new GashaController.GashaSeData(08.5f, 0.000f, false, 100013, false, GashaController.GashaSeRule.SpotLight),
		new GashaController.GashaSeData(09.5f, 0.000f, false, 100013, false, GashaController.GashaSeRule.SpotLight),
		new GashaController.GashaSeData(10.5f, 0.000f, false, 100013, false, GashaController.GashaSeRule.SpotLight),
		new GashaController.GashaSeData(11.5f, 0.000f, false, 100013, false, GashaController.GashaSeRule.SpotLight),
		new GashaController.GashaSeData(12.5f, 0.000f, false, 100013, false, GashaController.GashaSeRule.SpotLight),
		new GashaController.GashaSeData(13.5f, 0.000f, false, 100013, false, GashaController.GashaSeRule.SpotLight),
		new GashaController.GashaSeData(14.5f, 0.000f, false, 100013, false, GashaController.GashaSeRule.SpotLight),
		new GashaController.GashaSeData(15.5f, 0.000f, false, 100013, false, GashaController.GashaSeRule.SpotLight),

		new GashaController.GashaSeData(09.5f, 0.000f, false, 100014, false, GashaController.GashaSeRule.CutInHot),
		new GashaController.GashaSeData(09.5f, 0.000f, false, 100015, false, GashaController.GashaSeRule.CutInMechanical),

		new GashaController.GashaSeData(14.0f, 0.000f, false, 100019, false, GashaController.GashaSeRule.All),
		new GashaController.GashaSeData(14.5f, 0.000f, false, 100017, false, GashaController.GashaSeRule.All),
		new GashaController.GashaSeData(16.5f, 0.000f, false, 100018, false, GashaController.GashaSeRule.All),
		new GashaController.GashaSeData(18.0f, 0.000f, false, 100020, false, GashaController.GashaSeRule.All),
	};

	// ガシャ終了時コールバック
	System.Action on_finish_gasha_theater;

	// スキップするかどうか
	bool is_skip;

	/* =========================================================================================================== 
	*		PreDelete関数
	* =========================================================================================================== */
	public void PreDelete()
	{
		// Releases sounds first, then destroys the instances and disposes the holders. Nothing
		// here resets is_load_end, so IsEndLoadPrefab keeps reporting true afterward.
		unload_se();
		unload_object();
	}

	/* =========================================================================================================== 
	*		ロードが終了しているかどうか
	* =========================================================================================================== */
	public bool IsEndLoad()
	{
		// True only when both prefab callbacks have run and every table sound plus the four extra
		// ids is loaded; the first unfinished check returns false.
		if(IsEndLoadPrefab() == false) return false;
		if(is_end_load_se() == false) return false;

		return true;
	}

	/* =========================================================================================================== 
	*		ロードが終了しているかどうか
	* =========================================================================================================== */
	bool IsEndLoadPrefab()
	{
		// is_load_end is set at the end of the load callback even when the holder or prefab is
		// null and nothing is instantiated. True here means the loads have reported, not that
		// gasha_theater and gasha_button exist.
		for(int i = 0; i < resource_data.Length; ++i) {
			if(resource_data[i].is_load_end == false) {
				return false;
			}
		}
		return true;
	}

	/* =========================================================================================================== 
	*		load関数
	* =========================================================================================================== */
	public void Load()
	{
		// Both calls start asynchronous work and return at once; completion is observed only
		// through IsEndLoad.
		load_prefab();
		load_se();
	}

	/* =========================================================================================================== 
	*		プレファブを破棄
	* =========================================================================================================== */
	void unload_object()
	{
		// ガシャ演出を破棄
		if(gasha_theater != null) {
			// Destroy receives the component's GameObject, so the instantiated GameObject and its
			// children are removed from the scene.
			GameObject.Destroy(gasha_theater.gameObject);
			// With the field nulled, later End and OnPushScreenCollision calls skip the
			// controller.
			gasha_theater = null;
		}

		// ガシャボタン演出を破棄
		if(gasha_button != null) {
			GameObject.Destroy(gasha_button);
			gasha_button = null;
		}

		// リソースデータを破棄
		for(int i = 0; i < resource_data.Length; ++i) {
			ResourceHolder current_load_object = resource_data[i].load_object;
			// Dispose is repeated until the holder reports disposed, so a holder with several
			// references is fully released; a null holder, from a load that never finished, is
			// skipped.
			if(current_load_object == null) continue;
			while(current_load_object.IsDisposed == false) {
				current_load_object.Dispose();
			}
		}
	}

	/* =========================================================================================================== 
	*		ガシャ演出開始
	* =========================================================================================================== */
	public void Begin(GashaLottery.GashaLotteryData _gasha_lottery_data, System.Action _on_finish_gasha_theater)
	{
		// ガシャ終了時コールバック
		on_finish_gasha_theater = _on_finish_gasha_theater;

		//==============================
		// ガシャ演出開始
		//==============================
		gasha_theater.gameObject.SetActive(true);
		// Requires gasha_theater to exist, so the Theater2 load callback must already have
		// instantiated the prefab.
		gasha_theater.Init();

		// The sound table was given to the controller once, at instantiation, so only the per-draw
		// character, cut-in, spotlight and push-button choices are passed here.
		gasha_theater.SetStageEffects(_gasha_lottery_data.Character, _gasha_lottery_data.CutIn, _gasha_lottery_data.SpotLight, _gasha_lottery_data.PushButton);

		//==============================
		// 演出用カメラに変更
		//==============================
		change_camera_gasha();

		//==============================
		// スキップを解除
		//==============================
		is_skip = false;

		//==============================
		// フラグ変更
		//==============================
		IsPlayingTheater = true;	// ガシャ演出開始
	}

	/* =========================================================================================================== 
	*		ガシャ演出終了
	* =========================================================================================================== */
	public void End()
	{
		//==============================
		// ガシャ演出停止
		//==============================
		if(gasha_theater != null) {
			// Sounds stop before the object is hidden. The null check lets End run without a
			// controller, for example after PreDelete.
			gasha_theater.StopSeAll();
			gasha_theater.gameObject.SetActive(false);
		}

		//==============================
		// ユーザーカメラに戻す
		//==============================
		change_camera_normal();

		//==============================
		// ガシャ終了時コールバック
		//==============================
		if(on_finish_gasha_theater != null) {
			// The callback is cleared after it runs, so a repeated End does not fire it again. It
			// runs before is_skip and IsPlayingTheater are reset, so inside it IsPlayingTheater
			// still reads true.
			on_finish_gasha_theater();

			on_finish_gasha_theater = null;
		}

		//==============================
		// スキップ解除
		//==============================
		is_skip = false;

		//==============================
		// フラグ変更
		//==============================
		IsPlayingTheater = false;	// ガシャ演出終了
	}

	/* =========================================================================================================== 
	*		スキップ
	* =========================================================================================================== */
	public void Skip()
	{
		// Only sets a flag, which the next Update acts on while playing. Begin and End both clear
		// it, so a Skip made while idle does not carry into the next run.
		is_skip = true;
	}

	/* =========================================================================================================== 
	*		Update
	* =========================================================================================================== */
	public void Update()
	{
		// Returns early before Begin and after End, so End is triggered from here once per play.
		if(IsPlayingTheater == false) return;

		//==========================
		// ガシャ演出の時間が終わっているか/スキップしたなら終了
		//==========================
		if(gasha_theater != null && gasha_theater.IsEndGashaTime() || is_skip) {
			// && binds tighter than ||, so the test reads as (controller exists and its time is
			// over) or skip requested. A skip ends the play even without a controller.
			End();
		}
	}

	/* =========================================================================================================== 
	*		プレファブをロードするゾ☆
	* =========================================================================================================== */
	void load_prefab()
	{
		for(int i = 0; i < resource_data.Length; ++i) {
			// The loop index is the kickback id, so the callback finds the matching resource_data
			// entry whatever order the loads complete in.
			ResourceManager.Instance.LoadResourceAsync<GameObject>(resource_data[i].resource_path, i, callback_load_async_prefab);
		}
	}

	/* =========================================================================================================== 
	*		プレファブロードキックバック
	* =========================================================================================================== */
	void callback_load_async_prefab(ResourceHolder _load_object, int _kickback_id)
	{
		// The holder is stored first because the init methods read it back from resource_data, not
		// from the parameter.
		resource_data[_kickback_id].load_object = _load_object;

		switch(_kickback_id) {
			// ガシャ演出を取得
			case (int)GashaTheaterResourceType.Theater2:
				init_prefab_theater2();
				break;

			// ガシャボタン演出を取得
			case (int)GashaTheaterResourceType.GashaPush:
				init_prefab_gasha_button();
				break;
		}

		// The entry is marked done only after its init step has run.
		resource_data[_kickback_id].is_load_end = true;
	}

	/* =========================================================================================================== 
	*		ガシャ演出のプレファブ取得
	* =========================================================================================================== */
	void init_prefab_theater2()
	{
		//==============================
		// プレファブ作成
		//==============================
		ResourceHolder holder = resource_data[(int)GashaTheaterResourceType.Theater2].load_object;
		// A null holder, or a holder with no GameObject, leaves gasha_theater null.
		if(holder == null) return;
		GameObject prefab = (GameObject)ResourceHolder.GetResource<GameObject>(holder);
		if(prefab == null) return;

		GameObject gobj = GameObject.Instantiate(prefab);
		// The controller starts hidden and gets the sound table at once; Begin shows it later.
		gasha_theater = gobj.GetComponent<GashaController>();
		gasha_theater.gameObject.SetActive(false);
		gasha_theater.SetGashaSes(gasha_se_data);
	}

	/* =========================================================================================================== 
	*		ガシャボタン演出のプレファブ取得
	* =========================================================================================================== */
	void init_prefab_gasha_button()
	{
		//==============================
		// プレファブ作成
		//==============================
		ResourceHolder holder = resource_data[(int)GashaTheaterResourceType.GashaPush].load_object;
		// The same early exits as the theater prefab, which leave gasha_button null.
		if(holder == null) return;
		GameObject prefab = (GameObject)ResourceHolder.GetResource<GameObject>(holder);
		if(prefab == null) return;

		gasha_button = GameObject.Instantiate(prefab);
		gasha_button.gameObject.SetActive(false);
		// Parents the button under the screen collision object, so GashaScreenCollision.Instance
		// must exist when this load completes. SetParent keeps the world position by default, so
		// the local position and scale are reset afterward to put the button at the parent's
		// origin at unit scale.
		gasha_button.transform.SetParent(GashaScreenCollision.Instance.transform);
		RectTransform rectTransform = gasha_button.GetComponent<RectTransform>();
		rectTransform.localPosition = Vector3.zero;
		rectTransform.localScale = Vector3.one;
	}

	bool is_end_load_se()
	{
		// Entries with IsVoice query the VOICE pool and the rest the SE pool, the same split
		// load_se uses to request them.
		foreach(GashaController.GashaSeData current_data in gasha_se_data) {
			if(current_data.IsVoice) {
				if(SingletonMonoBehaviour<SoundManager>.Instance.IsLoaded(SoundManager.SoundType.VOICE, current_data.SeId) == false) {
					return false;
				}
			}
			else {
				if(SingletonMonoBehaviour<SoundManager>.Instance.IsLoaded(SoundManager.SoundType.SE, current_data.SeId) == false) {
					return false;
				}
			}
		}

		if( SingletonMonoBehaviour<SoundManager>.Instance.IsLoaded(SoundManager.SoundType.SE   , GASHA_SE_PUSH_BUTTON_SHOW) == false ||
			SingletonMonoBehaviour<SoundManager>.Instance.IsLoaded(SoundManager.SoundType.SE   , GASHA_SE_PUSH_BUTTON_ON  ) == false ||
			SingletonMonoBehaviour<SoundManager>.Instance.IsLoaded(SoundManager.SoundType.VOICE, GASHA_VOICE_JJ           ) == false ||
			SingletonMonoBehaviour<SoundManager>.Instance.IsLoaded(SoundManager.SoundType.VOICE, GASHA_VOICE_HOMURA       ) == false
		) {
			return false;
		}
		return true;
	}

	/* =========================================================================================================== 
	*		se読み込み関数
	* =========================================================================================================== */
	void load_se()
	{
		// Every entry is requested, including ids that repeat, such as those under the SpotLight
		// rule.
		foreach(GashaController.GashaSeData current_data in gasha_se_data) {
			if(current_data.IsVoice) {
				SingletonMonoBehaviour<SoundManager>.Instance.LoadResource(SoundManager.SoundType.VOICE, current_data.SeId);
			}
			else {
				SingletonMonoBehaviour<SoundManager>.Instance.LoadResource(SoundManager.SoundType.SE, current_data.SeId);
			}
		}
		SingletonMonoBehaviour<SoundManager>.Instance.LoadResource(SoundManager.SoundType.SE   , GASHA_SE_PUSH_BUTTON_SHOW);
		SingletonMonoBehaviour<SoundManager>.Instance.LoadResource(SoundManager.SoundType.SE   , GASHA_SE_PUSH_BUTTON_ON  );
		SingletonMonoBehaviour<SoundManager>.Instance.LoadResource(SoundManager.SoundType.VOICE, GASHA_VOICE_JJ           );
		SingletonMonoBehaviour<SoundManager>.Instance.LoadResource(SoundManager.SoundType.VOICE, GASHA_VOICE_HOMURA       );
	}

	/* =========================================================================================================== 
	*		se破棄関数
	* =========================================================================================================== */
	void unload_se()
	{
		foreach(GashaController.GashaSeData current_data in gasha_se_data) {
			if(current_data.IsVoice) {
				// Voices and SE are released through different calls, following the same IsVoice
				// split as loading.
				SingletonMonoBehaviour<SoundManager>.Instance.Unload2dVoice(current_data.SeId, current_data.SeId);
			}
			else {
				SingletonMonoBehaviour<SoundManager>.Instance.UnloadSe(current_data.SeId);
			}
		}
		SingletonMonoBehaviour<SoundManager>.Instance.UnloadSe(GASHA_SE_PUSH_BUTTON_SHOW);
		SingletonMonoBehaviour<SoundManager>.Instance.UnloadSe(GASHA_SE_PUSH_BUTTON_ON);
		SingletonMonoBehaviour<SoundManager>.Instance.Unload2dVoice(GASHA_VOICE_JJ, GASHA_VOICE_JJ);
		SingletonMonoBehaviour<SoundManager>.Instance.Unload2dVoice(GASHA_VOICE_HOMURA, GASHA_VOICE_HOMURA);
	}

	/* =========================================================================================================== 
	*		スクリーン押して/演出スキップ
	* =========================================================================================================== */
	public void OnPushScreenCollision()
	{
		if(gasha_theater != null) {
			// Nothing happens before the Theater2 prefab is instantiated or after PreDelete.
			gasha_theater.Replay(1);
		}
	}

	/* =========================================================================================================== 
	*		ガシャ演出用カメラへのカメラへの切り替え
	* =========================================================================================================== */
	void change_camera_gasha()
	{
		//==============================================
		// Canvas周り
		//==============================================
		UIManager.Instance.SetCanvasRenderMode(RenderMode.ScreenSpaceCamera, SingletonMonoBehaviour<GameManager>.Instance.mainCameraGameObject.GetComponent<Camera>());
		Camera camera = SingletonMonoBehaviour<GameManager>.Instance.mainCameraGameObject.GetComponent<Camera>();
		// A culling mask of 0 makes the main camera render no layers while the canvas draws
		// through it in screen-space-camera mode.
		camera.cullingMask = 0;

		UIManager.Instance.SetCanvasRectangleContains(CanvasType.SwitchingCameraCanvas);
	}

	/* =========================================================================================================== 
	*		ユーザーカメラに戻す
	* =========================================================================================================== */
	void change_camera_normal()
	{
		//===============================================
		// Canvas周り
		//===============================================
		UIManager.Instance.SetCanvasRenderMode(RenderMode.ScreenSpaceOverlay, null);

		Camera camera = SingletonMonoBehaviour<GameManager>.Instance.mainCameraGameObject.GetComponent<Camera>();
		// -1 sets every mask bit, so the camera renders all layers again, and the canvas has gone
		// back to screen-space overlay with no camera.
		camera.cullingMask = -1;

		UIManager.Instance.SetCanvasRectangleContains(CanvasType.DefaultCanvas);
	}
}
