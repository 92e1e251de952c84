/*
 * Wires the grade-up menu's buttons, found by path under the ArmsGradeUpMenuManager singleton,
 * which must exist with those children when the constructor runs. The constructor resolves the
 * left, right and sort CommonButtons, sets their texts and hides the left one, and wraps the
 * category and filter buttons in an ItemCategoryAndFilterButton whose presses open that manager's
 * category and filter windows. Button presses arrive in callback_button with the button's index,
 * which forwards them to the delegate stored for that ButtonType by SetCallback. ItemChangeButton
 * and SetButtonsEnable switch button responses on or off as the menu state changes.
 */
using UnityEngine;
using UnityEngine.UI;
using WordsAndText;

/// <summary>
/// 武具合成のボタン制御
/// </summary>
public class ArmsGradeUpButtons
{
	// ===========================================================
	// child types
	// ===========================================================
	
	public delegate void CallbackButtonEvent();
	
	/// <summary>
	/// ボタンの種類
	/// </summary>
	public enum ButtonType
	{
		// 左のボタン
		ButtonLeft = 0,
		// 右ボタン
		ButtonRight,
		// ソート
		Sort,
		
		/// <summary>
		/// Max is the count of real buttons and sizes both arrays below.
		/// </summary>
		Max,
	}
	
	// ==============================
	// const/static
	// ==============================

	// ボタンの親
	private const string PATH_BUTTON_PARENT = "Buttons";
	// 左ボタン
	private const string PATH_BUTTON_LEFT = "Buttons/ArmsGradeUpButtonLeft";
	// 右ボタン
	private const string PATH_BUTTON_RIGHT = "Buttons/ArmsGradeUpButtonRight";
	
	// カテゴリーボタン
	private const string PATH_BUTTON_CATEGORY = "CategoryAndSort/ArmsGradeUpCategoryButtonLeft";
	// フィルタボタン
	private const string PATH_BUTTON_FILTER = "CategoryAndSort/ArmsGradeUpCategoryButtonRight";
	// ソート
	private const string PATH_BUTTON_SORT = "CategoryAndSort/ArmsGradeUpSortButton";

	// テキスト(パスをくっつけて使用します)
	private const string PATH_TEXT = "/text";
	
	// ==============================
	// valiable
	// ==============================
	
	private Text text_button_right;
	
	// ボタンの親
	private GameObject gobj_button_parent;

	/// <summary>
	/// Built by find_item_category_filter_button before the loop runs.
	/// </summary>
	private ItemCategoryAndFilterButton item_category_fiter_button;
	
	/// <summary>
	/// Both arrays are indexed by the ButtonType value, which is also the number each button passes
	/// back to callback_button.
	/// </summary>
	private CommonButton[] array_button = new CommonButton[(int)ButtonType.Max];
	private CallbackButtonEvent[] array_button_callback = new CallbackButtonEvent[(int)ButtonType.Max];

	// ==============================
	// public
	// ==============================

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public ArmsGradeUpButtons()
	{
		// カテゴリーボタン/フィルターボタンの参照を見つける
		this.find_item_category_filter_button();
		
		// Each iteration finds one button by path, stores its CommonButton and writes its label to
		// the child at path plus "/text".
		for (int n = 0; n < (int)ButtonType.Max; n++)
		{
			ButtonType type = (ButtonType)n;
			string path = string.Empty;
			
			// The right button keeps this empty label; SetRightButtonName sets it later through
			// text_button_right.
			string text = string.Empty;
			
			switch(type)
			{
			case ButtonType.ButtonLeft:
				path = PATH_BUTTON_LEFT;
				text = Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Preview);
				break;
			case ButtonType.ButtonRight:
				path = PATH_BUTTON_RIGHT;
				break;
			case ButtonType.Sort:
				path = PATH_BUTTON_SORT;
				text = Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Sort);
				break;
			default:
				continue;
			}
			
			// ボタンが入っているゲームオブジェクトを取得
			GameObject button_obj = SingletonDeletable<ArmsGradeUpMenuManager>.Instance.FindChildObject(path);
			// コンポーネントの取得
			this.array_button[n] = button_obj.GetComponent<CommonButton>();
			
