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

	// A server event as the SDK hands it to the client's own listener.
	internal static void server_event(EventPacketBase _packet)
	{
		listener().OnEvent(new EventData { Code = (byte)_packet.PacketCode, Parameters = _packet.GetPacket() });
	}

	// An object at the end of a path of objects, each made where missing, the last with _component.
	private static GameObject ui(string _path, Type _component = null)
	{
		Transform node = null;
		foreach (string name in _path.Split('/'))
		{
			Transform child = (node == null) ? GameObject.Find(name)?.transform : node.Find(name);
			if (child == null)
			{
				child = new GameObject(name, typeof(RectTransform)).transform;
				child.SetParent(node);
			}
			node = child;
		}
		if (_component != null) node.gameObject.AddComponent(_component);
		return node.gameObject;
	}

	// The host's start up to the startup master data, then logged in and in the world. The UI the
	// engine's editor makes stands bare: the canvas, with the own player's stamina gauge and the
	// minimap, and the resource-download screen; _build adds what a test's UI needs to the canvas.
	internal static void start(Action<GameObject> _build = null)
	{
		EngineHost.Reset();
		Text message;
		GameObject[] buttons;
		GameObject canvas = EditorUi.BuildCanvas(out message, out buttons);
		_build?.Invoke(canvas);
		ui("UGuiRoot/Canvas/BattleUI/StatusBar/base/frame/gauge_frm_st/gauge_st");
		foreach (string map in new[] { "Minimap/Mask/Map", "Bigmap/BigmapObject" })
		{
			ui("UGuiRoot/Canvas/BattleUI/" + map + "/map_image", typeof(Image));
			ui("UGuiRoot/Canvas/BattleUI/" + map + "/Enemy");
		}
		ui("UGuiRoot/Canvas/BattleUI/Bigmap/BigmapObject/map_text", typeof(Text));
		ui("UGuiRoot/Canvas/BattleUI/Minimap/ButtonCaster");
		ui("UGuiRoot/Canvas/BattleUI/Minimap/cover", typeof(Image));
		foreach (string text in new[] { "loading_text", "title", "message", "indivisual_progress_text", "overall_progress_text" }) ui("ResourceDownloadUI/UI/" + text, typeof(Text));
		ui("ResourceDownloadUI/UI/overall_progress_bar", typeof(Image));
		GeoHost.CreateFirstScene();
		for (int i = 0; i < MAX_FRAMES && !Singleton<MasterDataManager>.Instance.IsLoadEndOnStartup; i++) EngineHost.Frame();
		Singleton<CommunicationBehaviour>.Instance.StartConnection();
		listener().UpdateService();
		LoginRes login = new LoginRes(RequestResult.SUCCESS, LoginRes.ResultType.Ok);
		listener().OnOperationResponse(new OperationResponse { OperationCode = login.Code, ReturnCode = 0, Parameters = login.GetPacket() });
		EngineHost.Frame();
	}

	// The player's login answer, handed to GameManager as character selection hands it; the
	// player's model prefab, made in the engine's editor.
	internal static GameManager log_in(int _player_id)
	{
		EditorUi.Prefab(ResourceManager.PATH_PLAYER_MALE, new GameObject("Pc_M_Bone"));
		RetainPlayerRes login = new RetainPlayerRes(RequestResult.SUCESS, _player_id, new PlayerLooksPacketParameter(), new PlayerEquipPacketParameter(), null, null);
		GameManager game = SingletonMonoBehaviour<GameManager>.Instance;
		game.StoreRetainPlayerResData(login);
		game.SetCharaParam(new CharaParam(login));
		return game;
	}

	internal static IEnumerator then(IEnumerator _task, Action _on_end)
	{
		yield return _task;
		_on_end();
	}

	// The resource-download scene's managers task requests the game-start master data and then
	// the initial data (effects, enemy actions, abyss drives, the dead-state menu), and ends once
	// both are loaded. In the field the enemy the server pops plays the action the server chooses
	// from that data, fires the shot its action names, dies on the Dead event and is removed after
	// it leaves. The shadow prefab is missing, so the shadow's load fails: the answers after it are
	// still handled. The visibility level saved as automatic is set from the measured frame rate.
	[Fact]
	public void InitialLoads_ReachAnEnemysAction()
	{
		start();
		// The dead-state menu's and the minimap's prefabs, made in the engine's editor.
		foreach (string name in new[] { "DeadStateMenu_Alpha", "DeadStateFadeScreen", "MinimapPlayer", "MinimapArea" }) EditorUi.Prefab("Prefabs/" + name, new GameObject(name));
		GameObject enemy_icon = EditorUi.Prefab("Prefabs/MinimapEnemy", new GameObject("MinimapEnemy"));
		foreach (string name in new[] { "icon", "icon_cover", "ring" }) new GameObject(name, typeof(RectTransform), typeof(Image)).transform.SetParent(enemy_icon.transform);
		// The scene's download tasks before its managers task read asset bundles, which the engine
		// stand-in does not: the scene object is kept from its Start and runs the managers task alone.
		ResourceDownloadSceneManager scene = new GameObject("ResourceDownload").AddComponent<ResourceDownloadSceneManager>();
		scene.enabled = false;
		IEnumerator task = (IEnumerator)typeof(ResourceDownloadSceneManager).GetMethod("initialize_managers_task", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(scene, null);
		bool task_ended = false;
		scene.StartCoroutine(then(task, () => task_ended = true));
		for (int i = 0; i < MAX_FRAMES && !task_ended; i++) EngineHost.Frame();

		GameManager game = SingletonMonoBehaviour<GameManager>.Instance;
		Assert.True(task_ended);
		Assert.True(game.IsEndLoadInitialData());
		Assert.Equal(1f, game.GetLoadInitialDataProgress());
		Assert.True(SingletonDeletableMonoBehaviour<EffectManager>.Instance.isReady);
		Assert.True(Singleton<AbyssDriveDataManager>.Instance.isReady);
		Assert.True(SingletonDeletableMonoBehaviour<DeadStateManager>.IsEntityInstance);

		// Into the field, with the visibility level saved as level 3, automatic.
		Singleton<PlayerPrefsManager>.Instance.SaveOptionData(new UiOptionMenuDataBase[] { new UiOptionVisibleResrictionData { VisibleResrictionLv = 3, VisibleResrictionAuto = true } });
		log_in(7).AttachControllPlayer();
		EngineHost.Frame();
		// The enemy's model prefab with its clips, made in the engine's editor.
		string enemy_path;
		AsyncEnemyCreator.BuildEnemyResourcePath(new EnemyID(100101), out enemy_path);
		GameObject model = EditorUi.Prefab(enemy_path, new GameObject("Enm"));
		foreach (string name in new[] { "Chara", "Move" }) new GameObject(name, typeof(Animation)).transform.SetParent(model.transform);
		foreach (string clip in new[] { "idle", "attack01", "death" }) model.transform.Find("Chara").GetComponent<Animation>().AddClip(new AnimationClip { name = clip, length = 1f }, clip);
		new GameObject("mesh", typeof(SkinnedMeshRenderer)).transform.SetParent(model.transform);
		SceneFactory.Create(Scenes.Field3D).InitializeInvoke();
		EngineHost.Frame();

		// The server's ids: an enemy's pop id is its field object id.
		int enemy_id = FieldObjectId.CreateFieldObjectId(1, FieldObjectType.Enemy).Value;
		server_event(new EnemyPopEvent { PopId = enemy_id, ObjectId = enemy_id, MasterId = 100101, GroupId = 1, Position = new float[3], FieldId = FieldManager.CurrentFieldId(),
			BuffDict = new BuffEvent(FieldObjectId.CreateFieldObjectId(1, FieldObjectType.Enemy), new ModifiedBuff[0]).GetPacket() });
		EngineHost.Frames(30);
		EnemyController enemy = SingletonDeletableMonoBehaviour<EnemyManager>.Instance.FindEnemy(enemy_id).enemyController;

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
}
