/*
 * Drives a weapon's form-change, eating and shot animations on a legacy Animation component,
 * loading one clip per motion type asynchronously. Init resets state and requests every clip, and
 * each load callback fills one slot of arms_motions. When the last slot is filled, the component
 * enables itself, marks initDone, snaps to Blade or a reserved form, and fires the init callback.
 * Form changes play the shared Base clip toward a key frame taken from key_frame_list by ARMS_FORM
 * index, and Update stops it there through check_finish and finish_change. Eat and one-shot
 * motions run until their clip ends, then return to a Base pose; shield just-guard timing is
 * measured in real time from the start of a Shield change.
 */
using UnityEngine;
using System.Collections.Generic;
using Geo.Common;

/// <summary>
/// 武器モーション.
/// </summary>
public class ArmsMotion : MonoBehaviour {
	/// <summary>
	/// Resource names for the Base clip, chosen by blade type in set_motions; Short, Long and
	/// Buster share the sword name.
	/// </summary>
	private const string MOT_NAME_BASE_HAMMER = "Pole_Hammer_anim";	/// <summary>ベースモーション名(ハンマー)</summary>
	private const string MOT_NAME_BASE_SPEAR = "Pole_Spear_anim";		/// <summary>ベースモーション名(ランス)</summary>
	private const string MOT_NAME_BASE_SWORD = "Sword_Sword_anim";			/// <summary>ベースモーション名(ソード)</summary>

	/// <summary>
	/// Suffixes appended to the weapon prefix (Sword, Pole or Scythe) in set_motions to build each
	/// clip's resource name under Animation/Arm/.
	/// </summary>
	private const string MOT_NAME_COMMON_CHARGE = "_Eat_Charge";						/// <summary>食事モーション名(チャージ)</summary>
	private const string MOT_NAME_COMMON_CHARGE_LOOP = "_Eat_Charge_Loop";				/// <summary>食事モーション名(チャージループ)</summary>
	private const string MOT_NAME_COMMON_CHARGE_BITE = "_Eat_Attack";					/// <summary>食事モーション名(チャージかぶりつき)</summary>
	private const string MOT_NAME_COMMON_CHARGE_BITE_HIT = "_Eat_Attack_Hit";			/// <summary>食事モーション名(チャージかぶりつき命中)</summary>
	private const string MOT_NAME_COMMON_COMBO_BITE = "_Combo_Eat_Attack";				/// <summary>食事モーション名(コンボかぶりつき)</summary>
	private const string MOT_NAME_COMMON_COMBO_BITE_HIT = "_Combo_Eat_Attack_Hit";		/// <summary>食事モーション名(コンボかぶりつき命中)</summary>
	private const string MOT_NAME_COMMON_ARAGAMI_SHOOT= "_AragamiShoot";				/// <summary>食事モーション名(アラガミバレット)</summary>
	private const string MOT_NAME_COMMON_BLOWBACK_SHOOT = "_BlowBack_Shoot";			/// <summary>食事モーション名(ブロウバック)</summary>

	/// <summary>
	/// Frame values become seconds in convert_frame_to_time, which divides by the Base clip's frame
	/// rate; BLADE_KEY_FRAME is also the Blade entry of key_frame_list.
	/// </summary>
	private const float BLADE_KEY_FRAME = 32.0f;									/// <summary>ブレード形態の終了フレーム</summary>
	private const float GUARD_OPEN_KEY_FRAME = 14.0f;								/// <summary>シールド形態完全変形完了フレーム</summary>

	/// <summary>アニメーション管理タイプ</summary>
	private enum UpdateMode {
		/// <summary>
		/// Selects which finish check Update runs each frame; NoUpdate makes Update do nothing.
		/// </summary>
		BaseMotion,			/// <summary>ベースアニメーション</summary>
		EatMotion,			/// <summary>食事アニメーション</summary>
		ExtraOneShot,		/// <summary>追加工ワンショット</summary>
		NoUpdate,			/// <summary>更新なし</summary>
	}

