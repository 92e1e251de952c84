/*
 * Link-aid controller variant that, while idle, checks each update whether another player is
 * within range and switches the skill panel's link-aid button only when that result changes.
 * Invoking finds a target from the current position, runs the base invocation, freezes movement
 * and queues the link-aid action to send. Ending or a damage interruption queues a cancel action
 * only when the base call returns true. Movement is re-enabled only when the motion finishes
 * without being cancelled.
 */
using UnityEngine;

using Geo.Common;

public class LinkAidControllerOwn : LinkAidControllerBase
{
	public LinkAidControllerOwn(PlayerController _player_controller, MotionNamesBase _motion_names_base)
		: base(_player_controller, _motion_names_base)
	{
	}
	private bool link_aid_button_enable = false;
	public override bool isLinkAidButtonEnable { get { return this.link_aid_button_enable; } }

	public override void Update ()
	{
		// The area check runs only in the None state, so the button keeps its last value while a
		// link aid is in progress.
		if(this.link_aid_state == LinkAidState.None){
			check_linkaid_area_with_change_ui(this.currentPos);
		}
		base.Update ();
	}
	bool check_linkaid_area_with_change_ui(Vector3 _pos)
	{
		bool flg = SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.CheckLinkAidArea(
			this.fieldObjectId, _pos, DistThreshold, true );
		// An unchanged result returns early, so the panel is switched only on transitions rather
		// than every frame.
		if( this.link_aid_button_enable == flg ){
			return this.link_aid_button_enable;
		}
		this.link_aid_button_enable = flg;
		if(flg){
			SingletonMonoBehaviour<GameManager>.Instance.buttonConfig.actionButtons.SwitchSkillPanelLinkAid(true);
		}else{
			SingletonMonoBehaviour<GameManager>.Instance.buttonConfig.actionButtons.SwitchSkillPanelLinkAid(false);
		}
		return flg;
	}

	// **********************************************
	// Methods
	// **********************************************
	#region -------- methods ---------

	public override bool LinkAidInvoke()
	{
		Vector3 targetPos;
		FieldObjectId targetId = SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.FindLinkAidPlayerFromPos( this.fieldObjectId, this.currentPos, out targetPos );
		// The target lookup comes first, so the base invocation is never run when no player is
		// found.
		if (targetId == FieldObjectId.InvalidFieldObjectId)
		{
			return false;
		}
		if( !base.LinkAidInvoke() )
		{
			return false;
		}
		player_controller.SwitchEnableMove(false);
		this.targetObjectId = targetId;
		this.target_pos = targetPos;
		this.player_controller.ReserveSendPlayerAction(ActionControl.ACTIONS.GEO_03_015_LINKAID, 0, false);
		return true;
	}
	public override bool LinkAidEnd()
	{
		bool ret = base.LinkAidEnd ();
		if (ret){
			this.player_controller.ReserveSendPlayerAction(ActionControl.ACTIONS.GEO_03_015_LINKAID_CANCEL, 0, false);
		}			
		return ret;
	}
	public override bool LinkAidEndForDamage()
	{
		bool ret = base.LinkAidEndForDamage ();
		if (ret) {
			this.player_controller.ReserveSendPlayerAction(ActionControl.ACTIONS.GEO_03_015_LINKAID_CANCEL, 0, false);
		}	
		return ret;
	}
	protected override void on_finalize_motion( bool _is_cancel)
	{
		base.on_finalize_motion(_is_cancel);
		if(!_is_cancel){
			player_controller.SwitchEnableMove(true);
		}
	}
	#endregion ------- methods ---------
}
