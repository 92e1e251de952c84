/*
 * Drives the player's hit reaction and death animation as a small state machine held in
 * damage_state. PlayDamageEventMotion routes each incoming hit by guard level. Unguarded hits go
 * through start_damage_motion, which cancels field actions, loop events and link aid before
 * StartDamage picks a motion, voice and sound for the damage level. Guarded hits play a guard
 * reaction and effect instead. SetReferences and LoadResources must run first; then
 * UpdateDamageManager is called each frame, waits until the current motion has run its length, and
 * either returns control or, if the controller reports death, moves into the death loop, which
 * ends only after RecoverFromDeadState.
 */
using UnityEngine;
using ActionControl;
using Geo.Common;
using Geo.Common.GameParameter;

public class DamageManager : IDamageManager, IPlayerOperationUnit
{
	/// <summary>
	/// Only the controller and its transform are stored here; every other unit field stays null
	/// until SetReferences runs.
	/// </summary>
	public DamageManager(PlayerController _player_controller)
	{
		player_controller = _player_controller;
		player_transform = player_controller.transform;
	}

	/// <summary>
	/// Death is the falling stage and DeathLoop the held corpse pose; isDead treats both as dead,
	/// while isDamaged is true only for Damaged.
	/// </summary>
	public enum DamageState
	{
		Damaged,
		Death,
		DeathLoop,
		Recover,
		None,
	}

	#region IPlayerOperationUnit

	public OperationUnitType OperationUnitType
	{
		get
		{
			return OperationUnitType.DamageManager;
		}
	}

	public bool IsPublic
	{
		get
		{
			return true;
		}
	}

	/// <summary>
	/// Fetches sibling units from the controller. It must run before LoadResources,
	/// UpdateDamageManager or any damage call, because those use these fields and only puppeteer is
	/// ever null-checked.
	/// </summary>
	public void SetReferences()
	{
		puppeteer = player_controller.GetOperationUnit<IPuppeteer>(OperationUnitType.Puppeteer);
		act_ctrls_manager = player_controller.GetOperationUnit<IActCtrlsManager>(OperationUnitType.ActCtrlsManager);
		arms_controller = player_controller.GetOperationUnit<IArmsController>(OperationUnitType.ArmsController);
		player_field_action = player_controller.GetOperationUnit<IPlayerFieldAction>(OperationUnitType.PlayerFieldAction);
		link_aid_controller = player_controller.GetOperationUnit<ILinkAidController>(OperationUnitType.LinkAidController);
		loop_motion_event = player_controller.GetOperationUnit<IPlayerLoopMotionEventController>(OperationUnitType.LoopMotionEvent);
		player_move = player_controller.GetOperationUnit<IPlayerMove>(OperationUnitType.PlayerMove);
	}

	#endregion
	#region IDamageManager
 
	public GameParameter.DamageLevel damageLevel {
		get;
		private set;
	}

	public bool isDamaged
	{
		get
		{
			return (damage_state == DamageState.Damaged);
		}
	}

	public bool isDead
	{
		get
		{
			return (damage_state == DamageState.Death || damage_state == DamageState.DeathLoop);
		}
	}

	/// <summary>
	/// True only while a hit reaction plays on the ground with the controller alive and no loop
	/// motion event running; for example, a blown-off player who is still Aerial cannot receive a
	/// body until landing.
	/// </summary>
	public bool canReceiveBody
	{
		get
		{
			return
				(
					isDamaged
					&& !player_controller.IsDead
					&& player_controller.LocationState == PlayerLocationState.Grounded
					&& !loop_motion_event.isRunLoopEvent
				)
			;
		}
	}

	public void LoadResources()
	{
		// UpdateDamageManager and StartDamage both do nothing until the puppeteer reports these
		// resources as loaded.
		AnimationIDandNamesPair id_names_pairs = motion_names_damage.GetAnimatonIDsAndNames();
		puppeteer.LoadAnimationResources(
			id_names_pairs.IDs,
			id_names_pairs.GetNamesPairs(),
			"Animation/Pc/"
		);
	}