	/// <summary>形態タイプ</summary>
	public enum ARMS_FORM : int {
		/// <summary>
		/// Values index key_frame_list, so this order must stay aligned with it: Blade 32, Gun 0,
		/// Shield 46, Gimmick_begin 160, Gimmick_end 180, None -1.
		/// </summary>
		Blade = 0,		/// <summary>ブレード状態</summary>
		Gun,			/// <summary>ガン状態</summary>
		Shield,			/// <summary>シールド状態</summary>
		Gimmick_begin,	/// <summary>ギミック_開始</summary>
		Gimmick_end,	/// <summary>ギミック_終了</summary>
		None,			/// <summary>指定なし</summary>

	}

	/// <summary>
	/// 武器モーションタイプ.<br />
	/// ※逆再生タイプもここに記載
	/// </summary>
	private enum ARMS_MOTION_TYPE : int {
		/// <summary>
		/// Values index arms_motions and are also the names under which clips are added to the
		/// Animation component; Invalid must stay last because the array is sized to leave it out.
		/// </summary>
		Base = 0,		/// <summary>ベースモーション</summary>
		Charge,			/// <summary>チャージして食べる</summary>
		ChargeLoop,		/// <summary>チャージ完了待機</summary>
		ChargeBite,		/// <summary>チャージかぶりつき</summary>
		ChargeBiteHit,	/// <summary>チャージかぶりつき命中</summary>
		ComboBite,		/// <summary>コンボかぶりつき</summary>
		ComboBiteHit,	/// <summary>コンボかぶりつき命中</summary>
		AragamiShoot,	/// <summary>アラガミバレット</summary>
        BlowBackShoot,	/// <summary>ブロウバックショット</summary>
        Invalid,		/// <summary>無効</summary>
	}

	/// <summary>形態切替用キーフレームリスト</summary>
	private readonly float[] key_frame_list = new float[] {
			BLADE_KEY_FRAME,
			0.0f,
			46.0f,
			160.0f,
			180.0f,
			-1.0f,
		};

	/// <summary>武器モーションプレイヤー</summary>
	private AnimationState[] arms_motions = new AnimationState[System.Enum.GetValues(typeof(ARMS_MOTION_TYPE)).Length - 1];

	/// <summary>
	/// None means no change is in progress; ChangeForm refuses new requests until finish_change
	/// resets it.
	/// </summary>
	private ARMS_FORM target_form = ARMS_FORM.None;					/// <summary>目標フレーム</summary>
	/// <summary>
	/// Set by select_play_mode; gives the sign of the Base speed and tells check_finish whether to
	/// wait for time to rise above or fall below target_time.
	/// </summary>
	private bool reverse_play = false;								/// <summary>逆再生</summary>
	private UpdateMode update_mode = UpdateMode.NoUpdate;			/// <summary>アニメーション管理タイプ</summary>
	/// <summary>
	/// True only while a Charge motion should be followed by ChargeLoop; finish_eat clears it.
	/// </summary>
	private bool is_charge = false;									/// <summary>チャージ継続</summary>
	/// <summary>
	/// Last motion passed to play_motion; the finish checks read that clip's time through its enum
	/// name.
	/// </summary>
	private ARMS_MOTION_TYPE current_motion_type = ARMS_MOTION_TYPE.Invalid;

	private Animation comp_animation;
	private float target_time = 0.0f;								/// <summary>プレイヤーの目標時間(秒)</summary>
	private System.Action callback_finish_init = null;              /// <summary>初期化が完了したときに呼ばれるコールバック</summary>

	/// <summary>
	/// Holders are kept here so Release can dispose every loaded clip.
	/// </summary>
	private List<ResourceHolder> arms_motion_resources = new List<ResourceHolder>();

