using System;
using System.Collections;
using System.Reflection;
using ExitGames.Client.Photon;
using Garnorex.Photon.Packet;
using Geo.Client.Comm;
using Geo.Common;
using Geo.Common.GameParameter;
using Geo.Common.Packet;
using Geo.Common.Packet.Utility;
using Geo.Common.Player;
using Geo.MasterData;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// From the start into the field: the game-start initial loads, the own player set up for the field,
// an enemy driven by the server's events.
public class FieldStartTests
{
	private const int MAX_FRAMES = 60 * 60;

	internal static MainPeerListener listener()
	{
		return (MainPeerListener)typeof(CommunicationBehaviour).GetField("main_peer_listener", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Singleton<CommunicationBehaviour>.Instance);
	}

	// A server answer as the SDK hands it to the client's own listener.
	internal static void answer(PacketBase _packet)
	{
		listener().OnOperationResponse(new OperationResponse { OperationCode = _packet.Code, ReturnCode = 0, Parameters = _packet.GetPacket() });
	}

	// The connection to the game server, its connect reported by the SDK, and the server's login
	// answer handled: the client is logged in and in the world.
	internal static CommunicationBehaviour connect()
	{
		CommunicationBehaviour comm = Singleton<CommunicationBehaviour>.Instance;
		comm.StopConnection();
		comm.StartConnection();
		listener().UpdateService();
		answer(new LoginRes(RequestResult.SUCCESS, LoginRes.ResultType.Ok));
		comm.Update();
		return comm;
	}

	// A server event as the SDK hands it to the client's own listener.
	internal static void server_event(EventPacketBase _packet)
	{
		listener().OnEvent(new EventData { Code = (byte)_packet.PacketCode, Parameters = _packet.GetPacket() });
	}

	// An object at the end of a path of objects below _root, each made where missing, the last with
	// _components.
	private static GameObject ui(GameObject _root, string _path, params Type[] _components)
	{
		Transform node = _root.transform;
		foreach (string name in _path.Split('/'))
		{
			Transform child = node.Find(name);
			if (child == null) child = EditorUi.Child(node.gameObject, name, typeof(RectTransform)).transform;
			node = child;
		}
		foreach (Type component in _components) node.gameObject.AddComponent(component);
		return node.gameObject;
	}

