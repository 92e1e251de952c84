/*
 * Drives a tutorial overlay. It shows and hides panels, modals, a line box, an arrow and a talk
 * window, switches single buttons between responding and not, and forwards presses to callbacks
 * that an outside owner installs. Start wires each interactive button to a private handler. Init,
 * called from outside, hides the panels and modals, turns off a subset of buttons, clears the two
 * blink-button selections, applies destination colors and builds the line's blink animation. The
 * owner steps through the tutorial with the SetActive, Response, SetText and SetCallback methods,
 * and must call UpdateBlinkAlphaAnimationLine each frame itself, because Update here is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class TutorialGradeUpRoot : MonoBehaviour
{
	// NOTE : アニメーション定数
	private const float START_BLINK_ALPHA = 0f; // 点滅アルファ値始点
	private const float GOAL_BLINK_ALPHA = 1f; // 点滅アルファ値終点

	[SerializeField] CommonButton button_exit; // 退去ボタン 
	[SerializeField] Text text_button_exit; // 退去ボタンのテキスト

	[SerializeField] GameObject category_buttons; // カテゴリーボタン全体
	[SerializeField] GameObject arms_base; // 武器ベース
	[SerializeField] CommonButton button_category_1; // カテゴリー1ボタン
	[SerializeField] CommonButton button_category_2; // カテゴリー2ボタン
	[SerializeField] CommonButton button_sort; // 並び替えボタン
	[SerializeField] Text text_button_category_1; // カテゴリー1ボタンのテキスト
	[SerializeField] Text text_button_category_2; // カテゴリー2ボタンのテキスト
	[SerializeField] Image image_button_category_2; // カテゴリー2ボタンのイメージ

	[SerializeField] GameObject item_list; // アイテムリスト
	[SerializeField] BlinkAlphaButton button_item_0; // アイテム0
	[SerializeField] BlinkAlphaButton button_item_1; // アイテム1
	[SerializeField] BlinkAlphaButton button_item_2; // アイテム2
	[SerializeField] BlinkAlphaButton button_item_3; // アイテム3
	[SerializeField] Text text_button_item_0; // テキスト

	[SerializeField] GameObject target_list; // ターゲットリスト
	[SerializeField] BlinkAlphaButton button_target_0; // ターゲット0
	[SerializeField] Text text_button_target_name_0; // ターゲット名テキスト
	[SerializeField] Text text_button_target_fc_0; // アタックレートテキスト

	[SerializeField] GameObject item_category_filter; // フィルター
	[SerializeField] CommonButton button_filter_0; // 総合フィルターボタン
	[SerializeField] CommonButton button_filter_1; // 刃物ボタン
	[SerializeField] CommonButton button_filter_2; // 槍ボタン
	[SerializeField] CommonButton button_filter_3; // 格闘ボタン
	[SerializeField] CommonButton button_filter_exit; // フィルター退去ボタン

	[SerializeField] GameObject item_category_filter_second; // セカンドフィルター
	[SerializeField] CommonButton button_filter_second_0; // 武器フィルターボタン
	[SerializeField] CommonButton button_filter_second_1; // 魔法杖フィルターボタン
	[SerializeField] CommonButton button_filter_second_2; // アタックフィルターボタン
	[SerializeField] CommonButton button_filter_second_3; // バランスフィルターボタン
	[SerializeField] CommonButton button_filter_second_4; // プレイヤー用フィルターボタン
	[SerializeField] CommonButton button_filter_second_5; // 防具フィルターボタン
    [SerializeField] CommonButton button_filter_second_exit; // セカンドフィルター退去ボタン

	[SerializeField] GameObject details; // 詳細
	[SerializeField] GameObject details_parameter; // パラメーター
	[SerializeField] GameObject details_target_list; // ターゲットテーブル
	[SerializeField] GameObject details_recipe; // レシピ
	[SerializeField] CommonButton button_details_0; // 詳細1
	[SerializeField] CommonButton button_details_1; // 詳細2
	[SerializeField] CommonButton button_details_2; // 詳細3
	[SerializeField] Text text_details_item_name; // 詳細の武器名
	[SerializeField] Text text_button_details_0; // 詳細ボタン0のテキスト

	[SerializeField] CommonButton button_ok; // OKボタン 
	[SerializeField] Text text_button_ok; // OKボタンのテキスト 

	[SerializeField] GameObject line; // 吹き出し
	[SerializeField] RectTransform rect_transform_line; // 吹き出しのトランスフォーム
	[SerializeField] GameObject arrow; // 矢印
	[SerializeField] RectTransform rect_transform_arrow; // 矢印のトランスフォーム

	[SerializeField] GameObject confirm_grade_up; // 確認進化モーダル
	[SerializeField] GameObject end_grade_up; // 進化モーダル
	[SerializeField] GameObject result_grade_up; // 結果進化モーダル
	[SerializeField] CommonButton button_confirm_grade_up_ok; // 確認進化モーダルのOKボタン
	[SerializeField] CommonButton button_confirm_grade_up_cancel; // 確認進化モーダルのキャンセルボタン
	[SerializeField] CommonButton button_result_grade_up_ok; // 結果進化モーダルのOKボタン

	[SerializeField] GameObject talk; // チュートリアル会話
	[SerializeField] GameObject talk_character_image; // キャラクターイメージ
	[SerializeField] RectTransform rect_transform_move_node_talk_character_image; // 動かすノードのトランスフォーム
	[SerializeField] CommonButton button_tap_collision; // タップ当たり判定ボタン
	[SerializeField] Text text_talk_message; // メッセージ

	/// <summary>
	/// Owner-installed actions, each invoked by the matching private on_ handler. A null action is
	/// simply skipped, so a press with nothing installed only does the handler's re-registration.
	/// </summary>
	Action callback_category_1; // カテゴリー1
	Action callback_category_2; // カテゴリー2
	Action callback_item_0; // アイテム0
	Action callback_target_0; // ターゲット0
	Action callback_filter_1; // フィルター1
	Action callback_filter_second_2; // セカンドフィルター2
	Action callback_details_0; // 詳細ボタン0
	Action callback_tap_collision; // タップ当たり判定
	Action callback_ok; // OK
	Action callback_confirm_grade_up_ok; // 進化確認モーダルのOKボタン
	Action callback_result_grade_up_ok; // 進化結果モーダルのOKボタン

	/// <summary>
	/// Built by Init and null until then, which UpdateBlinkAlphaAnimationLine checks before using
	/// it.
	/// </summary>
	BlinkAlphaAnimation blink_alpha_animation; // 点滅アルファアニメーション

	// NOTE: - 初期化処理
	void Awake ()
	{
	}

	// NOTE : 初期化
	void Start ()
	{
		// Every CommonButton that can respond is given its private handler, never the owner's
		// action directly, so presses always pass through the null check and re-registration in
		// the on_ methods.
		button_category_1.SetResponse (on_category_1);
		button_category_2.SetResponse (on_category_2);

		// The two blink buttons get two events: Play recolors their text to a fixed opaque RGB
		// 110,50,10, and Select forwards to the owner through on_item_0 or on_target_0.
		button_item_0.SetCallbackEvent (CallbackButtonType.Play, () => { SetTextColorItem0 ( new Color32 (110, 50, 10, 255) ); });
		button_item_0.SetCallbackEvent (CallbackButtonType.Select, on_item_0);
		button_target_0.SetCallbackEvent (CallbackButtonType.Play, () => { SetTextColorTarget0 ( new Color32 (110, 50, 10, 255) ); });
		button_target_0.SetCallbackEvent (CallbackButtonType.Select, on_target_0);

		button_filter_1.SetResponse (on_filter_1);
		button_filter_second_2.SetResponse (on_filter_second_2);

		button_details_0.SetResponse (on_details_0);
		button_tap_collision.SetResponse (on_tap_collision);
		button_ok.SetResponse (on_ok);

		button_confirm_grade_up_ok.SetResponse (on_confirm_grade_up_ok);
		button_result_grade_up_ok.SetResponse (on_result_grade_up_ok);
	}

	// NOTE : 更新処理
	void Update ()
	{
	}

	// NOTE : 外部への初期化
	public void Init ()
	{
		// 非表示処理
		SetActiveExitButton (false);
		SetActiveCategoryButtons (false);
		SetActiveArmsBase (false);

		SetActiveItemList (false);
		SetActiveTargetList (false);

		SetActiveDetails (false);

		SetActiveLine (false);
		SetActiveArrow (false);

		SetActiveTalk (false);
		SetActiveTapCollision (false);

		SetActiveItemCategoryFilter (false);
		SetActiveItemCategoryFilterSecond (false);

		// All three grade-up modals start hidden, so the owner must show each one explicitly when
		// its step comes.
		SetActiveConfirmGradeUp (false);
		SetActiveEndGradeUp (false);
		SetActiveResultGradeUp (false);

		// ボタンをレスポンスしない状態へ
		SetNonResponseButtonCategory1 ();
		SetNonResponseButtonCategory2 ();
		SetNonResponseButtonSort ();

		SetNonResponseButtonItem0 ();
		SetNonResponseButtonItem1 ();
		SetNonResponseButtonItem2 ();
		SetNonResponseButtonItem3 ();

		SetNonResponseButtonFilter1 ();
		SetNonResponseButtonFilter2 ();
		SetNonResponseButtonFilter3 ();
		SetNonResponseButtonFilterExit ();

		// Target 0 is only deselected here and is not disabled, unlike items 0 to 3 just above;
		// SetNonResponseButtonTarget0 has to be called separately if it must ignore presses.
		set_deselect_immediate_item_0 ();
		set_deselect_immediate_target_0 ();

		// 有効色にする
		SetDestinationColorCategory1 ();
		SetDestinationColorCategory2 ();
		SetDestinationColorFilter1 ();
		SetDestinationColorFilterSecond2 ();
		SetDestinationColorDetails0 ();
		SetDestinationColorDetails1 ();
		SetDestinationColorOk ();
		SetDestinationColorConfirmGradeUpOk ();
		SetDestinationColorResultGradeUpOk ();

		// Builds a new animation each time Init runs, replacing any earlier one together with its
		// params.
		init_blink_alpha_animation_line();
	}

	// NOTE : 退去ボタン表示切替
	public void SetActiveExitButton ( bool _is_active )
	{
		button_exit.gameObject.SetActive (_is_active);
	}

	// NOTE : カテゴリーボタン全体表示切替
	public void SetActiveCategoryButtons ( bool _is_active )
	{
		category_buttons.SetActive (_is_active);
	}

    // NOTE : 武器ベース表示切替
    public void SetActiveArmsBase ( bool _is_active )
    {
        arms_base.SetActive (_is_active);
    }

	// NOTE : アイテムリスト表示切替
	public void SetActiveItemList ( bool _is_active )
	{
		item_list.SetActive (_is_active);
	}

	// NOTE : アイテムリスト1表示切替
	public void SetActiveItemList1 ( bool _is_active )
	{
		// Single entries of the item list can be toggled here for items 1 to 3 only. Item 0 has no
		// such toggle and shows whenever item_list does.
		button_item_1.gameObject.SetActive(_is_active);
	}

	// NOTE : アイテムリスト2表示切替
	public void SetActiveItemList2 ( bool _is_active )
	{
		button_item_2.gameObject.SetActive(_is_active);
	}

	// NOTE : アイテムリスト3表示切替
	public void SetActiveItemList3 ( bool _is_active )
	{
		button_item_3.gameObject.SetActive(_is_active);
	}

	// NOTE : ターゲットリスト表示切替
	public void SetActiveTargetList ( bool _is_active )
	{
		target_list.gameObject.SetActive(_is_active);
	}

	// NOTE : 詳細表示切替
	public void SetActiveDetails ( bool _is_active )
	{
		details.SetActive (_is_active);
	}

	// NOTE : 詳細のパラメーター表示切替
	public void SetActiveDetailsParameter ( bool _is_active )
	{
		details_parameter.SetActive (_is_active);
	}

	// NOTE : 詳細のターゲットリスト表示切替
	public void SetActiveDetailsTargetList ( bool _is_active )
	{
		details_target_list.SetActive (_is_active);
	}

	// NOTE : 詳細のレシピ表示切替
	public void SetActiveDetailsRecipe ( bool _is_active )
	{
		details_recipe.SetActive (_is_active);
	}

	// NOTE : 吹き出し表示切替
	public void SetActiveLine ( bool _is_active )
	{
		line.SetActive (_is_active);
	}

	// NOTE : 矢印表示切替
	public void SetActiveArrow ( bool _is_active )
	{
		arrow.SetActive (_is_active);
	}

	// NOTE : 会話表示切替
	public void SetActiveTalk ( bool _is_active )
	{
		talk.SetActive (_is_active);
	}

    // NOTE : キャラクターイメージ表示切替
    public void SetActiveTalkCharacterImage ( bool _is_active )
    {
        // Init leaves the character image's visibility unchanged, so it keeps whatever state an
        // earlier step set.
        talk_character_image.SetActive (_is_active);
    }

	// NOTE : タップ当たり判定表示切替
	public void SetActiveTapCollision ( bool _is_active )
	{
		// Its press reaches callback_tap_collision through on_tap_collision.
		button_tap_collision.gameObject.SetActive (_is_active);
	}

	// NOTE : フィルター表示切替
	public void SetActiveItemCategoryFilter ( bool _is_active )
	{
		item_category_filter.gameObject.SetActive (_is_active);
	}

	// NOTE : セカンドフィルター表示切替
	public void SetActiveItemCategoryFilterSecond ( bool _is_active )
	{
		item_category_filter_second.gameObject.SetActive (_is_active);
	}

	// NOTE : 確認進化モーダル表示切替
	public void SetActiveConfirmGradeUp ( bool _is_active )
	{
		confirm_grade_up.gameObject.SetActive (_is_active);
	}

	// NOTE : 進化モーダル表示切替
	public void SetActiveEndGradeUp ( bool _is_active )
	{
		end_grade_up.gameObject.SetActive (_is_active);
	}

	// NOTE : 結果進化モーダル表示切替
	public void SetActiveResultGradeUp ( bool _is_active )
	{
		result_grade_up.gameObject.SetActive (_is_active);
	}

	// NOTE : ボタンをレスポンスしない状態へ
	public void SetNonResponseButtonExit ()
	{
		// No method in this class gives the exit button a response again, so once this is called
		// it stays off as far as this class is concerned.
		button_exit.SetNonResponse ();
	}
	public void SetNonResponseButtonCategory1 ()
	{
		button_category_1.SetNonResponse ();
	}
	/// <summary>
	/// The same private handler is passed each time, so the button keeps routing through
	/// on_category_1 and never calls the owner's action directly.
	/// </summary>
	public void SetResponseButtonCategory1 ()
	{
		button_category_1.SetResponse (on_category_1);
	}
	public void SetNonResponseButtonCategory2 ()
	{
		button_category_2.SetNonResponse ();
	}
	public void SetResponseButtonCategory2 ()
	{
		button_category_2.SetResponse (on_category_2);
	}
	public void SetNonResponseButtonSort ()
	{
		button_sort.SetNonResponse ();
	}

	/// <summary>
	/// Item and target buttons are BlinkAlphaButtons and are toggled through SetEnable instead of
	/// SetNonResponse; every call here passes false as the second argument.
	/// </summary>
	public void SetNonResponseButtonItem0 ()
	{
		button_item_0.SetEnable(false, false);
	}
	public void SetResponseButtonItem0 ()
	{
		button_item_0.SetEnable(true, false);
	}
	public void SetNonResponseButtonItem1 ()
	{
		button_item_1.SetEnable(false, false);
	}
	public void SetNonResponseButtonItem2 ()
	{
		button_item_2.SetEnable(false, false);
	}
	public void SetNonResponseButtonItem3 ()
	{
		button_item_3.SetEnable(false, false);
	}
	public void SetNonResponseButtonTarget0 ()
	{
		button_target_0.SetEnable(false, false);
	}
	public void SetResponseButtonTarget0 ()
	{
		button_target_0.SetEnable(true, false);
	}

	/// <summary>
	/// Filters 2, 3 and exit can only be turned off; filter 1 is the only first-filter button with
	/// a handler.
	/// </summary>
	public void SetNonResponseButtonFilter1 ()
	{
		button_filter_1.SetNonResponse ();
	}
	public void SetResponseButtonFilter1 ()
	{
		button_filter_1.SetResponse (on_filter_1);
	}
	public void SetNonResponseButtonFilter2 ()
	{
		button_filter_2.SetNonResponse ();
	}
	public void SetNonResponseButtonFilter3 ()
	{
		button_filter_3.SetNonResponse ();
	}
	public void SetNonResponseButtonFilterExit ()
	{
		button_filter_exit.SetNonResponse ();
	}

	/// <summary>
	/// Second filters 0, 5 and exit have no Response methods here; 0 can only be force-selected.
	/// </summary>
	public void SetNonResponseButtonFilterSecond1 ()
	{
		button_filter_second_1.SetNonResponse ();
	}
	public void SetNonResponseButtonFilterSecond2 ()
	{
		button_filter_second_2.SetNonResponse ();
	}
	public void SetResponseButtonFilterSecond2 ()
	{
		button_filter_second_2.SetResponse (on_filter_second_2);
	}
	public void SetNonResponseButtonFilterSecond3 ()
	{
		button_filter_second_3.SetNonResponse ();
	}
	public void SetNonResponseButtonFilterSecond4 ()
	{
		button_filter_second_4.SetNonResponse ();
	}
	public void SetNonResponseButtonFilterSecondExit ()
	{
		button_filter_second_exit.SetNonResponse ();
	}

	public void SetNonResponseButtonDetails0 ()
	{
		button_details_0.SetNonResponse ();
	}
	public void SetResponseButtonDetails0 ()
	{
		button_details_0.SetResponse (on_details_0);
	}
	public void SetNonResponseButtonDetails1 ()
	{
		button_details_1.SetNonResponse ();
	}
	public void SetNonResponseButtonDetails2 ()
	{
		button_details_2.SetNonResponse ();
	}

	public void SetNonResponseButtonOk ()
	{
		button_ok.SetNonResponse ();
	}
	public void SetResponseButtonOk ()
	{
		button_ok.SetResponse (on_ok);
	}

	/// <summary>
	/// Confirm OK can be re-armed but is never turned off by this class, while cancel can only be
	/// turned off. Result OK relies only on Start and its own handler to stay registered.
	/// </summary>
	public void SetResponseButtonConfirmGradeUpOk ()
	{
		button_confirm_grade_up_ok.SetResponse (on_confirm_grade_up_ok);
	}
	public void SetNonResponseButtonConfirmGradeUpCancel()
	{
		button_confirm_grade_up_cancel.SetNonResponse ();
	}

	// NOTE : 有効色にする
	public void SetDestinationColorCategory1()
	{
		button_category_1.SetDestinationColor();
	}
	public void SetDestinationColorCategory2()
	{
		button_category_2.SetDestinationColor();
	}
	public void SetDestinationColorFilter1()
	{
		button_filter_1.SetDestinationColor();
	}
	public void SetDestinationColorFilterSecond2()
	{
		button_filter_second_2.SetDestinationColor();
	}
	public void SetDestinationColorDetails0()
	{
		button_details_0.SetDestinationColor();
	}
	/// <summary>
	/// Details 1 receives the color but has no handler in this class; it can only be force-selected
	/// or turned off.
	/// </summary>
	public void SetDestinationColorDetails1()
	{
		button_details_1.SetDestinationColor();
	}
	public void SetDestinationColorOk()
	{
		button_ok.SetDestinationColor();
	}
	public void SetDestinationColorConfirmGradeUpOk ()
	{
		button_confirm_grade_up_ok.SetDestinationColor ();
	}
	public void SetDestinationColorResultGradeUpOk ()
	{
		button_result_grade_up_ok.SetDestinationColor ();
	}

	// NOTE : 吹き出しを設定する
	public void SetLineData ( float _x, float _y, float _w, float _h )
	{
		// Places the line box in its parent's local space with z fixed at 0. For example, (100,
		// -50, 300, 120) puts it at (100, -50, 0) with sizeDelta 300 by 120. That equals its width
		// and height only when its anchors meet at one point.
		rect_transform_line.localPosition = new Vector3 ( _x, _y, 0f );
		rect_transform_line.sizeDelta = new Vector2 ( _w, _h );
	}

	// NOTE : 矢印を設定する
	public void SetArrowPosition ( float _x, float _y )
	{
		// z is always reset to 0, like the line box.
		rect_transform_arrow.localPosition = new Vector3 ( _x, _y, 0f );
	}

	// NOTE : テキストを設定する
	public void SetTextTalk ( string _text )
	{
		text_talk_message.text = _text;
	}

	// NOTE : Callback設定	
	public void SetCallbackCategory1 ( Action _callback_category_1 )
	{
		// Each setter replaces the stored action rather than adding to it, and null stops the
		// forwarding.
		callback_category_1 = _callback_category_1;
	}
	public void SetCallbackCategory2 ( Action _callback_category_2 )
	{
		callback_category_2 = _callback_category_2;
	}
	public void SetCallbackTapCollision ( Action _callback_tap_collision )
	{
		callback_tap_collision = _callback_tap_collision;
	}
	public void SetCallbackItem0 ( Action _callback_item_0 )
	{
		callback_item_0 = _callback_item_0;
	}
	public void SetCallbackTarget0 ( Action _callback_target_0 )
	{
		callback_target_0 = _callback_target_0;
	}
	public void SetCallbackFilter1 ( Action _callback_filter_1 )
	{
		callback_filter_1 = _callback_filter_1;
	}
	public void SetCallbackFilterSecond2 ( Action _callback_filter_second_2 )
	{
		callback_filter_second_2 = _callback_filter_second_2;
	}
	public void SetCallbackDetails0 ( Action _callback_details_0 )
	{
		callback_details_0 = _callback_details_0;
	}
	public void SetCallbackOk ( Action _callback_ok )
	{
		callback_ok = _callback_ok;
	}
	public void SetCallbackConfirmGradeUpOk ( Action _callback_confirm_grade_up_ok )
	{
		callback_confirm_grade_up_ok = _callback_confirm_grade_up_ok;
	}
	public void SetCallbackResultGradeUpOk ( Action _callback_result_grade_up_ok )
	{
		callback_result_grade_up_ok = _callback_result_grade_up_ok;
	}

	// NOTE : 次のチュートリアル呼び出し用に強制的に選択状態にする用
	public void SetForceSelectDetails0()
	{
		// These only change the button's state and register no handler. Filter 0 and second filter
		// 0 have no handler anywhere in this class.
		button_details_0.SetForceSelect();
	}
	public void SetForceSelectDetails1()
	{
		button_details_1.SetForceSelect();
	}
	public void SetForceSelectFilter0()
	{
		button_filter_0.SetForceSelect();
	}
	public void SetForceSelectFilterSecond0()
	{
		button_filter_second_0.SetForceSelect();
	}

	// NOTE : 退去ボタンのテキストを設定する
	public void SetTextButtonExit ( string _text )
	{
		text_button_exit.text = _text;
	}

	// NOTE : カテゴリー1ボタンのテキストを設定する
	public void SetTextButtonCategory1 ( string _text )
	{
		text_button_category_1.text = _text;
	}

	// NOTE : カテゴリー2ボタンのテキストを設定する
	public void SetTextButtonCategory2 ( string _text )
	{
		text_button_category_2.text = _text;
	}

	// NOTE : OKボタンのテキストを設定する
	public void SetTextButtonOk ( string _text )
	{
		text_button_ok.text = _text;
	}

	// NOTE : 詳細ボタン0のテキストを設定する
	public void SetTextButtonDetails0 ( string _text )
	{
		text_button_details_0.text = _text;
	}

	// NOTE : カテゴリー2ボタンのイメージカラー設定
	public void SetImageColorButtonCategory2 ( Color _color )
	{
		// Only category 2's image and text can be recolored from outside, through this method and
		// the next.
		image_button_category_2.color = _color;
	}

	// NOTE : カテゴリー2ボタンのテキストカラー設定
	public void SetTextColorButtonCategory2 ( Color _color )
	{
		text_button_category_2.color = _color;
	}

	// NOTE : アイテム0ボタンのテキストカラー設定
	public void SetTextColorItem0 ( Color _color )
	{
		text_button_item_0.color = _color;
	}

	// NOTE : ターゲット0ボタンのテキストカラー設定
	public void SetTextColorTarget0 ( Color _color )
	{
		// The name and rate texts take the same color so the target row recolors as one, matching
		// the Play event set in Start.
		text_button_target_name_0.color = _color;
		text_button_target_fc_0.color = _color;
	}

    // NOTE : 詳細の武器名を設定する
    public void SetTextDetailItemName ( string _name )
    {
        text_details_item_name.text = _name;
    }

	// NOTE: 選択状態を即解除
	private void set_deselect_immediate_item_0()
	{
		// Clears the selection at once on the two blink buttons that Init resets.
		button_item_0.DeselectImmediate();
	}
	private void set_deselect_immediate_target_0()
	{
		button_target_0.DeselectImmediate();
	}

	// NOTE : Callbackコールバック
	private void on_category_1 ()
	{
		if ( callback_category_1 != null )
		{
			callback_category_1();
		}

		// The callback runs first, and then the handler registers itself again. If the callback
		// calls SetNonResponseButtonCategory1, this SetResponse call still follows it.
		button_category_1.SetResponse (on_category_1);
	}
	private void on_category_2 ()
	{
		if ( callback_category_2 != null )
		{
			callback_category_2();
		}

		button_category_2.SetResponse (on_category_2);
	}
	private void on_item_0()
	{
		// Item and target handlers do not call back into their button; their Select event is set
		// once in Start.
		if ( callback_item_0 != null )
		{
			callback_item_0();
		}
	}
	private void on_target_0()
	{
		if ( callback_target_0 != null )
		{
			callback_target_0();
		}
	}
	private void on_filter_1 ()
	{
		if ( callback_filter_1 != null )
		{
			callback_filter_1();
		}

		button_filter_1.SetResponse (on_filter_1);
	}
	private void on_filter_second_2 ()
	{
		if ( callback_filter_second_2 != null )
		{
			callback_filter_second_2();
		}

		button_filter_second_2.SetResponse (on_filter_second_2);
	}
	private void on_tap_collision ()
	{
		if ( callback_tap_collision != null )
		{
			callback_tap_collision();
		}

		// Re-registers itself after the callback, in the same order as the other CommonButton
		// handlers.
		button_tap_collision.SetResponse (on_tap_collision);
	}
	private void on_details_0 ()
	{
		if ( callback_details_0 != null )
		{
			callback_details_0();
		}

		button_details_0.SetResponse (on_details_0);
	}
	private void on_ok ()
	{
		if ( callback_ok != null )
		{
			callback_ok();
		}

		button_ok.SetResponse (on_ok);
	}
	private void on_confirm_grade_up_ok ()
	{
		if ( callback_confirm_grade_up_ok != null )
		{
			callback_confirm_grade_up_ok();
		}

		// Re-registered after the callback, so a callback that hides this modal still leaves its
		// OK button with the handler attached.
		button_confirm_grade_up_ok.SetResponse (on_confirm_grade_up_ok);
	}
	private void on_result_grade_up_ok ()
	{
		if ( callback_result_grade_up_ok != null )
		{
			callback_result_grade_up_ok();
		}

		button_result_grade_up_ok.SetResponse (on_result_grade_up_ok);
	}

	private void init_blink_alpha_animation_line ()
	{
		// The animation is created before the checks below, so a line without a CanvasGroup still
		// leaves a non-null animation that has no params.
		blink_alpha_animation = new BlinkAlphaAnimation(0.5f);

		Transform line_transform = line.GetComponent<Transform> ();
		if ( line_transform == null )
		{
			return;
		}

		CanvasGroup canvas_group = line_transform.GetComponent<CanvasGroup> ();
		if ( canvas_group == null )
		{
			return;
		}
		// Hands the line's CanvasGroup and the two alpha endpoints to the animation as its only
		// param.
		BlinkAlphaAnimationParam<CanvasGroup> module = new BlinkAlphaAnimationParam<CanvasGroup>(canvas_group, START_BLINK_ALPHA, GOAL_BLINK_ALPHA);
		blink_alpha_animation.AddAnimationParam (module);
	}

	public void UpdateBlinkAlphaAnimationLine ()
	{
		// Returns without doing anything if Init has not run yet.
		if ( blink_alpha_animation == null )
		{
			return;
		}

		blink_alpha_animation.UpdateAnimation ();
	}

	public void SetPositionTalkCharacterImage ( int _x ) 
	{
		// Only x changes; the current y and z are kept. A local position of (0, 40, 0) given -200
		// becomes (-200, 40, 0).
		rect_transform_move_node_talk_character_image.localPosition = new Vector3 ( _x, rect_transform_move_node_talk_character_image.localPosition.y, rect_transform_move_node_talk_character_image.localPosition.z );
	}
}
