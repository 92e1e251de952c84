using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ActionControl;
using Geo.Common;
using Geo.Common.Enemy;
using Geo.Common.GameParameter;
using UnityEngine;
using Xunit;

// Player battle and enemies through the classes the field joins: action control, the melee
// calculator with an enemy part's resistance, stamina.
public class FieldTests
{
	private static object field(object _owner, string _name)
	{
		return _owner.GetType().GetField(_name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_owner);
	}

	// A player as the field creates one, with its operation units registered.
	private static PlayerController create_player()
	{
		EngineHost.Reset();
		GameObject canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
		canvas.transform.SetParent(new GameObject("UGuiRoot").transform);
		// The battle UI's stamina gauge, the one part of the battle UI the player writes to here.
		Transform parent = canvas.transform;
		foreach (string name in "BattleUI/StatusBar/base/frame/gauge_frm_st/gauge_st".Split('/'))
		{
			GameObject node = new GameObject(name, typeof(RectTransform));
			node.transform.SetParent(parent);
			parent = node.transform;
		}
		PlayerController player = PlayerControllerUtilities.CreatePlayerController(new GameObject("GameManager").transform);
		player.InitAtJustCreated(PlayerController.PlayerType.Own, 1, FieldObjectId.CreateFieldObjectIdFromPlayerId(1), BLADE_TYPE.Short,
			Geo.Common.Player.LooksParameters.SexTypeCode.Male, FieldObjectId.InvalidFieldObjectId);
		return player;
	}

	// A button pressed during an action branches to the action its table row names; a row with no
	// timing for it refuses the branch (the shipped table: the short blade's first combo step has a
	// guard timing, its second none).
	[Theory]
	[InlineData(1, true)]
	[InlineData(2, false)]
	public void ActionControl_InputBranchesToTheActionItsTableNames(int _combo_count, bool _branches)
	{
		PlayerController player = create_player();
		PlayerBasicActionDataManager table = Singleton<PlayerBasicActionDataManager>.Instance;
		table.RequestLoadOnGameStart();
		for (int i = 0; i < 60 && !table.isReady; i++) { Singleton<ResourceManager>.Instance.Update(); EngineHost.Frame(); }
		Assert.True(table.isReady);

		ActCtrlsManager actions = player.GetOperationUnit<ActCtrlsManager>(OperationUnitType.ActCtrlsManager);
		Puppeteer puppeteer = new GameObject("Model").AddComponent<Puppeteer>();
		puppeteer.SetControllers(puppeteer.gameObject, player.FieldObjectId);
		actions.SetActCtrlInfo(BLADE_TYPE.Short, GUN_TYPE.Bluster, null, puppeteer);
		actions.Info.SelectAction(ACTIONS.ACTION00, BLADE_TYPE.Short);
		actions.Info.comboCount = _combo_count;

		ActCtrlBranch branch = (ActCtrlBranch)field(actions, "branch");
		ACTIONS next = branch.GetNextAction(ActionButtons.ACTION_BUTTONS.Guard, false);
		Assert.Equal(_branches ? ACTIONS.GUARD : ACTIONS.Max, next);
	}

	// A scythe has no blade behaviour of its own; its action state still resets and a remote
	// player's charge cancel still reaches the gun behaviour.
	[Fact]
	public void ActionControl_ScytheResetsAndTakesAChargeCancel()
	{
		PlayerController player = create_player();
		typeof(PlayerController).GetProperty("bladeType").SetValue(player, BLADE_TYPE.Scythe);
		ActCtrlsManager actions = player.GetOperationUnit<ActCtrlsManager>(OperationUnitType.ActCtrlsManager);
		Puppeteer puppeteer = new GameObject("Model").AddComponent<Puppeteer>();
		puppeteer.SetControllers(puppeteer.gameObject, player.FieldObjectId);
		actions.SetActCtrlInfo(BLADE_TYPE.Scythe, GUN_TYPE.Bluster, null, puppeteer);

		actions.ResetActionState();
		actions.ActionSelectorOther(ACTIONS.ACTION_CHARGE_CANCEL, 0, 0, false);
		Assert.False(actions.isValid);
	}

