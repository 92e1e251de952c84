using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using Garnorex.Photon.Packet;
using Geo.Client.Comm;
using Geo.Common.GameParameter;
using Geo.Common.Packet;
using Geo.Common.PacketCode;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The options menu and the chat window as the program starts and joins them. The UI canvas is made
// in the engine's editor, not held here: it stands bare, with the objects these menus look up and
// the references the editor would have set.
public class OptionsAndChatTests
{
	private const BindingFlags PRIVATE = BindingFlags.NonPublic | BindingFlags.Instance;

	private static GameObject child(GameObject _parent, string _name, params Type[] _components)
	{
		GameObject go = new GameObject(_name);
		go.transform.SetParent(_parent.transform);
		foreach (Type component in _components) go.AddComponent(component);
		return go;
	}

	private static void set_field(object _target, string _name, object _value)
	{
		_target.GetType().GetField(_name, PRIVATE).SetValue(_target, _value);
	}

	private static void click(GameObject _button)
	{
		_button.GetComponent<CommonButton>().GetCallbackEvent()(ButtonEventState.Select, _button, 0);
	}

	// The program from its first scene, the canvas built inactive so the editor's references are in
	// place before anything wakes; runs until the player prefs and texts are loaded.
	private static void start(Action<GameObject> _build)
	{
		EngineHost.Reset();
		GeoHost.PointWebAt(Path.Combine(Path.GetTempPath(), "options_chat_no_web"));
		GameObject root = new GameObject("UGuiRoot");
		root.SetActive(false);
		GameObject canvas = child(root, "Canvas", typeof(RectTransform), typeof(Canvas));
		foreach (string name in new[] { "BattleUI", "TalkUI", "ChatWindow", "SubMenu", "Explanation", "MessageBoxUserPolicy",
			"MessageBoxAccountLinking", "MessageBoxImage", "MessageBoxScroll", "ToastMessage", "TouchEffect", "EffectGlow",
			"FadeUI", "LoadingUI", "WebView", "CollisionMask", "GenericMenu" })
		{
			child(canvas, name, typeof(RectTransform));
		}
		_build(canvas);
		root.SetActive(true);
		GeoHost.CreateFirstScene();
		EngineHost.Frames(5);
		for (int i = 0; i < 600 && !Singleton<TextDataManager>.Instance.isSystemReady; i++) EngineHost.Frame();
		Assert.NotNull(Singleton<PlayerPrefsManager>.Instance.GetOptionVisibleResrictionData());
	}

