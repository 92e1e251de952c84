using System;
using System.Collections.Generic;
using System.IO;
using Geo.Common;
using Geo.Common.GameParameter;
using Geo.Common.Item;
using Geo.Common.MasterData;
using Geo.Common.Player;
using UnityEngine;
using Xunit;

// The player's status as the client builds it in PlayerAttackStatus, the enemy damage it takes, and
// the field's navigation data load.
public class StatusTests
{
	private class Enemy : IAttackerEnemyData
	{
		public int Level { get { return 10; } }
		public float GetAngerDamageRate() { return 1.0f; }
	}

	// An enemy attack of 100 sunder only.
	private class Attack : IEnemyAttackParameter
	{
		public int Sunder => 100;
		public int Pierce => 0; public int Crush => 0; public int Fire => 0; public int Ice => 0; public int Thunder => 0; public int God => 0;
		public int Venom => 0; public int DeadlyVenom => 0; public int Leak => 0; public int FatalLeak => 0; public int Jamming => 0; public int Stun => 0; public int Heal => 0;
		public int EnemyId => 0; public int ParameterId => 0; public int CriticalRate => 0; public DamageLevel DamageLevel => DamageLevel.None;
	}

	// The player hit, at the enemy's level.
	private class Target : ITargetPlayerData
	{
		public float DamageRate { get; set; }
		public GuardLevel GuardLevel { get; set; }
		public DamageLevel DamageLevel { get; set; }
		public IDefenseBattleStatus DefenseStatus { get { return null; } }
		public IEnumerable<IDamageStream> GetDefenseEffects() { return new IDamageStream[0]; }
		public IEnumerable<IDamageStream> GetMotionDefenseEffects() { return new IDamageStream[0]; }
		public bool OnAttackCollisionReceive(IBattleDamageCalculator _attacker_parameter) { return true; }
		public int Level { get { return 10; } }
		public PlayerStatusSet Status { get; set; }
		public VolatileCondition Condition { get; set; }
		public DamageLevel ReduceStagger { get; set; }
		public DamageLevel CalcDamageLevel(DamageLevel _level) { return _level; }
	}

	private class EnemyDamage : EnemyAttackDamageCalculatorBase
	{
		public int[] damages;
		public EnemyDamage(Parameter _param) : base(_param) {}
		protected override IDamageExecutor CreateDamageExecutor(int[] _damages) { damages = _damages; return null; }
	}

	// The status the client builds in PlayerController.GetPlayerAttackStatus: points, level, the
	// equipment handler, then the Temporary refresh.
	private static PlayerAttackStatus player_status(int[] _points, int _level, PlayerStatusSet.StatusEvent _equip)
	{
		PlayerAttackStatus s = new PlayerAttackStatus();
		s.Level = _level;
		s.Status.Primary.ApplyPoint(_points);
		s.Status.BindEquipStatusEvent(_equip);
		s.Status.BindVolatileStatusEvent((_p, _status, _c) => {});
		s.Status.Refresh(PlayerStatusSet.RefreshType.Temporary, new VolatileCondition(), s.Level);
		return s;
	}

	// An enemy hit of 100 sunder at equal levels on no defense deals 100 * (1.1 + 10 * 0.05) = 160;
	// a normal guard scales it by 1 + the shield's guard rate, a damage-reduce rate (percent) by
	// 1 + rate / 100.
	[Theory]
	[InlineData(GuardLevel.None, ArmsFormCategory.TowerShield, 0f, 160)]
	[InlineData(GuardLevel.Normal, ArmsFormCategory.TowerShield, 0f, 16)]
	[InlineData(GuardLevel.None, ArmsFormCategory.TowerShield, -30f, 112)]
	public void EnemyHit_GuardWithAShieldAndDamageReduceLowerTheDamage(GuardLevel _guard, ArmsFormCategory _shield, float _reduce, int _damage)
	{
		PlayerAttackStatus player = player_status(new int[0], 10, (_p, _status, _c) => {
			_status.Defense.GuardDamageReduceRate[StatusCategory.Addition] = ArmsUniqueStatusUtility.GetStatus(_shield).GuardDamageReduceRate;
			_status.Defense.DamageReduceRate[StatusCategory.Addition] = _reduce;
		});
		Target target = new Target { GuardLevel = _guard, Status = player.Status };
		EnemyDamage calculator = new EnemyDamage(new EnemyAttackDamageCalculatorBase.Parameter(new Enemy(), new Attack(), target));
		calculator.Calculate();
		Assert.Equal(new[] { _damage }, calculator.damages);
	}

	// A stagger reduction cancels the hits whose rank is at or below its own; a piercing hit keeps
	// its piercing at the lowest pierce level.
	[Theory]
	[InlineData(DamageLevel.PierceAndStaLv3, DamageLevel.PierceAndStaLv1)]
	[InlineData(DamageLevel.StaLv1, DamageLevel.StaLv0)]
	[InlineData(DamageLevel.StaLv3, DamageLevel.StaLv3)]
	public void EnemyHit_StaggerReductionKeepsAPiercingHitPiercing(DamageLevel _hit, DamageLevel _taken)
	{
		DamagedPlayerStatus reduce = new DamagedPlayerStatus { ReduceStagger = DamageLevel.StaLv2 };
		Assert.Equal(_taken, reduce.CalcDamageLevel(_hit));
	}

