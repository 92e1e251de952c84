using System.Collections;
using System.Reflection;
using Geo.Common;
using Geo.Common.GameParameter;
using Geo.Common.Packet;
using UnityEngine;
using Xunit;

// The own player in the field and the server's events about it, through the client's listener:
// the recoveries from the dead state, a buff.
public class RecoveryAndBuffTests
{
	private const int MAX_FRAMES = 60 * 60;
	private const int PLAYER_ID = 7;

	// From the start through the resource-download scene's managers task (the game-start master
	// data and the initial data, the dead-state menu among them) to the own player logged in and
	// attached, and the field's start, which registers the field's events. The sub-menu, the
	// dead-state menu, the player's model and the field's camera are made in the engine's editor:
	// they stand bare. The field's start stops at the field's model, which the repo cannot hold.
	private static PlayerController own_player_in_field()
	{
		FieldStartTests.start(OptionsAndChatTests.sub_menu);
		foreach (string name in new[] { "DeadStateMenu_Alpha", "DeadStateFadeScreen" }) EditorUi.Prefab("Prefabs/" + name, new GameObject(name));
		ResourceDownloadSceneManager scene = new GameObject("ResourceDownload").AddComponent<ResourceDownloadSceneManager>();
		scene.enabled = false;
		IEnumerator task = (IEnumerator)typeof(ResourceDownloadSceneManager).GetMethod("initialize_managers_task", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(scene, null);
		bool task_ended = false;
		scene.StartCoroutine(FieldStartTests.then(task, () => task_ended = true));
		for (int i = 0; i < MAX_FRAMES && !task_ended; i++) EngineHost.Frame();

		GameManager game = FieldStartTests.log_in(PLAYER_ID);
		GameObject model = EditorUi.Prefab(ResourceManager.PATH_PLAYER_MALE, new GameObject("Pc_M_Bone"));
		foreach (string name in new[] { "Chara", "Move" }) new GameObject(name, typeof(Animation)).transform.SetParent(model.transform);
		new GameObject("PlayerCamera", typeof(Camera), typeof(PlayerCamera));
		game.AttachControllPlayer();
		SceneFactory.Create(Scenes.Field3D).InitializeInvoke();
		EngineHost.Frames(10);
		return game.playerController;
	}

	// The own player, dead, is revived by the server's respawn or point recovery: alive, its dead
	// state ended, its HP the one the recovery gives and the sub-menu button back in its hands. A
	// respawn puts it where the server says; a point recovery revives it where it lies.
	[Theory]
	[InlineData(RecoveryType.RespawnRecovery, true)]
	[InlineData(RecoveryType.PointRecovery, false)]
	public void Recovery_RevivesTheDeadOwnPlayer(RecoveryType _type, bool _moved)
	{
		PlayerController player = own_player_in_field();
		CommonButton menu_button = GameObject.Find("UGuiRoot/Canvas/SubMenu/MenuIcon").GetComponent<CommonButton>();
		Vector3 lying = player.Position;
		FieldStartTests.server_event(new DeadEvent(FieldObjectType.Player, new[] { PLAYER_ID }));
		EngineHost.Frames(10);
		Assert.True(player.IsDead);
		Assert.True(menu_button.isDeactive);

		FieldStartTests.server_event(new RecoveryEvent(player.FieldObjectId, _type, 120, new Vector3Bridge(100f, 0f, 200f), 90f));
		EngineHost.Frames(10);
		Assert.False(player.IsDead);
		Assert.Null(player.GetOperationUnit<IDeadStateController>(OperationUnitType.DeadStateController));
		Assert.Equal(120, SingletonMonoBehaviour<PlayerStatusManager>.Instance.currentHP);
		Assert.True(menu_button.isResponse);
		Assert.Equal(_moved ? new Vector3(100f, 0f, 200f) : lying, player.Position);
	}

	// A buff the server puts on the own player is shown among its buffs and ends when its time is
	// out.
	[Fact]
	public void Buff_OnTheOwnPlayerIsAppliedAndExpires()
	{
		PlayerController player = own_player_in_field();
		PlayerStatusManager status = SingletonMonoBehaviour<PlayerStatusManager>.Instance;
		Assert.Null(status.GetBuffParamWithStartTimeNum(0));

		FieldStartTests.server_event(new BuffEvent(player.FieldObjectId, new ModifiedBuff(1, 1f)));
		EngineHost.Frames(2);
		Assert.Equal(1, status.GetBuffParamWithStartTimeNum(0).buffType);

		EngineHost.Frames(60);
		Assert.Null(status.GetBuffParamWithStartTimeNum(0));
	}
}