	/// <summary>
	/// Set by CancelGuard and reset only when a new Shield change starts, so a cancelled guard
	/// reports GuardLevel.None until then.
	/// </summary>
	private bool is_cancel_guard = false;							/// <summary>ガード状態を解除</summary>
	/// <summary>
	/// Filled by ChangeFormDirectly before loading completes; set_animation then applies the last
	/// reserved form instead of Blade.
	/// </summary>
	private bool is_reserve_change = false;                         /// <summary>持ち手変更予約の状態</summary>
	private ARMS_FORM reserve_form = ARMS_FORM.None;                /// <summary>予約している持ち手タイプ</summary>

	/// <summary>盾の状態別ジャスト入力のジャスト開始時間(秒)</summary>
	private readonly float[] a_just_guard_start_time = new float[] {0f, 0.088f, 0.198f};

	/// <summary>盾の状態別ジャスト入力のジャスト完了時間(秒)</summary>
	private readonly float[] a_just_guard_end_time = new float[] {0.23f, 0.4f, 0.46f};

	/// <summary>盾ジャスト判定開始時間</summary>
	private float guard_start_time = -1f;

	public bool initDone {							/// <summary>初期化が行われたか</summary>
		get;
		private set;
	}

	/// <summary>
	/// True only once every arms_motions slot is non-null.
	/// </summary>
	public bool isCanVisible {						/// <summary>盾を装備して表示できるか</summary>
		get { return check_finish_loading_all_motions(); }
	}

	public ARMS_FORM currentForm {						/// <summary>現在の形態</summary>
		get;
		private set;
	}

	/// <summary>
	/// アニメーション管理.
	/// </summary>
	void Update() {
		// Without loaded clips the component turns itself off; set_animation turns it back on when
		// loading completes.
		if (!initDone) {
			enabled = false;
			return;
		}

		switch (update_mode) {
		case UpdateMode.BaseMotion:
			// 変形の更新
			if (check_finish()) {
				finish_change();
			}
			break;
		case UpdateMode.EatMotion:
			finish_eat();
			break;
		case UpdateMode.ExtraOneShot:
			finish_extra_oneshot();
			break;
		case UpdateMode.NoUpdate:
		default:
			break;
		}
	}

	/// <summary>
	/// 形態変更.
	/// </summary>
	/// <param name="_target">目標形態</param>
	/// <param name="_speed">速度</param>
	public void ChangeForm(ARMS_FORM _target, float _speed) {
		// A request made while another change is running is ignored, so interrupting a change
		// takes ChangeFormDirectly.
		if (!initDone) {
			return;
		}

		// 現在の形態と同じであったら処理を行わない
		if (_target == currentForm) {
			return;
		}

		// 目標形態と同っだったら処理を行わない
		if (_target == target_form) {
			return;
		}

		// 変形中であれば無視
		if (target_form != ARMS_FORM.None) {
			return;
		}

		AnimationState mot_base = arms_motions[(int)ARMS_MOTION_TYPE.Base];

		update_mode = UpdateMode.BaseMotion;
		play_motion(ARMS_MOTION_TYPE.Base);

		target_form = _target;

        // シールド変身中は先読み防御判定を設定
		if (_target == ARMS_FORM.Shield) {
			// Real time rather than scaled game time, so the just-guard window is unaffected by
			// Time.timeScale.
			guard_start_time = Time.realtimeSinceStartup;
			is_cancel_guard = false;
		}

		// Example: at a clip frame rate of 30, a Shield target gives 46 / 30 ≈ 1.53 s, and from
		// Blade (frame 32) Base plays forward to it; a Gun target (frame 0) from Blade plays in
		// reverse.
		target_time = convert_frame_to_time(key_frame_list[(int)_target]);

		select_play_mode( _target );

		// A negative value would invert the direction chosen by select_play_mode, so only the
		// magnitude is used.
		_speed = Mathf.Abs(_speed);	// 0未満はダメ
		if (!reverse_play) {
			mot_base.speed = 1.0f * _speed;
		} else {
			mot_base.speed = -1.0f * _speed;
		}
	}