	// The Temporary refresh derives the secondary status from the points and the level; the
	// per-attack Battle refresh keeps it.
	[Fact]
	public void Refresh_DerivesTheSecondaryStatusFromPointsAndLevel()
	{
		// power, vitality, intelligence, mind, technique, luck
		PlayerAttackStatus player = player_status(new[] { 0, 50, 0, 200, 0, 40 }, 30, (_p, _status, _c) => {});
		player.Status.Refresh(PlayerStatusSet.RefreshType.Battle, new VolatileCondition(), player.Level);
		PlayerSecondaryStatus secondary = player.Status.Secondary;
		// CalcEatPower(200) = 700, and the level adds 30.
		Assert.Equal(730, secondary.EatAttackPower.Sum);
		Assert.Equal(StatusCalculator.CalcMaxHp(50) + 30, secondary.MaxHitPoint.Sum);
		Assert.Equal(StatusCalculator.CalcMaxOp(200) + 15, secondary.MaxOraclePoint.Sum);
		Assert.Equal(StatusCalculator.CalcCriticalRate(40), secondary.CriticalHitRate.Sum);
		Assert.Equal(StatusCalculator.CalcMeleePower(0) + 30, secondary.MeleeAttackPower.Sum);
	}

	// A navigation file that cannot be read ends its load, invalid, as FieldManager waits for it.
	[Fact]
	public void NavigationData_ABrokenFileEndsTheLoadInvalid()
	{
		EngineHost.Reset();
		string root = Path.Combine(Path.GetTempPath(), "StatusTests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(root, "Data", "NavigationData"));
		File.WriteAllBytes(Path.Combine(root, "Data", "NavigationData", "Navigation_0001_apc.bytes"), new byte[] { 10, 1, 2, 3 });
		string resources = EngineHost.ResourcesRoot;
		EngineHost.ResourcesRoot = root;
		FieldNavigationData navigation = new FieldNavigationData(1.0f, 1.0f);
		navigation.LoadFromResourceAsync("Data/NavigationData/Navigation_0001_apc");
		for (int i = 0; i < 30 && !navigation.isEndResourceLoad; i++) { Singleton<ResourceManager>.Instance.Update(); EngineHost.Frame(); }
		EngineHost.ResourcesRoot = resources;
		Assert.True(navigation.isEndResourceLoad);
		Assert.False(navigation.Valid);
	}

	// A navigation object that loaded a good file and then loads a broken one ends invalid, not
	// with the triangles of the earlier file.
	[Fact]
	public void NavigationData_ABrokenFileAfterAGoodOneEndsTheLoadInvalid()
	{
		EngineHost.Reset();
		string root = Path.Combine(Path.GetTempPath(), "StatusTests", Guid.NewGuid().ToString("N"));
		string directory = Path.Combine(root, "Data", "NavigationData");
		Directory.CreateDirectory(directory);
		// One node, one voxel: header, node, path table, height map, connect map, territory map, triangle.
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		new Geo.Common.Navigation.NavigationFileHeader { id = 1, agentSize = Geo.Common.Navigation.AgentSizeType.M, cellSize = 50, voxelWidth = 1, voxelDepth = 1, nodeCount = 1, tableSize = 1 }.Write(writer);
		writer.Write(new byte[12]); writer.Write((ushort)0); writer.Write((short)0); writer.Write((byte)0); writer.Write((short)0);
		foreach (float value in new float[] { 0f, 0f, 0f, 100f, 0f, 0f, 0f, 0f, 100f }) writer.Write(value);
		File.WriteAllBytes(Path.Combine(directory, "Navigation_0001_m.bytes"), stream.ToArray());
		File.WriteAllBytes(Path.Combine(directory, "Navigation_0002_m.bytes"), new byte[] { 10, 1, 2, 3 });
		string resources = EngineHost.ResourcesRoot;
		EngineHost.ResourcesRoot = root;
		FieldNavigationData navigation = new FieldNavigationData(1.0f, 1.0f);
		bool[] valid = new bool[2];
		for (int file = 0; file < 2; file++)
		{
			navigation.LoadFromResourceAsync("Data/NavigationData/Navigation_000" + (file + 1) + "_m");
			for (int i = 0; i < 30 && !navigation.isEndResourceLoad; i++) { Singleton<ResourceManager>.Instance.Update(); EngineHost.Frame(); }
			valid[file] = navigation.Valid;
		}
		EngineHost.ResourcesRoot = resources;
		Assert.True(navigation.isEndResourceLoad);
		Assert.Equal(new[] { true, false }, valid);
	}

	// A tutorial step that makes the large skill button valid leaves it taking presses: its tap
	// starts the short blade's combo.
	[Fact]
	public void TutorialSkillPanels_AButtonMadeValidTakesItsTap()
	{
		FieldStartTests.motions("SKAC_Combo_Short_A_01");
		PlayerController player = FieldStartTests.own_player_in_field(7, _canvas =>
		{
			foreach (string glow in new[] { "ef_touch_00", "ef_touch_s" }) EditorUi.Child(_canvas.transform.Find("EffectGlow").gameObject, glow, typeof(Animator));
		});
		ActionButtons buttons = SingletonMonoBehaviour<GameManager>.Instance.buttonConfig.actionButtons;
		ActionButtons.ACTION_BUTTONS large = buttons.GetActionButton(UIBtlSpritesManager.Skill.BTN_LARGE, SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.spritePageType);

		new TutorialSkillPanels().SetValidButtonWithTransparentUI(large, true);
		PlayerActionTests.tap(UIBtlSpritesManager.Skill.BTN_LARGE);

		Assert.Equal(ActionControl.ACTIONS.ComboA, player.GetOperationUnit<ActionControl.ActCtrlsManager>(OperationUnitType.ActCtrlsManager).Info.currAction);
	}
}
