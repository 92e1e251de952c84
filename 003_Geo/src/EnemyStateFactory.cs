/*
 * Turns an EnemyStateParam into a state task. Spawn, idle-dead and rotation actions get dedicated
 * tasks, and any other action id is passed to StateTaskAction.Create. A null parameter yields
 * null.
 */
using UnityEngine;

internal class EnemyStateFactory {
	public static IEnemyStateTask CreateFromParam( EnemyStateParam _param, EnemyStateHandler _handler ) {

		if( _param == null ) {
			return null;
		}

		IEnemyStateTask ret_state = get_unique_task( _param, _handler );
		if( ret_state != null ) {
			return ret_state;
		}

		ret_state = get_enemy_state_task( _param, _handler );
		if( ret_state != null ) {
			return ret_state;
		}

		return null;
	}

	private static EnemyStateTask get_unique_task( EnemyStateParam _param, EnemyStateHandler _handler ) {
		switch( _param.ActionId ) {
			// 登場タスク
			case Geo.Common.GameParameter.EnemyActionID.SpawnTask:
				return new StateTaskEntry( _handler, _param );
			case Geo.Common.GameParameter.EnemyActionID.IdleDead:
				return new StateTaskDeath( _handler, _param );
			// Invalid falls through to Rotation, so an unset action id still produces a rotate
			// task.
			case Geo.Common.GameParameter.EnemyActionID.Invalid:
			case Geo.Common.GameParameter.EnemyActionID.Rotation:
				return new StateTaskRotateAction( _handler, _param );
		}
		return null;
	}

	private static IEnemyStateTask get_enemy_state_task( EnemyStateParam _param, EnemyStateHandler _handler ) {
		return StateTaskAction.Create( _handler, _param );
	}
}
