using System;
using System.Collections.Generic;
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
	// each: pressed, held, released.
	internal static void tap(UIBtlSpritesManager.Skill _skill)
	{
		GameObject button = GameObject.Find("UGuiRoot/Canvas/BattleUI/SkillPanels/" + SingletonMonoBehaviour<UIManager>.Instance.SkillGameObjName(_skill));
		object buttons = typeof(UIManager).GetProperty("buttonManager").GetValue(SingletonMonoBehaviour<UIManager>.Instance);
		OnButtonEvent button_event = (OnButtonEvent)buttons.GetType().GetField("button_event", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(buttons);
		int id = (int)ButtonListIdDefine.ConvertSkillButtonToId(_skill);
		foreach (ButtonEventState state in new[] { ButtonEventState.Touch, ButtonEventState.Press_In, ButtonEventState.Select })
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
}
