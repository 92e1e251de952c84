using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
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

	// The program from its first scene, with what _build adds to the canvas; runs until the player
	// prefs and texts are loaded.
	private static void start(Action<GameObject> _build)
	{
		StartTests.start(Path.Combine(Path.GetTempPath(), "options_chat_no_web"), _build);
		for (int i = 0; i < 600 && !Singleton<TextDataManager>.Instance.isSystemReady; i++) EngineHost.Frame();
		Assert.NotNull(Singleton<PlayerPrefsManager>.Instance.GetOptionVisibleResrictionData());
	}

	// The sub-menu the options menu pops up over.
	internal static void sub_menu(GameObject _canvas)
	{
		GameObject sub = _canvas.transform.Find("SubMenu").gameObject;
		EditorUi.Child(EditorUi.Child(sub, "MenuIcon", typeof(RectTransform), typeof(CommonButton)), "NewsImage");
		GameObject menu_base = EditorUi.Child(sub, "MenuBase", typeof(RectTransform));
		EditorUi.Child(menu_base, "Close", typeof(CommonButton));
		for (int i = 0; i < (int)SubMenuManager.SubMenu.IconTotal; i++) EditorUi.Child(menu_base, "SubIcon_" + i, typeof(RectTransform), typeof(CommonButton));
		EditorUi.Child(EditorUi.Child(EditorUi.Child(sub, "BG", typeof(RectTransform)), "FrameFc"), "NumText", typeof(Text));
		UIBackFadeFilter fade = EditorUi.Child(sub, "FadeUI", typeof(UIBackFadeFilter)).GetComponent<UIBackFadeFilter>();
		EditorUi.Set(fade, "filter_image", EditorUi.Child(fade.gameObject, "Filter", typeof(Image)).GetComponent<Image>());
	}

	// The options menu with its control panel, close button and the visibility page's level picker.
	private static void option_menu(GameObject _canvas, out GameObject _ok, out GameObject _close, out GameObject _plus, out Text _level)
	{
		GameObject menu = EditorUi.Child(_canvas.transform.Find("SubMenu").gameObject, "OptionMenu");
		_close = EditorUi.Child(menu, "OptionClose", typeof(CommonButton));
		GameObject panel = EditorUi.Child(menu, "OptionControlPanel");
		EditorUi.Child(panel, "Text", typeof(Text));
		EditorUi.Child(EditorUi.Child(panel, "OptionControlPanelButtonDefault", typeof(CommonButton)), "Text", typeof(Text));
		_ok = EditorUi.Child(panel, "OptionControlPanelButtonOk", typeof(CommonButton));
		EditorUi.Child(_ok, "Text", typeof(Text));

		GameObject level = EditorUi.Child(EditorUi.Child(EditorUi.Child(menu, "OptionPage"), "VisibleResriction"), "VisibleResrictionLv", typeof(PlusMinusValueUI));
		_level = EditorUi.Child(level, "Value", typeof(Text)).GetComponent<Text>();
		GameObject buttons = EditorUi.Child(level, "Buttons", typeof(PlusMinusButtonSet));
		EditorUi.Child(buttons, "Minus", typeof(CommonButton));
		_plus = EditorUi.Child(buttons, "Plus", typeof(CommonButton));
		EditorUi.Set(level.GetComponent<PlusMinusValueUI>(), "plus_minus_button", buttons.GetComponent<PlusMinusButtonSet>());
		EditorUi.Set(level.GetComponent<PlusMinusValueUI>(), "text_value", _level);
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
		Text level = null, message;
		start(_canvas => { answers = EditorUi.MessageBox(_canvas, out message); sub_menu(_canvas); option_menu(_canvas, out ok, out close, out plus, out level); });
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
		EditorUi.Press(close);
		Assert.True(boxes.isAwake);
		EditorUi.Press(answers[1]);
		EngineHost.Frames(20);
		Assert.False(options.isOpen);
		Assert.Equal(saved, prefs.GetOptionVisibleResrictionData().VisibleResrictionLv);

		options.OpenmMenu();
		Assert.Equal(saved.ToString(), level.text);
		EditorUi.Press(close);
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
			GameObject selector = EditorUi.Child(_canvas, "ChatSelector", typeof(RectTransform));
			chat_type = EditorUi.Child(selector, "ChatType", typeof(CommonButton));
			EditorUi.Child(chat_type, "Text", typeof(Text));
			tell_target = EditorUi.Child(EditorUi.Child(selector, "TellTarget"), "Text", typeof(Text)).GetComponent<Text>();
			input = EditorUi.Child(selector, "Input", typeof(CommonButton), typeof(TextInputFieldWithCommonButton));
			EditorUi.Set(input.GetComponent<TextInputFieldWithCommonButton>(), "button", input.GetComponent<CommonButton>());
		});
		FieldStartTests.connect();
		UICommonChatWindow chat = SingletonMonoBehaviour<UICommonChatWindow>.Instance;

		Assert.Equal(new ChatSpeechReq { ChatType = ChatType.Say, Text = "hello" }.GetPacket(), type_line(input, "hello"));
		EditorUi.Press(chat_type);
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
		EditorUi.Press(_input);
		TextInputFieldWithCommonButton field = _input.GetComponent<TextInputFieldWithCommonButton>();
		((Action<string>)typeof(TextInputFieldWithCommonButton).GetField("input_finish_callback", PRIVATE).GetValue(field))(_line);
		EngineHost.Frame();
		return PhotonPeer.SentOperations.Single(_o => _o.OperationCode == (byte)RequestCode.ChatSpeech).Parameters;
	}

	// The mail list's owner, which the list tells of checks, counts and requests.
	private class MailOwner : IMailListSelectorNotifier
	{
		public void OnCheckBoxChangeEvent() { }
		public void OnUnreadMailChangeEvent(int _unread_count) { }
		public void OnChangeActiveMailWindow(bool _is_active) { }
		public void OnConnection(MailCommandType _type, bool _is_active) { }
		public void OnChangeMailCount(int _count) { }
	}

	// Deleting all checked inbox mail deletes only the unlocked one; the locked one stays listed and
	// is not marked deleted.
	[Fact]
	public void MailList_DeletingCheckedMailLeavesLockedMailUndeleted()
	{
		start(_canvas => { });
		GameObject root = new GameObject("MailList");
		root.SetActive(false);
		MailListSelector list = root.AddComponent<MailListSelector>();
		ItemReuseScrollBar bar = root.AddComponent<ItemReuseScrollBar>();
		EditorUi.Set(bar, "rect_scrollbar", EditorUi.Child(root, "Bar", typeof(RectTransform)).GetComponent<RectTransform>());
		ItemReuseScroll scroll = root.AddComponent<ItemReuseScroll>();
		EditorUi.Set(scroll, "flicker", root.AddComponent<ScrollFlicker>());
		EditorUi.Set(scroll, "scroll_rect", EditorUi.Child(root, "Rows", typeof(RectTransform)).GetComponent<RectTransform>());
		EditorUi.Set(list, "item_scroll", scroll);
		EditorUi.Set(list, "scroll_bar", bar);
		EditorUi.Set(list, "button_items", new List<MailListObject>());
		root.SetActive(true);
		list.RegisterNotifier(new MailOwner());
		MailElement locked = new MailElement { MailId = 1, SenderName = "Ann", Protected = true };
		MailElement open = new MailElement { MailId = 2, SenderName = "Bob" };

		list.ShowMailInbox(new[] { locked, open });
		list.SetAllCheckState(true);
		list.CheckMailDelete();

		Assert.False(locked.Deleted);
		Assert.True(open.Deleted);
		Assert.Equal(1, list.mailTotalCount);
	}

	// Answering a party request mail asks where the sender plays; a sender not found ends the
	// answer once the message is closed, and the result callback the mail window passes hears it.
	[Fact]
	public void PartyRequestMail_AnswerForAnUnknownSenderEndsWithItsResult()
	{
		GameObject[] answers = null;
		start(_canvas =>
		{
			answers = EditorUi.MessageBox(_canvas, out _);
			GameObject loading = _canvas.transform.Find("LoadingUI").gameObject;
			UILoadingTips tips = loading.AddComponent<UILoadingTips>();
			EditorUi.Set(tips, "tips_prefab", new GameObject("Tips").AddComponent<UILoadingTipsRoot>());
			EditorUi.Set(tips, "tips_transform", loading.transform);
		});
		FieldStartTests.connect();
		PartyManager.GuestInviteResult? result = null;
		SingletonMonoBehaviour<PartyManager>.Instance.GuestInvitePartyMailAnswerRequest(7, 3, null, _result => result = _result);
		EngineHost.Frame();
		LookUpPlayerIdToServerId not_found = new LookUpPlayerIdToServerId(7) { ServerIds = new[] { 0 }, Results = new[] { LookUpPlayerIdToServerId.ResultCode.NoSuch } };
		FieldStartTests.answer(new LookUpRes(not_found));
		for (int i = 0; i < 60 && !SingletonMonoBehaviour<MessageBoxManager>.Instance.isAwake; i++) EngineHost.Frame();
		EditorUi.Press(answers[0]);
		for (int i = 0; i < 60 && result == null; i++) EngineHost.Frame();
		Assert.Equal(PartyManager.GuestInviteResult.Error, result);
	}
}