	// The message box: its buttons in the order of the answers given.
	private static GameObject[] message_box(GameObject _canvas)
	{
		GameObject box = child(_canvas, "MessageBox", typeof(RectTransform));
		GameObject ui = child(box, "UI", typeof(RectTransform));
		child(ui, "base", typeof(RectTransform));
		child(ui, "Frame", typeof(RectTransform));
		child(ui, "text", typeof(RectTransform), typeof(Text));
		child(box, "Filter", typeof(RectTransform), typeof(Image));
		GameObject[] buttons = new GameObject[4];
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i] = child(ui, "GeneralButton_" + i, typeof(RectTransform), typeof(Image), typeof(CommonButton), typeof(CommonButtonLinker));
			child(buttons[i], "button_text", typeof(RectTransform), typeof(Text));
			child(buttons[i], "filter", typeof(RectTransform));
		}
		return buttons;
	}

	// The sub-menu the options menu pops up over.
	internal static void sub_menu(GameObject _canvas)
	{
		GameObject sub = _canvas.transform.Find("SubMenu").gameObject;
		child(child(sub, "MenuIcon", typeof(RectTransform), typeof(CommonButton)), "NewsImage");
		GameObject menu_base = child(sub, "MenuBase", typeof(RectTransform));
		child(menu_base, "Close", typeof(CommonButton));
		for (int i = 0; i < (int)SubMenuManager.SubMenu.IconTotal; i++) child(menu_base, "SubIcon_" + i, typeof(RectTransform), typeof(CommonButton));
		child(child(child(sub, "BG", typeof(RectTransform)), "FrameFc"), "NumText", typeof(Text));
		UIBackFadeFilter fade = child(sub, "FadeUI", typeof(UIBackFadeFilter)).GetComponent<UIBackFadeFilter>();
		set_field(fade, "filter_image", child(fade.gameObject, "Filter", typeof(Image)).GetComponent<Image>());
	}

	// The options menu with its control panel, close button and the visibility page's level picker.
	private static void option_menu(GameObject _canvas, out GameObject _ok, out GameObject _close, out GameObject _plus, out Text _level)
	{
		GameObject menu = child(_canvas.transform.Find("SubMenu").gameObject, "OptionMenu");
		_close = child(menu, "OptionClose", typeof(CommonButton));
		GameObject panel = child(menu, "OptionControlPanel");
		child(panel, "Text", typeof(Text));
		child(child(panel, "OptionControlPanelButtonDefault", typeof(CommonButton)), "Text", typeof(Text));
		_ok = child(panel, "OptionControlPanelButtonOk", typeof(CommonButton));
		child(_ok, "Text", typeof(Text));

		GameObject level = child(child(child(menu, "OptionPage"), "VisibleResriction"), "VisibleResrictionLv", typeof(PlusMinusValueUI));
		_level = child(level, "Value", typeof(Text)).GetComponent<Text>();
		GameObject buttons = child(level, "Buttons", typeof(PlusMinusButtonSet));
		child(buttons, "Minus", typeof(CommonButton));
		_plus = child(buttons, "Plus", typeof(CommonButton));
		set_field(level.GetComponent<PlusMinusValueUI>(), "plus_minus_button", buttons.GetComponent<PlusMinusButtonSet>());
		set_field(level.GetComponent<PlusMinusValueUI>(), "text_value", _level);
	}

	// A press on the options menu's tab, as its tab list hands it on.
	private static void select_tab(UiOptionManager _options, OptionMenuType _before, OptionMenuType _after)
	{
		object tab_list = typeof(UiOptionManager).GetField("tab_list", PRIVATE).GetValue(_options);
		((Delegate)tab_list.GetType().GetField("callback_option_radio_tab", PRIVATE).GetValue(tab_list)).DynamicInvoke(_before, _after);
	}

	// A touch on a button, as UIManager hands it to every button listener.
	private static void touch(GameObject _button)
	{
		object buttons = SingletonMonoBehaviour<UIManager>.Instance.buttonManager;
		OnButtonEvent listeners = (OnButtonEvent)buttons.GetType().GetField("button_event", PRIVATE).GetValue(buttons);
		listeners(ButtonEventState.Touch, _button, 0);
		listeners(ButtonEventState.Select, _button, 0);
	}

	// Opening and switching tabs is no change: nothing to confirm and OK stays off. A level raised
	// and then discarded on close leaves the saved level as it was.
	[Fact]
	public void OptionsMenu_OpeningIsNoChangeAndDiscardKeepsSavedPrefs()
	{
		GameObject[] answers = null;
		GameObject ok = null, close = null, plus = null;
		Text level = null;
		start(_canvas => { answers = message_box(_canvas); sub_menu(_canvas); option_menu(_canvas, out ok, out close, out plus, out level); });
		PlayerPrefsManager prefs = Singleton<PlayerPrefsManager>.Instance;
		int saved = prefs.GetOptionVisibleResrictionData().VisibleResrictionLv;
		UiOptionManager options = SingletonMonoBehaviour<UiOptionManager>.Instance;
		MessageBoxManager boxes = SingletonMonoBehaviour<MessageBoxManager>.Instance;

		options.OpenmMenu();	// as the sub-menu's Option icon does
		select_tab(options, OptionMenuType.SOUND, OptionMenuType.VISIBLE_RESRICTION);
		EngineHost.Frames(2);
		Assert.True(options.isOpen);
		Assert.False(boxes.isAwake);
		Assert.True(ok.GetComponent<CommonButton>().isDeactive);
		Assert.Equal(saved.ToString(), level.text);

		touch(plus);
		Assert.Equal((saved + 1).ToString(), level.text);
		Assert.False(ok.GetComponent<CommonButton>().isDeactive);
		click(close);
		Assert.True(boxes.isAwake);
		click(answers[1]);
		EngineHost.Frames(20);
		Assert.False(options.isOpen);
		Assert.Equal(saved, prefs.GetOptionVisibleResrictionData().VisibleResrictionLv);

		options.OpenmMenu();
		Assert.Equal(saved.ToString(), level.text);
		click(close);
		Assert.False(boxes.isAwake);
		Assert.False(options.isOpen);
	}

	// A line typed in the chat window goes to the server with the chosen chat type: Say, then Shout
	// after a press on the chat type, then a Tell to the player the friend window chose.
	[Fact]
	public void ChatWindow_TypedLineReachesServerWithTypeAndTellTarget()
	{
		GameObject chat_type = null, input = null;
		Text tell_target = null;
		start(_canvas =>
		{
			GameObject selector = child(_canvas, "ChatSelector", typeof(RectTransform));
			chat_type = child(selector, "ChatType", typeof(CommonButton));
			child(chat_type, "Text", typeof(Text));
			tell_target = child(child(selector, "TellTarget"), "Text", typeof(Text)).GetComponent<Text>();
			input = child(selector, "Input", typeof(CommonButton), typeof(TextInputFieldWithCommonButton));
			set_field(input.GetComponent<TextInputFieldWithCommonButton>(), "button", input.GetComponent<CommonButton>());
		});
		CommunicationBehaviour comm = Singleton<CommunicationBehaviour>.Instance;
		MainPeerListener listener = (MainPeerListener)typeof(CommunicationBehaviour).GetField("main_peer_listener", PRIVATE).GetValue(comm);
		comm.StopConnection();
		comm.StartConnection();
		listener.UpdateService();
		PacketBase login = new LoginRes(RequestResult.SUCCESS, LoginRes.ResultType.Ok);
		listener.OnOperationResponse(new OperationResponse { OperationCode = login.Code, ReturnCode = 0, Parameters = login.GetPacket() });
		comm.Update();
		UICommonChatWindow chat = SingletonMonoBehaviour<UICommonChatWindow>.Instance;

		Assert.Equal(new ChatSpeechReq { ChatType = ChatType.Say, Text = "hello" }.GetPacket(), type_line(input, "hello"));
		click(chat_type);
		Assert.Equal(new ChatSpeechReq { ChatType = ChatType.Shout, Text = "hey all" }.GetPacket(), type_line(input, "hey all"));
		chat.ForceSelectTellStartChat(42, "Ann");	// as the friend window's Tell does
		Assert.Equal("Ann", tell_target.text);
		Assert.Equal(new ChatSpeechReq { ChatType = ChatType.Tell, ToPlayerId = 42, Text = "hi Ann" }.GetPacket(), type_line(input, "hi Ann"));
	}

	// A press on the input field opens the keyboard; the line the keyboard hands back on done goes
	// out. Returns the chat request the peer was given.
	private static Dictionary<byte, object> type_line(GameObject _input, string _line)
	{
		PhotonPeer.ClearSentOperations();
		click(_input);
		TextInputFieldWithCommonButton field = _input.GetComponent<TextInputFieldWithCommonButton>();
		((Action<string>)typeof(TextInputFieldWithCommonButton).GetField("input_finish_callback", PRIVATE).GetValue(field))(_line);
		EngineHost.Frame();
		return PhotonPeer.SentOperations.Single(_o => _o.OperationCode == (byte)RequestCode.ChatSpeech).Parameters;
	}
}
