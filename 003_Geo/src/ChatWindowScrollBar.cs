/*
 * Sizes and places the chat window's scroll-bar handle from the heights of the chat scroll view
 * and of its text, which ChatTextManager lays out. The constructor looks up the bar, its base and
 * handle, then the view and text rects, and stops at the first one it cannot find. UpdateSize
 * reads the current rects on every call, so it reflects the text's latest height and offset.
 */
using UnityEngine;

/// スクロールバーのみを操作するクラス
public class ChatWindowScrollBar
{
	private const string	str_root = "ChatWindow/window/ScrollBar";
	private const string	str_base_pass = "/base";
	private const string	str_icon_pass = "/icon";
	private const string	str_view_pass = "ChatWindow/window/ScrollView";
	private const string	str_text_pass = "/text";



	//スクロールバー
	private GameObject gobj_scrollbar;

	//下部
	private RectTransform rect_base;

	//ハンドル
	private RectTransform rect_icon;

	private RectTransform rect_text;

	/// スクロールビュー
	private RectTransform rect_view;

	/// スクロール領域サイズ
	private float scroll_bar_height;

	/// <summary>
	/// Subtracted from the view height to get the length of the bar's track.
	/// </summary>
	private const float DEFAULT_SIZE_Y = 90.0f;

	//---------------------------------------------------------
	public ChatWindowScrollBar()
	{
		gobj_scrollbar = UIManager.FindChildObject( str_root );
		if( null == gobj_scrollbar )
			return;

		GameObject gobj_base = UIManager.FindChildObject( str_root + str_base_pass );
		if( null == gobj_base )
			return;

		rect_base = gobj_base.GetComponent<RectTransform>();

		GameObject gobj_icon = UIManager.FindChildObject( str_root + str_icon_pass );
		if( null == gobj_icon )
			return;

		rect_icon = gobj_icon.GetComponent<RectTransform>();

		GameObject gobj_view = UIManager.FindChildObject( str_view_pass );
		if( null == gobj_view )
			return;

		rect_view = gobj_view.GetComponent<RectTransform>();


		GameObject gobj_text = UIManager.FindChildObject( str_view_pass + str_text_pass );
		if( null == gobj_text )
			return;

		rect_text = gobj_text.GetComponent<RectTransform>();
	}

	//---------------------------------------------------------
	public void SetEnable(bool _enable)
	{
		if( null != gobj_scrollbar )
			gobj_scrollbar.SetActive( _enable );
	}

	//---------------------------------------------------------
	//! @brief スクロールバーサイズ更新
	public void UpdateSize()
	{
		if( null == gobj_scrollbar )
			return;

		float scroll_view_size = rect_view.sizeDelta.y;

		//! スクロールバーのサイズを大きさにより変更
		scroll_bar_height = scroll_view_size - DEFAULT_SIZE_Y;

		//! ベースのスクロールバーサイズ
		Vector2 work_base_size = rect_base.sizeDelta;
		work_base_size.y = scroll_bar_height;
		rect_base.sizeDelta = work_base_size;

		//! アイコンサイズ
		Vector2 size = rect_icon.sizeDelta;

		// The handle takes the fraction of the track that the view covers of the text, capped at
		// 1. For example, view 300 and text 600 give half the track; text shorter than the view
		// gives the full track.
		float work_icon_size_ratio = scroll_view_size / rect_text.sizeDelta.y;
		if( 1.0f < work_icon_size_ratio )
			work_icon_size_ratio = 1.0f;

		size.y = scroll_bar_height * work_icon_size_ratio;	//! 現在文字数に応じて変化させる

		rect_icon.sizeDelta = size;

		//--------------------
		work_icon_size_ratio = rect_text.anchoredPosition.y / (rect_text.sizeDelta.y - scroll_view_size );

		//--------------------
		if( 1.0f < work_icon_size_ratio )
		{
			work_icon_size_ratio = 1.0f;
		}
		else if( work_icon_size_ratio < 0.0f )
		{
			work_icon_size_ratio = 0.0f;
		}

		//! 位置を変更
		Vector2 offset = rect_icon.anchoredPosition;
		// The ratio is the text's scrolled offset divided by its maximum scroll (text height minus
		// view height), clamped to 0..1. The handle's centre then sits half a handle below the
		// top, plus that share of the free track. For example, track 210, handle 105 and ratio 0.5
		// give y = -52.5 - 52.5 = -105.
		offset.y = -rect_icon.sizeDelta.y * 0.5f - (scroll_bar_height - rect_icon.sizeDelta.y) * work_icon_size_ratio;
		rect_icon.anchoredPosition = offset;
	}
}
