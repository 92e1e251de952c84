/*
 * Runs the login bonus sequence as a state machine kept in update_type. Start loads the UI prefab
 * asynchronously, and initialize then runs the setup for the state that the load produced. StartUp
 * records today, sends the bonus request, chooses a message and loads the character name, image
 * and voice. Update polls until all of these are ready. After that, on_finish_update_event steps
 * through display_params one campaign at a time, each shown by a LoginBonusDisplayTask that calls
 * back when done. When the index passes the end, the state becomes Closing and the UI and this
 * object are destroyed; most load or network failures also close the sequence through
 * close_login_bonus.
 */
using Garnorex.Photon.Packet;
using Geo.Common;
using Geo.Common.Packet;
using Geo.Common.Tools;
using System;
using System.Collections;
using UnityEngine;

public class LoginBonusProcessManager : MonoBehaviour
{
	/// <summary>
	/// None does nothing, StartUp waits for the response and message resources, DisplayTask hands
	/// each frame to the current task, and Closing destroys the object.
	/// </summary>
	public enum UpdateType
	{
		None,
		StartUp,
		Closing,
		DisplayTask
	}

	private const string PATH_LoginBonus = "Prefabs/LoginBonus";

	private const string PATH_MASTER_ROOT = "Data/Story/";

	private const string PATH_CHARA_MASTER = "Data/Story/CharacterImageData";

	private const string PATH_CHARA_NAME_MASTER = "Data/Story/CharacterNameData";

	private const string path_chara_iamge_folder = "StoryPart/CharacterImage/";

	private AsyncMasterDataLoader<ResourceMasterData> master_loader_chara_name = new AsyncMasterDataLoader<ResourceMasterData>();

	private AsyncMasterDataLoader<ResourceMasterData> master_loader_chara_image = new AsyncMasterDataLoader<ResourceMasterData>();

	private UpdateType update_type;

	private ILoginBonusTask updater_display_task;

	/// <summary>
	/// Set by Start and cleared by on_load_ui_resource, which ends Start's polling loop.
	/// </summary>
	private bool is_waiting_ui_resource;

	/// <summary>
	/// Update only runs state logic while this is true, and on_finish_update_event clears it before
	/// reinitializing.
	/// </summary>
	private bool is_initialize_done;

	private bool can_destroy_self;

	private LoginBonusUIConnector ui_connector;

	private LoginBonusDisplayParamData[] display_params;

	/// <summary>
	/// Index into display_params for the campaign being shown. It advances after each display task
	/// but not when leaving StartUp.
	/// </summary>
	private int param_data_index;

	private int character_image_id;

	private int character_name_id;

	private string character_name;

	private Sprite character_image;

	private string begin_message;

	private string end_message;

	private int message_voice_id;

	private bool is_finish_load_character_name;

	private bool is_finish_load_character_image;

	private AsyncLoadOperation load_operation_chara_image;

	private bool waiting_for_LoginBonusRes;

	/// <summary>
	/// OLE Automation dates count whole days, so this is true only when today's date is later than
	/// the saved one. After initialize_StartUp saves today, it stays false for the rest of that
	/// day.
	/// </summary>
	public static bool CheckLoginBonusRequest()
	{
		double lastLoginBonusDate = Singleton<PlayerPrefsManager>.Instance.GetLastLoginBonusDate();
		int today = (int)DateTime.Today.ToOADate();
		if (today > lastLoginBonusDate)
		{
			return true;
		}
		return false;
	}

	public static LoginBonusProcessManager CreateGameObject(Transform _parent)
	{
		GameObject gameObject = new GameObject("LoginBonusProcessManager");
		gameObject.transform.SetParent(_parent);
		LoginBonusProcessManager result = gameObject.AddComponent<LoginBonusProcessManager>();
		return result;
	}

	private IEnumerator Start()
	{
		is_waiting_ui_resource = true;
		SingletonMonoBehaviour<UILoadingManager>.Instance.Show();
		// The callback gets the loaded prefab and clears is_waiting_ui_resource.
		Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject>("Prefabs/LoginBonus", 0, on_load_ui_resource);
		while (is_waiting_ui_resource)
		{
			yield return null;
		}
		initialize();
		Singleton<WindowFocusManager>.Instance.OpenWindow(ui_connector);
	}

