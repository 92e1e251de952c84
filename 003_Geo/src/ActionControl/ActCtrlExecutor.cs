/*
 * Routes a player's chosen action to the blade handler or gun handler built for the player's
 * weapon kinds, and wraps an optional abyss drive data object that can stand in for or extend
 * those actions. The constructor picks one blade class and one gun class from the player's types.
 * Later calls dispatch either on an ACTIONS value or on the player's current arms mode.
 * Notifications such as charge cancel, charge finish and rotation requests go to both handlers and
 * then to the abyss drive data when one is set. That data is held only between SetAbyssDrive and
 * RemoveAbyssDrive.
 */
namespace ActionControl {
	/// <summary>
	/// プレイヤーの主要なアクション（動作ボタンによる動き）を
	/// 司るクラス
	/// </summary>
	public class ActCtrlExecutor {

		/// <summary>
		/// Only the blade kinds constructed in the switch below fill this; Scythe and None leave it
		/// null, so most blade calls in this class assume one of the constructed kinds.
		/// </summary>
		readonly ActionBlade action_method_blade; // 具体的な動きを決める武器固有クラスの集合体
		/// <summary>
		/// Every path of the gun switch in the constructor assigns this, with None and unlisted
		/// kinds falling back to the shotgun class, so the gun calls below use it without a null
		/// check.
		/// </summary>
		readonly ActionGun action_method_guns; // 具体的な動きを決める武器固有クラスの集合体
		readonly PlayerController player; // 所有者のプレイヤー
		/// <summary>
		/// Null unless SetAbyssDrive has supplied data, and RemoveAbyssDrive clears it again; the
		/// methods that read it without a null check need data to have been set before they are
		/// called.
		/// </summary>
		AbyssDriveActionData abyss_drive_data;


		public ActCtrlExecutor(ActCtrlInfo _info, ActCtrlInput _input, ActCtrlsManager _manager, PlayerController _player, IArmsController _arms) {
			// Each handler receives the same info, input, manager, player and arms objects that
			// this executor was given.
			switch ( _player.bladeType ) {
				case BLADE_TYPE.Buster:	action_method_blade = new ActionBuster(_info, _input, _manager, _player, _arms);	break;
				case BLADE_TYPE.Hammer:	action_method_blade = new ActionHammer(_info, _input, _manager, _player, _arms);	break;
				case BLADE_TYPE.Long:	action_method_blade = new ActionLong(_info, _input, _manager, _player, _arms);		break;
				case BLADE_TYPE.Short:	action_method_blade = new ActionShort(_info, _input, _manager, _player, _arms);		break;
				case BLADE_TYPE.Scythe:														break;
				case BLADE_TYPE.Spear:	action_method_blade = new ActionSpear(_info, _input, _manager, _player, _arms);		break;
				case BLADE_TYPE.None:														break;
			}
			switch( _player.gunType ) {
				case GUN_TYPE.Sniper:	action_method_guns = new ActionSniper(_info, _input, _manager, _player, _arms);	break;
				case GUN_TYPE.Bluster:	action_method_guns = new ActionBluster(_info, _input, _manager, _player, _arms);	break;
				case GUN_TYPE.Assault:	action_method_guns = new ActionAssault(_info, _input, _manager, _player, _arms);	break;
				case GUN_TYPE.ShotGun:	action_method_guns = new ActionShotGun(_info, _input, _manager, _player, _arms);	break;
				case GUN_TYPE.None:
				default: action_method_guns = new ActionShotGun(_info, _input, _manager, _player, _arms);	break;
			}
			player = _player;
		}


		public bool isSetAbyssDrive {
			get { return ( abyss_drive_data != null ); }
		}

