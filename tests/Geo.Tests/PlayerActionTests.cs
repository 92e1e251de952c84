using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using ActionControl;
using ExitGames.Client.Photon;
using Garnorex.Photon.Packet;
using Geo.Client.Comm;
using Geo.Common;
using Geo.Common.Packet;
using Geo.Common.PacketCode;
using UnityEngine;
using Xunit;

// The own player's actions in the field: a skill button's press through the button layer and the
// action control to the attack's motion and the server's MotionReq.
public class PlayerActionTests
{
	private const int MAX_FRAMES = 60 * 60;

	// A server answer as the SDK hands it to the client's own listener.
	private static void answer(PacketBase _packet)
	{
		FieldStartTests.listener().OnOperationResponse(new OperationResponse { OperationCode = _packet.Code, ReturnCode = 0, Parameters = _packet.GetPacket() });
	}

	// From the host's start (FieldStartTests.start: logged in and in the world) through the
	// resource-download scene's managers task, which loads the game-start data, the own player as
	// character selection attaches it (its model prefab made in the engine's editor) in the field
	// the server's entry answer lets it into. The Field3D scene's initialise runs until it waits on
	// the minimap's resources, which the repo cannot hold; its last step, readying the own player
	// for the field, is taken here.
	private static PlayerController own_player_in_field()
	{
		FieldStartTests.start();
		foreach (string name in new[] { "DeadStateMenu_Alpha", "DeadStateFadeScreen" }) EditorUi.Prefab("Prefabs/" + name, new GameObject(name));
		ResourceDownloadSceneManager scene = new GameObject("ResourceDownload").AddComponent<ResourceDownloadSceneManager>();
		scene.enabled = false;
		scene.StartCoroutine((IEnumerator)typeof(ResourceDownloadSceneManager).GetMethod("initialize_managers_task", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(scene, null));
		GameManager game = SingletonMonoBehaviour<GameManager>.Instance;
		for (int i = 0; i < MAX_FRAMES && !game.IsEndLoadInitialData(); i++) EngineHost.Frame();

		FieldStartTests.log_in(7);
		GameObject model = EditorUi.Prefab(ResourceManager.PATH_PLAYER_MALE, new GameObject("Pc_M_Bone"));
		foreach (string part in new[] { "Chara", "Move" }) new GameObject(part, typeof(Animation)).transform.SetParent(model.transform);
		game.AttachControllPlayer();
		SingletonDeletableMonoBehaviour<FieldAccessManager>.Instance.RequestFieldEnter(FieldId.CreatePermanenceFieldId(1), FieldPlayerSpawnID.Invalid, null, null);
		EngineHost.Frame();
		answer(new FieldEntrantRes(FieldEntrantRes.RequestResult.Success, 1, null, 0f, null, null, game.playerController.FieldObjectId, false, null, 100));
		EngineHost.Frame();
		// The scene change's part: the Field3D scene's initialise, then the events held since the
		// entry answer are let through, as SceneManager lets them once the new scene runs.
		SceneFactory.Create(Scenes.Field3D).InitializeInvoke();
		EngineHost.Frame();
		Singleton<CommunicationBehaviour>.Instance.EndHoldEventPacket();
		for (int i = 0; i < MAX_FRAMES && !FieldManager.IsFieldEnterd; i++) EngineHost.Frame();
		PlayerController player = game.playerController;
		player.InitField3D();
		IPuppeteer puppeteer = player.GetOperationUnit<IPuppeteer>(OperationUnitType.Puppeteer);
		for (int i = 0; i < MAX_FRAMES && !(puppeteer.finishLoadingResoueces && player.finishLoadingTimelineData); i++) EngineHost.Frame();
		return player;
	}

	// A tap of a skill button (a bare object: the panels are made in the engine's editor) as the
	// button list reports it, a frame each: pressed, held, released.
	private static void tap(UIBtlSpritesManager.Skill _skill)
	{
		GameObject button = new GameObject(_skill.ToString(), typeof(RectTransform));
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
		// The combo's motions, made in the engine's editor.
		foreach (string name in new[] { "SKAC_Combo_Short_A_01", "SKAC_Combo_Short_A_02" })
		{
			AnimationClip clip = new AnimationClip();
			clip.name = name;
			clip.length = 1f;
			ResourceCache.Register("Animation/Pc/Chara/" + name, clip, null);
		}
		PlayerController player = own_player_in_field();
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
