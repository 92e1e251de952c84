/*
 * Returns the time in seconds at which an action may branch, converting a frame count at 60 frames
 * per second. Both public methods pass through get_branch_timing with an attack or non-attack
 * branch type. Only the BoostHammer form has a non-zero time: 32 frames for ChargeAttack, or about
 * 0.533 seconds. Every other action of that form, and every other form, yields 0.
 */
namespace Geo.Common.GameParameter
{
	public static class BranchTimingData
	{
		private enum BranchType
		{
			Attack,
			NonAttack,
		};
		
		private const int MOTION_FPS = 60;
		private const int BOOST_CHARGE_IGNITION_FRAME = 32;

		/// <summary>
		/// 指定タイプ/武器形態/アクションの分岐時間を取得
		/// </summary>
		/// <param cref="_arms_form"/>
		/// <param cref="_action"/>
		/// <param cref="_index"/>
		/// <returns>単位は秒</returns>
		public static float GetBranchTimingAttackSec(ArmsFormCategory _arms_form, ActionControl.ACTIONS _action, int _index)
		{
			return get_branch_timing(
				BranchTimingData.BranchType.Attack, 
				_arms_form, 
				_action, 
				_index);
		}

		/// <summary>
		/// 指定タイプ/武器形態/アクションの分岐時間を取得
		/// </summary>
		/// <param cref="_arms_form"/>
		/// <param cref="_action"/>
		/// <param cref="_index"/>
		/// <returns>単位は秒</returns>
		public static float GetBranchTimingNonAttackSec(ArmsFormCategory _arms_form, ActionControl.ACTIONS _action, int _index)
		{
			return get_branch_timing(
				BranchTimingData.BranchType.NonAttack, 
				_arms_form, 
				_action, 
				_index);
		}

		private static float get_branch_timing(BranchTimingData.BranchType _branch_type, ArmsFormCategory _arms_form, ActionControl.ACTIONS _action, int _index)
		{
			int frame = 0;
			switch (_arms_form)
			{
			case ArmsFormCategory.BoostHammer:
				if(_action == ActionControl.ACTIONS.ChargeAttack)
				{
					frame = BOOST_CHARGE_IGNITION_FRAME;
				}
				break;
			default:
				return 0f;
			}

			return conver_frame_to_sec(frame);
		}

		/// <summary>
		/// Divides as float, so 32 frames give about 0.533 rather than the 0 that integer division
		/// would produce.
		/// </summary>
		private static float conver_frame_to_sec(int _branch_timing_frame)
		{
			return _branch_timing_frame / (float)MOTION_FPS;
		}
	}
}
