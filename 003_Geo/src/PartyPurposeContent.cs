/*
 * One entry in a scrolling list of party purposes. SetData fills it with a purpose and its text,
 * and pressing its button passes that purpose to the callback from RegisterCallback unless the
 * list is scrolling. SetEnable turns the button's response on or off and remembers the state for
 * the scroll guard.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// 募集・検索目的コンテンツ.
/// </summary>
public class PartyPurposeContent : MonoBehaviour
{
	[SerializeField] private ItemReuseScroll item_scroll;
	[SerializeField] private Text text = null;
	[SerializeField] private CommonButton content_button = null;

	/// <summary>
	/// The bool result is not read by this class.
	/// </summary>
	private Func<PartyManager.Purpose, bool> select_content_button_callback;
	private bool is_enable;
	private PartyManager.Purpose purpose;

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public PartyPurposeContent()
	{
	}

	/// <summary>
	/// 選択コールバック登録.
	/// </summary>
	/// <param name="_select_content_callback">選択コールバック</param>
	public void RegisterCallback(Func<PartyManager.Purpose, bool> _select_content_callback)
	{
		select_content_button_callback = _select_content_callback;
	}

	/// <summary>
	/// データ設定.
	/// </summary>
	/// <param name="_purpose">目的</param>
	public void SetData(PartyManager.Purpose _purpose)
	{
		// The object is activated here, so a reused entry becomes visible when it is given data.
		purpose = _purpose;
		gameObject.SetActive(true);

		//文章を設定
		text.text = PartyMenuUiBase.GetPurposeText(purpose);

		content_button.SetResponse(on_select_content_button);
		content_button.SetDestinationColor();
	}

	/// <summary>
	/// 有効状態を設定.
	/// </summary>
	/// <param name="_is_enable">有効か判定</param>
	public void SetEnable(bool _is_enable)
	{
		if (_is_enable)
		{
			content_button.SetResponse(on_select_content_button);
		}
		else
		{
			// Disabling removes the response and refreshes the button colour; enabling only binds
			// the response again.
			content_button.SetNonResponse();
			content_button.SetDestinationColor();
		}
		is_enable = _is_enable;
	}

	/// <summary>
	/// 目的ボタンを押した時の処理.
	/// </summary>
	private void on_select_content_button()
	{
		//スクロール終了時は選択封じ
		if (item_scroll.isScrollMove)
		{
			// A press during scrolling does not select anything; the stored enable state is
			// applied again instead.
			SetEnable(is_enable);
			return;
		}

		if (null != select_content_button_callback)
		{
			select_content_button_callback(purpose);
		}

		//ビルド回避コード.項目が多いから回避コードの数も多くなる.
		content_button.SetResponse(on_select_content_button);
	}
}
