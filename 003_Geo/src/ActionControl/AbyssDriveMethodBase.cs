/*
 * Base class for per-drive update logic. Subclasses implement AbyssDriveUpdate and step a Begin,
 * Loop, End motion sequence by calling separate_motion_shifter, overriding check_finish_loop and
 * separate_motion_shifter_part_begin_replay to decide when stages end. Outside code reports input
 * release, charge cancel, charge finish and pursuit through the Notify methods, which only set
 * flags for the subclass to read. The constructor stores the shared controllers and then calls
 * InitState. Rotation requests are buffered by RequestRotation and consumed once by
 * RotatePlayerCtrl.
 */
using ActionControl;
using UnityEngine;

namespace ActionControl
{
	public abstract class AbyssDriveMethodBase
	{
		public SeparatedMotionsPart			motionPart		{ get; protected set; }
		public bool							enableActionEnd	{ get; protected set; }

		public bool isReleasedHoldInput{
			get{ return is_released_hold_input;	}
		}
		public bool isCanceledCharge{
			get{ return is_cancel_charge;	}
		}
		public bool isChargedFinish{
			get{ return is_charge_finish;	}
		}
		public bool isPursuit{
			get{ return is_pursuit; }
		}
		public int pursuitComboCount{
			get{ return pursuit_combo_count; }
		}

		protected readonly	ActCtrlInfo								actionInfo;
		protected readonly	ActCtrlInput							actionInput;
		protected readonly	ActCtrlsManager							actionController;
		protected readonly	global::PlayerController				playerController;
		protected readonly	global::ArmsController					armsController;
		bool		end_loop_motion		= false;
		bool		is_released_hold_input	= false;
		bool		is_cancel_charge		= false;
		bool		is_charge_finish		= false;
		bool		is_pursuit				= false;
		int			pursuit_combo_count	= 0;
		Quaternion	req_rotate			= new Quaternion();
		bool		bis_req_rotate_dirty	= false;	// bool型ではMemberProperty指定不可能な模様

		public abstract void AbyssDriveUpdate();

		public AbyssDriveMethodBase( ActCtrlInfo _info, ActCtrlInput _input, ActCtrlsManager _action, global::PlayerController _player, global::ArmsController _arms )
		{
			actionInfo		= _info;
			actionInput		= _input;
			actionController	= _action;
			playerController	= _player;
			armsController	= _arms;
			InitState();
		}

		/// <summary>初期化用</summary>
		public virtual void InitState(){
			end_loop_motion	= false;
			motionPart		= SeparatedMotionsPart.Begin;
			is_released_hold_input	= false;
			is_cancel_charge		= false;
			is_charge_finish		= false;
			is_pursuit				= false;
			pursuit_combo_count	= 0;
		}

		/// <summary>入力ホールドを解除しました。</summary>
		public void NotifyReleaseInputHold(){
			is_released_hold_input = true;
		}

		/// <summary>追走モードを開始しました。</summary>
		public void NotifyPursuit( int _combo_count ){
			is_pursuit = true;
			pursuit_combo_count = _combo_count;
		}

		/// <summary>入力ホールド状態にします。</summary>
		protected void activate_input_hold(){
			// ユーザ自身の場合は開始直後のリリースボタン判定による誤解除が発生するため、
			// 直接指示があるとき以外は入力ホールド判定を行わない。
			if (playerController.isOtherPlayerOrApc) {
				is_released_hold_input = false;
			}
		}

		/// <summary>チャージをキャンセルしました。</summary>
		public void NotifyCancelCharge(){
			is_cancel_charge = true;
		}

		/// <summary>チャージを完了しました。</summary>
		public void NotifyChargeFinish(){
			is_charge_finish = true;
		}

		/// <summary>OV1以外はoverrideすることを前提にしています。</summary>
		protected virtual bool check_finish_loop(){
			bool result = false;
			result = true;
			return result;
		}

		/// <summary>固有攻撃技の進行を切り替えるメソッド</summary>
		protected void separate_motion_shifter(){

			switch( motionPart ){
			case SeparatedMotionsPart.Begin:
				enableActionEnd = false;
				// With a motionLength of zero or below the stage stays in Begin, whatever the
				// elapsed time.
				if( actionInfo.passedTime > actionInfo.motionLength
					&& 0 < actionInfo.motionLength
					&& false == separate_motion_shifter_part_begin_replay()
					){
					motionPart = SeparatedMotionsPart.Loop;
					actionController.EnableMotionChange();
				}
				break;

			case SeparatedMotionsPart.Loop:
				// ループの終了判定は固有攻撃技アクション毎に一意で決まるためメソッド化
				end_loop_motion = check_finish_loop();
				if( end_loop_motion ){
					motionPart = SeparatedMotionsPart.End;
					actionController.EnableMotionChange();
				}
				break;

			case SeparatedMotionsPart.End:
				enableActionEnd = true;
				break;

			default:
				break;
			}
		}

		/// <summary>Begin処理を繰り返す場合はtrueを返す</summary>
		protected virtual bool separate_motion_shifter_part_begin_replay(){
			return false;
		}

		#region bool変数はMemberPropertyとして指定できないのでこの形にしています

		/// <summary>自動で向くように回転角度をリクエストする</summary>
		public void RequestRotation( ref Quaternion _q_rot ){
			req_rotate = _q_rot;
			bis_req_rotate_dirty = true;
		}
		bool isRotateRequested{
			set{ bis_req_rotate_dirty = value;		}
			get{ return bis_req_rotate_dirty;		}
		}
		Quaternion reqRotate{
			get{ return req_rotate; }
		}
		#endregion

		/// <summary>
		/// The owned player turns toward its input direction on every call and ignores requests.
		/// Other players turn only while a request is pending, then clear it so each request is
		/// applied once.
		/// </summary>
		protected void RotatePlayerCtrl(){
			// 所有権プレイヤー（Own）の場合
			if( actionController.isOwnPlayer ){
				// 入力方向へ向く
				playerController.LookAtInputDirection();
			}else{
				// 所有権プレイヤー以外（他プレイヤー・AI・ECO）
				// リクエストがあったら回転する
				if( false == isRotateRequested ) return;

				// A property cannot be passed by ref, so the request is copied into a local first.
				Quaternion q_rot = reqRotate;	// 一時変数化
				var component = playerController.GetOperationUnit<global::IOthersPlayerOnly>( global::OperationUnitType.UniqueOperation );
				component.SetRotationDirect( ref q_rot );
				isRotateRequested = false;
			}
		}
	}
}
