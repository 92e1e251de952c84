using System.Collections.Generic;
using System.Reflection;
using ActionControl;
using ExitGames.Client.Photon;
using Geo.Common.GameParameter;
using Geo.Common.Packet;
using Geo.Common.PacketCode;
using UnityEngine;
using Xunit;

// The own player's gun shots: a shot button's press in gun mode through the button layer and the
// action control to the bullet and the server's ShotBullet and Motion requests.
public class GunShotTests
{
	// A sniper gun with a main bullet equipped, in gun mode: the normal shot button reserves the
	// main bullet from its slot and the shot's start fires it once, sent as one ShotBullet of the
	// bullet's edit projectile beside the shot's Motion.
	[Fact]
	public void SniperNormalShot_FiresTheMainBulletOnce()
	{
		PlayerController player = FieldStartTests.own_player_in_field(7);
		GameManager game = SingletonMonoBehaviour<GameManager>.Instance;
		game.charaParam.SetEquipID(EquipPartsType.BulletMain, 1, 2004);
		player.GetOperationUnit<IPlayerModelController>(OperationUnitType.PlayerModelController).ChangeArms(ArmsCategory.Gun, ArmsFormCategory.Sniper, 200000001);
		for (int i = 0; i < 60; i++) EngineHost.Frame();
		player.ChangeArmsType(ArmsModeType.Gun);
		// The skill panels' gun page (the panels are made in the engine's editor).
		typeof(UIBtlSkillPanels).GetField("page_type", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(SingletonMonoBehaviour<UIBtlSkillPanels>.Instance, UIBtlSpritesManager.PageType.GUN);
		PhotonPeer.ClearSentOperations();

		PlayerActionTests.tap(UIBtlSpritesManager.Skill.BTN_LARGE);

		List<ShotBulletReq> shots = new List<ShotBulletReq>();
		List<MotionReq> motions = new List<MotionReq>();
		foreach (SentOperation sent in PhotonPeer.SentOperations)
		{
			if (sent.OperationCode == (byte)RequestCode.ShotBullet)
			{
				ShotBulletReq shot = new ShotBulletReq();
				shot.SetValue(sent.Parameters);
				shots.Add(shot);
			}
			if (sent.OperationCode == (byte)RequestCode.Motion) motions.Add(new MotionReq(sent.Parameters));
		}
		Assert.Equal(GUN_TYPE.Sniper, player.gunType);
		Assert.Equal(1, Assert.Single(shots).ShotMasterId);
		Assert.Equal(ACTIONS.ShotNormal, (ACTIONS)Assert.Single(motions).ActionIndex);
	}

	// An assault gun in gun mode with its main bullet reserved: a first press of the aim button in
	// its unique action fires nothing, and a shot button pressed at once after it still fires.
	[Fact]
	public void AssaultUnique_AShotRightAfterAnAimPressStillFires()
	{
		PlayerController player = FieldStartTests.own_player_in_field(7);
		SingletonMonoBehaviour<GameManager>.Instance.charaParam.SetEquipID(EquipPartsType.BulletMain, 1, 2004);
		player.GetOperationUnit<IPlayerModelController>(OperationUnitType.PlayerModelController).ChangeArms(ArmsCategory.Gun, ArmsFormCategory.Assault, 200000001);
		for (int i = 0; i < 60; i++) EngineHost.Frame();
		player.ChangeArmsType(ArmsModeType.Gun);
		ActCtrlsManager actions = player.GetOperationUnit<ActCtrlsManager>(OperationUnitType.ActCtrlsManager);
		ActCtrlInput input = (ActCtrlInput)typeof(ActCtrlsManager).GetField("input", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(actions);
		object executor = typeof(ActCtrlsManager).GetField("executor", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(actions);
		ActionAssault assault = (ActionAssault)executor.GetType().GetField("action_method_guns", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(executor);
		player.ReserveShotBullet(PlayerBulletType.Main);
		PhotonPeer.ClearSentOperations();

		input.SetInput(ButtonEventState.JustDown, ActionButtons.ACTION_BUTTONS.Aim);
		assault.ActionGunsUnique();
		EngineHost.Frame();
		input.SetInput(ButtonEventState.JustDown, ActionButtons.ACTION_BUTTONS.ShotNormalMain);
		assault.ActionGunsUnique();
		EngineHost.Frame();

		Assert.Single(PhotonPeer.SentOperations, _sent => _sent.OperationCode == (byte)RequestCode.ShotBullet);
	}
}
