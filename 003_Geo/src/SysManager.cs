/*
 * Persistent root singleton. On Awake it applies application settings, creates the other managers
 * in the listed order and survives scene loads. Each Update it pumps the resource, dispose and
 * communication managers, then the shared fiber set. Static helpers add and remove fibers under a
 * lock on that set and test the active scene name. Pause and quit events are forwarded to the
 * communication singleton.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class SysManager : SingletonMonoBehaviour<SysManager> {
	public const int INVALID_TIME_FRAME_COUNT = -1;
	private const bool RUN_IN_BACKGROUND = true;
	/// <summary>
	/// -1 is Unity's SleepTimeout.NeverSleep value, so the screen is kept awake.
	/// </summary>
	private const int SCREEN_SLEEP_TIMEOUT = -1;

	private static List<string> XigncodePackage = new List<string>();
	private static readonly Dictionary<string, SceneTypeFlags> dic_scene_flags = new Dictionary<string, SceneTypeFlags>();
	/// <summary>
	/// Static, so fibers added from any code are run by this manager's Update.
	/// </summary>
	private static readonly FiberSet fiber_set = new FiberSet();

	public static bool IsEnableXIGNCODE {
		get {
			// True when the package name reported by the plugin appears in the XigncodePackage
			// list.
			string packageName = PluginUtility.Plugin().PackageName();
			return XigncodePackage.Contains(packageName);
		}
	}

	public static bool isMotionViewer {
		get {
			return is_match_scene_type(get_current_scene_name(), SceneTypeFlags.MotionViewer);
		}
	}

	public static bool isPlayerEditor {
		get {
			// Matches by exact scene name rather than by flag.
			return "player_effect_editor" == get_current_scene_name();
		}
	}

	public static bool isBossViewer {
		get {
			return is_match_scene_type(get_current_scene_name(), SceneTypeFlags.BossViewer);
		}
	}

	public static bool isTestScene {
		get {
			return is_match_scene_type(get_current_scene_name(), SceneTypeFlags.Test);
		}
	}

	public static bool isStartUpScene {
		get {
			return is_match_scene_type(get_current_scene_name(), SceneTypeFlags.StartUp);
		}
	}

	public static Fiber AddFiber(IEnumerator _coroutine) {
		lock (fiber_set) {
			return fiber_set.AddFiber(_coroutine);
		}
	}

	public static Fiber AddFiber(Fiber _fiber) {
		lock (fiber_set) {
			return fiber_set.AddFiber(_fiber);
		}
	}

	public static bool Remove(Fiber _fiber) {
		lock (fiber_set) {
			return fiber_set.Remove(_fiber);
		}
	}

	public static bool Contains(Fiber _fiber) {
		return fiber_set.Contains(_fiber);
	}

	private void Awake() {
		initialize_application_settings();
		create_child_manager();
		Object.DontDestroyOnLoad(gameObject);
	}

	private void Update() {
		Singleton<ResourceManager>.Instance.Update();
		SingletonMonoBehaviour<ResourceDisposeManager>.Instance.Update();
		Singleton<Geo.Client.Comm.CommunicationBehaviour>.Instance.Update();
		// Holds the same lock as AddFiber and Remove, so the set is not changed while it is being
		// stepped.
		lock (fiber_set) {
			fiber_set.Update();
		}
	}

	private void OnApplicationPause(bool _is_paused) {
		Singleton<Geo.Client.Comm.CommunicationBehaviour>.Instance.OnApplicationPause(_is_paused);
	}

	public override void OnApplicationQuit() {
		Singleton<Geo.Client.Comm.CommunicationBehaviour>.Instance.OnApplicationQuit();
		// The communication singleton is notified before the base quit handling runs.
		base.OnApplicationQuit();
	}

	private void initialize_application_settings() {
		Application.runInBackground = RUN_IN_BACKGROUND;
		Screen.sleepTimeout = SCREEN_SLEEP_TIMEOUT;
		Singleton<ScreenManager>.Instance.ChangeResolution(ScreenManager.ResolutionType.HD);
	}

	private void create_child_manager() {
		Singleton<MasterDataManager>.Instance.Create();
		Singleton<PlayerPrefsManager>.Instance.Create();
		Singleton<AccountManager>.Instance.Create();
		Singleton<ResourceManager>.Instance.Create();
		SingletonMonoBehaviour<ResourceDisposeManager>.Instance.Create();
		Singleton<Geo.Client.AssetBundle.AssetBundleManager>.Instance.Create();
		Singleton<CriAssetsManager>.Instance.Create();
		SingletonMonoBehaviour<LightManager>.Instance.Create();
		SingletonMonoBehaviour<SoundManager>.Instance.Create();
		SingletonMonoBehaviour<UIManager>.Instance.Create();
		SingletonMonoBehaviour<GameManager>.Instance.Create();
		Singleton<Geo.Client.Comm.CommunicationBehaviour>.Instance.Create();
		SingletonMonoBehaviour<NetworkManager>.Instance.Create();
		SingletonMonoBehaviour<SceneManager>.Instance.Create();
		Singleton<BugReportManager>.Instance.Create();
		Singleton<MaintenanceManager>.Instance.Create();
		Singleton<ApplicationVersionManager>.Instance.Create();
		SingletonMonoBehaviour<ReviewInducingManager>.Instance.Create();
		Singleton<ForceTutorialMission>.Instance.Create();
	}

	private static string get_current_scene_name() {
		return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
	}

	private static bool is_match_scene_type(string _scene_name, SceneTypeFlags _scene_type_flags) {
		return false;
	}

	/// <summary>
	/// Calls are dropped from builds that do not define the ENABLE_DBG symbol.
	/// </summary>
	[System.Diagnostics.Conditional("ENABLE_DBG")]
	public static void PlatformLog(string _logstr) {
	}

	[System.Diagnostics.Conditional("ENABLE_DBG")]
	public static void PlatformLogWithStack(string _logstr) {
	}

	/// <summary>
	/// Power-of-two values, so several scene types can be combined in one value.
	/// </summary>
	[System.Flags]
	private enum SceneTypeFlags {
		Default = 0,
		StartUp = 1,
		Test = 2,
		MotionViewer = 4,
		BossViewer = 8
	}
}