	// The battle UI the engine's editor makes, bare: the own player's status bar and burst gauge,
	// the aim cursor, the minimap and big map, the skill panel's buttons, the buff icons and list,
	// the item belt (its prefab's parts linked as the editor links them) and the tutorial
	// instruction's prefab.
	private static void battle_ui(GameObject _canvas)
	{
		GameObject battle = _canvas.transform.Find("BattleUI").gameObject;
		ui(battle, "StatusBar/base/frame/gauge_frm_st/gauge_st");
		ui(battle, "StatusBar/base/Lv_num", typeof(Text));
		foreach (string image in new[] { "circle_gauge", "filter_gauge" }) ui(battle, "StatusBar/base/" + image, typeof(Image));
		ui(battle, "StatusBar/base/filter_level", typeof(Image), typeof(OutlineAndGradation));
		foreach (string image in new[] { "arrow_base/arrow_1", "arrow_base/arrow_2", "arrow_base/arrow_3", "arrow_base/lv_num", "gauge" }) ui(battle, "BurstGauge/gauge_base/" + image, typeof(Image));
		ui(battle, "BurstGauge/gauge_base/arrow_base/lv_num/lv_text", typeof(Text));
		ui(battle, "AimCursor/base");
		foreach (string map in new[] { "Minimap/Mask/Map", "Bigmap/BigmapObject" })
		{
			ui(battle, map + "/map_image", typeof(Image));
			foreach (string icons in new[] { "Enemy", "Player", "OtherPlayer", "Area" }) ui(battle, map + "/" + icons);
		}
		ui(battle, "Bigmap/BigmapObject/map_text", typeof(Text));
		ui(battle, "Bigmap/BigmapObject/Jamming/Label/Text", typeof(Text));
		ui(battle, "Minimap/ButtonCaster");
		ui(battle, "Minimap/cover", typeof(Image));
		foreach (string button in new[] { "skill_s1", "skill_s2", "skill_s3", "skill_s4", "skill_s5", "skill_l", "page_change", "item_change" })
		{
			string node = "SkillPanels/" + button + "/animation_canvas/tween_node";
			foreach (string image in new[] { "", "/icon", "/gun", "/frame" }) ui(battle, node + image, typeof(Image));
			foreach (string text in new[] { "/num/Text", "/num/Text_sub", "/text_size" }) ui(battle, node + text, typeof(Text));
		}
		ui(battle, "SkillPanels/page_change/effect_locator");
		ui(battle, "BuffIcons/BuffIconTouchArea", typeof(CommonButton));
		ui(battle, "BuffList/BuffWindow/Mask/ScrollView", typeof(ItemReuseScroll));
		ui(battle, "BuffList/BuffWindow/Mask/BuffListFlickCaster");

		GameObject belt = new GameObject("ItemBelt", typeof(RectTransform), typeof(ItemBeltPrefab), typeof(UIAnimationController));
		ItemBeltPrefab belt_parts = belt.GetComponent<ItemBeltPrefab>();
		ItemReuseScroll belt_scroll = EditorUi.Child(belt, "scroll", typeof(RectTransform), typeof(ScrollFlicker), typeof(ItemReuseScroll)).GetComponent<ItemReuseScroll>();
		EditorUi.Set(belt_scroll.GetComponent<ScrollFlicker>(), "touch_caster", new UIOnClickHandler[0]);
		EditorUi.Set(belt_scroll, "flicker", belt_scroll.GetComponent<ScrollFlicker>());
		EditorUi.Set(belt_scroll, "scroll_rect", belt_scroll.GetComponent<RectTransform>());
		EditorUi.Set(belt_parts, "root_object", EditorUi.Child(belt, "root", typeof(RectTransform)));
		EditorUi.Set(belt_parts, "scroll", belt_scroll);
		EditorUi.Set(belt_parts, "a_item_icon", new ItemBeltIcon[0]);
		EditorUi.Set(belt_parts, "animation_controller", belt.GetComponent<UIAnimationController>());
		EditorUi.Set(ui(battle, "ItemBeltRoot", typeof(ItemBeltRoot)).GetComponent<ItemBeltRoot>(), "use_prefab", belt);

		UIBtlInstruction instruction = ui(battle, "Instruction", typeof(UIBtlInstruction)).GetComponent<UIBtlInstruction>();
		EditorUi.Set(instruction, "prefab", new GameObject("InstructionRoot", typeof(RectTransform), typeof(UIBtlInstructionRoot)));
		EditorUi.Set(instruction, "transform_parent", instruction.transform);
	}

	// The host's start up to the startup master data, then logged in and in the world. The UI the
	// engine's editor makes stands bare: the canvas with its message box and the battle UI, and the
	// resource-download screen; _build adds what a test's UI needs to the canvas.
	internal static void start(Action<GameObject> _build = null)
	{
		StartTests.start(GeoHost.DefaultWebRoot, _canvas =>
		{
			EditorUi.MessageBox(_canvas, out _);
			battle_ui(_canvas);
			_build?.Invoke(_canvas);
			GameObject progress = new GameObject("ResourceDownloadUI");
			foreach (string text in new[] { "loading_text", "title", "message", "indivisual_progress_text", "overall_progress_text" }) ui(progress, "UI/" + text, typeof(Text));
			ui(progress, "UI/overall_progress_bar", typeof(Image));
		});
		for (int i = 0; i < MAX_FRAMES && !Singleton<MasterDataManager>.Instance.IsLoadEndOnStartup; i++) EngineHost.Frame();
		connect();
		EngineHost.Frame();
	}

	// The player's login answer with its looks (plain if none given), handed to GameManager as
	// character selection hands it; the male player's model prefab, made in the engine's editor.
	internal static GameManager log_in(int _player_id, PlayerLooksPacketParameter _looks = null)
	{
		EditorUi.Model(ResourceManager.PATH_PLAYER_MALE, "Pc_M_Bone");
		RetainPlayerRes login = new RetainPlayerRes(RequestResult.SUCESS, _player_id, _looks ?? new PlayerLooksPacketParameter(), new PlayerEquipPacketParameter(), null, null);
		GameManager game = SingletonMonoBehaviour<GameManager>.Instance;
		game.StoreRetainPlayerResData(login);
		game.SetCharaParam(new CharaParam(login));
		return game;
	}

	private static IEnumerator then(IEnumerator _task, Action _on_end)
	{
		yield return _task;
		_on_end();
	}

