using System;
using UnityEngine;

/// <summary>
/// Task that LL-001 is performed a homing of the tail portion
/// And show attack warning of blowing array fire, by swinging the tail toward to the player
/// </summary>
[System.Obsolete]
public class StateTask_LL001_HomingTail : EnemyStateTask
{
	/// <summary>
	/// Enum values double as animation part indices passed to PlayAnimation.
	/// </summary>
	private enum State
	{
		Start,			// Change to targetting state by playing the animation.
		Targetting,		// homing toward player, while an animation plays
		WaitAttack,		// wait state before going back
		GoBack
	}

	private const float targetting_time			= 1.4f;

	private const float attack_wait_time		= 1.8f;
	private const float go_back_time			= 1.0f;

	private State	current_state;

	private EnemyBoneRotator bone_rotator;
	private float animation_elapsed_time;

	private Quaternion target_rotation;


	public StateTask_LL001_HomingTail(EnemyStateHandler _handler, EnemyStateParam _param)
		: base(_handler, _param)
	{
		if(_param == null)
		{
			IsFinish = true;
			return;
		}

		// Assumes this bone exists; the constructor does not check for null.
		Transform tail_bone = _handler.GetEnemyBone("joint_Tail_Dummy");

		bone_rotator = new EnemyBoneRotator(tail_bone);
		
		// current_state is still at its default, Start, so this plays part 0.
		PlayAnimation((int)current_state, false);

		float sub_angle = 0.0f;
		
		// Calculate angle vector to target position.
		Vector3 target_vector	= _param.TargetPosition - tail_bone.position;
		target_vector.y = 0.0f;
		target_vector.Normalize();
		
		Quaternion diff_rotation	= Quaternion.FromToRotation( tail_bone.right, target_vector );
		// Measured from the bone's right axis and negated to suit this bone's orientation.
		sub_angle	= -diff_rotation.eulerAngles.y;
		
		// Target limit angle.
		float THRESHOLD_ANGLE		= 60.0f;
		// Normalised to a signed angle and clamped to 60 degrees either side, so the tail never
		// swings too far.
		sub_angle	= CorrectAngle.WithSign(sub_angle);
		sub_angle	= Mathf.Clamp( sub_angle, -THRESHOLD_ANGLE, THRESHOLD_ANGLE );
		// Applied about z, which is this bone's local swing axis.
		target_rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, sub_angle));
	}

	public override void Run()
	{
		if(bone_rotator == null)
		{
			return;
		}
	
		animation_elapsed_time += Time.deltaTime;
		switch( current_state )
		{
		case State.Start:
			// Start does nothing per frame. Moving on to Targetting happens only in
			// OnAnimationEnd.
			break;
		case State.Targetting:
			bone_rotator.UpdateAnimation(animation_elapsed_time);
			break;
		case State.WaitAttack:
			if(animation_elapsed_time >= attack_wait_time)
			{
				current_state = State.GoBack;
				animation_elapsed_time = 0.0f;
				bone_rotator.SetParameter(target_rotation, Quaternion.identity, go_back_time, InterpolationType.EaseOut);
			}
			break;
		case State.GoBack:
			bone_rotator.UpdateAnimation(animation_elapsed_time);
			break;
		}
	}

	public override void OnAnimationEnd()
	{
		switch (current_state)
		{
		case State.Start:
			current_state = State.Targetting;
			PlayAnimation((int)current_state, false);
			// Eases from rest to the aim over 1.4 seconds, with the timer reset below.
			bone_rotator.SetParameter(Quaternion.identity, target_rotation, targetting_time, InterpolationType.EaseOut);
			animation_elapsed_time = 0.0f;
			break;
		case State.Targetting:
			current_state = State.WaitAttack;
			PlayAnimation((int)current_state, false);
			animation_elapsed_time = 0.0f;
			break;
		case State.GoBack:
			bone_rotator.SetIdentity();
			IsFinish = true;
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Resets the bone so a cancelled action does not leave the tail turned.
	/// </summary>
	public override void OnCancelTask()
	{
		if(bone_rotator != null)
		{
			bone_rotator.SetIdentity();
		}
	}
}
