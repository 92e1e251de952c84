/*
 * Schedules a looping status motion, such as tired or stun, for a player in two steps.
 * ReserveMotion records the event and disables control. TryExec later starts the animation once no
 * running action, damage, death or non-grounded state blocks it. A new request replaces a reserved
 * or playing event only if its priority is higher, and the displaced request's cancel callback
 * runs. EndMotion and Cancel return to Idle and restore control, plus the idle animation if a
 * motion was playing. CancelReserve only clears a pending reservation. SetReferences must run
 * first.
 */
using System;
using ActionControl;

public class PlayerLoopMotionEventController : IPlayerLoopMotionEventController, IPlayerOperationUnit
{
	public enum Process
	{
		Idle,
		Reserve,
		PlayMotion
	}

	/// <summary>
	/// Indexed by the LoopMotionEvent value. Each priority equals its index, so a higher enum value
	/// outranks a lower one, and values outside the three entries never overwrite.
	/// </summary>
	private static readonly int[] LOOP_MOTION_EVENT_PRIOTITY = new int[]
	{
		0,
		1,
		2
	};

	private readonly PlayerController player_controller;

	private readonly MotionNamesBase motion_name_base;

	private IPuppeteer puppeteer;

	private IActCtrlsManager act_ctrl_manager;

	private IDamageManager damage_manager;

	private IPlayerFieldAction field_action;

	/// <summary>
	/// The event waiting for TryExec. It becomes None once the event starts or is cleared.
	/// </summary>
	private LoopMotionEvent reserve_event;

	private Action reserve_action;

	private Action reserve_cancel;

	private PlayerLoopMotionEventController.Process current_process;

	public LoopMotionEvent currentPlayingEvent { get; private set; }

	public bool isRunLoopEvent
	{
		get
		{
			return this.current_process == PlayerLoopMotionEventController.Process.PlayMotion || this.current_process == PlayerLoopMotionEventController.Process.Reserve;
		}
	}

	public OperationUnitType OperationUnitType
	{
		get
		{
			return OperationUnitType.LoopMotionEvent;
		}
	}

	public bool IsPublic
	{
		get
		{
			return true;
		}
	}

	public PlayerLoopMotionEventController(PlayerController _player_controller, MotionNamesBase _motion_name_base)
	{
		this.player_controller = _player_controller;
		this.motion_name_base = _motion_name_base;
		this.currentPlayingEvent = LoopMotionEvent.None;
	}

	public void SetReferences()
	{
		this.puppeteer = this.player_controller.GetOperationUnit<IPuppeteer>(OperationUnitType.Puppeteer);
		this.act_ctrl_manager = this.player_controller.GetOperationUnit<IActCtrlsManager>(OperationUnitType.ActCtrlsManager);
		this.damage_manager = this.player_controller.GetOperationUnit<IDamageManager>(OperationUnitType.DamageManager);
		this.field_action = this.player_controller.GetOperationUnit<IPlayerFieldAction>(OperationUnitType.PlayerFieldAction);
	}

	/// <summary>
	/// Returns false without changes when the puppeteer is unset or the same event is already
	/// reserved or playing. If the new event does not outrank the current one, it returns false
	/// after running the new _on_cancel. On success, any running field motion is cancelled and
	/// control stays off until the event ends.
	/// </summary>
	public bool ReserveMotion(LoopMotionEvent _event_type, Action _on_start, Action _on_cancel)
	{
		if (this.puppeteer == null)
		{
			return false;
		}
		if (this.current_process != PlayerLoopMotionEventController.Process.Idle)
		{
			// For example, requesting Stun while Stun plays returns false and runs neither
			// callback.
			if (this.currentPlayingEvent == _event_type || this.reserve_event == _event_type)
			{
				return false;
			}
			// While waiting, the comparison is against the reserved event; otherwise it is against
			// the one playing.
			if (PlayerLoopMotionEventController.check_enable_overwrite((this.current_process == PlayerLoopMotionEventController.Process.Reserve) ? this.reserve_event : this.currentPlayingEvent, _event_type))
			{
				// The displaced request's fields are overwritten just below.
				if (this.reserve_cancel != null)
				{
					this.reserve_cancel();
				}
			}
			else
			{
				if (_on_cancel != null)
				{
					_on_cancel();
				}
				return false;
			}
		}
		if (this.field_action.isMotion)
		{
			this.field_action.CancelMotion();
		}
		this.reserve_event = _event_type;
		this.reserve_action = _on_start;
		this.reserve_cancel = _on_cancel;
		this.player_controller.SwitchEnableControl(false);
		this.current_process = PlayerLoopMotionEventController.Process.Reserve;
		return true;
	}