	private static EnemyResistanceStatus enemy_part(bool _blade_damage, int _sunder, int _broken_sunder, bool _is_broken)
	{
		EnemyResistanceDataExporterParts data = new EnemyResistanceDataExporterParts();
		data.Id = (EnemyPartsId)1;
		data.EnableBladeDamage = _blade_damage;
		data.normalResistance = new EnemyResistanceDataExporterPartsState { BladeSunder = _sunder };
		data.brokenResistance = new EnemyResistanceDataExporterPartsState { BladeSunder = _broken_sunder };
		return new EnemyResistanceStatus(new EnemyResistancePartsMaster(data), _is_broken, EnemyAngerVoltage.None,
			EnemySize.SMALL, new EnemyBuffManager(null), EnemyActionID.Idle);
	}

	private static int melee_damage(EnemyResistanceStatus _target)
	{
		PlayerAttackStatus attacker = new PlayerAttackStatus();
		attacker.EnchantDamageStream = new List<IDamageStream>();
		attacker.MotionMagnification = 1.0f;
		attacker.Status.BindEquipStatusEvent((_p, _status, _c) => { _status.Melee.Sunder[StatusCategory.Addition] = 200; });
		attacker.Status.Refresh(PlayerStatusSet.RefreshType.Temporary, new VolatileCondition(), attacker.Level);
		PlayerMeleeAttackDamageCalculator calculator = new PlayerMeleeAttackDamageCalculator(attacker, _target);
		calculator.Calculate();
		return calculator.damages[0];
	}

	// A melee hit's damage comes from the shared calculator with the hit part's
	// resistance; once the part is broken its broken resistance adds in, and a part that takes no
	// blade damage takes none.
	[Fact]
	public void MeleeHit_DamageFollowsThePartsResistanceAndBreakState()
	{
		EngineHost.Reset();
		int normal = melee_damage(enemy_part(true, 20, -30, false));
		int broken = melee_damage(enemy_part(true, 20, -30, true));
		Assert.True(normal > 0);
		// Resistance 20 leaves 80% of the hit; broken, 20 - 30 = -10 lets 110% through.
		Assert.InRange(broken, normal * 110 / 80 - 1, normal * 110 / 80 + 1);
		Assert.Equal(0, melee_damage(enemy_part(false, 20, -30, false)));
	}

	// An enemy's area attack that reaches this client after its only window has passed (the
	// shipped row: active at once for 1 s; 1.5 s elapsed) is already ended when it is popped.
	[Fact]
	public void AreaOfEffect_PoppedAfterItsLastWindowIsAlreadyEnded()
	{
		EngineHost.Reset();
		AreaOfEffectDataManager table = MasterDataManager.areaOfEffectData;
		table.RequestLoadOnGameStart();
		for (int i = 0; i < 60 && !table.isReady; i++) { Singleton<ResourceManager>.Instance.Update(); EngineHost.Frame(); }
		Assert.True(table.isReady);

		AreaOfEffectController aoe = new AreaOfEffectController(1, 1, Vector3.zero, Vector3.forward, 1500, 1);
		Assert.True(aoe.isEnd);
	}

	// Stamina spent by an action is refilled over frames while standing, 100 per 0.1 s,
	// up to the maximum; spending more than is left empties it.
	[Fact]
	public void Stamina_UseLowersItAndRecoveryRefillsItOverFrames()
	{
		PlayerController player = create_player();
		IPlayerStamina stamina = player.GetOperationUnit<IPlayerStamina>(OperationUnitType.PlayerStamina);
		PlayerParameter param = (PlayerParameter)field(player, "param");
		Assert.Equal(10000, param.stamina);

		player.UseStamina(StaminaReduceType.Common, 3000);
		Assert.Equal(7000, param.stamina);

		for (int i = 0; i < 60; i++) { EngineHost.Frame(); stamina.UpdateRecovery(PlayerController.MOVE_STATE.Stand); }
		Assert.InRange(param.stamina, 7800, 8000);

		for (int i = 0; i < 600; i++) { EngineHost.Frame(); stamina.UpdateRecovery(PlayerController.MOVE_STATE.Stand); }
		Assert.Equal(10000, param.stamina);

		player.UseStamina(StaminaReduceType.Common, 20000);
		Assert.Equal(0, param.stamina);
		Assert.True(stamina.isEmpty);
	}

