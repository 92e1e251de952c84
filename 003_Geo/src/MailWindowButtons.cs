/*
 * Drives the mail window's button row from one visibility flag per ButtonType. Each ButtonSettings
 * method clears the flags, sets the ones for its view and calls apply_visible. apply_visible shows
 * or hides the button objects and then reapplies RefreshState, so only visible buttons answer
 * while enabled. A press goes through on_select, which re-arms the button and forwards the type to
 * the registered handler.
 */
using UnityEngine;
using System;
using Geo.Common.GameParameter;

/// <summary>
/// メールウィンドウのボタン群. 表示する内容（受信・送信済み・新規作成）ごとに並ぶボタンを切り替え、
/// 押されたボタンを ButtonType で通知する.
/// </summary>
public class MailWindowButtons : MonoBehaviour
{
	/// <summary> ボタンの種類 </summary>
	public enum ButtonType
	{
		Reply,		// 返信
		Lock,		// 保護
		Unlock,		// 保護解除
		Send,		// 送信
		Destroy,	// 破棄
		Close,		// 閉じる
		GetItem,	// アイテム受け取り
		No,			// いいえ
		Yes,		// はい
		Max,
	}

	// 参照 //

	[SerializeField]
	private CommonButton[] a_button = new CommonButton[(int)ButtonType.Max];	// ButtonType 順

	// 変数 //

	private Action<ButtonType> button_event = null;
	/// <summary>
	/// Indexed by (int)ButtonType. It holds the last layout chosen, which RefreshState and
	/// OnEscapeEvent read.
	/// </summary>
	private bool[] a_visible = new bool[(int)ButtonType.Max];
	private bool is_enable = false;

	// メソッド //

	/// <summary> ボタンイベントの登録 </summary>
	public void RegisterButtonEvent(Action<ButtonType> _button_event)
	{
		button_event = _button_event;
	}

	/// <summary> 操作可能状態の更新. 表示中のボタンだけが応答する </summary>
	public void RefreshState(bool _is_enable)
	{
		is_enable = _is_enable;
		for (int i = 0; i < (int)ButtonType.Max; ++i)
		{
			CommonButton button = get_button((ButtonType)i);
			if (button == null)
			{
				continue;
			}
			if (is_enable && a_visible[i])
			{
				set_response((ButtonType)i);
			}
			else
			{
				button.SetNonResponse();
			}
		}
	}

	/// <summary>
	/// 受信メール用. 申請・招待は はい/いいえ、添付が受け取れるなら受け取り、
	/// 手紙は返信と保護（保護状態で入れ替え）、いつでも閉じる.
	/// </summary>
	public void ButtonSettingsForMailInbox(MailElement _parameter, bool _is_checked)
	{
		clear_visible();

		switch (_parameter.Type)
		{
			case MailType.RequestFriend:
			case MailType.RequestParty:
			case MailType.InviteParty:
				a_visible[(int)ButtonType.Yes] = true;
				a_visible[(int)ButtonType.No] = true;
				break;

			case MailType.Letter:
				a_visible[(int)ButtonType.Reply] = true;
				break;

			default:
				break;
		}

		if (_parameter.ItemAttached && !_parameter.ItemPopped)
		{
			a_visible[(int)ButtonType.GetItem] = true;
		}

		// Exactly one of Lock or Unlock shows, and a protected mail offers Unlock. Example: an
		// unprotected letter with an unreceived attachment shows Reply, GetItem, Lock and Close.
		a_visible[(int)(_parameter.Protected ? ButtonType.Unlock : ButtonType.Lock)] = true;
		a_visible[(int)ButtonType.Close] = true;

		apply_visible();
	}

	/// <summary> 送信済みメール用：閉じるのみ </summary>
	public void ButtonSettingsForMailOutbox()
	{
		clear_visible();
		a_visible[(int)ButtonType.Close] = true;
		apply_visible();
	}

	/// <summary> 新規作成用：送信と破棄 </summary>
	public void ButtonSettingsForSend()
	{
		clear_visible();
		a_visible[(int)ButtonType.Send] = true;
		a_visible[(int)ButtonType.Destroy] = true;
		apply_visible();
	}

	/// <summary>
	/// エスケープ：閉じるがあれば閉じる、作成中なら破棄、申請なら いいえ.
	/// 操作できない時は何もしない.
	/// </summary>
	public void OnEscapeEvent()
	{
		if (!is_enable)
		{
			return;
		}
		// Checked in the order Close, Destroy, No. In the inbox Close is always set, so escape
		// closes even a friend request; in the compose view it picks Destroy.
		if (a_visible[(int)ButtonType.Close])
		{
			on_select(ButtonType.Close);
		}
		else if (a_visible[(int)ButtonType.Destroy])
		{
			on_select(ButtonType.Destroy);
		}
		else if (a_visible[(int)ButtonType.No])
		{
			on_select(ButtonType.No);
		}
	}

	// 内部処理 //

	private CommonButton get_button(ButtonType _type)
	{
		// A missing array, or one shorter than Max, yields null, and callers skip such buttons.
		if (a_button == null || (int)_type >= a_button.Length)
		{
			return null;
		}
		return a_button[(int)_type];
	}

	private void clear_visible()
	{
		for (int i = 0; i < a_visible.Length; ++i)
		{
			a_visible[i] = false;
		}
	}

	private void apply_visible()
	{
		for (int i = 0; i < (int)ButtonType.Max; ++i)
		{
			CommonButton button = get_button((ButtonType)i);
			if (button != null)
			{
				button.gameObject.SetActive(a_visible[i]);
			}
		}
		// Reapplying the stored flag means a layout change made while disabled leaves every button
		// unresponsive.
		RefreshState(is_enable);
	}

	private void set_response(ButtonType _type)
	{
		get_button(_type).SetResponse(new CommonButton.CommonCallback(() => on_select(_type)));
	}

	private void on_select(ButtonType _type)
	{
		// 押された後も表示中なら再び押せる状態にしておく
		if (is_enable && a_visible[(int)_type] && get_button(_type) != null)
		{
			set_response(_type);
		}
		// Re-arming happens before the notification, so a handler that changes the layout or calls
		// RefreshState(false) has the final say.
		if (button_event != null)
		{
			button_event(_type);
		}
	}
}