	/// <summary>
	/// 形態変更の速度を変える.<br />
	/// 盾ボタンを離したときに変更する
	/// </summary>
	/// <param name="_speed">速度</param>
	public void SetChangeFormSpeed(float _speed) {
		if (!initDone) {
			return;
		}
		// Keeps the direction decided by the last ChangeForm and replaces only the magnitude.
		AnimationState mot_base = arms_motions[(int)ARMS_MOTION_TYPE.Base];

		_speed = Mathf.Abs(_speed); // 0未満はダメ
		if (!reverse_play) {
			mot_base.speed = 1.0f * _speed;
		} else {
			mot_base.speed = -1.0f * _speed;
		}
	}

	/// <summary>
	/// 現在の盾防御判定を返す.
	/// </summary>
	/// <returns>現在の盾防御判定</returns>
	/// <param name="_shield_type">盾の防御力タイプ</param>
	public GameParameter.GuardLevel CurrentShieldMotionType(SHIELD_TYPE _shield_type) {
		if (!initDone) {
			return GameParameter.GuardLevel.None;
		}

		// 防御力なし
		if (_shield_type == SHIELD_TYPE.None) {
			return GameParameter.GuardLevel.None;
		}
		// 盾状態へ変形できない場合
		if (target_form != ARMS_FORM.Shield && this.currentForm != ARMS_FORM.Shield) {
			return GameParameter.GuardLevel.None;
		}
		// 形態が指定の盾状態ではない場合
		if (this.currentForm == ARMS_FORM.Shield && target_form != ARMS_FORM.None) {
			return GameParameter.GuardLevel.None;
		}

		// キャンセル
		if (is_cancel_guard) {
			return GameParameter.GuardLevel.None;
		}

		// 経過時間
		float time = Time.realtimeSinceStartup - guard_start_time;

		// ガード開始時間(秒)
		float startTime = a_just_guard_start_time[(int)_shield_type];

		// ジャスト開始終了時間(秒)
		float endTime = a_just_guard_end_time[(int)_shield_type];

		// 開始時間前
		if (time < startTime) {
			// Elapsed time is checked against per-type windows; for a shield type cast to 1 the
			// window is 0.088–0.4 s, so 0.05 s gives None, 0.3 s gives Just, and 0.5 s gives
			// Normal.
			return GameParameter.GuardLevel.None;
		}

		// ジャスト開始～ジャスト終了
		if (time <= endTime) {
			return GameParameter.GuardLevel.Just;
		}

		// 通常盾
		return GameParameter.GuardLevel.Normal;
	}

	/// <summary>
	/// ガードのキャンセル.
	/// </summary>
	public void CancelGuard() {
		is_cancel_guard = true;
	}

	/// <summary>
	/// 形態の即時変更.<br />
	/// 切り替えはブレード形態ベースに行われる
	/// </summary>
	/// <param name="_target">変更先形態</param>
	public void ChangeFormDirectly(ARMS_FORM _target) {
		if (!initDone) {
			// Before the clips are loaded the request is only stored, and a later call overwrites
			// an earlier one.
			is_reserve_change = true;
			reserve_form = _target;
			return;
		}

		// 通常の変形キャンセル処理
		update_mode = UpdateMode.NoUpdate;
		// Plays Base and sets the target so finish_change stops the clip and snaps its time to the
		// target's key frame with no transition; a Gimmick_begin target is recorded as Blade.
		play_motion(ARMS_MOTION_TYPE.Base);
		target_form = _target;

		finish_change();
	}

	/// <summary>
	/// 通常モーション再生.
	/// </summary>
	public void PlayDefaultMotion() {
		if (!initDone) {
			return;
		}

		play_motion(ARMS_MOTION_TYPE.Base);
	}

