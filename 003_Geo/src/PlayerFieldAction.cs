/*
 * Plays one field-action motion through the puppeteer operation unit and reports completion
 * through a callback. SetReferences must run first to fetch the puppeteer; without it, PlayMotion
 * finishes at once. After a successful start, Update polls the puppeteer each frame until the
 * motion stops, then sends ActionSuccess followed by MotionEnd. CancelMotion stops early and sends
 * nothing.
 */
using UnityEngine;

/// <summary>
/// フィールド行動(アイテム使用、採取など)のモーションを再生し、終わったら呼び出し元へ通知する.
/// </summary>
public class PlayerFieldAction : IPlayerFieldAction
{
	/// <summary>
	/// モーション終了の通知. 最後まで再生できたら ActionSuccess、続いて MotionEnd が届く.
	/// </summary>
	public delegate void CallbackMotionEnd( PlayerGeneralMotionState _state );

	private PlayerController player_controller;
	private MotionNamesBase motion_names_base;
	private IPuppeteer puppeteer;
	private CallbackMotionEnd callback;
	private int motion_id;

	public PlayerFieldAction( PlayerController _player_controller, MotionNamesBase _motion_names_base )
	{
		player_controller = _player_controller;
		motion_names_base = _motion_names_base;
	}

	public OperationUnitType OperationUnitType { get { return OperationUnitType.PlayerFieldAction; } }

	public bool IsPublic { get { return true; } }

	public void SetReferences()
	{
		puppeteer = player_controller.GetOperationUnit<IPuppeteer>( OperationUnitType.Puppeteer );
	}

	public bool isMotion { get; private set; }

	/// <summary>
	/// 行動のモーションを再生する. 再生するモーションが無い時はその場で完了を通知する.
	/// </summary>
	public void PlayMotion( ActionControl.ACTIONS _action, CallbackMotionEnd _callback )
	{
		// Cancelling first drops any earlier callback without calling it.
		CancelMotion();

		callback = _callback;
		motion_id = motion_names_base.GetFieldActionMotionId( _action );
		// A motion id of 0, a missing puppeteer or a refused animation completes at once, so the
		// callback runs before PlayMotion returns.
		if( 0 == motion_id || null == puppeteer || !puppeteer.PlayAnimation( motion_id, 1.0f ) ) {
			finish();
			return;
		}
		isMotion = true;
	}

	public void Update()
	{
		if( !isMotion ) {
			return;
		}
		if( !puppeteer.IsPlaying( motion_id ) ) {
			finish();
		}
	}

	public void CancelMotion()
	{
		if( !isMotion ) {
			return;
		}
		isMotion = false;
		callback = null;
		// A cancel notifies no one and crossfades back to the default animation.
		puppeteer.PlayDefaultAnimationCrossFade();
	}

	private void finish()
	{
		isMotion = false;
		// The field is cleared before invoking, so a callback that starts another motion keeps its
		// new callback.
		CallbackMotionEnd end_callback = callback;
		callback = null;
		if( null != end_callback ) {
			end_callback( PlayerGeneralMotionState.ActionSuccess );
			end_callback( PlayerGeneralMotionState.MotionEnd );
		}
	}
}
