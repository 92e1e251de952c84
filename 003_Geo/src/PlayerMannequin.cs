/*
 * Drives a standalone player model with its own Puppeteer and ProjectileController. It plays
 * motions by id, applies root motion, and switches the arms between blade and gun forms. The
 * constructor finds the bone root and mesh root by path and builds the bone dictionary.
 * LoadResource passes animation resources to the puppeteer, and isFinishLoadAnimation reports when
 * loading is done. While a motion plays, each UpdateMotion call moves the model by the puppeteer's
 * delta and updates projectiles emitted from the timeline, which carry invalid field object ids
 * and a default attack status.
 */
using System;
using System.Collections.Generic;
using Geo.Common;
using UnityEngine;

public class PlayerMannequin
{
	private const string PATH_CHARA_OFFSET = "Chara/CHARA_OFFSET";

	private const string PathMeshesRoot = "Chara/mesh_Root/";

	private Transform transform_mannequin;

	private Transform mesh_root;

	private Dictionary<string, Transform> dict_bones;

	private Puppeteer puppeteer;

	private ArmsMotion arms_motion;

	private ProjectileController projectile_controller;

	private string playing_name;

	private float motion_length;

	/// <summary>
	/// Defaults to blade when no arms component was found, and any form other than Gun reads as
	/// blade.
	/// </summary>
	public GameParameter.ArmsModeType currentArmsModeType
	{
		get
		{
			if (this.arms_motion == null)
			{
				return GameParameter.ArmsModeType.ArmsModeType_Blade;
			}
			ArmsMotion.ARMS_FORM currentForm = this.arms_motion.currentForm;
			return (currentForm != ArmsMotion.ARMS_FORM.Gun) ? GameParameter.ArmsModeType.ArmsModeType_Blade : GameParameter.ArmsModeType.ArmsModeType_Gun;
		}
	}

	public Transform meshRoot
	{
		get
		{
			return this.mesh_root;
		}
	}

	public PlayerMannequin(Transform _root)
	{
		this.transform_mannequin = _root;
		Transform chara_offset = _root.FindChild("Chara/CHARA_OFFSET");
		this.dict_bones = PlayerControllerUtilities.GenerateBonesDictionary(chara_offset);
		this.puppeteer = _root.gameObject.GetComponentWithAdd<Puppeteer>();
		// The puppeteer is bound to the field object id built from player id 0.
		this.puppeteer.SetControllers(_root.gameObject, FieldObjectId.CreateFieldObjectIdFromPlayerId(0));
		this.projectile_controller = new ProjectileController(_root);
		this.puppeteer.SetEmitProjectileCallback(new CallbackEmitProjectile(this.on_emit_projectile));
		this.mesh_root = _root.FindChild("Chara/mesh_Root/");
	}

	private void on_emit_projectile(int _projectile_id, Vector3 _position, Quaternion _rotation)
	{
		this.projectile_controller.EmitProjectilePlayer(_projectile_id, _position, _rotation, false, FieldObjectId.InvalidFieldObjectId, FieldObjectId.InvalidFieldObjectId, new PlayerAttackStatus(), FieldObjectId.InvalidFieldObjectId);
	}

	public void UpdateMotion()
	{
		if (!this.IsPlayingMotion())
		{
			return;
		}
		// Applies the animation's root movement as a local offset. Reset moves the model back to
		// the origin.
		this.transform_mannequin.localPosition += this.puppeteer.DeltaMove;
		this.projectile_controller.UpdateTransform();
	}

	/// <summary>
	/// Takes the first ArmsMotion found, including under inactive children, and sets it to blade
	/// form. Leaves arms_motion unchanged if none exist.
	/// </summary>
	public void InitArmsParameter()
	{
		ArmsMotion[] componentsInChildren = this.transform_mannequin.GetComponentsInChildren<ArmsMotion>(true);
		if (componentsInChildren == null)
		{
			return;
		}
		if (componentsInChildren.Length <= 0)
		{
			return;
		}
		this.arms_motion = componentsInChildren[0];
		this.arms_motion.ChangeFormDirectly(ArmsMotion.ARMS_FORM.Blade);
	}