	/// <summary>
	/// 食事後モーション再生.
	/// </summary>
	/// <param name="_part">食事の部位タイプ</param>
	public void PlayEatMotion(ActionControl.EAT_PART _part) {
		if (!initDone) {
			return;
		}

		update_mode = UpdateMode.EatMotion;
		// Only Charge is followed by ChargeLoop; any part not matched below falls back to playing
		// Base.
		is_charge = _part == ActionControl.EAT_PART.Charge ? true : false;

		ARMS_MOTION_TYPE motion_type = ARMS_MOTION_TYPE.Base;
		switch (_part) {
		case ActionControl.EAT_PART.Charge:
			motion_type = ARMS_MOTION_TYPE.Charge;
			break;
		case ActionControl.EAT_PART.ChargeBite:
			motion_type = ARMS_MOTION_TYPE.ChargeBite;
			break;
		case ActionControl.EAT_PART.ChargeBiteHit:
			motion_type = ARMS_MOTION_TYPE.ChargeBiteHit;
			break;
		case ActionControl.EAT_PART.ComboBite:
			motion_type = ARMS_MOTION_TYPE.ComboBite;
			break;
		case ActionControl.EAT_PART.ComboBiteHit:
			motion_type = ARMS_MOTION_TYPE.ComboBiteHit;
			break;
		}

		play_motion(motion_type);
	}

	/// <summary>
	/// ギミック用アニメーション.<br />
	/// キーフレームを工作して疑似的に表現する
	/// </summary>
	/// <param name="_type">武器種別</param>
	/// <param name="_reverse">逆再生か</param>
	/// <param name="_speed">速度</param>
	public void PlayArmsGimmick(BLADE_TYPE _type, bool _reverse, float _speed) {
		if (!initDone) {
			return;
		}

		switch (_type) {
		case BLADE_TYPE.Hammer:
			{
				// Clearing target_form lets ChangeForm pass its in-progress guard, and setting
				// currentForm to the start form lets select_play_mode compare 160 with 180,
				// forward normally and backward when reversed.
				this.target_form = ARMS_FORM.None;
				ARMS_FORM f_from = _reverse ? ARMS_FORM.Gimmick_end : ARMS_FORM.Gimmick_begin;
				ARMS_FORM f_to = _reverse ? ARMS_FORM.Gimmick_begin : ARMS_FORM.Gimmick_end;
				AnimationState mot_base= arms_motions[(int)ARMS_MOTION_TYPE.Base];
				this.currentForm = f_from;
				mot_base.time = convert_frame_to_time( key_frame_list[(int)currentForm] );

				ChangeForm(f_to, _speed);
			}
			break;
		}
	}

	/// <summary>
	/// アラガミバレットショット再生.
	/// </summary>
	public void PlayAragamiShoot() {
		if (!initDone) {
			return;
		}

		// Unlike the eat motions, this one-shot ends by returning to the current form's pose
		// rather than to Blade.
		update_mode = UpdateMode.ExtraOneShot;
		play_motion(ARMS_MOTION_TYPE.AragamiShoot);
	}

	/// <summary>
	/// ブロウバック(リターンショット)ショット再生.
	/// </summary>
	public void PlayBlowBackShoot() {
		if (!initDone) {
			return;
		}

		update_mode = UpdateMode.ExtraOneShot;
		play_motion(ARMS_MOTION_TYPE.BlowBackShoot);
	}

	/// <summary>
	/// 食事モーションの終了処理
	/// </summary>
	private void finish_eat() {
		// Clips are stored under enum names, so the current type's name finds its state; nothing
		// happens until its time reaches the clip length.
		float mot_time = comp_animation[current_motion_type.ToString()].time;
		float mot_time_length = comp_animation[current_motion_type.ToString()].length;

		if (mot_time < mot_time_length) {
			return;
		}

		AnimationState comp_mot = arms_motions[(int)ARMS_MOTION_TYPE.ChargeLoop];
		// ChargeLoop is never ended here, so it keeps running until another call changes the
		// motion or mode.
		if (current_motion_type.ToString() == comp_mot.name) {
			return;
		}

		// After Charge, the loop starts and is_charge is cleared; after any other eat motion the
		// weapon returns to Base and snaps to Blade.
		if (is_charge) {
			// チャージはループ再生
			update_mode = UpdateMode.EatMotion;
			is_charge = false;
			play_motion(ARMS_MOTION_TYPE.ChargeLoop);
		} else {
			// 完了モーションが終了したらブレード形態へ変更
			update_mode = UpdateMode.NoUpdate;
			is_charge = false;
			play_motion(ARMS_MOTION_TYPE.Base);
			ChangeFormDirectly(ARMS_FORM.Blade);
		}
	}

