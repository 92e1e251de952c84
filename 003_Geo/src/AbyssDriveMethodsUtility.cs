/*
 * Chooses the class that runs an abyss drive's update. Six specific drive ids each map to their
 * own method type. Any other id falls back to a type chosen by the base action: ChargeCrush and
 * AerialHeavyAttack get their own common types, and every other action gets the general common
 * type. Because of that fallback, the result is never null.
 */
using System;

using UnityEngine;
using ActionControl;





public static class AbyssDriveMethodsUtility
{
	public static Type GetAbyssDriveUpdateMethodType( AbyssDriveBaseActions _base_action, int _abyss_drive_id )
	{
		Type update_method_type = null;

		switch( _abyss_drive_id ){
		case 110203:
			update_method_type = typeof( AbyssDriveMethod_RideOfDead );
			break;
		case 110602:
			update_method_type = typeof( AbyssDriveMethod_HeadBreakSlash );
			break;
		case 120103:
			update_method_type = typeof( AbyssDriveMethod_PhantomClaw );
			break;
		case 120204:
			update_method_type = typeof( AbyssDriveMethod_HelixOfHell );
			break;
		case 130610:
			update_method_type = typeof( AbyssDriveMethod_GenocideGear );
			break;
		case 130860:
			update_method_type = typeof( AbyssDriveMethod_ImpulseEdgePuppet );
			break;
		}

		// The id table takes priority, and the base action is consulted only when no id matched.
		if( null == update_method_type ){
			switch( _base_action )
			{
			case AbyssDriveBaseActions.ChargeCrush:
				update_method_type = typeof( AbyssDriveMethod_ChargeCrushCommon );
				break;
			case AbyssDriveBaseActions.AerialHeavyAttack:
				update_method_type = typeof( AbyssDriveMethod_AerialHeavyCommon );
				break;
			default:
				update_method_type = typeof( AbyssDriveMethod_Common );
				break;
			}
		}

		return update_method_type;
	}
}
