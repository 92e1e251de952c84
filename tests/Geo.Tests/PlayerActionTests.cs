using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ActionControl;
using ExitGames.Client.Photon;
using Geo.Common.Packet;
using Geo.Common.PacketCode;
using UnityEngine;
using Xunit;

// The own player's actions in the field: a skill button's press through the button layer and the
// action control to the attack's motion and the server's MotionReq.
public class PlayerActionTests
{
	private const int MAX_FRAMES = 60 * 60;

	// A tap of a skill button of the battle UI's skill panel as the button list reports it, a frame
	// each: pressed, held (_held frames), released.
	internal static void tap(UIBtlSpritesManager.Skill _skill, int _held = 1)
	{
		GameObject button = GameObject.Find("UGuiRoot/Canvas/BattleUI/SkillPanels/" + SingletonMonoBehaviour<UIManager>.Instance.SkillGameObjName(_skill));
		object buttons = typeof(UIManager).GetProperty("buttonManager").GetValue(SingletonMonoBehaviour<UIManager>.Instance);
		OnButtonEvent button_event = (OnButtonEvent)buttons.GetType().GetField("button_event", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(buttons);
		int id = (int)ButtonListIdDefine.ConvertSkillButtonToId(_skill);
		List<ButtonEventState> states = new List<ButtonEventState> { ButtonEventState.Touch };
		states.AddRange(Enumerable.Repeat(ButtonEventState.Press_In, _held));
		states.Add(ButtonEventState.Select);
		foreach (ButtonEventState state in states)
		{
			button_event(state, button, id);
			EngineHost.Frame();
		}
	}

	private static List<MotionReq> sent_motions()
	{
		List<MotionReq> motions = new List<MotionReq>();
		foreach (SentOperation sent in PhotonPeer.SentOperations)
		{
			if (sent.OperationCode == (byte)RequestCode.Motion) motions.Add(new MotionReq(sent.Parameters));
		}
		return motions;
	}

	// The large skill button of a short blade starts combo A on its release; a press before its row's
	// input window opens (0.2 s) leaves it, a press after its branch time (0.25 s) steps the combo.
	// Each step plays its motion and reaches the server as a MotionReq of the same action.
	[Fact]
	public void SkillButton_PlaysTheAttackAndStepsTheComboWithinItsWindow()
	{
		FieldStartTests.motions("SKAC_Combo_Short_A_01", "SKAC_Combo_Short_A_02");
		PlayerController player = FieldStartTests.own_player_in_field(7);
		ActCtrlInfo info = player.GetOperationUnit<ActCtrlsManager>(OperationUnitType.ActCtrlsManager).Info;
		Animation motions = Array.Find(player.GetComponentsInChildren<Animation>(), _animation => _animation.name == "Chara");
		PhotonPeer.ClearSentOperations();

		tap(UIBtlSpritesManager.Skill.BTN_LARGE);
		Assert.Equal(ACTIONS.ComboA, info.currAction);
		Assert.True(motions.IsPlaying("SKAC_Combo_Short_A_01"));
		tap(UIBtlSpritesManager.Skill.BTN_LARGE);
		Assert.Equal(1, info.comboCount);

		for (int i = 0; i < MAX_FRAMES && info.passedTime < 0.25f; i++) EngineHost.Frame();
		tap(UIBtlSpritesManager.Skill.BTN_LARGE);
		Assert.Equal(ACTIONS.ComboA, info.currAction);
		Assert.Equal(2, info.comboCount);
		Assert.True(motions.IsPlaying("SKAC_Combo_Short_A_02"));

		List<MotionReq> sent = sent_motions();
		Assert.Equal(2, sent.Count);
		Assert.All(sent, _req => Assert.Equal(ACTIONS.SLASH_H_CHARGE, (ACTIONS)_req.ActionIndex));
		Assert.Equal(new byte[] { 1, 2 }, new[] { sent[0].ComboCount, sent[1].ComboCount });
	}

	// The guard (the blade's first small button), held and released, opens at its shield's table
	// speed, loops and ends, sending its start and its end; a step (dodge) then plays its motion and is
	// sent, and the stamina its table row costs refills while standing.
	[Fact]
	public void Guard_HeldAndReleasedEnds_ThenAStepsStaminaRefills()
	{
		FieldStartTests.motions("SKAC_Guard_Open_OneHand", "SKAC_Guard_Loop_Share", "SKAC_Guard_Close_OneHand", "SKAC_Dodge_F_OneHand");
		PlayerController player = FieldStartTests.own_player_in_field(7);
		ActCtrlInfo info = player.GetOperationUnit<ActCtrlsManager>(OperationUnitType.ActCtrlsManager).Info;
		Animation motions = Array.Find(player.GetComponentsInChildren<Animation>(), _animation => _animation.name == "Chara");
		PlayerParameter param = (PlayerParameter)typeof(PlayerController).GetField("param", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(player);
		PhotonPeer.ClearSentOperations();

		tap(UIBtlSpritesManager.Skill.BTN_SMALL1, 60);
		for (int i = 0; i < MAX_FRAMES && info.currAction == ACTIONS.GUARD; i++) EngineHost.Frame();
		Assert.Equal(new[] { ACTIONS.GUARD, ACTIONS.GuardEnd }, sent_motions().ConvertAll(_req => (ACTIONS)_req.ActionIndex));

		tap(UIBtlSpritesManager.Skill.BTN_SMALL4);
		Assert.Equal(ACTIONS.STEP_AVOIDANCE, info.currAction);
		Assert.True(motions.IsPlaying("SKAC_Dodge_F_OneHand"));
		Assert.Equal(ACTIONS.STEP_AVOIDANCE, (ACTIONS)sent_motions()[2].ActionIndex);
		Assert.True(param.stamina < 10000);
		for (int i = 0; i < MAX_FRAMES && param.stamina < 10000; i++) EngineHost.Frame();
		Assert.Equal(10000, param.stamina);
	}

	// A stun reserved as the stun buff reserves it, not yet started, is kept when the stamina spent
	// to empty asks for the lower tired motion in the same frame: the stun is not cancelled and it
	// is the motion that then plays.
	[Fact]
	public void ReservedStun_IsNotReplacedByTheTiredMotionOfAnEmptiedStamina()
	{
		FieldStartTests.motions("STOP_Stan", "STOP_Tired_S");
		PlayerController player = FieldStartTests.own_player_in_field(7);
		IPlayerLoopMotionEventController loop = player.GetOperationUnit<IPlayerLoopMotionEventController>(OperationUnitType.LoopMotionEvent);
		bool stun_cancelled = false;

		Assert.True(loop.ReserveMotion(LoopMotionEvent.Stun, null, () => stun_cancelled = true));
		player.UseStamina(StaminaReduceType.Common, 20000);
		Assert.False(stun_cancelled);
		for (int i = 0; i < MAX_FRAMES && loop.currentPlayingEvent == LoopMotionEvent.None; i++) EngineHost.Frame();
		Assert.Equal(LoopMotionEvent.Stun, loop.currentPlayingEvent);
	}
}
