/*
 * Holds one derived projectile as fixed values: the projectile id to spawn, its own priority and
 * its owner's priority, the condition that triggers it, and its position and rotation offsets. The
 * constructor sets every value, turning the six offset floats into one Vector3 and one Quaternion.
 */
using UnityEngine;

// 派生条件、派生位置、派生させたprojectileの情報をまとめたクラス
public class DerivedProjectileItem
{
	public DerivedProjectileItem
	(
		EditProjectilePriority _own, int _derive_projectile_id,
		EditProjectilePriority _owner_priority, EditDeriveCondition _condition,
		float _offset_pos_x, float _offset_pos_y, float _offset_pos_z,
		float _offset_rot_x, float _offset_rot_y, float _offset_rot_z
	)
	{
		this.ownPriority	= _own;
		this.projectileId	= _derive_projectile_id;
		this.ownerPriority	= _owner_priority;
		this.deriveCondition = _condition;
		this.deriveOffestPos = new Vector3( _offset_pos_x, _offset_pos_y, _offset_pos_z );
		// Quaternion.Euler takes degrees and rotates about Z, then X, then Y.
		this.deriveOffsetRotate = Quaternion.Euler( _offset_rot_x, _offset_rot_y, _offset_rot_z );		
	}

	public EditProjectilePriority ownPriority { get; private set; }
	public int projectileId { get; private set; }
	public EditProjectilePriority ownerPriority { get; private set; }
	public EditDeriveCondition deriveCondition { get; private set; }
	public Vector3 deriveOffestPos { get; private set; }
	public Quaternion deriveOffsetRotate { get; private set; }
}
