/*
 * Drives one animated choice button in the conversation UI, which is found by the 1-based slot
 * number in its object path. The constructor precomputes slide-in and slide-out moves, and
 * SetChoice fills in the text, callback and NPC id and shows the button. ShowChoices and
 * HideChoices start an animation only while the button is visible and idle. The owner must call
 * Update every frame: it polls the controller until the animation ends, then rebinds the button
 * or, after a hide that follows a press, invokes the callback and raises IsEnd.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 会話中の選択肢クラス.
/// </summary>
public class TalkChoice {
	private enum AnimationState {
		None,
		In,
		Out,
	}
	public const int TALK_CHOICES_MAX = 6;	// 選択肢の数

	private const int TALK_MESSAGE_SIZE_W = 600;
	private const int TALK_MESSAGE_SIZE_H = 100;
	private const int TALK_MESSAGE_SIZE_S = 30;
	private const int TALK_MESSAGE_ADD_Y = 200;

	// アニメーション時間.
	private const float ANIMATION_TIME = 0.4f;

	// パス関連
	private const string path_talk_choice = "TalkUI/Choices/TalkChoice_";
	private const string path_text = "/Text";

	// 選択肢の画像データ.
	private GameObject talk_choice;
	// 選択肢の文字.
	private Text text;
	// アニメーションコントローラー.
	private UIAnimationController animation_controller;
	// 始点と終点.
	private Vector3 position_start = new Vector3(300, 460, 0);
	private Vector3 position_goal = new Vector3(-300, 460, 0);

	//最初の座標
	private Vector3 first_position;

	//IN用のアニメーション情報
	private ParamUIAnimation animation_param_in;
	//OUT用のアニメーション情報
	private ParamUIAnimation animation_param_out;

	//アニメーションステート
	private AnimationState animation_state = AnimationState.None;

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public TalkChoice(int _index, float _local_scale) {
		int index = _index + 1;
		// For _index 0 this looks up "TalkUI/Choices/TalkChoice_1", so the slots run from 1 to
		// TALK_CHOICES_MAX.
		talk_choice = UIManager.FindChildObject(path_talk_choice + index);

		// 文字コンポーネントを取得
		var text_obj = UIManager.FindChildObject(path_talk_choice + index + path_text);
		if(text_obj == null) {
			// When the text child is missing, the constructor stops here and leaves the component
			// fields and animation parameters unset.
			return;
		}
		// 文字
		text = text_obj.GetComponent<Text>();
		common_button = talk_choice.GetComponent<CommonButton>();
		animation_controller = talk_choice.GetComponentWithAdd<UIAnimationController>();

		talk_choice.transform.position = Vector3.zero;

		// 画像のアンカーが変更されていた場合の調整
		Vector3 pos_anchor = UIManager.AnchorPosition(AnchorHoriz.Right, AnchorVert.Center);
		// Unlike the animation endpoints below, this resting position has no per-row y offset.
		first_position = (pos_anchor + position_start) * _local_scale;

		talk_choice.transform.localPosition = first_position;

		//	In/Out用アニメーション情報セットアップ
		animation_param_in = new ParamUIAnimation();
		animation_param_in.SetAnimationTime(ANIMATION_TIME);
		Vector2 start_pos = (pos_anchor + position_start) * _local_scale;
		// Each row is 130 units lower than the one before it. With _local_scale 1 and _index 2,
		// the move runs from (anchor.x+300, anchor.y+200) to (anchor.x-300, anchor.y+200).
		start_pos.y = start_pos.y - (130 * _index);
		Vector2 end_pos = (Vector2)((pos_anchor + position_goal) * _local_scale);
		end_pos.y = end_pos.y - (130 * _index);
		animation_param_in.SetTranslateAnimation(start_pos, end_pos, InterpolationType.QUADRATIC_OUT);

		animation_param_out = new ParamUIAnimation();
		animation_param_out.SetAnimationTime(ANIMATION_TIME);
		// The out move is the in move reversed, so hiding slides the choice back to the x it came
		// from.
		start_pos = (Vector2)((pos_anchor + position_goal) * _local_scale);
		start_pos.y = start_pos.y - (130 * _index);
		end_pos = (Vector2)((pos_anchor + position_start) * _local_scale);
		end_pos.y = end_pos.y - (130 * _index);
		animation_param_out.SetTranslateAnimation(start_pos, end_pos, InterpolationType.QUADRATIC_OUT);
	}
	
	/// <summary>
	/// 選択中の = 演出が完了したら選択が確定するか.
	/// </summary>
	public bool IsSelectedChoice { get; private set; }

	/// <summary>
	/// 終了.
	/// </summary>
	public bool IsEnd { get; set; }
	/// <summary>
	/// 初期化.
	/// </summary>
	public void Init() {
		// 選択肢データ.
		ClearChoiceData();
		// 初期位置に戻す.
		talk_choice.transform.localPosition = first_position;
		// ステートをnone.
		animation_state = AnimationState.None;
		// 選択中

		IsSelectedChoice = false;
		// 終了.
		IsEnd = false;
	}


	/// <summary>
	///  選択肢データを消去.
	/// </summary>
	public void ClearChoiceData() {
		npc_id = 0;
		text.text = string.Empty;
		callback = null;
		// Deactivating the object makes ActiveSelf false, so ShowChoices, HideChoices, SetGrayOut
		// and IsAnimation do nothing until SetChoice runs again.
		talk_choice.SetActive(false);
	}
	/// <summary>
	/// トークチョイスの描画.
	/// </summary>
	public bool ActiveSelf() {
		return talk_choice.activeSelf;
	}

	/// <summary>
	/// 選択肢情報を設定.
	/// </summary>
	/// <param name="_text">Text.</param>
	/// <param name="_callback">Callback.</param>
	public void SetChoice(int _npc_id,ChatText _text, int _se_id, CommonButton.CallbackWithInteger _callback) {
		npc_id = _npc_id;
		text.text = SpecialCharConverter.Convert(_text.strText);
		se_id = _se_id;
		callback = _callback;
		// This binds the button to callback_button with the NPC id, or greys it out when _callback
		// is null.
		set_response(npc_id);

		talk_choice.SetActive(true);
	}

	/// <summary>
	/// 選択肢を灰色に.
	/// </summary>
	public void SetGrayOut(){
		// 非表示なら処理しない.
		if (!ActiveSelf()) {
			return;
		}
		// 灰色に変わる.
		common_button.SetDeactive();
		// Callback消去.
		callback = null;
	}

	/// <summary>
	/// 選択肢が操作できるか.
	/// </summary>
	/// <returns><c>true</c>, if anime trasnition was ised, <c>false</c> otherwise.</returns>
	public bool IsAnimation() {
		if (!ActiveSelf()) {
			return false;
		}
		if (animation_state == AnimationState.None) {
			return false;
		}
		// True only while the button is visible and an In or Out animation has not yet been seen
		// to finish by Update.
		return true;
	}

	/// <summary>
	/// 選択肢を表示させる.
	/// </summary>
	public void ShowChoices() {
		if (!ActiveSelf()) {
			return;
		}
		if(animation_state != AnimationState.None) {
			return;
		}

		// Presses are ignored during the slide, and Update restores the response when In finishes.
		common_button.SetNonResponse();
		run_animation(AnimationState.In);
	}

	/// <summary>
	/// 選択肢を非表示にさせる.
	/// </summary>
	public void HideChoices() {
		if(!ActiveSelf()) {
			return;
		}
		if(animation_state != AnimationState.None) {
			return;
		}

		common_button.SetNonResponse();
		run_animation(AnimationState.Out);
	}

	/// <summary>
	/// 非表示終了時.
	/// </summary>
	private void finished_hide() {
		// 選択肢を選んだなら.
		if (IsSelectedChoice) {
			// ボタン処理.
			if(callback != null) {
				// The callback receives the NPC id, not the slot index.
				callback.Invoke(npc_id);
			}
			IsSelectedChoice = false;
			// IsEnd stays true until End or Init resets it, so the owner can poll it.
			IsEnd = true;
		}

		// callback忘れ用.
		set_response(npc_id);
	}
	
	/// <summary>
	/// 選択肢終了.
	/// </summary>
	public void End() {
		ClearChoiceData();
		IsEnd = false;
	}
	public void Update() {
		// 出現演出終了.
		if(animation_state == AnimationState.In
				&& animation_controller.is_end) {
			// After this, state returns to None, so the Out check below cannot fire for the same
			// animation.
			set_response(npc_id);
			animation_state = AnimationState.None;
		}

		// 非表示演出終了.
		if(animation_state == AnimationState.Out
				&& animation_controller.is_end) {
			finished_hide();
			animation_state = AnimationState.None;
		}
	}
	/// <summary>
	/// アニメーションを再生したらここへ.
	/// </summary>
	/// <param name="_animation_state">Animation state.</param>
	private void run_animation(AnimationState _animation_state) {
		switch (_animation_state) {
			// 表示演出
			case AnimationState.In:
				animation_controller.RunAnimation(animation_param_in);
				break;
			// 非表示演出
			case AnimationState.Out:
				animation_controller.RunAnimation(animation_param_out);
				break;
			default:
				break;
		}
		// Passing None starts no animation and only resets the state.
		animation_state = _animation_state;
	}


	private int npc_id;
	private CommonButton common_button;

	// callback用
	private CommonButton.CallbackWithInteger callback;

	// 選択肢ボタンを押した時のSE
	private int se_id;

	/// <summary>
	/// ボタンのコールバックは同じにするので強制的に更新する関数.
	/// </summary>
	public void CallbackForce() {
		// This takes the same path as a real press with the stored NPC id, whether or not the
		// button is currently bound.
		callback_button(npc_id);
	}


	/// <summary>
	/// ボタン押下. ※共通処理.
	/// </summary>
	/// <param name="_index">Index.</param>
	private void callback_button(int _index) {
		// A press during an animation only rebinds the button. Otherwise the press is recorded,
		// and the callback runs later in finished_hide, once HideChoices has played Out.
		if(animation_state != AnimationState.None) {
			set_response(_index);
			return;
		}

		IsSelectedChoice = true;

		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(se_id);
	}

	/// <summary>
	/// レスポンス設定. ※共通処理.
	/// </summary>
	/// <param name="_index">Index.</param>
	private void set_response(int _index) {
        if (callback != null) {
			common_button.SetResponse(callback_button, _index);
        } else {
			common_button.SetDeactive();
        }
	}

	public Vector3 buttonPosition
	{
		get
		{
			if (common_button != null)
			{
				RectTransform rt = common_button.gameObject.GetComponent<RectTransform>();
				// anchoredPosition is a Vector2, so the result has z 0.
				return rt.anchoredPosition;
			}
			return Vector3.zero;
		}
	}
}