		/// <summary>
		/// プレイヤーの動きを起こす
		/// </summary>
		public void ExecAction(ACTIONS _act, Geo.Common.GameParameter.ArmsModeType _arms) {
			// Actions not listed here do nothing. Blade actions always go to the blade handler and
			// gun actions to the gun handler whatever _arms is; only dodges and weapon changes
			// look at _arms to choose between the two.
			switch( _act ) {
				// [S]武器に共通な動き
				case ACTIONS.COMBO_ATTACK:
				case ACTIONS.DASH_ATTACK:		action_method_blade.ActionCombo();			break;
				case ACTIONS.AIR_COMBO_ATTACK:
				case ACTIONS.AIR_DODGE_KEN:		action_method_blade.ActionAirCombo();		break;
				case ACTIONS.STEP_COMBO_ATTACK:
				case ACTIONS.STEP_DASH_ATTACK:	action_method_blade.ActionStepCombo();		break;
				case ACTIONS.BLADE_UNIQUE:		action_method_blade.ActionBladeUnique();	break;

				// 食事と溜めはそれぞれ対応する関数で処理する
				case ACTIONS.COMBO_EAT:			action_method_blade.ActionComboEat();		break;
				case ACTIONS.CHARGE_EAT:		action_method_blade.ActionChargeEat();		break;
				case ACTIONS.CHARGE_ATTACK:		action_method_blade.ActionChargeAttack();	break;

				case ACTIONS.GROUND_GUARD:
				case ACTIONS.AIR_GUARD:			action_method_blade.ActionGuard();		break;

				// [G]武器に共通な動き
				case ACTIONS.SHOT_NORMAL:
				case ACTIONS.SHOT_AIR_NORMAL:	action_method_guns.ActionShotNormal();	break;
				case ACTIONS.SHOT_ARAGAMI:		action_method_guns.ActionShotAragami();	break;
				case ACTIONS.CHARGE_PASS_SHOT:	action_method_guns.ActionChargePassShot();	break;
				case ACTIONS.GUNS_UNIQUE:		action_method_guns.ActionGunsUnique();	break;
				case ACTIONS.AIM:				action_method_guns.ActionAim();			break;
				case ACTIONS.ZOOM:				action_method_guns.ActionZoom();		break;

				// [S][G]武器に共通な動き
				case ACTIONS.GROUND_DODGE:
				case ACTIONS.AIR_DODGE:
				case ACTIONS.UJCUBE_DODGE:
					// This compares the passed _arms, not player.armsMode, so the caller decides
					// which handler performs the dodge.
					if ( _arms == Geo.Common.GameParameter.ArmsModeType.Blade ) {
						action_method_blade.ActionDodge();
					} else {
						action_method_guns.ActionDodge();
					}
					break;
				case ACTIONS.ARMS_CHANGE:
				case ACTIONS.BLADE_SWITCH:
					if ( _arms == Geo.Common.GameParameter.ArmsModeType.Blade ) {
						action_method_blade.Change();
					} else {
						action_method_guns.Change();
					}
					break;
			}
		}

		/// <summary>
		/// アビスドライブのアクションの実行
		/// </summary>
		public void ExecAbyssDriveAction() {
			// Reads abyss_drive_data directly, so SetAbyssDrive must have been called first.
			abyss_drive_data.ExecRegisteredAction();
		}


		/// <summary>
		/// 武装に従って、分岐判定に使用するデータ値などを更新する
		/// </summary>
		public void UpdateDatasForBranch() {
			// Uses the player's current arms mode; a mode other than Blade or Guns updates
			// nothing.
			switch( player.armsMode ) {
				case Geo.Common.GameParameter.ArmsModeType.Blade:	action_method_blade.DataUpdateForBranch();	break;
				case Geo.Common.GameParameter.ArmsModeType.Guns:	action_method_guns.DataUpdateForBranch();	break;
			}
		}


		/// <summary>
		/// 所有者の情報・状態を初期状態にする
		/// </summary>
		public void InitState() {
			// Only the blade handler is null-checked because the gun handler is always assigned;
			// the abyss data is reset only when set.
			if( action_method_blade != null ) { action_method_blade.InitState(); }
			action_method_guns.InitState();
			if( isSetAbyssDrive ) { abyss_drive_data.InitState(); }
		}

		/// <summary>
		/// プレイヤーのアクションを終了してよい状態かどうかを取得する
		/// </summary>
		public bool GetEnableActionEnd() {
			bool ret = false;
			// Returns false when the arms mode is neither Blade nor Guns.
			switch ( player.armsMode ) {
				case Geo.Common.GameParameter.ArmsModeType.Blade:	ret = action_method_blade.enableActionEnd;	break;
				case Geo.Common.GameParameter.ArmsModeType.Guns:	ret = action_method_guns.enableActionEnd;	break;
			}
			return ret;
		}

		/// <summary>		
		/// アビスドライブが終了できるかどうか
		/// </summary>
		public bool GetEnableAbyssDriveEnd() {
			// With no abyss drive data set, the abyss drive is reported as not ready to end.
			return isSetAbyssDrive ? abyss_drive_data.EnableActionEnd : false;
		}


		/// <summary>
		/// 入力による武装の状態によってホールド時の入力を返す
		/// </summary>
		public ACTIONS SelectHoldAction() {
			ACTIONS act = ACTIONS.NOTHING;
			// Falls back to ACTIONS.NOTHING when the arms mode matches neither case.
			switch( player.armsMode ) {
				case Geo.Common.GameParameter.ArmsModeType.Blade:	act = action_method_blade.HoldSwitch();	break;
				case Geo.Common.GameParameter.ArmsModeType.Guns:	act = action_method_guns.HoldSwitch();	break;
			}
			return act;
		}

		/// <summary>
		/// アビスドライブで登録してある特殊技用のデータをセットする
		/// </summary>
		public void SetAbyssDrive(AbyssDriveActionData _abyss_drive_data){ abyss_drive_data = _abyss_drive_data; }

		/// <summary>
		/// アビスドライブによる再生を行わないようにする
		/// </summary>
		public void RemoveAbyssDrive() {
			abyss_drive_data = null;
		}

		/// <summary>
		/// 設定されたアビスドライブの特殊技データからアクションによってそれが使用されるかどうかを調べる
		/// </summary>
		public bool IsAbyssDrive(ACTIONS _action, int _combo_count) {
			// Without abyss drive data no action is replaced, so this answers false for every
			// action and combo count.
			if ( abyss_drive_data == null ) { return false; }
			bool isChenge = abyss_drive_data.IsAbyssDrive(_action, _combo_count );
			return isChenge;
		}