	public void ChangeArmsModeType(GameParameter.ArmsModeType _arms_mode_type)
	{
		if (this.arms_motion == null)
		{
			return;
		}
		// Any mode other than gun selects blade.
		ArmsMotion.ARMS_FORM arms_FORM = ArmsMotion.ARMS_FORM.Blade;
		if (_arms_mode_type != GameParameter.ArmsModeType.ArmsModeType_Gun)
		{
			if (_arms_mode_type == GameParameter.ArmsModeType.ArmsModeType_Blade)
			{
				arms_FORM = ArmsMotion.ARMS_FORM.Blade;
			}
		}
		else
		{
			arms_FORM = ArmsMotion.ARMS_FORM.Gun;
		}
		this.arms_motion.ChangeFormDirectly(arms_FORM);
	}

	public void PlayMotion(int _motion_id, float _speed)
	{
		if (this.puppeteer == null)
		{
			return;
		}
		// Stops the previous motion first. motion_length is taken from the clip and decides what
		// IsPlayingMotion returns.
		this.StopMotion();
		this.puppeteer.PlayAnimation(_motion_id, _speed);
		this.motion_length = this.puppeteer.GetAnimationLength(_motion_id);
	}

	/// <summary>
	/// Overrides motion_length with _loop_span, so IsPlayingMotion measures against the span rather
	/// than one clip. For example, a 1 s clip with a span of 5 counts as playing until 5 s have
	/// passed.
	/// </summary>
	public void PlayLoopMotion(int _motion_id, float _speed, float _loop_span)
	{
		this.PlayMotion(_motion_id, _speed);
		this.motion_length = _loop_span;
	}

	public void StopMotion()
	{
		if (this.puppeteer == null)
		{
			return;
		}
		this.puppeteer.StopAnimation();
	}

	/// <summary>
	/// True while the puppeteer's elapsed time is below motion_length.
	/// </summary>
	public bool IsPlayingMotion()
	{
		if (this.puppeteer == null)
		{
			return false;
		}
		float passed_time = this.puppeteer.GetPassedTime();
		return passed_time < this.motion_length;
	}

	public void ChangePlaySpeed(float _speed)
	{
		this.puppeteer.ChangePlaySpeed(_speed);
	}

	public void SetActiveState(bool _state)
	{
		this.transform_mannequin.gameObject.SetActive(_state);
	}

	public void Reset()
	{
		this.StopMotion();
		this.puppeteer.PlayDefaultAnimation();
		this.ClearMemorizedEffect();
		this.InitArmsParameter();
		this.transform_mannequin.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Returns -1 when there is no puppeteer.
	/// </summary>
	public float GetPassedTime()
	{
		if (this.puppeteer == null)
		{
			return -1f;
		}
		return this.puppeteer.GetPassedTime();
	}

	public Transform GetBone(string _bone_name)
	{
		if (!this.dict_bones.ContainsKey(_bone_name))
		{
			return null;
		}
		return this.dict_bones[_bone_name];
	}

	/// <summary>
	/// Copies the bone transforms in the dictionary's value order.
	/// </summary>
	public Transform[] GetBonesArray()
	{
		Transform[] bones = new Transform[this.dict_bones.Values.Count];
		this.dict_bones.Values.CopyTo(bones, 0);
		return bones;
	}

	public void ClearMemorizedEffect()
	{
		this.puppeteer.RemoveMemorizedEffect();
	}

	public void LoadResource(int[] _ids, AnimationNamesPair[] _names, string _path)
	{
		if (_ids == null || _names == null || null == this.puppeteer)
		{
			return;
		}
		this.puppeteer.LoadAnimationResources(_ids, _names, _path);
	}

	public bool isFinishLoadAnimation
	{
		get
		{
			return null != this.puppeteer && this.puppeteer.finishLoadingResoueces;
		}
	}

	/// <summary>
	/// Disables and re-enables every Animation component, including those on inactive objects.
	/// </summary>
	public void RefreshAnimationComponents()
	{
		Animation[] componentsInChildren = this.transform_mannequin.GetComponentsInChildren<Animation>(true);
		foreach (Animation animation in componentsInChildren)
		{
			animation.enabled = false;
			animation.enabled = true;
		}
	}

	public void SetAnimationID(int _id, AnimationNamesPair _animation_name)
	{
		this.puppeteer.SetAnimationID(_id, _animation_name);
	}
}
