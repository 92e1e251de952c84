/*
 * Shows a single login bonus reward cell: an item, container, FC or oracle-cube image with its
 * name, amount and day texts, and a check mark over it. In the editor, Reset wires the references
 * by child name. ItemIcon and MoneyIcon both wrap the "Icon" child, and CheckMark wraps "Check".
 * DisplayIcon takes an immutable LoginBonusIconDisplayParam, clears every image and the check
 * mark, then enables only what the reward type and check state call for. StartCheckMarkAnimation
 * runs a coroutine that advances the CheckMark fill every frame and calls back half a second after
 * the fill completes.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Login bonus icon.
/// ※UIの「ボタン」などを想定していない
/// </summary>
[DisallowMultipleComponent]
public class LoginBonusIcon : MonoBehaviour 
{
	/// <summary>
	/// チェック状態」の種類.
	/// </summary>
	public enum CheckedType
	{
		None,		//!< 無し.
		Checked,	//!< OK.
		OnlyMask,	//!< ロックのみ.
	}

	/// <summary>
	/// アイコン「表示」の種類（アイテム、特大ガチャ、FC、オラクルキューブ）.
	/// </summary>
	public enum IconType
	{
		None,		//!< 無し.
		Item,		//!< アイテム.
		Container,	//!< 特大ガチャ.
		FC,			//!< FC.
		OracleQube,	//!< オラクルキューブ.
	}

	const string TEXT_DAY = "Day";
	
	// UIに利用する名前一覧.
	const string NAME_text_amount = "text_amount";
	const string NAME_text_name = "text_name";
	const string NAME_Check = "Check";
	const string NAME_Icon = "Icon";
    const string NAME_Text_day = "Text_day";
    const string NAME_Text_num = "Text_num";

    [SerializeField]		private Text text_name;		//!< コンテンツ名 Text.
    [SerializeField]		private Text text_amount;		//!< 個数 Text.
    [SerializeField]		private Text text_day;		//!< X日目 Text.

    [SerializeField]		private ItemIcon item_icon;			//!< アイテム内容アイコン.
	[SerializeField]		private MoneyIcon money_icon;		//!< "Container / FC".
	[SerializeField]		private CheckMark check_mark;		//!< チェックマーク.

	private bool is_playing_check_animation;		//!< チェックアニメーション再生中.

	/// <summary>
	/// Unity calls Reset when the component is added or reset in the editor, so the serialized
	/// references are filled from the child hierarchy at that time.
	/// </summary>
	private void Reset()
	{
		setup_icon_refers();
	}

	private void setup_icon_refers()
	{
		// Any child named Text_num is destroyed outright before the other children are looked up.
		Transform num_object = transform.FindChild(NAME_Text_num);
		if (num_object != null)
		{
			DestroyImmediate(num_object.gameObject);
		}

        // Each text reference is assigned only when its child exists, so a missing child leaves
        // whatever value was serialized before.
        Transform amount_obj = transform.FindChild(NAME_text_amount);
        if (amount_obj != null)
        {
            text_amount = amount_obj.GetComponent<Text>();
        }

        Transform name_obj = transform.FindChild(NAME_text_name);
        if (name_obj != null)
        {
            text_name = name_obj.GetComponent<Text>();
        }

        Transform day_obj = transform.FindChild(NAME_Text_day);
        if (day_obj != null)
        {
            text_day = day_obj.GetComponent<Text>();
        }

        Transform icon_root = transform.FindChild(NAME_Icon);
        // Both icon helpers share the same "Icon" root; DisplayIcon later decides which of them is
        // visible.
        item_icon = new ItemIcon(icon_root.gameObject);
		money_icon = new MoneyIcon(icon_root.gameObject);

        Transform check_obj = transform.FindChild(NAME_Check);
        if (check_obj != null)
        {
			check_mark = new CheckMark(check_obj.gameObject);
        }
	}

	/// <summary>
	/// チェックマーク用アニメーションの「開始」.
	/// </summary>
	/// <param name="_callback">アニメーション終了時のコールバック.</param>
	public void StartCheckMarkAnimation(Action _callback)
	{
		if (check_mark == null)
		{
			return;
		}

		// A second start while the coroutine is running is ignored, and the callback passed to
		// that second call is never invoked.
		if (is_playing_check_animation)
		{
			return;
		}

		StartCoroutine(coroutine_check_mark_animation(_callback));
	}

	/// <summary>
	/// 【コルーチン】チェックマークアニメーション.
	/// </summary>
	/// <param name="_callback">Callback.</param>
	private IEnumerator coroutine_check_mark_animation(Action _callback)
	{
		is_playing_check_animation = true;

		// CheckAndUpdateAnimation returns true only once the fill has passed 1, so this loop makes
		// one call per frame until then.
		while (!check_mark.CheckAndUpdateAnimation())
		{
			yield return null;
		}

		// 少し止める.
		yield return new WaitForSeconds(0.5f);

		if (_callback != null)
		{
			_callback();
		}

		// The flag is cleared only after the callback, so a callback that starts the animation
		// again is ignored.
		is_playing_check_animation = false;

		yield break;
	}
	
	/// <summary>
	/// アイコン表示.
	/// </summary>
	/// <param name="_param">表示パラメータ.</param>
	public void DisplayIcon(LoginBonusIconDisplayParam _param)
	{
		// パラメータが無かったら何もしない.
		if (_param == null)
		{
			return;
		}

		// The images and the check mark are reset next, so a reused cell shows nothing from its
		// previous reward; the name and amount texts are not reset here.
		ActivateIcon();

		// アイコン設定リセット.
		undisplay_icon_image();
		// チェックマークを非表示にしておく.
		UndisplayCheckMark();

		// IconType.None matches no case, so the cell stays active with every image turned off.
		switch (_param.type)
		{
		case IconType.Item:
			display_icon_item(_param.itemMasterId, _param.amount);
			break;
		case IconType.Container:
			display_icon_container();
			break;
		case IconType.FC:
			display_icon_fc(_param.amount);
			break;
		case IconType.OracleQube:
			display_icon_oracle_qube(_param.amount);
			break;
		}

		// チェック設定.
		switch (_param.checkedType)
		{
		// Checked shows the black mask and the check image, OnlyMask shows the mask alone, and
		// None hides both.
		case CheckedType.None:
			check_mark.Undisplay();
			break;
		case CheckedType.Checked:
			check_mark.Display(true);
			break;
		case CheckedType.OnlyMask:
			check_mark.Display(false);
			break;
		}
	}

	/// <summary>
	/// アイテム表示.
	/// </summary>
	/// <param name="_item_master_id">Item master identifier.</param>
	/// <param name="_amount">Amount.</param>
	private void display_icon_item(int _item_master_id, int _amount)
	{
		if (item_icon == null)
		{
			return;
		}

		// マスタ情報からパラメータを作成するから、IDから取得してね.
		ItemMasterData _item_data = Singleton<ItemMasterDataManager>.Instance.Find(_item_master_id);
		if (_item_data == null)
		{
			return;
		}

		ItemIconParam _icon_param = Singleton<ItemIconMasterDataManager>.Instance.CreateAndGetItemIconParam(_item_data);
		item_icon.SetIcon(_icon_param);
		item_icon.SetImageEnabled(true);

		// 枚数表示.
		if (text_amount != null)
		{
			text_amount.enabled = true;
			text_amount.text = _amount.ToString();
		}

		// 名前表示.
		if (text_name != null)
		{
			text_name.enabled = true;
			string text_data = Singleton<TextDataManager>.Instance.GetItemNameText(_item_data);
			text_name.text = text_data;
		}
	}

	/// <summary>
	/// Container表示.
	/// </summary>
	private void display_icon_container()
	{
		if (money_icon == null)
		{
			return;
		}

		// A container sets only the image; the amount and name texts are left as they are.
		money_icon.Display(IconType.Container);
	}

	/// <summary>
	/// FC表示.
	/// </summary>
	/// <param name="_amount">Amount.</param>
	private void display_icon_fc(int _amount)
	{
		if (money_icon == null)
		{
			return;
		}

		money_icon.Display(IconType.FC);

		// 枚数表示.
		if (text_amount != null)
		{
			text_amount.enabled = true;
			text_amount.text = _amount.ToString();
		}

		// 名前表示.
		if (text_name != null)
		{
			text_name.enabled = true;
			string text_data = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.LoginBonus_TaldavexCredit);
			text_name.text = text_data;
		}
	}

	/// <summary>
	/// オラクルキューブ表示.
	/// </summary>
	/// <param name="_amount"></param>
	private void display_icon_oracle_qube(int _amount)
	{
		if (money_icon == null)
		{
			return;
		}
		
		money_icon.Display(IconType.OracleQube);
		
		// 枚数表示.
		if (text_amount != null)
		{
			text_amount.enabled = true;
			text_amount.text = _amount.ToString();
		}
		
		// 名前表示.
		if (text_name != null)
		{
			text_name.enabled = true;
			string text_data = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.LoginBonus_OracleCube);
			text_name.text = text_data;
		}
	}

	/// <summary>
	/// アイコン画像設定リセットする.
	/// </summary>
	private void undisplay_icon_image()
	{
		if (item_icon != null)
		{
			item_icon.SetImageEnabled(false);
		}

		if (money_icon != null)
		{
			money_icon.Undisplay();
		}
	}

	/// <summary>
	/// アイコン活性化.
	/// </summary>
	public void ActivateIcon()
	{
		gameObject.SetActive(true);
	}

	/// <summary>
	/// アイコン非活性化.
	/// </summary>
	public void DeactivateIcon()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// チェックマーク表示.
	/// </summary>
	public void DisplayCheckMark(bool _with_mark)
	{
		if (check_mark != null)
		{
			check_mark.Display(_with_mark);
		}
	}

	/// <summary>
	/// チェックマーク非表示.
	/// </summary>
	public void UndisplayCheckMark()
	{
		if (check_mark != null)
		{
			check_mark.Undisplay();
		}
	}
	
	/// <summary>
	/// Both texts must exist. If either is missing, neither is changed, and this method never
	/// enables them.
	/// </summary>
	public void SetContentsText(string _name, int _amount)
	{
		if (text_name == null || text_amount == null)
		{
			return;
		}

		text_name.text = _name;
		text_amount.text = _amount.ToString();
	}

	/// <summary>
	/// 日付部分のテキストを設定.
	/// </summary>
	/// <param name="_day">Day.</param>
	public void SetDayText(int _day)
	{
		if (text_day == null)
		{
			return;
		}

		// For example, a day of 3 gives "3Day", with no space.
		text_day.text = _day.ToString() + TEXT_DAY;
	}
}

/// <summary>
/// ログインボーナスアイコン表示パラメータ.
/// </summary>
public class LoginBonusIconDisplayParam
{
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name="_type">表示内容種類.</param>
	/// <param name="_master_id">アイテムマスタID.</param>
	/// <param name="_amount">個数.</param>
	/// <param name="_checked_type">チェックされているか.</param>
	public LoginBonusIconDisplayParam(LoginBonusIcon.IconType _type, int _master_id, int _amount, LoginBonusIcon.CheckedType _checked_type)
	{
		// The private setters fix every value at construction; itemMasterId is read only for
		// IconType.Item.
		type = _type;
		itemMasterId = _master_id;
		// The amount is shown by item, FC and oracle-cube cells and is ignored for containers.
		amount = _amount;
		checkedType = _checked_type;
	}

	/// <summary>
	/// 表示内容種類.
	/// </summary>
	public LoginBonusIcon.IconType type
	{
		get;
		private set;
	}

	/// <summary>
	/// アイテムマスタID.
	/// </summary>
	public int itemMasterId
	{
		get;
		private set;
	}

	/// <summary>
	/// 個数.
	/// </summary>
	public int amount
	{
		get;
		private set;
	}
	
	/// <summary>
	/// チェック状態.
	/// </summary>
	/// <value>The state of the checked.</value>
	public LoginBonusIcon.CheckedType checkedType
	{
		get;
		private set;
	}
}

/// <summary>
/// 報酬（Container / FC / オラクルキューブ）の表示.
/// </summary>
[Serializable]
class MoneyIcon
{
	/// <summary>
	/// MoneyIcon drives two images under the shared icon root: the currency sprite and the white
	/// base plate behind it. Display swaps the sprite and then enables both images, and Undisplay
	/// disables both.
	/// </summary>
	const string NAME_image_money = "image_money";	//!< エレメント名「image_money」.
	const string NAME_base = "base";	//!< エレメント名「base」.

	[SerializeField]		private Image image_money;		//!< "Contaner / FC".
	[SerializeField]		private Image image_base;		//!< 白盤.

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name="_root">Root.</param>
	public MoneyIcon(GameObject _root)
	{
		// Only the images whose child exists are filled in, and every later use checks for null.
		Transform image_money_transform = _root.transform.FindChild(NAME_image_money);
		if (image_money_transform != null)
		{
			image_money = image_money_transform.GetComponent<Image>();
		}

		Transform image_base_transform = _root.transform.FindChild(NAME_base);
		if (image_base_transform != null)
		{
			image_base = image_base_transform.GetComponent<Image>();
		}
	}

	/// <summary>
	/// 表示.
	/// </summary>
	/// <param name="_type">Type.</param>
	public void Display(LoginBonusIcon.IconType _type)
	{
		change_icon_sprite(_type);
		change_display_state(true);
	}

	/// <summary>
	/// 非表示.
	/// </summary>
	public void Undisplay()
	{
		change_display_state(false);
	}

	/// <summary>
	/// 表示状態変更.
	/// </summary>
	/// <param name="_state">State.</param>
	private void change_display_state(bool _state)
	{
		if (image_base != null)
		{
			image_base.enabled = _state;
		}

		if (image_money != null)
		{
			image_money.enabled = _state;
		}
	}

	/// <summary>
	/// イメージ変更.
	/// </summary>
	/// <param name="_type">Type.</param>
	private void change_icon_sprite(LoginBonusIcon.IconType _type)
	{
		if (image_money == null)
		{
			return;
		}

		// 画像変更.
		string sprite_name = string.Empty;
		// Each currency type maps to one sprite name, which is looked up through UIManager's
		// BtlSpriteManager.
		switch (_type)
		{
		case LoginBonusIcon.IconType.Container:
			sprite_name = "ic_item_tc_01";
			break;
		case LoginBonusIcon.IconType.FC:
			sprite_name = "ic_item_fc_01";
			break;
		case LoginBonusIcon.IconType.OracleQube:
			sprite_name = "ic_kkn";
			break;
		default:
			break;
		}

		Sprite sprite_data = UIManager.Instance.BtlSpriteManager.SpritebyName(sprite_name);
		// When no sprite is found, the previous sprite stays, but Display still enables both
		// images.
		if(sprite_data == null)
		{
			return;
		}
		
		image_money.sprite = sprite_data;
	}
}

/// <summary>
/// チェックマークに利用する.
/// </summary>
[Serializable]
class CheckMark
{
	/// <summary>
	/// The check image's type doubles as the animation state: Simple means idle, and Filled means a
	/// draw-in animation is running.
	/// </summary>
	const string NAME_Check = "CheckImage";			//!< エレメント名:Check.
	const string NAME_Base_black = "Base_black";	//!< エレメント名:マスク.

	/// <summary>
	/// With a steady deltaTime of 0.02 s, t rises by 0.1 per call and first exceeds 1 about eleven
	/// calls after setup.
	/// </summary>
	const float ANIMATION_LENGTH = 0.2f;			//!< チェック部分のアニメーション長.

	[SerializeField]		private Image image_check;		//!< チェックマーク.
	[SerializeField]		private Image image_mask;		//!< 黒塗り.

	private float animation_time;			//!< アニメーション時間.

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name="_root">Root.</param>
	public CheckMark(GameObject _root)
	{
		Transform image_check_transform = _root.transform.FindChild(NAME_Check);
		if (image_check_transform != null)
		{
			image_check = image_check_transform.GetComponent<Image>();
		}

		Transform image_mask_transform = _root.transform.FindChild(NAME_Base_black);
		if (image_mask_transform != null)
		{
			image_mask = image_mask_transform.GetComponent<Image>();
		}
	}

	/// <summary>
	/// 表示変更.
	/// </summary>
	/// <param name="_with_mark">If set to <c>true</c> with mark.</param>
	public void Display(bool _with_mark)
	{
		change_display_state(true, _with_mark);
	}

	/// <summary>
	/// 非表示.
	/// </summary>
	public void Undisplay()
	{
		change_display_state(false, false);
	}

	/// <summary>
	/// 表示状態変更.
	/// </summary>
	/// <param name="_state">If set to <c>true</c> state.</param>
	/// <param name="_with_mark">If set to <c>true</c> with mark.</param>
	private void change_display_state(bool _state, bool _with_mark)
	{
		// ステータス変更.
		if (image_mask != null)
		{
			image_mask.enabled = _state;
		}
		
		if (image_check != null)
		{
			// The check image shows only when the mark is visible and with_mark is set, so hiding
			// always turns off both images.
			image_check.enabled = (_state && _with_mark);
		}
	}

	/// <summary>
	/// チェックアニメーション更新.
	/// </summary>
	/// <returns><c>true</c>, if and update animation was finished, <c>false</c> otherwise.</returns>
	public bool CheckAndUpdateAnimation()
	{
		// The first call from idle switches to a horizontal fill from the left starting at 0 and
		// shows the mask and check without advancing time, so that frame draws a fillAmount of 0.
		if (image_check.type == Image.Type.Simple)
		{
			setup_check_animation();
		}
		else
		{
			animation_time += Time.deltaTime;
		}

		float t = animation_time / ANIMATION_LENGTH;
		image_check.fillAmount = t;

		// The test is strictly greater than 1, so a frame where t is exactly 1 still counts as
		// running.
		if (t > 1.0f)
		{
			finish_check_animation();
			return true;
		}

		return false;
	}

	/// <summary>
	/// チェックマークアニメーションを設定.
	/// </summary>
	private void setup_check_animation()
	{
		if (image_check == null)
		{
			return;
		}

		// 表示を開始するための処理.
		Display (true);

		image_check.type = Image.Type.Filled;
		image_check.fillMethod = Image.FillMethod.Horizontal;
		image_check.fillOrigin = 0;
		image_check.fillAmount = 0;
		animation_time = 0.0f;
	}

	/// <summary>
	/// チェックマーク描き込みアニメーション終了処理.
	/// </summary>
	private void finish_check_animation()
	{
		// Returning to Simple marks the animation idle, so the next CheckAndUpdateAnimation call
		// starts a new draw-in from 0.
		image_check.type = Image.Type.Simple;
	}
}
