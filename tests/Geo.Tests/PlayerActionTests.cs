using System.Collections.Generic;
using System.Reflection;
using ActionControl;
using ExitGames.Client.Photon;
using Garnorex.Photon.Packet;
using Geo.Client.Comm;
using Geo.Common;
using Geo.Common.GameParameter;
using Geo.Common.Packet;
using Geo.Common.PacketCode;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The own player's actions in the field: a skill button's press through the button layer and the
// action control to the attack's motion and the server's MotionReq.
public class PlayerActionTests
{
	private const int MAX_FRAMES = 60 * 60;

	private static MainPeerListener listener()
	{
		return (MainPeerListener)typeof(CommunicationBehaviour).GetField("main_peer_listener", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Singleton<CommunicationBehaviour>.Instance);
	}

	private static void answer(PacketBase _packet)
	{
		listener().OnOperationResponse(new OperationResponse { OperationCode = _packet.Code, ReturnCode = 0, Parameters = _packet.GetPacket() });
	}

	// The host's start, logged in and in the world, with the action table of the game-start master
	// data.
	private static void start()
	{
		EngineHost.Reset();
		GeoHost.PointWebAt(GeoHost.DefaultWebRoot);
		// The first scene's UI canvas, made in the engine's editor, with the own player's stamina gauge.
		Text message;
		GameObject[] buttons;
		GameObject node = EditorUi.BuildCanvas(out message, out buttons).transform.Find("BattleUI").gameObject;
		foreach (string name in "StatusBar/base/frame/gauge_frm_st/gauge_st".Split('/')) node = EditorUi.Child(node, name, typeof(RectTransform));
		GeoHost.CreateFirstScene();
		for (int i = 0; i < MAX_FRAMES && !Singleton<MasterDataManager>.Instance.IsLoadEndOnStartup; i++) EngineHost.Frame();
		Singleton<CommunicationBehaviour>.Instance.StartConnection();
		listener().UpdateService();
		answer(new LoginRes(RequestResult.SUCCESS, LoginRes.ResultType.Ok));
		PlayerBasicActionDataManager actions = Singleton<PlayerBasicActionDataManager>.Instance;
		actions.RequestLoadOnGameStart();
		for (int i = 0; i < MAX_FRAMES && !actions.isReady; i++) EngineHost.Frame();
	}

	// The own player in a field entered through the server's answer: the field's initialisation
	// runs until it waits on the field's model, which the repo cannot hold; its last step, readying
	// the own player for the field, is taken here.
	private static PlayerController own_player_in_field(GameObject _model)
	{
		GameManager game = SingletonMonoBehaviour<GameManager>.Instance;
		game.AttachControllPlayer();
		PlayerController player = game.playerController;
		PlayerControllerUtilities.SetupPlayerModel(_model, player, null, false);
		player.SetupModelsSetting();
		IPuppeteer puppeteer = player.GetOperationUnit<IPuppeteer>(OperationUnitType.Puppeteer);
		for (int i = 0; i < MAX_FRAMES && !puppeteer.finishLoadingResoueces; i++) EngineHost.Frame();

		SingletonDeletableMonoBehaviour<FieldAccessManager>.Instance.RequestFieldEnter(FieldId.CreatePermanenceFieldId(1), FieldPlayerSpawnID.Invalid, null, null);
		EngineHost.Frame();
		answer(new FieldEntrantRes(FieldEntrantRes.RequestResult.Success));
		EngineHost.Frame();
		FieldManager field = SingletonDeletableMonoBehaviour<FieldManager>.CreateInstance();
		field.StartCoroutine(field.InitializeCoroutine());
		for (int i = 0; i < MAX_FRAMES && !FieldManager.IsFieldEnterd; i++) EngineHost.Frame();
		player.InitField3D();
		for (int i = 0; i < MAX_FRAMES && !player.finishLoadingTimelineData; i++) EngineHost.Frame();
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
		start();
		// The model and the combo's motions, made in the engine's editor.
		GameObject model = new GameObject("Pc_M_Bone");
		foreach (string part in new[] { "Chara", "Move" }) new GameObject(part, typeof(Animation)).transform.SetParent(model.transform);
		foreach (string name in new[] { "SKAC_Combo_Short_A_01", "SKAC_Combo_Short_A_02" })
		{
			AnimationClip clip = new AnimationClip();
			clip.name = name;
			clip.length = 1f;
			ResourceCache.Register("Animation/Pc/Chara/" + name, clip, null);
		}
		PlayerController player = own_player_in_field(model);
		ActCtrlInfo info = player.GetOperationUnit<ActCtrlsManager>(OperationUnitType.ActCtrlsManager).Info;
		Animation motions = model.transform.Find("Chara").GetComponent<Animation>();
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
