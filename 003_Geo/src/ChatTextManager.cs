/*
 * Keeps a rolling list of at most 50 chat messages and shows them as one block of text in the chat
 * window's scroll view. Each frame Update drains every message waiting in ChatCommManager into
 * AddText. AddText then calls MergeText, which calls ResizeTextArea, which calls Adjust. So each
 * new message rebuilds the filtered text, fits the text rect to its height and moves it so the
 * newest line sits at the bottom of the view. The Text and both RectTransforms are looked up in
 * Awake and used by every later step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Geo.Assets.Scripts.Comm;

/// <summary>
/// チャットのテキスト管理
/// </summary>
public class ChatTextManager : SingletonMonoBehaviour<ChatTextManager>
{
	// 保持しているテキストの数
	private const int	MAX_CHAT_TEXT			= 50;

	// スクロールビューのRectTransformのパス
	private const string str_scroll_pass = "ChatWindow/window/ScrollView";
	// テキストのRect Transformのパス
	private const string str_pass = "ChatWindow/window/ScrollView/text";
	// 表示するテキスト
	private Text text;
	// テキスト
	private RectTransform text_rect;
	// スクロール
	private RectTransform scroll_rect;

	// 保持しているテキストリスト
	private List<ChatText> chat_list = new List<ChatText>();

	//---------------------------------------------------------
	private void Awake()
	{
		SetParent( "UICommonManager" );

		GameObject gobj = UIManager.FindChildObject( str_pass );
		if( null == gobj )
			return;

		text = gobj.GetComponent<Text>();
		text.text = string.Empty;

		text_rect = gobj.GetComponent<RectTransform>();

		GameObject gobj_2 = UIManager.FindChildObject( str_scroll_pass );
		if( null == gobj_2 )
			return;

		scroll_rect = gobj_2.GetComponent<RectTransform>();

		chat_list.Clear();
	}

	//---------------------------------------------------------
	private void Start()
	{
	}

	//---------------------------------------------------------
	private void Update()
	{
		// The whole queue is emptied in one frame, and each message causes its own full merge and
		// resize.
		while( ChatCommManager.Instance.RecieveCount != 0 )
		{
			var content = ChatCommManager.Instance.PopChat();

			AddText( content.Text, content.Filter );
		}
	}

	//---------------------------------------------------------
	public void AddText( string _str, FilterMenuManager.FILTER _filter )
	{
		// Below the limit a new ChatText is appended. At the limit the oldest entry (index 0) is
		// taken out, refilled and appended at the end. The count stays at 50 and the list stays
		// oldest-first; for example, the 51st message reuses the object that held the 1st.
		if( chat_list.Count < MAX_CHAT_TEXT )
		{
			var info = new ChatText();
			info.SetText( _str, _filter );
			chat_list.Add( info );
		}
		else
		{
			var info = chat_list[0];
			chat_list.Remove( info );
			info.SetText( _str, _filter );
			chat_list.Add( info );
		}

		MergeText();
	}
	//---------------------------------------------------------
	public void MergeText()
	{
		string str_merge_text = string.Empty;

		foreach( ChatText node in chat_list )
		{
			// Only filters ordered before GM are checked against the filter menu; GM and
			// later ones are always shown.
			if( node.Filter < FilterMenuManager.FILTER.GM
			&&	SingletonMonoBehaviour<FilterMenuManager>.Instance.IsEnable( node.Filter) == false )
				continue;
			
			// The separator is added only once something has been written, so the result never
			// starts with a newline.
			if( string.IsNullOrEmpty( str_merge_text ) == false )
				str_merge_text += "\n";

			str_merge_text += node.strText;
		}

		text.text = str_merge_text;

		ResizeTextArea();
	}

	//---------------------------------------------------------
	public void ResizeTextArea()
	{
		Vector2 	temp = text_rect.sizeDelta;
		// Only the height changes: it becomes the Text component's preferred height for all merged
		// lines, so the rect grows with the content.
		temp.y = text.preferredHeight;
		text_rect.sizeDelta = temp;

		Adjust();
	}

	//---------------------------------------------------------
	public void Adjust()
	{
		Vector2 	pos = text_rect.anchoredPosition;
		// This is how far the text must be pushed up so that its bottom meets the view's bottom.
		// For example, text 500 and view 300 give 200. If the text fits in the view (zero or
		// less), the position is left as it was.
		pos.y = text_rect.sizeDelta.y - scroll_rect.sizeDelta.y;

		if( 0.0f < pos.y )
		{
			//! 上部fコメント分高騰する
			text_rect.anchoredPosition = pos;
		}

		//! 停止する
		SingletonMonoBehaviour<UICommonChatWindow>.Instance.ScrollStop();
	}
}