	/// <summary>
	/// ExtraOneShot管理の終了処理
	/// </summary>
	private void finish_extra_oneshot() {
		float mot_time = comp_animation[current_motion_type.ToString()].time;
		float mot_time_length = comp_animation[current_motion_type.ToString()].length;

		if (mot_time < mot_time_length) {
			return;
		}

		play_motion(ARMS_MOTION_TYPE.Base);
		// Re-snaps Base to the key frame of the form held before the shot; ChangeFormDirectly
		// already sets NoUpdate, and the next line sets it again.
		ChangeFormDirectly(currentForm);

		update_mode = UpdateMode.NoUpdate;
	}

	/// <summary>
	/// 形態切替の終了処理
	/// </summary>
	private void finish_change() {
		AnimationState mot_base = arms_motions[(int)ARMS_MOTION_TYPE.Base];

		// Stopping the clip and then snapping its time to the exact key frame removes any
		// overshoot past target_time from the last frame.
		mot_base.speed = 0;
		update_mode = UpdateMode.NoUpdate;

		// 変形前をターゲットにして変形キャンセルをした場合の処理
		if (target_form == ARMS_FORM.Gimmick_begin) {
			// ギミック変形中を中断してブレードに戻した
			currentForm = ARMS_FORM.Blade;
		} else {
			currentForm = target_form;
		}
		// Uses target_form rather than currentForm, so an interrupted gimmick shows frame 160
		// while currentForm reads Blade.
		mot_base.time = convert_frame_to_time( key_frame_list[(int)target_form] );
		target_form = ARMS_FORM.None;
	}

	/// <summary>
	/// 逆再生の判定.
	/// </summary>
	/// <param name="_target">目的地のキーフレーム指定</param>
	private void select_play_mode(ARMS_FORM _target) {
		float target_key = key_frame_list[(int)_target];
		float current_key = key_frame_list[(int)currentForm];
		// Equal keys play forward.
		reverse_play = target_key < current_key ? true : false;
	}

	/// <summary>
	/// ターゲットフレームに到達しているか.
	/// </summary>
	/// <returns><c>true</c>:到達した<c>false</c>それ以外</returns>
	private bool check_finish() {
		bool ret = false;
		float cur_time = 0;

		// During a change this is Base, since ChangeForm plays Base before setting the target.
		AnimationState comp_mot = arms_motions[(int)current_motion_type];
		cur_time = comp_mot.time;

		// A None target or a negative target time never counts as reached.
		if (target_time < 0 || target_form == ARMS_FORM.None) {
			return ret;
		}

		if (!reverse_play) {
			// The comparisons are strict, so the change finishes on the first frame past the
			// target, and finish_change then pulls the time back onto it.
			ret = cur_time > target_time ? true : false;
		} else {
			ret = cur_time < target_time ? true : false;
		}

		return ret;
	}

	/// <summary>
	/// フレームから時間への変換.
	/// </summary>
	/// <returns>変換された - フレーム.</returns>
	/// <param name="_frame">フレーム.</param>
	private float convert_frame_to_time(float _frame) {
		float time = 0f;
		var mot_base = arms_motions[(int)ARMS_MOTION_TYPE.Base];
		// Needs the Base slot loaded, which is why callers check initDone first; frame 46 at 30
		// fps gives about 1.53 s.
		time = _frame / mot_base.clip.frameRate;

		return time;
	}