	// The own player's motions, which load from asset bundles the engine stand-in does not read:
	// clips of a second, made in the engine's editor.
	internal static void motions(params string[] _names)
	{
		foreach (string name in _names) EditorUi.Prefab("Animation/Pc/Chara/" + name, new AnimationClip { name = name, length = 1f });
	}

	// The dead-state menu's prefabs, made in the engine's editor, which the initial data loads.
	internal static void dead_state_prefabs()
	{
		foreach (string name in new[] { "DeadStateMenu_Alpha", "DeadStateFadeScreen" }) EditorUi.Prefab("Prefabs/" + name, new GameObject(name));
	}

	// After the start, the resource-download scene's managers task run to its end: the game-start
	// master data and the initial data. The prefabs these and the field load are made in the
	// engine's editor: the dead-state menu's and the minimap's icons stand bare. The scene's
	// download tasks before its managers task read asset bundles, which the engine stand-in does
	// not: the scene object is kept from its Start and runs the managers task alone. Returns whether
	// the task ended.
	internal static bool game_start_loads()
	{
		dead_state_prefabs();
		EditorUi.Child(EditorUi.Prefab("Prefabs/MinimapPlayer", new GameObject("MinimapPlayer")), "mark", typeof(RectTransform), typeof(Image));
		EditorUi.Child(EditorUi.Prefab("Prefabs/MinimapArea", new GameObject("MinimapArea")), "text", typeof(RectTransform), typeof(Text));
		GameObject enemy_icon = EditorUi.Prefab("Prefabs/MinimapEnemy", new GameObject("MinimapEnemy"));
		foreach (string name in new[] { "icon", "icon_cover", "ring" }) EditorUi.Child(enemy_icon, name, typeof(RectTransform), typeof(Image));
		ResourceDownloadSceneManager scene = new GameObject("ResourceDownload").AddComponent<ResourceDownloadSceneManager>();
		scene.enabled = false;
		IEnumerator task = (IEnumerator)typeof(ResourceDownloadSceneManager).GetMethod("initialize_managers_task", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(scene, null);
		bool task_ended = false;
		scene.StartCoroutine(then(task, () => task_ended = true));
		for (int i = 0; i < MAX_FRAMES && !task_ended; i++) EngineHost.Frame();
		return task_ended;
	}

	// Points the resources at a copy of them in which the master table _table holds _text.
	internal static void master_table(string _table, string _text)
	{
		string root = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "FieldStartTests", Guid.NewGuid().ToString("N"));
		foreach (string file in System.IO.Directory.GetFiles(EngineHost.ResourcesRoot, "*", System.IO.SearchOption.AllDirectories))
		{
			string copy = System.IO.Path.Combine(root, System.IO.Path.GetRelativePath(EngineHost.ResourcesRoot, file));
			System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(copy));
			System.IO.File.Copy(file, copy);
		}
		System.IO.File.WriteAllText(System.IO.Path.Combine(root, "Data", "MasterData", _table + ".txt"), _text);
		EngineHost.ResourcesRoot = root;
	}

	// After the game-start loads, the own player logged in as _player_id and attached as character
	// selection attaches it, let into field 1 by the server's answer to the entry the main menu asks
	// for. The field's, its NPC's models and the player camera are made in the engine's editor:
	// they stand bare. The Field3D scene itself is made there too, and its load answers as for a
	// scene missing from the build: the scene change's part is taken here, the Field3D scene's
	// initialise invoked and the events held since the entry answer let through, as SceneManager
	// lets them once the new scene runs. The initialise runs to its end, which readies the own
	// player for the field and starts its per-frame update.
	internal static PlayerController enter_field(int _player_id)
	{
		GameManager game = log_in(_player_id);
		FieldDataManager fields = Singleton<FieldDataManager>.Instance;
		EditorUi.Prefab("Models/Map/" + fields.GetFieldPrefabName(1), new GameObject("Field"));
		foreach (NpcData npc in fields.GetAllNpcDatasInField(1)) EditorUi.Model("Character/NPC/" + npc.PathRoot + "/Prefabs/" + npc.ModelName, npc.ModelName);
		new GameObject("PlayerCamera", typeof(Camera), typeof(PlayerCamera));
		game.AttachControllPlayer();
		SingletonDeletableMonoBehaviour<FieldAccessManager>.Instance.RequestFieldEnter(FieldId.CreatePermanenceFieldId(1), FieldPlayerSpawnID.Invalid, null, null);
		EngineHost.Frame();
		answer(new FieldEntrantRes(FieldEntrantRes.RequestResult.Success, 1, null, 0f, null, null, game.playerController.FieldObjectId, false, null, 100));
		EngineHost.Frame();
		SceneFactory.Create(Scenes.Field3D).InitializeInvoke();
		EngineHost.Frame();
		Singleton<CommunicationBehaviour>.Instance.EndHoldEventPacket();
		FieldManager field = SingletonDeletableMonoBehaviour<FieldManager>.Instance;
		for (int i = 0; i < MAX_FRAMES && !field.isFinishInitialize; i++) EngineHost.Frame();
		Assert.True(field.isFinishInitialize);

		PlayerController player = game.playerController;
		IPuppeteer puppeteer = player.GetOperationUnit<IPuppeteer>(OperationUnitType.Puppeteer);
		for (int i = 0; i < MAX_FRAMES && !(puppeteer.finishLoadingResoueces && player.finishLoadingTimelineData); i++) EngineHost.Frame();
		return player;
	}

	// The own player in the field, from the host's start (_build adds what a test's UI needs to the
	// canvas) through the game-start loads.
	internal static PlayerController own_player_in_field(int _player_id, Action<GameObject> _build = null)
	{
		start(_build);
		Assert.True(game_start_loads());
		return enter_field(_player_id);
	}

	// The resource-download scene's managers task requests the game-start master data and then
	// the initial data (effects, enemy actions, abyss drives, the dead-state menu), and ends once
	// both are loaded. In the field the enemy the server pops, once spawned, idles shown, plays the
	// action the server chooses from that data, fires the shot its action names, dies on the Dead
	// event and is removed after it leaves. The shadow prefab is missing, so the shadow's load
	// fails: the answers after it are still handled. The visibility level saved as automatic is
	// set from the measured frame rate.
	[Fact]
	public void InitialLoads_ReachAnEnemysAction()
	{
		start();
		Assert.True(game_start_loads());

		GameManager game = SingletonMonoBehaviour<GameManager>.Instance;
		Assert.True(game.IsEndLoadInitialData());
		Assert.Equal(1f, game.GetLoadInitialDataProgress());
		Assert.True(SingletonDeletableMonoBehaviour<EffectManager>.Instance.isReady);
		Assert.True(Singleton<AbyssDriveDataManager>.Instance.isReady);
		Assert.True(SingletonDeletableMonoBehaviour<DeadStateManager>.IsEntityInstance);

		// Into the field, with the visibility level saved as level 3, automatic, and the enemy's
		// model prefab with its clips, made in the engine's editor.
		Singleton<PlayerPrefsManager>.Instance.SaveOptionData(new UiOptionMenuDataBase[] { new UiOptionVisibleResrictionData { VisibleResrictionLv = 3, VisibleResrictionAuto = true } });
		string enemy_path;
		AsyncEnemyCreator.BuildEnemyResourcePath(new EnemyID(100101), out enemy_path);
		GameObject model = EditorUi.Model(enemy_path, "Enm");
		foreach (string clip in new[] { "idle", "attack01", "death" }) model.transform.Find("Chara").GetComponent<Animation>().AddClip(new AnimationClip { name = clip, length = 1f }, clip);
		EditorUi.Child(model, "mesh", typeof(SkinnedMeshRenderer));
		enter_field(7);

		// The server's ids: an enemy's pop id is its field object id.
		int enemy_id = FieldObjectId.CreateFieldObjectId(1, FieldObjectType.Enemy).Value;
		server_event(new EnemyPopEvent { PopId = enemy_id, ObjectId = enemy_id, MasterId = 100101, GroupId = 1, Position = new float[3], FieldId = FieldManager.CurrentFieldId(),
			BuffDict = new BuffEvent(FieldObjectId.CreateFieldObjectId(1, FieldObjectType.Enemy), new ModifiedBuff[0]).GetPacket() });
		// Its spawn task runs once, the enemy hidden about a third of a second; then it stays shown in
		// its non-fight idle.
		EnemyController enemy = null;
		int hidden = 0;
		for (int i = 0; i < 60 && (enemy == null || enemy.CurrentState() != EnemyActionID.IDLE); i++)
		{
			EngineHost.Frame();
			enemy = SingletonDeletableMonoBehaviour<EnemyManager>.Instance.FindEnemy(enemy_id)?.enemyController;
			if (enemy != null && !enemy.GetComponentInChildren<SkinnedMeshRenderer>(true).enabled) hidden++;
		}
		Assert.InRange(hidden, 15, 25);
		for (int i = 0; i < 60; i++, EngineHost.Frame())
		{
			Assert.Equal(EnemyActionID.IDLE, enemy.CurrentState());
			Assert.True(enemy.GetComponentInChildren<SkinnedMeshRenderer>(true).enabled);
		}

		server_event(new MotionEvent { OwnerFieldObjectIdPacket = enemy_id, EnemyActionId = EnemyActionID.ATTACK_01, ActionUniqueId = 1, CurrentPosition = new float[3], Destination = new float[3], TargetPosition = new float[3] });
		EngineHost.Frames(45);
		Assert.Equal(EnemyActionID.ATTACK_01, enemy.CurrentState());
		object shots = typeof(EnemyController).GetField("projectile_controller", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(enemy);
		Assert.Single((ICollection)shots.GetType().GetField("list_projectile", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(shots));

		server_event(new DeadEvent(FieldObjectType.Enemy, new[] { enemy_id }));
		EngineHost.Frame();
		Assert.Equal(EnemyActionID.DEATH, enemy.CurrentState());
		server_event(new FieldExitEvent { Type = FieldObjectType.Enemy, Ids = new[] { enemy_id }, FieldId = FieldManager.CurrentFieldId() });
		for (int i = 0; i < MAX_FRAMES && SingletonDeletableMonoBehaviour<EnemyManager>.Instance.FindEnemy(enemy_id) != null; i++) EngineHost.Frame();
		Assert.Null(SingletonDeletableMonoBehaviour<EnemyManager>.Instance.FindEnemy(enemy_id));
		Assert.Equal(0, SingletonDeletableMonoBehaviour<VisibleResrictionManager>.Instance.resrictionLevel);
	}

	// A field object whose master-data Id is zero, the one object of field 1's set here, is made
	// with the field like any other: the field's initialise, which waits for its objects, ends.
	[Fact]
	public void FieldObjectWithIdZero_TheFieldsInitialiseEnds()
	{
		start();
		master_table("PlaceableFieldObjectData",
			"Id\tPlaceableFieldObjectGroupId\tPositionX\tPositionY\tPositionZ\tScaleX\tScaleY\tScaleZ\tAxisY\n0\t1\t20\t0\t20\t1\t1\t1\t1\n");
		Assert.True(game_start_loads());

		enter_field(7);
	}

	// Character selection attaches the own player: its field id comes from the login answer's
	// player id, its model is loaded and set up, and FieldPlayerManager knows it as the own player
	// and takes the field-entry answer for it.
	[Fact]
	public void OwnPlayer_AttachedWithItsFieldIdAndModel()
	{
		start();
		GameManager game = log_in(7);
		game.AttachControllPlayer();
		EngineHost.Frames(10);

		PlayerController player = game.playerController;
		Assert.Equal(FieldObjectId.CreateFieldObjectIdFromPlayerId(7), player.FieldObjectId);
		Assert.NotNull(player.GetOperationUnit<IPlayerModelController>(OperationUnitType.PlayerModelController));
		FieldPlayerManager field_players = SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance;
		Assert.Same(player, field_players.fieldOwnPlayerData.playerController);
		Assert.Same(player, field_players.PlayerControllerFromFieldObjectId(player.FieldObjectId));
		// The field-entry answer for the own player, as the field's entry hands it on.
		field_players.OnReceivedFieldEntrantResponse(new FieldEntrantRes(FieldEntrantRes.RequestResult.Success, 1, null, 0f, null, null, player.FieldObjectId, false, null, 100));
	}

	// A model prefab that does not load, as the female skeleton's here, leaves the own player with
	// no model, and the server's events after it are still handled.
	[Fact]
	public void OwnPlayer_ModelThatDoesNotLoad_LeavesServerEventsHandled()
	{
		start();
		GameManager game = log_in(7, new PlayerLooksPacketParameter { SexType = LooksParameters.SexTypeCode.Female });
		game.AttachControllPlayer();
		EngineHost.Frames(10);
		Assert.Null(game.playerController.GetOperationUnit<IPlayerModelController>(OperationUnitType.PlayerModelController));

		server_event(new ChangeOwnMainParameterEvent(MainParameterType.Hp, 0, 0, 90, 100));
		EngineHost.Frame();
		Assert.Equal(90, SingletonMonoBehaviour<PlayerStatusManager>.Instance.currentHP);
	}
}