		/// <summary>
		/// アビスドライブにアクション実行メソッドが存在しているかどうか
		/// </summary>
		public bool ExistsAbyssDriveMethod() {
			if( abyss_drive_data == null ) { return false; }
			else { 	return abyss_drive_data.ExistAbyssDriveMethod(); }
		}



		/// <summary>
		/// アビスドライブデータの状態を初期化
		/// </summary>
		public void InitAbyssDriveState() {
			if ( isSetAbyssDrive ) {
				abyss_drive_data.InitState();
			}
		}



		/// <summary>
		/// アビスドライブのモーションIDを取得する
		/// </summary>
		public int GetAbyssDriveMotionID(ACTIONS _action, int _actions_index) {
			// This getter, the two below it and GetAbyssDriveInputType use abyss_drive_data with
			// no null check, so they need SetAbyssDrive to have supplied data.
			return abyss_drive_data.GetMotionID(_action, _actions_index);
		}

		/// <summary>
		/// アビスドライブのモーションのスピードを取得する
		/// </summary>
		public float GetAbyssDriveMotionSpeed(ACTIONS _action, int _actions_index) {
			return abyss_drive_data.GetMotionSpeed(_action, _actions_index);
		}

		/// <summary>
		/// アビスドライブのモーションのフェードする時間を取得する
		/// </summary>
		public float GetAbyssDriveMotionFadeTime(ACTIONS _action, int _actions_index) {
			return abyss_drive_data.GetMotionFadeTime(_action, _actions_index);
		}

		/// <summary>
		/// アビスドライブの入力タイプを取得する
		/// </summary>
		public AbyssDriveInputType GetAbyssDriveInputType() {
			return abyss_drive_data.InputType;
		}

		/// <summary>
		/// チャージのキャンセル行動を通知
		/// </summary>
		public void SetChargeCancel(bool _bis_cancel) {
			// Both weapon handlers hear the cancel, not only the one for the current arms mode,
			// and the abyss drive data is told after them.
			if( action_method_blade != null ) { action_method_blade.SetChargeCancel(_bis_cancel); }
			action_method_guns.SetChargeCancel(_bis_cancel);
			// アビスドライブに通知する
			if( isSetAbyssDrive ) {
				abyss_drive_data.NotifyCancelCharge();
			}
		}

		/// <summary>
		/// チャージの完遂行動を通知
		/// </summary>
		public void SetChargeFinish(bool _bis_finish) {
			// Same order as SetChargeCancel: blade handler if present, then gun handler, then
			// abyss drive data.
			if( action_method_blade != null ) { action_method_blade.SetChargeFinish(_bis_finish); }
			action_method_guns.SetChargeFinish(_bis_finish);
			// アビスドライブに通知する
			if( isSetAbyssDrive ) {
				abyss_drive_data.NotifyChargeFinish();
			}
		}

		/// <summary>
		/// アビスドライブにホールド終了を通知する
		/// </summary>
		public void NotifyReleaseInputHold() {
			if( isSetAbyssDrive ) {
				abyss_drive_data.NotifyReleaseInputHold();
			}
		}

		/// <summary>
		/// アビスドライブに追撃を通知する
		/// </summary>
		public void NotifyPursuit(int _combo_count) {
			if( isSetAbyssDrive ) {
				abyss_drive_data.NotifyPursuit(_combo_count);
			}
		}

		/// <summary>
		/// The quaternion passes by reference through blade, gun and abyss drive in that order, so
		/// each sees the rotation the previous one left, and the caller gets back the last writer's
		/// value.
		/// </summary>
		public void RequestRotation(ref UnityEngine.Quaternion _q_rot) {
			if( action_method_blade != null ) { action_method_blade.RequestRotation(ref _q_rot); }
			action_method_guns.RequestRotation(ref _q_rot);
			if( isSetAbyssDrive ) {
				abyss_drive_data.RequestRotation(ref _q_rot);
			}
		}


		/// <summary>
		/// 現在のアクションのキャンセル行動がある場合は
		/// 次のアクションによって、キャンセル行動を行う
		/// </summary>
		public void ExecCancelActionAtOverwriteAction(ACTIONS _current_action, ACTIONS _overwrite_action, Geo.Common.GameParameter.ArmsModeType _arms_mode) {

			// Only a current charge action overwritten by something that is not a charge follow-up
			// is cancelled. SetChargeCancel runs before the current action is executed again, so
			// its handler runs with the cancel flag already set.
			bool isCurrAction = ACTIONSComparer.IsChargeAction(_current_action);
			if( !isCurrAction ) { return; } // チャージ行動以外は対象外

			// 上書きするアクションがチャージに続く行動の場合は対象外
			if( ACTIONSComparer.IsChargeNextAction(_overwrite_action) ) { return; }

			// チャージのキャンセル行動
			SetChargeCancel(true);

			// アクションの実行を行う
			ExecAction(_current_action, _arms_mode);
		}
	}
}