	/// <summary>
	/// モーション取得.
	/// </summary>
	/// <param name="_type">取得したいアニメーションの種類</param>
	/// <param name="_mot_name">モーション名</param>
	private AnimationState get_motion(ARMS_MOTION_TYPE _type, string _mot_name) {
		AnimationState mot = null;

		// The lookup uses the resource name, while loaded clips are added under enum names;
		// set_motions ignores the returned state, so slots are filled only by
		// callback_load_arms_motion.
		if (comp_animation[_mot_name] == null) {
			// 居ない場合はロード
			string path = "Animation/Arm/" + _mot_name;
			// The motion type is passed as the kickback id so the callback knows which slot to
			// fill.
			Singleton<ResourceManager>.Instance.LoadResourceAsync<AnimationClip>(path, (int)_type, callback_load_arms_motion, ResourceManager.ResourceLocation.Auto);
		} else {
			// 居たらそれを使う
			mot = comp_animation[_mot_name];
		}

		return mot;
	}

	/// <summary>
	/// アニメーション読み込みコールバック
	/// </summary>
	/// <param name="_load_object">ロードオブジェクト</param>
	/// <param name="_kickback_id">モーションタイプ</param>
	private void callback_load_arms_motion(ResourceHolder _load_object, int _kickback_id) {
		var comp_mot = ResourceHolder.GetResource<AnimationClip>(_load_object);
		// With no clip the slot stays null, so initDone stays false.
		if (comp_mot == null) {
			return;
		}

		// A missing component means the object is being torn down, so the holder is disposed
		// instead of kept.
		if (null == comp_animation) {
			// 破棄中
			_load_object.Dispose();
			return;
		}

		// 忘れずに破棄できるようにキープしておく
		arms_motion_resources.Add(_load_object);

		ARMS_MOTION_TYPE kick_type = (ARMS_MOTION_TYPE)_kickback_id;
		string kickback = kick_type.ToString();
		// Adding the clip under its enum name lets play_motion and the finish checks address it
		// through ToString.
		comp_animation.AddClip(comp_mot, kickback);
		var anim = comp_animation[kickback];
		set_animation(kick_type, anim);
	}

	/// <summary>
	/// アニメーション設定.
	/// </summary>
	/// <param name="_type">モーションタイプ</param>
	/// <param name="_animation_state">アニメーションの状態</param>
	private void set_animation(ARMS_MOTION_TYPE _type, AnimationState _animation_state) {
		arms_motions[(int)_type] = _animation_state;

		bool is_finish = check_finish_loading_all_motions();

		// Only the last clip to arrive passes this check, whatever the load order.
		if (is_finish) {
			enabled = true;
			initDone = true;
			ARMS_FORM next_form = ARMS_FORM.Blade;
			if(is_reserve_change) {
				// 武器持ち手変更の予約がされていたのでロード後に表示する持ち手
				is_reserve_change = false;
				next_form = reserve_form;
			}
			// Runs after initDone is set; before that, ChangeFormDirectly would only store a
			// reservation again.
			ChangeFormDirectly(next_form);	// 最初だけ特別な初期化がないのでこれを使用する

			if (null != callback_finish_init) {
                callback_finish_init();
            }
		}
	}

