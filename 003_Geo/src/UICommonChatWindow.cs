/*
 * Holds the shared chat UI: the log window, the speech selector with its chat-type button and
 * input field, and the Tell target with a short history of partners. Awake looks up each part by
 * path under the UI root and wires the drag watcher, the type button and the input field. Every
 * later call checks its part for null, so a missing part only turns off that feature. The chosen
 * chat type lives in ChatCommManager, and InitializeText reads it back after each change. Tell
 * partners flow from AddTellHistory into tell_target, which send_chat uses to pick the recipient
 * id.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using Geo.Common.GameParameter;
using Geo.Assets.Scripts.Comm;

/// <summary>
/// 画面共通のチャット. ログ窓（ChatWindow）と発言欄（ChatSelector）の表示、窓の大きさ、
/// 発言できるチャット種別、Tell の相手と履歴、入力した文の送信を受け持つ. ログの文字は ChatTextManager が入れる.
/// </summary>
public class UICommonChatWindow : SingletonMonoBehaviour<UICommonChatWindow>
{
	private const string PATH_WINDOW			= "ChatWindow/window";
	private const string PATH_SCROLL_VIEW		= "ChatWindow/window/ScrollView";
	private const string PATH_SELECTOR			= "ChatSelector";
	private const string PATH_CHAT_TYPE			= "ChatSelector/ChatType";
	private const string PATH_CHAT_TYPE_TEXT	= "ChatSelector/ChatType/Text";
	private const string PATH_INPUT				= "ChatSelector/Input";
	private const string PATH_TELL_TARGET_TEXT	= "ChatSelector/TellTarget/Text";

	/// <summary> Tell 履歴の最大数（古いものから消える） </summary>
	private const int TELL_HISTORY_MAX = 10;

	/// <summary> カットイン時間と、左にずらして始める量 </summary>
	private const float CUT_IN_TIME = 0.14f;
	private const float CUT_IN_START_HORIZON = -360.0f;

	/// <summary> Tell の相手 </summary>
	private class TellTarget
	{
		public TellTarget(int _player_id, string _name)
		{
			playerId = _player_id;
			name = _name;
		}
		public int playerId { get; private set; }
		public string name { get; private set; }
	}

	/// <summary> ログ窓のドラッグを知らせる </summary>
	private class DragWatcher : MonoBehaviour, IBeginDragHandler, IEndDragHandler
	{
		/// <summary>
		/// Left null until Awake assigns it; both handlers skip the call while it is null.
		/// </summary>
		public System.Action<bool> onDrag;
		public void OnBeginDrag(PointerEventData _event_data) { if (onDrag != null) { onDrag(true); } }
		public void OnEndDrag(PointerEventData _event_data) { if (onDrag != null) { onDrag(false); } }
	}

	private GameObject window_object;
	private RectTransform window_rect;
	private Vector2 default_window_size;
	private ScrollRect scroll_rect;
	private ChatWindowScrollBar scroll_bar;
	private GameObject selector_object;
	private Transform selector_default_parent;
	private Text chat_type_text;
	private Text tell_target_text;
	private CommonButton chat_type_button;
	private UIAnimationController selector_animation;
	private UIAnimationController window_animation;

	/// <summary>
	/// Oldest partner at index 0 and newest at the end, with at most TELL_HISTORY_MAX entries after
	/// each AddTellHistory.
	/// </summary>
	private List<TellTarget> tell_history = new List<TellTarget>();
	/// <summary>
	/// Kept as its own reference, so it stays the recipient even after trimming drops the same
	/// partner from tell_history.
	/// </summary>
	private TellTarget tell_target = null;

	/// <summary> ログ窓をドラッグ中か（カメラ操作を止めるため） </summary>
	public bool isDrag { get; private set; }

	/// <summary> ログがスクロール中か </summary>
	public bool isScroll
	{
		// True while ScrollRect inertia or a drag still moves the content; ScrollStop zeroes the
		// velocity through StopMovement.
		get { return (null != scroll_rect) && (scroll_rect.velocity != Vector2.zero); }
	}

	/// <summary> 発言欄を表示しているか </summary>
	public bool isActiveSelector
	{
		get { return (null != selector_object) && selector_object.activeSelf; }
	}

	private void Awake()
	{
		SetParent("UICommonManager");

		window_object = UIManager.FindChildObject(PATH_WINDOW);
		if (null != window_object)
		{
			window_rect = window_object.GetComponent<RectTransform>();
			// Captured once here so InitWindowSize can restore this layout size after the window
			// has been resized.
			default_window_size = (null != window_rect) ? window_rect.sizeDelta : Vector2.zero;
			window_animation = window_object.GetComponentWithAdd<UIAnimationController>();
			// Added at runtime so drag begin and drag end on the log window switch isDrag on and
			// off.
			DragWatcher watcher = window_object.AddComponent<DragWatcher>();
			watcher.onDrag = (bool _is_drag) => { isDrag = _is_drag; };
		}
		GameObject scroll_view = UIManager.FindChildObject(PATH_SCROLL_VIEW);
		if (null != scroll_view)
		{
			scroll_rect = scroll_view.GetComponent<ScrollRect>();
		}
		// Created even when the window parts are missing, so InitWindowSize and ScrollStop call it
		// without a null check.
		scroll_bar = new ChatWindowScrollBar();

		selector_object = UIManager.FindChildObject(PATH_SELECTOR);
		if (null != selector_object)
		{
			selector_default_parent = selector_object.transform.parent;
			selector_animation = selector_object.GetComponentWithAdd<UIAnimationController>();
		}
		chat_type_text = find_text(PATH_CHAT_TYPE_TEXT);
		tell_target_text = find_text(PATH_TELL_TARGET_TEXT);

		// チャット種別を押すと次の種別へ、入力欄で決定した文はその種別で送る
		GameObject chat_type_object = UIManager.FindChildObject(PATH_CHAT_TYPE);
		chat_type_button = (null != chat_type_object) ? chat_type_object.GetComponent<CommonButton>() : null;
		if (null != chat_type_button)
		{
			chat_type_button.SetResponse(new CommonButton.CommonCallback(on_press_chat_type));
		}
		GameObject input_object = UIManager.FindChildObject(PATH_INPUT);
		TextInputFieldWithCommonButton input_field = (null != input_object) ? input_object.GetComponent<TextInputFieldWithCommonButton>() : null;
		if (null != input_field)
		{
			input_field.RegisterInputEvent(null, send_chat);
			input_field.SetEnable(true);
		}
	}

	#region 表示

	public void SetActiveChatWindow(bool _is_active)
	{
		if (null != window_object)
		{
			window_object.SetActive(_is_active);
		}
	}

	public void SetActiveChatSelector(bool _is_active)
	{
		if (null != selector_object)
		{
			selector_object.SetActive(_is_active);
		}
	}

	/// <summary> 発言欄を別の親（メニュー画面など）の下へ移す </summary>
	public void ChangeParentSelector(GameObject _parent)
	{
		if (null != selector_object && null != _parent)
		{
			// Passing false keeps the selector's local position, rotation and scale, so its layout
			// offsets apply relative to the new parent instead of keeping its world placement.
			selector_object.transform.SetParent(_parent.transform, false);
		}
	}

	/// <summary> 発言欄を元の親へ戻す </summary>
	public void ChangeParentSelectorDefault()
	{
		if (null != selector_object && null != selector_default_parent)
		{
			selector_object.transform.SetParent(selector_default_parent, false);
		}
	}

	/// <summary> ログ窓を既定の大きさに戻し、スクロールバーと文字位置を合わせ直す </summary>
	public void InitWindowSize()
	{
		if (null != window_rect)
		{
			window_rect.sizeDelta = default_window_size;
		}
		// Runs even when window_rect is null, so the scroll bar still recomputes against the
		// current size.
		scroll_bar.UpdateSize();
	}

	/// <summary> 発言欄のカットイン </summary>
	public void StartCutInSelector()
	{
		run_cut_in(selector_animation, selector_object);
	}

	/// <summary> ログ窓と発言欄のカットイン </summary>
	public void StartCutInAll()
	{
		run_cut_in(window_animation, window_object);
		run_cut_in(selector_animation, selector_object);
	}

	/// <summary> 表示文字（チャット種別名・Tell 相手）を今の状態にする </summary>
	public void InitializeText()
	{
		if (null != chat_type_text)
		{
			chat_type_text.text = get_chat_type_name(ChatCommManager.Instance.SpeechChatType);
		}
		if (null != tell_target_text)
		{
			// Empty while no Tell target has been chosen.
			tell_target_text.text = (null != tell_target) ? tell_target.name : string.Empty;
		}
	}

	/// <summary> ログのスクロールを止める </summary>
	public void ScrollStop()
	{
		if (null != scroll_rect)
		{
			scroll_rect.StopMovement();
		}
		scroll_bar.UpdateSize();
	}

	#endregion

	#region チャット種別・Tell

	/// <summary> 発言できるチャット種別に加える（パーティ参加時など） </summary>
	public void ActivateChat(ChatType _type)
	{
		ChatCommManager.Instance.ActivateChat(_type);
		// The label is re-read from ChatCommManager after every activation change rather than
		// computed here.
		InitializeText();
	}

	/// <summary> 発言できるチャット種別から外す </summary>
	public void DeactivateChat(ChatType _type)
	{
		ChatCommManager.Instance.DeactivateChat(_type);
		InitializeText();
	}

	/// <summary> 指定のプレイヤーへの Tell を始める（発言欄を出して Tell を選ぶ） </summary>
	public void ForceSelectTellStartChat(int _player_id, string _name)
	{
		AddTellHistory(_player_id, _name, true);
		// AddTellHistory with _is_send true has just appended this partner, so the last entry is
		// the chosen target.
		tell_target = tell_history[tell_history.Count - 1];
		ChatCommManager.Instance.SelectSpeechChatType(ChatType.Tell);
		SetActiveChatSelector(true);
		InitializeText();
	}

	/// <summary>
	/// Tell の履歴に加える（同じ相手は新しい位置へ移す）. _is_send は自分から送る相手に選んだ時で、その相手にする.
	/// 受け取った時、まだ相手が決まっていなければ返信先にする.
	/// </summary>
	public void AddTellHistory(int _player_id, string _name, bool _is_send)
	{
		// Removing by id first keeps each player at most once; a repeat partner moves to the end
		// under the newly given name.
		tell_history.RemoveAll(_target => _target.playerId == _player_id);
		tell_history.Add(new TellTarget(_player_id, _name));
		// Example: with ten partners, ids 1 to 10, adding id 11 appends it and drops id 1 at index
		// 0. Adding id 5 instead removes it and appends it again, so the count stays ten and
		// nothing is dropped.
		if (tell_history.Count > TELL_HISTORY_MAX)
		{
			tell_history.RemoveAt(0);
		}
		// A received Tell becomes the reply target only when none is set; an existing target is
		// kept even if this trim removed its entry from the history.
		if (_is_send || null == tell_target)
		{
			tell_target = tell_history[tell_history.Count - 1];
			InitializeText();
		}
	}

	/// <summary> 入力された文を今のチャット種別で送る（Tell は相手へ） </summary>
	private void send_chat(string _text)
	{
		// With Tell selected but no target yet, the message is sent with INVALID_PLAYER_ID, like
		// any non-Tell chat.
		bool is_tell = (ChatType.Tell == ChatCommManager.Instance.SpeechChatType) && (null != tell_target);
		ChatCommManager.Instance.SendChat(_text, is_tell ? tell_target.playerId : ChatCommManager.INVALID_PLAYER_ID);
	}

	private void on_press_chat_type()
	{
		chat_type_button.SetResponse(new CommonButton.CommonCallback(on_press_chat_type));
		// ChatCommManager decides which type comes next; this handler only refreshes the label
		// afterwards.
		ChatCommManager.Instance.FlipSpeechChatType();
		InitializeText();
	}

	#endregion

	/// <summary>
	/// Slides the object in from CUT_IN_START_HORIZON to the left of its current anchored position
	/// and back to that position. Example: at x = 120 it starts at x = -240 and decelerates to 120
	/// over 0.14 seconds. The resting position is read at call time.
	/// </summary>
	private void run_cut_in(UIAnimationController _animation, GameObject _object)
	{
		if (null == _animation || null == _object)
		{
			return;
		}
		RectTransform rect = _object.GetComponent<RectTransform>();
		if (null == rect)
		{
			return;
		}
		Vector2 base_pos = rect.anchoredPosition;
		Vector2 start_pos = base_pos;
		start_pos.x += CUT_IN_START_HORIZON;
		ParamUIAnimation param = new ParamUIAnimation();
		param.SetAnimationTime(CUT_IN_TIME);
		param.SetTranslateAnimation(start_pos, base_pos, InterpolationType.Decelerate);
		_animation.RunAnimation(param);
	}

	private Text find_text(string _path)
	{
		GameObject text_object = UIManager.FindChildObject(_path);
		return (null != text_object) ? text_object.GetComponent<Text>() : null;
	}

	/// <summary>
	/// Any chat type without a case here yields an empty label.
	/// </summary>
	private static string get_chat_type_name(ChatType _type)
	{
		switch (_type)
		{
			case ChatType.Say:		return Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.ChatType_Say);
			case ChatType.Shout:	return Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.ChatType_Shout);
			case ChatType.Tell:		return Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.ChatType_Tell);
			case ChatType.Party:	return Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.ChatType_Party);
			case ChatType.Guild:	return Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.ChatType_Guild);
			case ChatType.System:	return Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.ChatType_System);
			case ChatType.Warning:	return Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.ChatType_Warning);
			default:				return string.Empty;
		}
	}
}
