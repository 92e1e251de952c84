using UnityEngine;

using Geo.Common.GameParameter;

namespace ActionControl
{
	/// <summary>
	/// コンボ可能時間操作クラス
	/// </summary>
	public class BranchTimings
	{
		/// <summary>
		/// ブレード種類とガン種類を設定する
		/// </summary>
		/// <param name="_blade_type">Blade type.</param>
		/// <param name="_gun_type">Gun type.</param>
		public BranchTimings(BLADE_TYPE _blade_type, GUN_TYPE _gun_type)
		{
			blade_type = _blade_type;
			gun_type = _gun_type;
		}

		/// <summary>
		/// 自クライアントがコンボ予約できる時間を返却する
		/// 現在のアクションで派生する場合のみ算定する
		/// </summary>
		/// <returns>The branch timing attack.</returns>
		/// <param name="_arms_mode">Arms mode.</param>
		/// <param name="_current_action">Current action.</param>
		/// <param name="_next_action">Next action.</param>
		/// <param name="_data_index">Data index.</param>
		public float GetBranchTimingAttack(ArmsModeType _arms_mode, ACTIONS _current_action, ACTIONS _next_action, int _data_index)
		{
			// そもそもコンボできないアクションの場合は、-1を返却する
			if(_current_action == ACTIONS.ACT_NULL)
			{
				// -1 means the action cannot combo; 0 is also possible for an arms mode that is
				// not handled.
				return -1f;
			}
		
			float branch_time = 0f;

			// アームズ種類
			switch(_arms_mode)
			{
			// ブレード種類
			case ArmsModeType.BLADE_ARMS:
				branch_time = Singleton<PlayerBasicActionDataManager>.Instance.GetBranchTime(blade_type, _current_action, _next_action, _data_index);
				break;
				
			// ガン種類
			case ArmsModeType.GUN_ARMS:
				// The gun lookup ignores _data_index.
				branch_time = Singleton<PlayerBasicActionDataManager>.Instance.GetBranchTime(gun_type, _current_action, _next_action);
				break;
				
			default:
				break;
			}

			return branch_time;
		}
		
		/// <summary>
		/// 拡張コンボ可能時間を返却する
		/// </summary>
		public float GetAdvancedBranchTiming(ACTIONS _current_action, int _data_index)
		{
			float branch_time = Singleton<PlayerBasicActionDataManager>.Instance.GetAdvancedBranchTime(blade_type, _current_action, _data_index);

			return branch_time;
		}

		private BLADE_TYPE blade_type;
		private GUN_TYPE gun_type;
	}
}
