/*
 * Supplies the per-blade combo limits that ActCtrlInfo is built from, and maps each action to the
 * location where it can be performed.
 */
using UnityEngine;

namespace ActionControl {
	// アクション制御処理で使用する情報を定義するクラス
	public class InitData {
		/// <summary>
		/// Filled per blade by GetUniqueState and copied into ActCtrlInfo's readonly limits.
		/// </summary>
		public int groundComboLimit;	// 地上アクションコンボの数の限度値
		public int airComboLimit;	// 空中アクションコンボの数の限度値
	}

	// アクション制御処理で使用する初期化に必要な情報を作るクラス
	public class ActCtrlInfoUtility {
		// 武器種ごとの情報を定義して取得する
		public static InitData GetUniqueState(BLADE_TYPE _blade_type) {
			// 初期値セット
			InitData ret = new InitData();
			// Scythe, Spear, None and any other kind keep both limits at 0; Long, for example,
			// allows 4 ground and 2 air combo steps.
			switch( _blade_type ) {
			// 武器ごとで変化する情報を変更していく
			case BLADE_TYPE.Buster:
				// コンボ数
				ret.groundComboLimit = 3;
				ret.airComboLimit = 1;
				break;
			case BLADE_TYPE.Hammer:
				ret.groundComboLimit = 3;
				ret.airComboLimit = 1;
				break;
			case BLADE_TYPE.Long:
				ret.groundComboLimit = 4;
				ret.airComboLimit = 2;
				break;
			case BLADE_TYPE.Short:
				ret.groundComboLimit = 5;
				ret.airComboLimit = 3;
				break;
			case BLADE_TYPE.Scythe:
				break;
			case BLADE_TYPE.Spear:
				break;
			case BLADE_TYPE.None:
				break;
			default:
				break;
			}
			return ret;
		}

		/// <summary>
		/// アクション場所を取得する
		/// </summary>
		public static ACTION_LOCATION GetActionLocation(ACTIONS _act_group, BLADE_TYPE _b_type) {
			// Actions not named below keep Grounded. BLADE_UNIQUE is Aerial only for the Buster
			// and stays Grounded for every other blade.
			ACTION_LOCATION location = ACTION_LOCATION.Grounded;
			switch( _act_group ) {
				case ACTIONS.COMBO_ATTACK:
				case ACTIONS.DASH_ATTACK:
				case ACTIONS.STEP_COMBO_ATTACK:
				case ACTIONS.STEP_DASH_ATTACK:
				case ACTIONS.COMBO_EAT:
				case ACTIONS.CHARGE_EAT:
				case ACTIONS.CHARGE_ATTACK:
				case ACTIONS.SHOT_NORMAL:
				case ACTIONS.SHOT_ARAGAMI:
				case ACTIONS.GUNS_UNIQUE:
				case ACTIONS.GROUND_DODGE:
				case ACTIONS.ARMS_CHANGE:
				case ACTIONS.BLADE_SWITCH:
				case ACTIONS.UJCUBE_DODGE:
					location = ACTION_LOCATION.Grounded;
					break;
				case ACTIONS.AIR_COMBO_ATTACK:
				case ACTIONS.AIR_DODGE_KEN:
				case ACTIONS.SHOT_AIR_NORMAL:
					location = ACTION_LOCATION.Aerial;
					break;
				case ACTIONS.GROUND_GUARD:
				case ACTIONS.AIR_GUARD:
				case ACTIONS.AIR_DODGE:
					// Guards and AIR_DODGE are marked as allowed both on the ground and in the
					// air.
					location = ACTION_LOCATION.Both;
					break;
				case ACTIONS.BLADE_UNIQUE:
					switch(_b_type){
						case BLADE_TYPE.Buster:	location = ACTION_LOCATION.Aerial;	break;
					}
					break;
				default:
					break;
			}

			return location;
		}
	}
}