	/// <summary>
	/// Example: a current value of 1 and a new value of 2 give 2 &gt; 1, so the result is true.
	/// Equal priorities never overwrite.
	/// </summary>
	private static bool check_enable_overwrite(LoopMotionEvent _current, LoopMotionEvent _new)
	{
		int current_index = (int)_current;
		int new_index = (int)_new;
		if (current_index < 0 || current_index >= PlayerLoopMotionEventController.LOOP_MOTION_EVENT_PRIOTITY.Length)
		{
			return false;
		}
		if (new_index < 0 || new_index >= PlayerLoopMotionEventController.LOOP_MOTION_EVENT_PRIOTITY.Length)
		{
			return false;
		}
		int current_priority = PlayerLoopMotionEventController.LOOP_MOTION_EVENT_PRIOTITY[current_index];
		int new_priority = PlayerLoopMotionEventController.LOOP_MOTION_EVENT_PRIOTITY[new_index];
		return new_priority > current_priority;
	}

	/// <summary>
	/// Meant to be called repeatedly; it does nothing until the reservation can start. Aim is
	/// cancelled before the event motion becomes the default animation and is cross-faded in.
	/// </summary>
	public void TryExec()
	{
		if (this.current_process != PlayerLoopMotionEventController.Process.Reserve)
		{
			return;
		}
		if (this.reserve_event == LoopMotionEvent.None)
		{
			return;
		}
		if (this.act_ctrl_manager.isActionRunning)
		{
			return;
		}
		if (this.damage_manager.isDamaged || this.damage_manager.isDead)
		{
			return;
		}
		if (this.player_controller.LocationState != PlayerLocationState.Grounded)
		{
			return;
		}
		this.player_controller.CancelAim();
		int event_motion_id = this.get_event_motion_id(this.reserve_event);
		this.puppeteer.SetDefaultAnimationID(event_motion_id);
		this.puppeteer.PlayDefaultAnimationCrossFade();
		this.current_process = PlayerLoopMotionEventController.Process.PlayMotion;
		// The start callback runs after the process switches to PlayMotion, but before
		// currentPlayingEvent is assigned.
		if (this.reserve_action != null)
		{
			this.reserve_action();
		}
		this.currentPlayingEvent = this.reserve_event;
		this.reserve_event = LoopMotionEvent.None;
	}

	/// <summary>
	/// None and any unmapped event give motion id 0.
	/// </summary>
	private int get_event_motion_id(LoopMotionEvent _reserve_event)
	{
		switch (_reserve_event)
		{
		case LoopMotionEvent.None:
			return 0;
		case LoopMotionEvent.Tired:
			return this.motion_name_base.Tired;
		case LoopMotionEvent.Stun:
			return this.motion_name_base.Stun;
		default:
			return 0;
		}
	}

	/// <summary>
	/// From Reserve, only control is restored. From PlayMotion, the idle animation is also made the
	/// default again. All reservation state is cleared in every case, including Idle.
	/// </summary>
	public void EndMotion()
	{
		switch (this.current_process)
		{
		case PlayerLoopMotionEventController.Process.Reserve:
			this.player_controller.SwitchEnableControl(true);
			break;
		case PlayerLoopMotionEventController.Process.PlayMotion:
			this.puppeteer.SetDefaultAnimationID(this.motion_name_base.Idle);
			this.puppeteer.PlayDefaultAnimationCrossFade();
			this.player_controller.SwitchEnableControl(true);
			break;
		}
		this.reserve_action = null;
		this.reserve_cancel = null;
		this.reserve_event = LoopMotionEvent.None;
		this.current_process = PlayerLoopMotionEventController.Process.Idle;
		this.currentPlayingEvent = LoopMotionEvent.None;
	}

	/// <summary>
	/// Runs the stored cancel callback before ending. Has no effect when idle.
	/// </summary>
	public void Cancel()
	{
		if (this.current_process == PlayerLoopMotionEventController.Process.Idle)
		{
			return;
		}
		if (this.reserve_cancel != null)
		{
			this.reserve_cancel();
		}
		this.EndMotion();
	}

	/// <summary>
	/// Clears only a pending reservation. It does not call SwitchEnableControl and leaves a playing
	/// motion untouched.
	/// </summary>
	public void CancelReserve()
	{
		if (this.current_process == PlayerLoopMotionEventController.Process.Reserve)
		{
			this.reserve_action = null;
			if (this.reserve_cancel != null)
			{
				this.reserve_cancel();
			}
			this.reserve_cancel = null;
			this.reserve_event = LoopMotionEvent.None;
			this.current_process = PlayerLoopMotionEventController.Process.Idle;
			this.currentPlayingEvent = LoopMotionEvent.None;
		}
	}
}