	// The own player in the field, out of stamina and tired, filled to the maximum by AddStamina,
	// is no longer empty once its recovery runs.
	[Fact]
	public void Stamina_FilledByAddStaminaWhileTiredIsNoLongerEmpty()
	{
		PlayerController player = FieldStartTests.own_player_in_field(7);
		IPlayerStamina stamina = player.GetOperationUnit<IPlayerStamina>(OperationUnitType.PlayerStamina);
		player.UseStamina(StaminaReduceType.Common, 20000);
		EngineHost.Frames(10);
		Assert.True(stamina.isEmpty);

		stamina.AddStamina(10000);
		EngineHost.Frames(10);
		Assert.False(stamina.isEmpty);
	}

	// A popped enemy's state task runs over frames: the spawn task keeps it hidden for a
	// third of a second (20 frames), then shows it and hands over to the next state.
	[Fact]
	public void EnemyStateTask_SpawnRunsItsTimeOverFramesThenHandsOver()
	{
		EngineHost.Reset();
		GameObject body = new GameObject("Enemy");
		foreach (string name in new[] { "Chara", "Move" }) { new GameObject(name, typeof(Animation)).transform.SetParent(body.transform); }
		SkinnedMeshRenderer mesh = new GameObject("mesh", typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>();
		mesh.transform.SetParent(body.transform);
		Puppeteer puppeteer = body.AddComponent<Puppeteer>();
		puppeteer.SetControllers(body, FieldObjectId.CreateFieldObjectId(1, FieldObjectType.Enemy));
		EnemyController enemy = body.AddComponent<EnemyController>();
		enemy.SetCreationId(new EnemyID(EnemySize.SMALL, 1), 1, 1);
		enemy.AttachAnimationWrapper(puppeteer);
		EngineHost.Frame();

		enemy.OnPopEvent(Vector3.zero, 0f, new EnemyPartsId[0], CreateEnemyState.Pop, FieldObjectId.CreateFieldObjectId(1, FieldObjectType.Enemy), null);
		Assert.Equal(EnemyActionID.SpawnTask, enemy.CurrentState());
		Assert.False(mesh.enabled);
		int frames = 1;
		while (enemy.CurrentState() == EnemyActionID.SpawnTask && frames < 120) { EngineHost.Frame(); frames++; }
		Assert.InRange(frames, 19, 22);
		Assert.True(mesh.enabled);
	}

	// A player's model root holding its face and then a renderer of another name: the face stays
	// in its slot, so hiding the model hides the face.
	[Fact]
	public void CharacterModel_AttachTargetKeepsTheFaceBesideAnUnknownRenderer()
	{
		EngineHost.Reset();
		GameObject root = new GameObject("Mesh");
		SkinnedMeshRenderer face = null;
		foreach (string name in new[] { "Face", "Eye" })
		{
			GameObject node = new GameObject(name, typeof(SkinnedMeshRenderer));
			node.transform.SetParent(root.transform);
			face = face ?? node.GetComponent<SkinnedMeshRenderer>();
		}
		CharacterModelStructure model = new CharacterModelStructure();
		model.AttachTarget(new Transform[0], root.transform);
		model.SetVisible(false);
		Assert.False(face.enabled);
	}

	// Leaving a field takes back the touch handlers the lock-on registered on entering it.
	[Fact]
	public void LockonCamera_ReleaseField3DRemovesItsTouchHandlers()
	{
		EngineHost.Reset();
		TouchManager touch = SingletonMonoBehaviour<UIManager>.Instance.touchManager;
		Delegate before = (Delegate)field(touch, "event_tapUp");
		LockonCamera lockon = new LockonCamera(new GameObject("Camera", typeof(Camera)).GetComponent<Camera>(), null);
		lockon.InitField3D();
		lockon.ReleaseField3D();
		Assert.Equal(before, (Delegate)field(touch, "event_tapUp"));
	}

	// Two parallel directions whose cross product is not exactly zero in floats are parallel;
	// a direction 0.1 rad off is not.
	[Fact]
	public void Vector3Bridge_ParallelDespiteRoundingInTheCrossProduct()
	{
		Vector3Bridge a = new Vector3Bridge(0.1f, 0.2f, 0.3f);
		Assert.NotEqual(0f, Vector3Bridge.Cross(a, new Vector3Bridge(0.3f, 0.6f, 0.9f)).SqrMagnitude);
		Assert.True(Vector3Bridge.IsParallel(a, new Vector3Bridge(0.3f, 0.6f, 0.9f)));
		Assert.False(Vector3Bridge.IsParallel(new Vector3Bridge(1f, 0f, 0f), new Vector3Bridge(1f, 0.1f, 0f)));
	}
}