			// テキストアタッチ
			GameObject text_obj = SingletonDeletable<ArmsGradeUpMenuManager>.Instance.FindChildObject(path + PATH_TEXT);
			Text text_comp = text_obj.GetComponent<Text>();
			// A text child without a Text component is left unlabeled.
			if (null != text_comp)
			{
				text_comp.text = text;
			}
		}
		
		// 右がどう変化してくるかわからないので、保持しておく
		this.text_button_right = SingletonDeletable<ArmsGradeUpMenuManager>.Instance.FindChildObject(PATH_BUTTON_RIGHT + PATH_TEXT).GetComponent<Text>();
		
		// ボタン親を保持
		this.gobj_button_parent = SingletonDeletable<ArmsGradeUpMenuManager>.Instance.FindChildObject(PATH_BUTTON_PARENT);
		
		// 比較は今実装しないので左ボタンは消しておく
		this.array_button[(int)ButtonType.ButtonLeft].gameObject.SetActive(false);
	}

	/// <summary>
	/// アイテムカテゴリー/フィルターボタンの参照を見つける
	/// </summary>
	private void find_item_category_filter_button()
	{
		GameObject category_button_obj = SingletonDeletable<ArmsGradeUpMenuManager>.Instance.FindChildObject(PATH_BUTTON_CATEGORY);
		CommonButton category_button = category_button_obj.GetComponentWithAdd<CommonButton>();
		GameObject category_text_obj = SingletonDeletable<ArmsGradeUpMenuManager>.Instance.FindChildObject(PATH_BUTTON_CATEGORY + PATH_TEXT);
		Text category_text = category_text_obj.GetComponent<Text>();
		
		GameObject filter_button_obj = SingletonDeletable<ArmsGradeUpMenuManager>.Instance.FindChildObject(PATH_BUTTON_FILTER);
		CommonButton filter_button = filter_button_obj.GetComponentWithAdd<CommonButton>();
		GameObject filter_text_obj = SingletonDeletable<ArmsGradeUpMenuManager>.Instance.FindChildObject(PATH_BUTTON_FILTER + PATH_TEXT);
		Text filter_text = filter_text_obj.GetComponent<Text>();
		
		// The wrapper takes both buttons with their labels; its presses call ShowCategoryWindow
		// and ShowFilterWindow on the manager.
		this.item_category_fiter_button = new ItemCategoryAndFilterButton(category_button, category_text, filter_button, filter_text);
		this.item_category_fiter_button.SetCallback(SingletonDeletable<ArmsGradeUpMenuManager>.Instance.ShowCategoryWindow, SingletonDeletable<ArmsGradeUpMenuManager>.Instance.ShowFilterWindow);
	}
	
	public void SetCategory(ItemCategoryAndFilterType _category_type)
	{
		this.item_category_fiter_button.SetCategoryType(_category_type);
	}
	
	public void SetFilter(ItemCategoryAndFilterType _filter_type)
	{
		this.item_category_fiter_button.SetFilterType(_filter_type);
	}

	/// <summary>
	/// ボタンコールバック登録
	/// </summary>
	/// <param name="_callback"></param>
	/// <param name="_button_type"></param>
	public void SetCallback(CallbackButtonEvent _callback, ButtonType _button_type)
	{
		// Only the three real types store a callback; Max or other values are ignored.
		int index = (int)_button_type;
		
		switch(_button_type)
		{
		case ButtonType.ButtonLeft:
		case ButtonType.ButtonRight:
		case ButtonType.Sort:
			this.array_button_callback[index] = _callback;
			break;
			
		default:
			break;
		}
	}
	
	public void SetRightButtonName(string _button_name)
	{
		// Writes through the Text reference captured in the constructor.
		this.text_button_right.text = _button_name;
	}

	/// <summary>
	/// 左右のボタンをセットする
	/// </summary>
	/// <param name="_parameter"></param>
	public void ItemChangeButton(InventoryItemParameter _parameter)
	{
		// 装備情報がnullの場合はボタン処理から外す
		if (_parameter == null)
		{
			// Indexes 0 and 1 are ButtonLeft and ButtonRight; the sort button is not touched here.
			this.array_button[0].SetDeactive();
			this.array_button[1].SetDeactive();
			this.gobj_button_parent.SetActive(false);
			return;
		}
		
		this.gobj_button_parent.SetActive(true);
		
		// The numbers passed here come back to callback_button and pick the stored delegate.
		this.array_button[0].SetResponse(this.callback_button, 0);
		this.array_button[1].SetResponse(this.callback_button, 1);
	}
	
	/// <summary>
	/// 右をDeactive
	/// </summary>
	public void SetRightButtonDeactive()
	{
		this.array_button[(int)ButtonType.ButtonRight].SetDeactive();
	}

	/// <summary>
	/// ボタンの有効無効
	/// </summary>
	public void SetButtonsEnable(bool _is_enable)
	{
		for(int n = 0; n < this.array_button.Length; n++)
		{
			CommonButton button = this.array_button[n];
			// Deactivated buttons are skipped, so enabling all buttons does not reactivate one
			// turned off by SetRightButtonDeactive or ItemChangeButton.
			if (button.isDeactive)
			{
				continue;
			}
			
			if (_is_enable)
			{
				button.SetResponse(this.callback_button, n);
			}
			else
			{
				button.SetNonResponse();
			}
		}
		
		// The category and filter pair follows the same on or off switch.
		this.item_category_fiter_button.SetButtonEnable(_is_enable);
	}
	
	private void callback_button(int _number)
	{
		ButtonType type = (ButtonType)_number;
		
		switch(type)
		{
		case ButtonType.ButtonLeft:
		case ButtonType.ButtonRight:
		case ButtonType.Sort:
			// A type with no registered delegate ignores the press.
			if (this.array_button_callback[_number] != null)
			{
				this.array_button_callback[_number]();
			}
			break;
			
		default:
			break;
		}
	}
	
}
