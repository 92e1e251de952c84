/*
 * Runs a state machine that moves from None to Invoke to Aid and back to None. LinkAidInvoke plays
 * the start motion. LinkAidStart records the target and duration, enters Aid, plays the loop
 * motion and creates a progress bar, and Update then advances RecoveryHpPar each frame. Every
 * ending goes through finish, which plays the end motion, removes the bar, resets the state and
 * target, and calls on_finalize_motion. Motions play only after SetReferences has set puppeteer.
 */
using UnityEngine;

using Geo.Common;

/// <summary>
/// リンクエイド(倒れた味方の介抱)の共通処理. 開始モーション、サーバーからの開始通知で
/// 介抱を進め、制限時間で完了、途中終了ならキャンセルとして終える.
/// </summary>
public abstract class LinkAidControllerBase : ILinkAidController
{
	/// <summary>
	/// 進行状態.
	/// </summary>
	protected enum LinkAidState
	{
		None,		// 何もしていない
		Invoke,		// ボタン入力で開始を要求した
		Aid,		// 介抱中
	}

	/// <summary>
	/// 介抱できる距離(FieldPlayerManager の探索半径と同じ).
	/// </summary>
	protected const float DistThreshold = 300.0f;

	protected PlayerController player_controller;
	protected MotionNamesBase motion_names_base;
	protected LinkAidState link_aid_state = LinkAidState.None;
	protected Vector3 target_pos;

	private IPuppeteer puppeteer;
	private UILinkAidBar link_aid_bar;
	/// <summary>
	/// Length of the current aid in seconds; LinkAidStart only accepts values above zero.
	/// </summary>
	private float max_link_aid_sec;
	private float passed_sec;

	public LinkAidControllerBase( PlayerController _player_controller, MotionNamesBase _motion_names_base )
	{
		player_controller = _player_controller;
		motion_names_base = _motion_names_base;
		targetObjectId = FieldObjectId.InvalidFieldObjectId;
	}

	#region IPlayerOperationUnit

	public OperationUnitType OperationUnitType { get { return OperationUnitType.LinkAidController; } }

	public bool IsPublic { get { return true; } }

	public void SetReferences()
	{
		// Until this runs, puppeteer is null and play_motion does nothing.
		puppeteer = player_controller.GetOperationUnit<IPuppeteer>( OperationUnitType.Puppeteer );
	}

	#endregion

	#region ILinkAidController

	/// <summary>
	/// 介抱の進み具合(0～1). 1 で完了.
	/// </summary>
	public float RecoveryHpPar { get; private set; }

	public abstract bool isLinkAidButtonEnable { get; }

	public bool isStartLinkAid { get { return link_aid_state != LinkAidState.None; } }

	public FieldObjectId targetObjectId { get; protected set; }

	public void Release()
	{
		destroy_bar();
	}

	public virtual void Update()
	{
		if( link_aid_state != LinkAidState.Aid ) {
			return;
		}

		passed_sec += Time.deltaTime;
		// With a 3 s aid, 1.5 s in gives 0.5; the clamp keeps the value at 1 when passed_sec
		// overshoots on the last frame.
		RecoveryHpPar = Mathf.Clamp01( passed_sec / max_link_aid_sec );
		if( null != link_aid_bar ) {
			link_aid_bar.SetRate( RecoveryHpPar );
		}

		// Reaching the time limit calls finish with _is_cancel false, which is the only ending
		// that does so.
		if( max_link_aid_sec <= passed_sec ) {
			finish( false );
		}
	}

	public virtual bool LinkAidInvoke()
	{
		// Starts only from None and only while the player is alive, so a second press during
		// Invoke or Aid is refused.
		if( link_aid_state != LinkAidState.None || player_controller.IsDead ) {
			return false;
		}

		link_aid_state = LinkAidState.Invoke;
		play_motion( MotionNamesBase.TYPE_LINKAID.START, false );
		return true;
	}

	/// <summary>
	/// The current state is not checked here, so this runs from None or Invoke and restarts the
	/// timer if it is already in Aid.
	/// </summary>
	public bool LinkAidStart( FieldObjectId _target_object_id, Vector3 _target_pos, float _max_link_aid_sec )
	{
		// A non-positive duration is rejected, which also keeps the division in Update away from
		// zero.
		if( _max_link_aid_sec <= 0.0f ) {
			return false;
		}

		targetObjectId = _target_object_id;
		target_pos = _target_pos;
		max_link_aid_sec = _max_link_aid_sec;
		passed_sec = 0.0f;
		RecoveryHpPar = 0.0f;
		link_aid_state = LinkAidState.Aid;
		play_motion( MotionNamesBase.TYPE_LINKAID.LOOP, true );

		// A bar is created only when none exists and the manager instance is present, so a
		// restarted aid reuses the existing bar.
		if( null == link_aid_bar && LinkAidBarManager.IsEntityInstance ) {
			link_aid_bar = LinkAidBarManager.Instance.CreateBar();
			if( null != link_aid_bar ) {
				link_aid_bar.SetTarget( player_controller.transform );
			}
		}
		return true;
	}

	public virtual bool LinkAidEnd()
	{
		if( link_aid_state == LinkAidState.None ) {
			return false;
		}
		// Ending from Invoke, as well as from Aid, counts as a cancel.
		finish( true );
		return true;
	}

	public virtual bool LinkAidEndForDamage()
	{
		// Damage ends the aid the same way as LinkAidEnd unless a subclass overrides this method.
		return LinkAidEnd();
	}

	public bool LinkAidCancel( FieldObjectId _target_object_id )
	{
		// Only the aid of the given target is cancelled; a different id leaves the aid running.
		if( link_aid_state == LinkAidState.None || targetObjectId != _target_object_id ) {
			return false;
		}
		finish( true );
		return true;
	}

	#endregion

	/// <summary>
	/// 現在位置.
	/// </summary>
	protected Vector3 currentPos { get { return player_controller.Position; } }

	/// <summary>
	/// 自身のオブジェクトID.
	/// </summary>
	protected FieldObjectId fieldObjectId { get { return player_controller.FieldObjectId; } }

	/// <summary>
	/// 介抱が終わった時(_is_cancel は途中終了).
	/// </summary>
	protected virtual void on_finalize_motion( bool _is_cancel )
	{
	}

	private void finish( bool _is_cancel )
	{
		// The end motion plays even when the aid ends from Invoke, before the loop motion ever
		// started.
		play_motion( MotionNamesBase.TYPE_LINKAID.END, false );
		destroy_bar();
		link_aid_state = LinkAidState.None;
		targetObjectId = FieldObjectId.InvalidFieldObjectId;
		// The hook runs last, so overrides already see the None state and the invalid target id.
		on_finalize_motion( _is_cancel );
	}

	private void play_motion( MotionNamesBase.TYPE_LINKAID _type, bool _is_loop )
	{
		if( null == puppeteer || null == motion_names_base ) {
			return;
		}
		int motion_id = motion_names_base.GetLinkAidMotionId( _type );
		if( _is_loop ) {
			puppeteer.PlayLoopAnimation( motion_id, 1.0f );
		} else {
			puppeteer.PlayAnimation( motion_id, 1.0f );
		}
	}

	private void destroy_bar()
	{
		if( null == link_aid_bar ) {
			return;
		}
		// When the manager is gone, the reference is simply dropped without going through it.
		if( LinkAidBarManager.IsEntityInstance ) {
			LinkAidBarManager.Instance.DestroyLinkAidBar( link_aid_bar );
		}
		link_aid_bar = null;
	}
}
