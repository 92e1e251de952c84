/*
 * Builds a shortcut list with one button per page, labelling each with the page's menu text and
 * sprite, and maps button names back to page types. Choosing a button asks
 * SlotConfigMenuManager.SetTab to switch to that page. Activating the menu reselects the button
 * for the manager's current page.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using WordsAndText;

public class SlotTitleMenu
{
	//========================================================================================
	//定数
	//========================================================================================
	private const string PATH_ROOT = "SlotTitleMenu";
	private const string PATH_BUTTON = "SlotShortCutButton_";
	private const string PATH_TEXT_CAPTION = "text_caption";
	private const string PATH_TEXT_LABEL = "text_label";
	private const string PATH_TEXT = "/text";
	private const string PATH_IMAGE = "/image";
	private const int MAX_BUTTON = 3;


	//========================================================================================
	//メンバ
	//========================================================================================
	private GameObject game_object = null;
	private RadioCommonButton radio_button = null;
	private Dictionary<string, UIBtlSpritesManager.PageType> dic_page = null;



	//========================================================================================	
	//メソッド
	//========================================================================================	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public SlotTitleMenu()
	{
		//ルートオブジェクト
		game_object = SingletonMonoBehaviour<SlotConfigMenuManager>.Instance.FindChildObject(
			PATH_ROOT);

		//ラジオボタン
		radio_button = game_object.GetComponent<RadioCommonButton>();
		radio_button.SetResponce(on_button_event);

		//辞書
		dic_page = new Dictionary<string, UIBtlSpritesManager.PageType>();

		//ボタン
		for(int i = 0; i < MAX_BUTTON; ++i)
		{
			// Button i stands for the PageType with value i.
			string name = PATH_BUTTON + i;
			//テキスト
			Text text = find_child_component<Text>(name + PATH_TEXT);
			MenuTextID text_id;
			switch((UIBtlSpritesManager.PageType)i)
			{
			case UIBtlSpritesManager.PageType.BLADE:
			{
				text_id = MenuTextID.SlotBlades;
				break;
			}		
			case UIBtlSpritesManager.PageType.GUN:
			{
				text_id = MenuTextID.SlotGuns;
				break;
			}		
			case UIBtlSpritesManager.PageType.CITY:
			{
				text_id = MenuTextID.SlotCity;
				break;
			}
			default:
				// An index with no matching page skips the rest of the loop. That button keeps its
				// text and image and is not registered in dic_page, so presses on it are ignored.
				continue;
			}
			text.text = Singleton<TextDataManager>.Instance.GetMenuTextData(text_id);

			//「●」画像
			Image image = find_child_component<Image>(name + PATH_IMAGE);
			image.sprite = SingletonMonoBehaviour<UIManager>.Instance.BtlSpriteManager.
				SlotConfigSprite((UIBtlSpritesManager.PageType)i);

			//辞書登録
			dic_page.Add(name, (UIBtlSpritesManager.PageType)i);
		}

		//キャプション
		Text caption = find_child_component<Text>(PATH_TEXT_CAPTION);
		caption.text = Singleton<TextDataManager>.Instance.GetMenuTextData(
			MenuTextID.SlotListCaption);

		//ラベル
		Text label = find_child_component<Text>(PATH_TEXT_LABEL);
		label.text = Singleton<TextDataManager>.Instance.GetMenuTextData(
			MenuTextID.SlotListLabel);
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
	/// 子供のコンポーネントを返す
	/// 見つからない場合はnull
	/// </summary>
	private T find_child_component<T>(string _path) where T : Component
	{
		//オブジェクトの取得
		GameObject target_object = find_child_object(_path);
		if(null == target_object)
		{
			// Both misses return null; the cast through System.Object satisfies the generic return
			// type.
			return (T)(System.Object)null;
		}

		//指定したオブジェクトの取得
		T component = target_object.GetComponent<T>();
		// Comparing through UnityEngine.Object uses Unity's overloaded equality, which also treats
		// destroyed components as null.
		if(null == (UnityEngine.Object)component)
		{
			return (T)(System.Object)null;
		}

		//取得したオブジェクト
		return component;
	}

	/// <summary>
	/// アクティブ設定
	/// </summary>
	public void SetActive(bool _active)
	{
		game_object.SetActive(_active);
		if(_active)
		{
			// Enables the buttons before selecting, so that each time the menu opens the
			// highlighted button matches the manager's currentPageType.
			radio_button.SetEnable(true);

			//現在のページの表示する
			string target_button = (PATH_BUTTON 
				+ (int)SingletonMonoBehaviour<SlotConfigMenuManager>.Instance.currentPageType).ToString();
			radio_button.SelectImmediate(target_button);
		}
		else
		{
			radio_button.SetEnable(false);
		}
	}

	/// <summary>
	/// ボタンが押された
	/// </summary>
	private void on_button_event(string _button_name)
	{
		//ボタンではない
		UIBtlSpritesManager.PageType page_type;
		// Names not registered in the constructor are ignored without sound.
		if(dic_page.TryGetValue(_button_name, out page_type) == false)
		{
			return;
		}

		//ページ変更
		SingletonMonoBehaviour<SlotConfigMenuManager>.Instance.SetTab(
			page_type, true, true, false);

		//SE
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_SELECT1);
	}
}
