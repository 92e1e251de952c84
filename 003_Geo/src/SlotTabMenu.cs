/*
 * Shows the three page tabs of the slot configuration screen as a radio button group and keeps
 * currentPageType in step with the selection. Tab i is named NAME_BUTTON plus i and maps to the
 * PageType with value i, both in the lookup dictionary and for SelectImmediate. A tab press goes
 * straight to SlotConfigMenuManager.SetTab unless the manager reports unsaved slot changes. In
 * that case the old tab is reselected, and a message box decides whether to save before switching.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using WordsAndText;

public class SlotTabMenu
{
	//========================================================================================
	//定数
	//========================================================================================
	private const string PATH_RADIO_BUTTON = "Tab";
	private const string NAME_BUTTON = "SlotTabButton_";
	private const string PATH_IMAGE = "/image";
	private const string PATH_TEXT = "text";
	private const int MAX_BUTTON = 3;


	//========================================================================================
	//メンバ
	//========================================================================================
	private GameObject game_object = null;
	private RadioCommonButton radio_button = null;
	private Dictionary<string, UIBtlSpritesManager.PageType> dic_tab_type = null;


	//========================================================================================
	//プロパティ
	//========================================================================================
	public UIBtlSpritesManager.PageType currentPageType { get; private set; }


	//========================================================================================
	//メソッド
	//========================================================================================
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public SlotTabMenu()
	{
		//タブメニュー
		game_object = SingletonMonoBehaviour<SlotConfigMenuManager>.Instance.FindChildObject(
			PATH_RADIO_BUTTON);
		// The radio button reports presses by button name, which on_radio_button_event resolves
		// through dic_tab_type.
		radio_button = game_object.GetComponent<RadioCommonButton>();
		radio_button.SetResponce(on_radio_button_event);

		//タブ名前集合
		dic_tab_type = new Dictionary<string, UIBtlSpritesManager.PageType>();
		// Casting i to PageType means the enum's first three values must be the pages in tab
		// order.
		for(int i = 0; i < MAX_BUTTON; ++i)
		{
			string name = NAME_BUTTON + i;
			UIBtlSpritesManager.PageType page_type = (UIBtlSpritesManager.PageType)i;
			dic_tab_type.Add(name, page_type);

			//ボタン画像
			GameObject image_object = find_child_object(name + PATH_IMAGE);
			Image image = image_object.GetComponent<Image>();
			image.sprite = SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.
				SlotConfigSprite(page_type);
		}

		//テキスト
		GameObject text_object = find_child_object(PATH_TEXT);
		Text text = text_object.GetComponent<Text>();
		// The tab label is a symbol prefix followed by the menu caption.
		text.text = Singleton<TextDataManager>.Instance.GetSymbolText(SymbolTextID.DotLine)
			+ Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.SlotTab);
	}

	/// <summary>
	/// 指定した子供を返す
	/// </summary>
	private GameObject find_child_object(string _path)
	{
		Transform target_object = game_object.transform.Find(_path);
		if(null == target_object)
		{
			return null;
		}
		return target_object.gameObject;
	}
	
	/// <summary>
	/// ラジオボタンのコールバック
	/// </summary>
	private void on_radio_button_event(string _button_name)
	{
		//遷移先のタイプを特定する
		UIBtlSpritesManager.PageType page_type;
		// Names outside dic_tab_type are ignored without sound. currentPageType is assigned only
		// after the message box has been shown, so a box callback that runs later sees the clicked
		// tab. Both OK (after saving) and cancel then move to that tab.
		if(dic_tab_type.TryGetValue(_button_name, out page_type) == false)
		{
			return;
		}

		//SE
		play_se_select();

		//変更があった場合に処理を止める
		if(SingletonMonoBehaviour<SlotConfigMenuManager>.Instance.isChangedSlot)
		{
			//選択状態を元に戻す
			select_immediate(currentPageType);

			//「スロットに変更があります。保存しないとデータが反映されませんが、よろしいですか？」
			SlotConfigMessageBox.Show
				(SlotConfigMessageBox.MessageType.SlotChangeAndNotSave,
				on_tab_window_ok_event,
				on_tab_window_cancel_event);
		}
		else
		{
			//タブ状態を反映させる
			SingletonMonoBehaviour<SlotConfigMenuManager>.Instance.SetTab(
				page_type, false, true, true);
		}

		//カレントページタイプ
		currentPageType = page_type;
	}

	/// <summary>
	/// タブを選択する
	/// </summary>
	public void SelectTab(UIBtlSpritesManager.PageType _type)
	{
		// Records the page after selecting it, so that SetButtonEnable later restores this tab.
		select_immediate(_type);

		//カレントページタイプ
		currentPageType = _type;
	}

	/// <summary>
	/// 選択状態に即変化させる
	/// </summary>
	private void select_immediate(UIBtlSpritesManager.PageType _page_type)
	{
		radio_button.SelectImmediate(NAME_BUTTON + (int)_page_type);
	}

	/// <summary>
	/// アクティブ設定
	/// </summary>
	public void SetActive(bool _active)
	{
		game_object.SetActive(_active);
	}

	/// <summary>
	/// ラジオボタンを有効、無効にする
	/// </summary>
	public void SetButtonEnable(bool _enable)
	{
		// Reselecting currentPageType after enabling or disabling keeps the shown tab matching the
		// recorded page.
		radio_button.SetEnable(_enable);

		//選択状態を元に戻す
		radio_button.SelectImmediate(NAME_BUTTON + (int)currentPageType);
	}

	/// <summary>
	/// ウィンドウから「はい」
	/// </summary>
	private void on_tab_window_ok_event()
	{
		//スロット設定の保存コールバック
		SingletonMonoBehaviour<SlotConfigMenuManager>.Instance.SaveSlot();

		//別のタブに行く
		SingletonMonoBehaviour<SlotConfigMenuManager>.Instance.SetTab(
			currentPageType, true, true, true);

		//SE
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
	}

	/// <summary>
	/// ウィンドウから「いいえ」
	/// </summary>
	private void on_tab_window_cancel_event()
	{
		//現在のタブに移行する
		SingletonMonoBehaviour<SlotConfigMenuManager>.Instance.SetTab(
			currentPageType, true, true, true);

		//SE
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);
	}

	/// <summary>
	/// 決定音
	/// </summary>
	private void play_se_select()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_SELECT1);
	}
}