	/// <summary>
	/// Without a LoginBonusUIConnector on the prefab instance, the instance is destroyed and the
	/// state becomes Closing, so the first Update after initialize destroys this object. When the
	/// resource itself is null, update_type is left unchanged.
	/// </summary>
	private void on_load_ui_resource(ResourceHolder _resource_holder, int _kick_back_id)
	{
		is_waiting_ui_resource = false;
		GameObject resource = _resource_holder.GetResource<GameObject>();
		if (!(resource == null))
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(resource);
			ui_connector = gameObject.GetComponent<LoginBonusUIConnector>();
			if (ui_connector == null)
			{
				UnityEngine.Object.Destroy(gameObject);
				update_type = UpdateType.Closing;
				return;
			}
			SingletonMonoBehaviour<UIManager>.Instance.RegisterRootUIObject(UIIndex.LoginBonus, gameObject);
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localScale = UIManager.RelativeUIScale * Vector3.one;
			SingletonMonoBehaviour<UIManager>.Instance.AlignmentSiblingUI();
			update_type = UpdateType.StartUp;
			SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
		}
	}

	private void Update()
	{
		if (is_initialize_done)
		{
			update();
		}
	}

	/// <summary>
	/// Runs on every destruction path, including after close_login_bonus, so window closing and
	/// load cancellation can happen twice. The loading indicator is hidden only when its manager
	/// instance exists.
	/// </summary>
	private void OnDestroy()
	{
		if (SingletonMonoBehaviour<UILoadingManager>.IsEntity)
		{
			SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
		}
		Singleton<WindowFocusManager>.Instance.CloseWindow(ui_connector);
		cancel_load_message_resources();
		if (ui_connector != null)
		{
			UnityEngine.Object.Destroy(ui_connector.gameObject);
		}
	}

	private void initialize()
	{
		switch (update_type)
		{
		case UpdateType.None:
			break;
		case UpdateType.StartUp:
			initialize_StartUp();
			break;
		case UpdateType.Closing:
			initialize_Closing();
			break;
		// A new task is created for each campaign. Its finish callback advances to the next one.
		case UpdateType.DisplayTask:
		{
			LoginBonusDisplayTask.TaskType task_type = get_task_type();
			updater_display_task = new LoginBonusDisplayTask(this, ui_connector);
			updater_display_task.Initialize(get_current_display_param(), task_type);
			updater_display_task.RegisterUpdateFinishEvent(on_finish_update_event);
			break;
		}
		}
		is_initialize_done = true;
	}

	/// <summary>
	/// For example, with three campaigns, index 0 shows the begin message, 1 shows none and 2 shows
	/// the end message. With a single campaign, that one item shows both.
	/// </summary>
	private LoginBonusDisplayTask.TaskType get_task_type()
	{
		if (param_data_index == 0 && param_data_index == display_params.Length - 1)
		{
			return LoginBonusDisplayTask.TaskType.BeginAndEndMessage;
		}
		if (param_data_index == 0)
		{
			return LoginBonusDisplayTask.TaskType.BeginMessage;
		}
		if (param_data_index == display_params.Length - 1)
		{
			return LoginBonusDisplayTask.TaskType.EndMessage;
		}
		return LoginBonusDisplayTask.TaskType.NoMessage;
	}

	private void initialize_StartUp()
	{
		// The date is saved before the request is sent, so a failed request still uses up today's
		// check.
		Singleton<PlayerPrefsManager>.Instance.SaveLastLoginBonusDate(DateTime.Today.ToOADate());
		request_login_bonus();
		param_data_index = 0;
		setup_message();
	}

	private void initialize_Closing()
	{
		can_destroy_self = true;
	}

	private void setup_message()
	{
		// Messages are looked up by today's OLE date, with the VIP flag fixed at false.
		int serviceDay = (int)DateTime.Today.ToOADate();
		bool is_vip = false;
		LoginBonusMessageMaster loginBonusMessageMaster = MasterDataManager.loginBonusDataManager.FindMessageMasterAtTheDateOf(serviceDay, is_vip);
		if (loginBonusMessageMaster == null)
		{
			close_login_bonus();
			return;
		}
		// The chosen element supplies both texts, the speaker's name and image ids and the voice
		// id used by later steps.
		LoginBonusMessageMaster.Element element = loginBonusMessageMaster.DrawElement();
		begin_message = element.textBegin;
		end_message = element.textEnd;
		character_name_id = element.character_name_id;
		character_image_id = element.character_image_id;
		message_voice_id = element.voice_id;
		request_load_message_resources();
	}

	private void update()
	{
		switch (update_type)
		{
		case UpdateType.None:
			break;
		case UpdateType.StartUp:
			update_StartUp();
			break;
		case UpdateType.Closing:
			update_Closing();
			break;
		case UpdateType.DisplayTask:
			updater_display_task.Update();
			break;
		}
	}

	private void update_StartUp()
	{
		// Both the server response and all message resources must be ready before the first
		// campaign is shown.
		if (!waiting_for_LoginBonusRes && !waiting_load_message_resources)
		{
			apply_message_resource();
			// The state is still StartUp here, so the index stays 0 and campaign 0 is shown first.
			on_finish_update_event();
		}
	}

	private void apply_message_resource()
	{
		ui_connector.SetCharacterName(character_name);
		ui_connector.SetCharacterImage(character_image);
	}

	private void update_Closing()
	{
		if (can_destroy_self)
		{
			close_login_bonus();
		}
	}

	/// <summary>
	/// For example, with two campaigns, StartUp leads to index 0, the first finish leads to index
	/// 1, and the second finish moves to index 2. Index 2 is out of range, so the state becomes
	/// Closing and the next Update closes.
	/// </summary>
	private void on_finish_update_event()
	{
		ui_connector.DeactivateWindowAll();
		if (update_type != UpdateType.StartUp)
		{
			param_data_index++;
		}
		update_type = get_UpdateType();
		is_initialize_done = false;
		initialize();
	}

	private bool check_exist_param_data()
	{
		if (display_params == null)
		{
			return false;
		}
		if (param_data_index < 0 || display_params.Length <= param_data_index)
		{
			return false;
		}
		return true;
	}

	private LoginBonusDisplayParamData get_current_display_param()
	{
		if (check_exist_param_data())
		{
			return display_params[param_data_index];
		}
		return null;
	}

	/// <summary>
	/// A null array, an index past the end or an unlisted bonus type all end the sequence.
	/// </summary>
	private UpdateType get_UpdateType()
	{
		LoginBonusDisplayParamData current_display_param = get_current_display_param();
		if (current_display_param == null)
		{
			return UpdateType.Closing;
		}
		switch (current_display_param.bonusType)
		{
		default:
			return UpdateType.Closing;
		case LoginBonusRes.BonusType.Unlimited:
		case LoginBonusRes.BonusType.Every:
		case LoginBonusRes.BonusType.Restticted:
			return UpdateType.DisplayTask;
		}
	}

	public void DisplayBeginMessage()
	{
		ui_connector.SetMessageText(begin_message);
		// message_voice_id is passed as both arguments, matching the unload call in
		// close_login_bonus.
		SingletonMonoBehaviour<SoundManager>.Instance.Play2dVoice(message_voice_id, message_voice_id);
	}

	public void DisplayEndMessage()
	{
		ui_connector.SetMessageText(end_message);
		// The end message replaces the name loaded for the begin message with CharacterName text
		// entry 10.
		string categorizeTextData = Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.CharacterName, 10);
		ui_connector.SetCharacterName(categorizeTextData);
	}

	/// <summary>
	/// Closes and destroys both the UI instance and this object. OnDestroy then runs the same
	/// window and load cleanup again.
	/// </summary>
	private void close_login_bonus()
	{
		Singleton<WindowFocusManager>.Instance.CloseWindow(ui_connector);
		cancel_load_message_resources();
		SingletonMonoBehaviour<SoundManager>.Instance.Unload2dVoice(message_voice_id, message_voice_id);
		UnityEngine.Object.Destroy(ui_connector.gameObject);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// True until both the name and the image are loaded. The voice is checked too, but only while
	/// SoundManager reports isLoadEnd as false.
	/// </summary>
	private bool waiting_load_message_resources
	{
		get
		{
			bool is_loaded = is_finish_load_character_name && is_finish_load_character_image;
			if (!SingletonMonoBehaviour<SoundManager>.Instance.isLoadEnd)
			{
				is_loaded = (is_loaded && SingletonMonoBehaviour<SoundManager>.Instance.IsLoaded(SoundManager.SoundType.VOICE, message_voice_id));
			}
			return !is_loaded;
		}
	}

	/// <summary>
	/// The image itself is loaded only after its master row resolves, in
	/// callback_on_load_character_image_master.
	/// </summary>
	private void request_load_message_resources()
	{
		is_finish_load_character_name = false;
		is_finish_load_character_image = false;
		TSVTextDataImporter.ImportType importType = TSVTextDataImporter.ImportType.Type1;
		string loadPath = string.Empty;
		loadPath = "Data/Story/CharacterNameData";
		master_loader_chara_name.Load(loadPath, importType, callback_on_load_character_name);
		loadPath = "Data/Story/CharacterImageData";
		master_loader_chara_image.Load(loadPath, importType, callback_on_load_character_image_master);
		SingletonMonoBehaviour<SoundManager>.Instance.LoadResource(SoundManager.SoundType.VOICE, message_voice_id);
	}

	/// <summary>
	/// If no row matches, the flow closes. A null array closes
	/// the flow.
	/// </summary>
	private bool callback_on_load_character_name(ResourceMasterData[] _array_data)
	{
		if (_array_data == null)
		{
			close_login_bonus();
			return false;
		}
		string character_name_text = string.Empty;
		foreach (ResourceMasterData resourceMasterData in _array_data)
		{
			if (resourceMasterData.ID == character_name_id)
			{
				character_name_text = resourceMasterData.Text;
				break;
			}
		}
		// A matching row whose text is empty is treated the same as no match.
		if (character_name_text == string.Empty)
		{
			close_login_bonus();
			return true;
		}
		character_name = character_name_text;
		is_finish_load_character_name = true;
		return true;
	}

	private bool callback_on_load_character_image_master(ResourceMasterData[] _array_data)
	{
		if (_array_data == null)
		{
			close_login_bonus();
			return false;
		}
		string file_name = string.Empty;
		foreach (ResourceMasterData resourceMasterData in _array_data)
		{
			if (resourceMasterData.ID == character_image_id)
			{
				file_name = resourceMasterData.Text;
				break;
			}
		}
		// A missing row or an empty file name closes the sequence, and the image load never
		// starts.
		if (string.IsNullOrEmpty(file_name))
		{
			close_login_bonus();
			return true;
		}
		request_load_character_image("StoryPart/CharacterImage/" + file_name);
		return true;
	}

	private void request_load_character_image(string _file_path)
	{
		load_operation_chara_image = Singleton<ResourceManager>.Instance.LoadResourceAsync<Texture2D, int>(_file_path, 0, callback_on_load_chara_image);
	}

	private void callback_on_load_chara_image(ResourceHolder _resource_holder, int _id)
	{
		if (_resource_holder == null)
		{
			close_login_bonus();
			return;
		}
		Texture2D resource = _resource_holder.GetResource<Texture2D>();
		if (resource == null)
		{
			_resource_holder.Dispose();
			close_login_bonus();
		}
		else
		{
			// The sprite covers the whole texture, with its pivot at the bottom-left corner.
			character_image = Sprite.Create(resource, new Rect(0f, 0f, resource.width, resource.height), Vector2.zero);
			is_finish_load_character_image = true;
			// The holder is disposed on both the success and the empty-texture paths, once the
			// texture is no longer needed.
			_resource_holder.Dispose();
		}
	}

	/// <summary>
	/// Only the character image load can be cancelled; the master loads and the voice load are left
	/// running.
	/// </summary>
	private void cancel_load_message_resources()
	{
		if (load_operation_chara_image != null)
		{
			load_operation_chara_image.Cancel();
		}
	}

	private void request_login_bonus()
	{
		waiting_for_LoginBonusRes = true;
		SingletonMonoBehaviour<UILoadingManager>.Instance.Show();
		LoginBonusReq loginBonusReq = new LoginBonusReq();
		ReqResTimeoutTask.Create(loginBonusReq, 141, on_receive_response);
	}

	private void on_receive_response(ReqResTimeoutResult _result, PacketBase _packet_base)
	{
		SingletonMonoBehaviour<UILoadingManager>.Instance.Hide();
		// On failure waiting_for_LoginBonusRes stays true, but the object is destroyed anyway.
		if (_result != 0)
		{
			close_login_bonus();
			return;
		}
		waiting_for_LoginBonusRes = false;
		// If the packet is not a LoginBonusRes, display_params stays null and get_UpdateType later
		// returns Closing.
		LoginBonusRes loginBonusRes = _packet_base as LoginBonusRes;
		if (loginBonusRes != null)
		{
			// Null Campaigns gives an empty array, which also leads to Closing.
			int campaign_count = (loginBonusRes.Campaigns != null) ? loginBonusRes.Campaigns.Length : 0;
			display_params = new LoginBonusDisplayParamData[campaign_count];
			for (int i = 0; i < campaign_count; i++)
			{
				LoginBonusDisplayParamData loginBonusDisplayParamData = new LoginBonusDisplayParamData(loginBonusRes.Campaigns[i]);
				// A null icon array means the campaign's table master was not found. The sequence
				// closes and the remaining campaigns are skipped.
				if (loginBonusDisplayParamData.baseWindowIconParams == null || loginBonusDisplayParamData.contentsWindowIconParams == null)
				{
					close_login_bonus();
					break;
				}
				display_params[i] = loginBonusDisplayParamData;
			}
		}
	}
}
