/*
 * Turns the neck bone toward the target in four steps: the start clip, a 2 s ease-in turn while
 * the targeting clip plays, a fire clip, then a 1.2 s ease-out back to rest. OnAnimationEnd
 * advances the steps. Run feeds elapsed time to the rotator and moves from Fire to GoBack after
 * 2.5 s.
 */
using System;
using UnityEngine;

/// <summary>
/// Task that LL-001 is performed a homing of the neck portion
/// And do an aiming of beam fire by rotating neck portion toward player
/// </summary>
[System.Obsolete]
public class StateTask_LL001_TargetFire : EnemyStateTask
{

	private enum State
	{
		Start,
		Targetting,
		Fire,
		GoBack
	}

	private State current_part;

	private const float animation_target_time							= 2.0f;
	private const float fire_wait_deray									= 2.5f;
	private const float animation_return_time							= 1.2f;

	private EnemyBoneRotator bone_rotator;
	
	private float animation_elapsed_time	 = 0.0f;

	private Quaternion target_rotation;

	public StateTask_LL001_TargetFire(EnemyStateHandler _handler, EnemyStateParam _param)
		: base(_handler, _param)
	{
		if(_param == null)
		{
			IsFinish = true;
			return;
		}
		
		Transform neck_bone = _handler.GetEnemyBone("joint_Neck_Dummy");

		bone_rotator = new EnemyBoneRotator(neck_bone);

		// current_part starts at Start, so part 0 of the action's animation plays first.
		PlayAnimation((int)current_part, false);

		float sub_angle = 0.0f;
		
		// Calculate angle vector to target position.
		Vector3 target_vector	= _param.TargetPosition - neck_bone.position;
		target_vector.y = 0.0f;
		target_vector.Normalize();
		
		// Adjacent angle.
		Quaternion diff_rotation	= Quaternion.FromToRotation( -neck_bone.right, target_vector );
		
		sub_angle	= diff_rotation.eulerAngles.y;
		
		// Target limit angle.
		float THRESHOLD_ANGLE		= 45.0f;
		// The yaw is clamped to 45 degrees either way, e.g. 70 becomes 45.
		sub_angle	= CorrectAngle.WithSign(sub_angle);
		sub_angle	= Mathf.Clamp( sub_angle, -THRESHOLD_ANGLE, THRESHOLD_ANGLE );
		target_rotation = Quaternion.Euler(new Vector3(0.0f, sub_angle, 0.0f));

		bone_rotator.SetIdentity();
	}

	public override void Run()
	{
		if(bone_rotator == null)
		{
			return;
		}

		switch( current_part )
		{
		case State.Targetting:
			bone_rotator.UpdateAnimation(animation_elapsed_time);
			break;
		case State.Fire:
			if(animation_elapsed_time >= fire_wait_deray)
			{
				bone_rotator.SetParameter(target_rotation, Quaternion.identity, animation_return_time, InterpolationType.EaseOut);
				animation_elapsed_time = 0.0f;
				current_part = State.GoBack;
			}
			break;
		case State.GoBack:
			bone_rotator.UpdateAnimation(animation_elapsed_time);
			break;
		}
		
		// Time is added after the switch, so the first frame of each new state sees 0.
		animation_elapsed_time += Time.deltaTime;
	}
	
	public override void OnAnimationEnd()
	{
		switch (current_part)
		{
		case State.Start:
			current_part = State.Targetting;
			PlayAnimation((int)current_part, false);
			bone_rotator.SetParameter(Quaternion.identity, target_rotation, animation_target_time, InterpolationType.EaseIn);
			animation_elapsed_time = 0.0f;
			break;
		case State.Targetting:
			current_part = State.Fire;
			PlayAnimation((int)current_part, false);
			animation_elapsed_time = 0.0f;
			break;
		// If the fire clip ends before the 2.5 s wait is over, the task finishes and the neck
		// rotation is reset without passing through GoBack.
		case State.Fire:
		case State.GoBack:
			IsFinish = true;
			bone_rotator.SetIdentity();
			break;
		default:
			break;
		}
	}

	public override void OnCancelTask()
	{
		if(bone_rotator != null)
		{
			bone_rotator.SetIdentity();
		}
	}
}
