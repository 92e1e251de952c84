/*
 * Declares the player's action control manager as a player operation unit. Read-only flags and
 * values report action state and the current option integer. Input calls take per-frame button
 * events and move directions, and other calls start, stop, seal and release actions.
 * SetActCtrlInfo takes the blade type, gun type, arms controller and puppeteer.
 */
using UnityEngine;

namespace ActionControl
{
	/// <summary>
	/// 全てのアクション情報を保持する構造体
	/// </summary>
	public interface IActCtrlsManager : IPlayerOperationUnit
	{
		bool isActionRunning {
			get;
		}

		bool isShootableGunsUnique {
			get;
		}

		bool isBlowbackShot {
			get;
		}

		bool isValid {
			get;
		}

		bool isJumpWithNoActions {
			get;
		}

		bool isCurrentChangeAction {
			get;
		}

		int currentOptionalInteger {
			get;
		}

		ActCtrlInfo Info {
			get;
		}

		void SetDirectionPlayerMove( MOVE_DIRECTION _new_direction );

		void EnableAerialAction();

		void EnableBranch();

		void DisableBranch();

		void ActionSelector( ACTIONS _action );
		/// <summary>
		/// Same selection as ActionSelector, but it also carries a combo count, the
		/// _optinal_integer value and an abyss-drive flag.
		/// </summary>
		void ActionSelectorOther( ACTIONS _action, int _combo_count, int _optinal_integer, bool _is_abyss_drive );

		void SetActCtrlInfo( BLADE_TYPE _blade_type, GUN_TYPE _gun_type, IArmsController _arms_controller, IPuppeteer _puppeteer );

		void SetAbyssDrive( AbyssDriveActionData _abyss_drive_data );
		void ReleaseAbyssDrive();
		bool IsCurrentAbyssDrive();

		/// <summary>
		/// Takes the ButtonEventState of one action button for this frame, together with the
		/// _is_input_neutral flag.
		/// </summary>
		void UpdateAction( ButtonEventState _button_state, ActionButtons.ACTION_BUTTONS _button, bool _is_input_neutral );
		void ReserveExtraBranch( ACTIONS _extra_branch );

		void UpdateAction_OtherPart();
		/// <summary>
		/// The rotation is passed by ref, so the implementation may rewrite the caller's
		/// quaternion.
		/// </summary>
		void RequestRotation_OtherPart( ref Quaternion _q_rot, float _rot_degree_y_pkt );
		void ApplyRotateY_OtherPart();
		void SetMoveDirectionOtherPart( MOVE_DIRECTION _move_dir );
		void SetStickDirectionOtherPart( float _angle );

		void StopActionForDamage();
		void StopAction();

		void EnableMotionChange();
		void ResetActionState();
		bool NotifySuccessEatAction();
		Geo.Common.GameParameter.GuardLevel CurrentGuardState();
		void NotifySuccessGuardAction( Geo.Common.GameParameter.DamageLevel _damage_level );
		float GetCurrentBranchTiming();
		void ReleaseAllSealedActions();
		void ReleaseSealedAction( ACTIONS _action );
		void SealAction( ACTIONS _action );
		bool CheckCanSetInput( float _passed_time, ACTIONS _action );

        bool IsEnableMove();
    }
}