	/// <summary>
	/// 全モーション読み込み完了チェック.
	/// </summary>
	/// <returns><c>true</c>読み込み完了<c>false</c>読み込んでいない</returns>
	private bool check_finish_loading_all_motions() {
		for (int index = 0; index < arms_motions.Length; index++) {
			if (arms_motions[index] == null) {
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// モーションの再生.
	/// </summary>
	/// <param name="_motion_type">モーション種類</param>
	private void play_motion(ARMS_MOTION_TYPE _motion_type) {
		if (_motion_type == ARMS_MOTION_TYPE.Invalid) {
			return;
		}

		current_motion_type = _motion_type;

		string anim_name = _motion_type.ToString();
		// Base always goes through Play, so its time, which holds the current form's pose, is not
		// rewound here; any other motion already playing restarts from zero.
		if (_motion_type != ARMS_MOTION_TYPE.Base && comp_animation.IsPlaying(anim_name)) {
			// 既にアニメーションが再生されている場合は最初からにする
			comp_animation[anim_name].time = 0.0f;
		} else {
			comp_animation.Play(anim_name);
		}
	}

	/// <summary>
	/// Can be called again: state and slots are cleared, all clips are requested anew, and the
	/// callback fires when the last slot is filled.
	/// </summary>
	public void Init(BLADE_TYPE _type, System.Action _callback) {
		initDone = false;
		callback_finish_init = _callback;

		if (comp_animation == null) {
			comp_animation = gameObject.GetComponentWithAdd<Animation>();
		}

		init_param();
		set_motions(_type);
	}

	/// <summary>
	/// 破棄.
	/// </summary>
	public void Release() {
		// Disposes the held clip resources; arms_motions and initDone are left unchanged.
		foreach (var resource in this.arms_motion_resources) {
			resource.Dispose();
		}
		this.arms_motion_resources.Clear();
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	private void init_param() {
		currentForm = ARMS_FORM.None;
		target_form = ARMS_FORM.None;
		reverse_play = false;
		update_mode = UpdateMode.NoUpdate;
		is_charge = false;
		current_motion_type = ARMS_MOTION_TYPE.Invalid;
		target_time = 0.0f;
		// Emptying the slots keeps check_finish_loading_all_motions false until the new clips
		// arrive.
		System.Array.Clear(arms_motions, 0, arms_motions.Length);
	}

	private void set_motions(BLADE_TYPE _type) {
		// 武器モーションアドレスの選択
		string base_mot = string.Empty;
		string base_anim = string.Empty;
		switch (_type) {
		case BLADE_TYPE.Short:
		case BLADE_TYPE.Long:
		case BLADE_TYPE.Buster:
			base_anim = MOT_NAME_BASE_SWORD;
			base_mot = "Sword";
			break;
		case BLADE_TYPE.Hammer:
			base_anim = MOT_NAME_BASE_HAMMER;
			base_mot = "Pole";
			break;
		case BLADE_TYPE.Spear:
			base_anim = MOT_NAME_BASE_SPEAR;
			base_mot = "Pole";
			break;
		case BLADE_TYPE.Scythe:
			// Scythe gets no Base clip name.
			base_anim = string.Empty;
			base_mot = "Scythe";
			break;
		}

		get_motion(ARMS_MOTION_TYPE.Base, base_anim);
		get_motion(ARMS_MOTION_TYPE.Charge, base_mot + MOT_NAME_COMMON_CHARGE);
		get_motion(ARMS_MOTION_TYPE.ChargeLoop, base_mot + MOT_NAME_COMMON_CHARGE_LOOP);
		get_motion(ARMS_MOTION_TYPE.ChargeBite, base_mot + MOT_NAME_COMMON_CHARGE_BITE);
		get_motion(ARMS_MOTION_TYPE.ChargeBiteHit, base_mot + MOT_NAME_COMMON_CHARGE_BITE_HIT);
		get_motion(ARMS_MOTION_TYPE.ComboBite, base_mot + MOT_NAME_COMMON_COMBO_BITE);
		get_motion(ARMS_MOTION_TYPE.ComboBiteHit, base_mot + MOT_NAME_COMMON_COMBO_BITE_HIT);
		get_motion(ARMS_MOTION_TYPE.AragamiShoot, base_mot + MOT_NAME_COMMON_ARAGAMI_SHOOT);
		// BlowBackShoot uses one fixed name whatever the blade type.
		get_motion(ARMS_MOTION_TYPE.BlowBackShoot, "Gun_BlowBack_Shoot");
	}
}