	public void UpdateDamageManager()
	{
		if (puppeteer.finishLoadingResoueces == false)
		{
			return;
		}

		// Death and DeathLoop share update_death, which tells the two apart itself; None and any
		// other state do nothing.
		switch (damage_state)
		{
			case DamageState.Damaged:
				update_damage();
				break;
			case DamageState.Death:
				update_death();
				break;
			case DamageState.DeathLoop:
				update_death();
				break;
			case DamageState.None:
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// ダメージ処理を開始
	/// </summary>
	public void StartDamage(DamageLevel _level, Vector3 _direction)
	{
		if (null == puppeteer)
		{
			return;
		}
		if (puppeteer.finishLoadingResoueces == false)
		{
			return;
		}

		if (isDead)
		{
			return;
		}

		// Stored so IsCurrentEnableDamage can reject further hits while this reaction plays. Only
		// the four damaging levels set it true, so a _Nodamage reaction can still be interrupted.
		is_current_invincible_damage = check_invincible_damage(_level);

		// 空中でのダメージは特殊処理
		bool check_air_hit = ((player_controller.LocationState == PlayerLocationState.Aerial) || (player_controller.LocationState == PlayerLocationState.Hanging));
		// Airborne or hanging hits always become an ultra-heavy blow-off but keep whether they
		// deal damage: Light becomes UltraHeavy, while Light_Nodamage, and also None, become
		// UltraHeavy_Nodamage.
		if (check_air_hit)
		{
			// 空中ダメージは特殊処理
			if (is_current_invincible_damage)
			{
				_level = DamageLevel.UltraHeavy;
			}
			else
			{
				_level = DamageLevel.UltraHeavy_Nodamage;
			}

			// 当たった方向が不明の場合は自分の後ろ方向にする
			if (_direction == Vector3.zero)
			{
				// The player's backward vector is what BlownOffPlayer receives below.
				// startup_damage negates only its own copy, so the facing it sets is the current
				// forward.
				_direction = (-1f * player_transform.forward);
			}
		}
		// Must come before the motion switch: it stops actions, disables movement and control, and
		// sets the Damaged state and level that update_damage and canReceiveBody read.
		startup_damage(_level, _direction);

		// どのダメージを受けたかでモーションを変える
		switch(_level)
		{
			case DamageLevel.Light:
			case DamageLevel.Light_Nodamage:
				set_motion(motion_names_damage[MotionNamesUtility.DamageMotionType.Light], MOTION_SPEED, false);
				player_controller.PlaySystemVoice(SystemVoiceId.Damege_Light);
				if (player_controller.isPlaySe)
				{
					PlayerCommonSEList.PlaySE(PlayerCommonSEType.DAMAGE_LIGHT_AND_MIDIUM, player_transform.position);
				}
				break;
			case DamageLevel.Midium:
			case DamageLevel.Midium_Nodamage:
				set_motion(motion_names_damage[MotionNamesUtility.DamageMotionType.Midium], MOTION_SPEED, false);
				player_controller.PlaySystemVoice(SystemVoiceId.Damege_Midium);
				if (player_controller.isPlaySe)
				{
					PlayerCommonSEList.PlaySE(PlayerCommonSEType.DAMAGE_LIGHT_AND_MIDIUM, player_transform.position);
				}
				break;
			case DamageLevel.Heavy:
			case DamageLevel.Heavy_Nodamage:
				set_motion(motion_names_damage[MotionNamesUtility.DamageMotionType.Heavy], MOTION_SPEED, false);
				player_controller.PlaySystemVoice(SystemVoiceId.Damege_Heavy);
				if (player_controller.isPlaySe)
				{
					PlayerCommonSEList.PlaySE(PlayerCommonSEType.DAMAGE_HEAVY, player_transform.position);
				}
				break;
			case DamageLevel.UltraHeavy:
			case DamageLevel.UltraHeavy_Nodamage:
				set_motion(motion_names_damage[MotionNamesUtility.DamageMotionType.UltraHeavyAir], MOTION_SPEED, false);
				// The landing motion waits here; update_damage cross-fades it in once the player
				// is Grounded again.
				next_motion_id = motion_names_damage[MotionNamesUtility.DamageMotionType.UltraHeavyLanding];

				float height = 200f;
				float gravity = -5883.9897f;
				float power_rate = 1f;
				// The launch speed comes from GravityCalculation with the fixed height and
				// gravity; a power_rate of 1 leaves it unscaled.
				float initial_velocity = GravityCalculation.CalcInitialVelocity(height, gravity);
				player_controller.BlownOffPlayer(initial_velocity * power_rate, _direction);
				player_controller.PlaySystemVoice(SystemVoiceId.Damege_UltraHeavy);
				if (player_controller.isPlaySe)
				{
					PlayerCommonSEList.PlaySE(PlayerCommonSEType.DAMAGE_ULTRA_HEAVY, player_transform.position);
				}
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// 無敵ダメージのチェック
	/// </summary>
	private bool check_invincible_damage(DamageLevel _level)
	{
		// Returns true for the four damaging levels and false for the _Nodamage levels, None and
		// Count; any other value also falls through to false.
		bool ret = false;
		switch(_level)
		{
			case DamageLevel.Light:
			case DamageLevel.Midium:
			case DamageLevel.Heavy:
			case DamageLevel.UltraHeavy:
				{
					ret = true;
					break;
				}
			case DamageLevel.Light_Nodamage:
			case DamageLevel.Midium_Nodamage:
			case DamageLevel.Heavy_Nodamage:
			case DamageLevel.UltraHeavy_Nodamage:
				{
					ret = false;
					break;
				}
			case DamageLevel.None:
			case DamageLevel.Count:
				{
					ret = false;
					break;
				}
		}

		return ret;
	}

	// 現在発生している被ダメージを考慮して有効なダメージかを判定する
	public bool IsCurrentEnableDamage()
	{
		// 死亡中または死体状態である
		if (isDead)
		{
			return false;
		}

		// 既にダメージを受けている状態
		if (isDamaged && is_current_invincible_damage)
		{
			return false;
		}

		// Reached while idle, or during a reaction from a _Nodamage hit, so a new hit is accepted
		// in both cases.
		return true;
	}

	/// <summary>
	/// 死亡処理の開始
	/// </summary>
	public void StartDead(bool _force_dead_loop)
	{
		if (null == puppeteer)
		{
			return;
		}

		// Starts only from the idle state; a running hit reaction or death sequence is left to
		// finish.
		if (isDamaged || isDead)
		{
			return;
		}

		if (player_controller.IsDead == false)
		{
			return;
		}

		// Level None still runs the full cancel path. StartDamage then sets state Damaged without
		// choosing a motion, unless the player is aerial or hanging, where None becomes
		// UltraHeavy_Nodamage and the body is blown off first. update_damage later finds the
		// controller dead and starts the death motion.
		start_damage_motion(DamageLevel.None, Vector3.zero);

		// A forced loop skips the falling motion and goes straight to the held pose, overwriting
		// the Damaged state just set.
		if (_force_dead_loop)
		{
			player_controller.CancelAim();

			int id = motion_names_damage[MotionNamesUtility.DamageMotionType.DeathLoop];
			puppeteer.SetDefaultAnimationID(id);
			set_motion(id, MOTION_SPEED, false);
			damage_state = DamageState.DeathLoop;
		}
	}

	/// <summary>
	/// ダメージ処理の起動
	/// </summary>
	private void startup_damage(DamageLevel _level, Vector3 _direction)
	{
		// The current action is stopped before movement and control are disabled; both stay
		// disabled until finish_action.
		act_ctrls_manager.StopActionForDamage();

		player_controller.SwitchEnableMove(false);

		damage_state = DamageState.Damaged;
		damageLevel = _level;


		// NOTICE:プレイヤーモデルの向きが逆なので対応
		if (_direction != Vector3.zero)
		{
			// Only the local copy is negated, so the caller's vector used for the blow-off is
			// unchanged. A zero vector is skipped because LookRotation needs a non-zero direction.
			_direction = _direction * -1f;
			player_move.ForceOverWriteRotation(Quaternion.LookRotation(_direction));
		}

		player_controller.SwitchEnableControl(false);
	}

	/// <summary>
	/// ダメージ処理終了
	/// </summary>
	private void finish_action()
	{
		// State is cleared first, so isDamaged and isDead are already false when control is handed
		// back.
		init_state();

		if (player_controller.isActiveBlownOff)
		{
			player_controller.FinishBlownOffMove();
		}

		// While a loop motion event runs, movement and control stay disabled here and the motion
		// is not reset.
		if (loop_motion_event.isRunLoopEvent == false)
		{
			player_controller.SwitchEnableMove(true);
			player_controller.ResetMotion(FADE_TIME);
			player_controller.SwitchEnableControl(true);
		}
	}

	/// <summary>
	/// ステータスを初期化する
	/// </summary>
	private void init_state()
	{
		// Resets the fields the damage and death updates read; current_motion_id and
		// is_current_invincible_damage keep their values.
		damage_state	= DamageState.None;
		is_recovered	= false;
		is_finish_dead	= false;
		finish_time		= 0.0f;
		next_motion_id	= 0;

		damageLevel = DamageLevel.None;
	}

	public void InitState()
	{
		init_state();
	}

	/// <summary>
	/// ダメージ時の更新処理
	/// </summary>
	private void update_damage()
	{
		// ダメージ時にモーションの変更がある場合に飛ぶ
		if (next_motion_id != 0)
		{
			// Only ultra-heavy blow-offs set a pending motion. The air motion keeps playing until
			// the player is Grounded; then the landing motion is cross-faded in, the blow-off move
			// ends, and later frames time the landing motion instead.
			bool check_landing = (player_controller.LocationState == PlayerLocationState.Grounded);
			if (check_landing)
			{
				set_motion(next_motion_id, MOTION_SPEED, true);
				player_controller.FinishBlownOffMove();
				next_motion_id = 0;
				return;
			}
		}

		// モーション再生中の時は何もしない
		if (puppeteer.IsPlaying(current_motion_id))
		{
			// finish_time is the motion length taken in set_motion. The reaction ends once the
			// motion stops playing or its elapsed time reaches that length; for a 1.2 s motion
			// this keeps returning until GetPassedTime reaches 1.2.
			if (puppeteer.GetPassedTime() < finish_time)
			{
				return;
			}
		}

		// 死体チェック
		if (dead_chek())
		{
			damage_state = DamageState.Death;
		}

		// The death loop becomes the default animation and death-begin is cross-faded in;
		// update_death switches to DeathLoop once it sees that loop playing.
		if (isDead)
		{
			player_controller.CancelAim();
			loop_motion_event.CancelReserve();
			puppeteer.SetDefaultAnimationID(motion_names_damage[MotionNamesUtility.DamageMotionType.DeathLoop]);
			set_motion(motion_names_damage[MotionNamesUtility.DamageMotionType.DeathBegin], MOTION_SPEED, true);
			if (player_controller.isPlaySe)
			{
				PlayerCommonSEList.PlaySE(PlayerCommonSEType.DAMAGE_DOWN, player_transform.position);
			}
		}
		else
		{
			finish_action();
		}
	}

	/// <summary>
	/// 死亡時の更新処理
	/// </summary>
	private void update_death()
	{
		// Death lasts until the loop motion is seen playing, then becomes DeathLoop.
		if (damage_state == DamageState.Death)
		{
			int motion_id_loop = motion_names_damage[MotionNamesUtility.DamageMotionType.DeathLoop];

			if (puppeteer.IsPlaying(motion_id_loop))
			{
				damage_state = DamageState.DeathLoop;
			}
		}

		// Replays the loop if another motion replaced it. is_finish_dead stops this once recovery
		// has begun, so the recover motion is not overridden.
		if (is_finish_dead == false && damage_state == DamageState.DeathLoop)
		{
			int id = motion_names_damage[MotionNamesUtility.DamageMotionType.DeathLoop];
			if (puppeteer.IsPlaying(id) == false)
			{
				puppeteer.SetDefaultAnimationID(id);
				set_motion(id, MOTION_SPEED, false);
			}
		}

		// 復帰チェック
		if (is_recovered)
		{
			// RecoverFromDeadState only sets is_recovered; it is consumed here once to start the
			// recover motion and mark the death as finishing.
			set_motion(motion_names_damage[MotionNamesUtility.DamageMotionType.Recover], MOTION_SPEED, true);
			is_recovered = false;
			is_finish_dead = true;
		}

		// finish_action waits until the puppeteer reports the animation finished after recovery
		// began.
		if (puppeteer.IsFinishAnimation)
		{
			if (is_finish_dead)
			{
				finish_action();
			}
		}
	}

	/// <summary>
	/// 死体チェック
	/// </summary>
	private bool dead_chek()
	{
		return player_controller.IsDead;
	}

	/// <summary>
	/// 死亡状態から復活させる
	/// </summary>
	public void RecoverFromDeadState()
	{
		// Outside Death and DeathLoop the request is dropped; for example, a recovery sent while
		// still Damaged, before update_damage enters death, is lost.
		if (true == isDead)
		{
			is_recovered = true;
		}
	}

	/// <summary>
	/// ダメージ用のモーションセット
	/// </summary>
	private void set_motion(int _motion_id, float _mot_speed, bool _cross_fade)
	{
		if (_cross_fade)
		{
			puppeteer.PlayAnimationCrossFade(_motion_id, _mot_speed, FADE_TIME);
		}
		else
		{
			puppeteer.PlayAnimation(_motion_id, _mot_speed);
		}

		// The stored length is the threshold update_damage compares against the elapsed time, and
		// current_motion_id is the motion it checks is playing.
		finish_time = puppeteer.GetAnimationLength(_motion_id);
		current_motion_id = _motion_id;
	}

	/// <summary>
	/// ダメージイベントモーションの再生制御
	/// </summary>
	public void PlayDamageEventMotion(DamageLevel _damage_level, GuardLevel _guard_level, Vector3 _direction)
	{
		// プレイヤーモデルデータロード前はモーションを再生しない
		if (false == player_controller.hasModelData)
		{
			return;
		}

		// With guard level Nothing, a hit reaction plays except for None, which does nothing, and
		// Total, which plays the super-armor effect. Normal and Just turn the player and play the
		// guard effect with a voice. Super plays only the just-guard effect.
		switch (_guard_level)
		{
			case GuardLevel.Nothing:
				switch (_damage_level)
				{
					case DamageLevel.None:
						// ガード不可＆ダメージなしなら何もしない
						break;
					case DamageLevel.Total:
						// 見切り回避
						play_guard_effect(false, true, false);
						break;
					default:
						start_damage_motion(_damage_level, _direction);
						break;
				}
				break;
			case GuardLevel.Normal:
			case GuardLevel.Just:
				bool is_just_guard = false;
				if (_guard_level == GuardLevel.Just)
				{
					is_just_guard = true;
				}
				start_guard_motion(_damage_level, _direction);
				play_guard_effect(is_just_guard, false, true);
				break;
			case GuardLevel.Super:
				play_guard_effect(true, false, false);
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// ダメージ用モーションの再生制御
	/// </summary>
	private void start_damage_motion(DamageLevel _level, Vector3 _direction)
	{
		// Only for the locally owned player: if an action change is under way, a pause action is
		// reserved and, when the skill panel exists, its change animation is cancelled.
		if (player_controller.isOwnPlayer == true)
		{
			if (true == act_ctrls_manager.isCurrentChangeAction)
			{
				player_controller.ReserveSendPlayerAction(ACTIONS.ACT_PAUSE, 0);
				if (SingletonMonoBehaviour<UIBtlSkillPanels>.IsEntity) {
					SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.CancelChangePanelAnimation();
				};
			}
		}

		// Field motions, loop events and link aid are all cleared before StartDamage picks the
		// reaction motion.
		player_field_action.CancelMotion();

		loop_motion_event.Cancel();

		link_aid_controller.LinkAidEndForDamage();

		// アサルトで与えられている撃つ状態をキャンセルし、 重撃 / 衝撃の場合、表示モデルごと倒れ状態にしたうえで（プレイヤーモデル上で）アクションしてもらう仕様
		switch (_level)
		{
			case DamageLevel.Heavy:
			case DamageLevel.UltraHeavy:
			case DamageLevel.Heavy_Nodamage:
			case DamageLevel.UltraHeavy_Nodamage:
				player_controller.CancelAim();
				break;
		}
		// StartDamage can return early, for example when resources are not loaded or the player is
		// already dead, but the weapon form below still changes.
		StartDamage(_level, _direction);

		// NOTICE:ダメージ時に持っていた武器を攻撃の形にする
		if (player_controller.armsMode == ArmsModeType.Blade)
		{
			arms_controller.ChangeArmsFormDirectly(ArmsMotion.ARMS_FORM.Blade);
		}
		else
		{
			arms_controller.ChangeArmsFormDirectly(ArmsMotion.ARMS_FORM.Gun);
		}
	}

	/// <summary>
	/// ガード用モーションの再生制御
	/// </summary>
	private void start_guard_motion(DamageLevel _damage_level, Vector3 _direction)
	{
		// NOTICE:HitCheckクラスでもにたような処理をしているので統合したほうがいい
		// 方向情報があるなら回転させておく
		// NOTICE:プレイヤーモデルの向きが逆なので対応
		if (_direction != Vector3.zero)
		{
			// This sets the transform rotation directly, unlike startup_damage, which goes through
			// player_move.
			_direction = _direction * -1f;
			player_transform.rotation = Quaternion.LookRotation(_direction);
		}

		// モーション
		act_ctrls_manager.NotifySuccessGuardAction(_damage_level);
	}

	/// <summary>
	/// ガード時のエフェクトを再生する
	/// </summary>
	private void play_guard_effect(bool _is_just_guard, bool _is_super_armor, bool _is_play_voice)
	{
		// Each branch sets both an effect name and the same sound id, so only the effect name
		// varies between guard kinds.
		string 	effect_name	= string.Empty;
		int		se_id		= 0;

		if (_is_just_guard)
		{
			effect_name = "ef_c_justguard";
			se_id = 10032;
		}
		else
		if (_is_super_armor)
		{	// 見切り回避
			effect_name = "ef_c_superarmor";
			se_id = 10032;
		}
		else
		{
			effect_name = "ef_c_guard";
			se_id = 10032;
		}

		// The offset is 50 units along the player's local forward axis. The effect takes it
		// relative to the player transform, and the sound position rotates it and adds the
		// position; a player at the origin facing world +X gives (50, 0, 0).
		Vector3 se_pos = new Vector3(0f, 0f, 50f);

		if (false == string.IsNullOrEmpty(effect_name))
		{
			int efcs = SingletonDeletableMonoBehaviour<EffectManager>.Instance.GenerateEffect(
				new EffectManager.GenerateEffectParam(
					player_controller.FieldObjectId,
					effect_name,
					player_controller.transform,
					se_pos
				)
			);
			SingletonDeletableMonoBehaviour<EffectManager>.Instance.Play(efcs);
		}

		if (0 != se_id)
		{
			Vector3 se_pos_all = player_controller.transform.position + (player_controller.transform.rotation * se_pos);

			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(se_id, 0, false, se_pos_all);
		}

		if (_is_play_voice)
		{
			player_controller.PlaySystemVoice(SystemVoiceId.GuardSuccess);
		}
	}

	#endregion
	#region DamageManager
	/// <summary>
	/// Used both for the cross-fades in set_motion and for ResetMotion in finish_action.
	/// </summary>
	const float FADE_TIME = 0.2f;
	const float MOTION_SPEED = 1.0f;

	#region parent

	PlayerController player_controller;
	IPuppeteer puppeteer;
	Transform player_transform;
	IActCtrlsManager act_ctrls_manager;
	IArmsController arms_controller;
	IPlayerFieldAction player_field_action;
	ILinkAidController link_aid_controller;
	IPlayerLoopMotionEventController loop_motion_event;
	IPlayerMove player_move;
	#endregion

	MotionNamesDamage motion_names_damage = new MotionNamesDamage();

	DamageState damage_state = DamageState.None;

	float finish_time;

	/// <summary>
	/// A value of 0 means no landing motion is pending.
	/// </summary>
	int next_motion_id;
	int current_motion_id;

	/// <summary>
	/// StartDamage reassigns this on every hit that gets past its early returns, before
	/// IsCurrentEnableDamage can read it together with isDamaged.
	/// </summary>
	bool is_current_invincible_damage = true;
	bool is_recovered;
	bool is_finish_dead;

	#endregion
}
