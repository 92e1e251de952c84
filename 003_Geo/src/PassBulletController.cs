/*
 * Holds one pending reservation of a bullet id and a target. When the shot happens, it plays a
 * launch effect attached to the player and clears the reservation. The reservation counts only if
 * the id is positive and the target is a player id; otherwise PlayShotEffect does nothing and
 * leaves it in place.
 */
using UnityEngine;
using Geo.Common;

public class PassBulletController : IPassBulletController {

	private readonly PlayerController player_controller;


	public OperationUnitType OperationUnitType {
		get { return OperationUnitType.PassBulletController; }
	}

	public bool IsPublic {
		get { return true; }
	}

	public void SetReferences() {}

	public PassBulletController( PlayerController _player_controller ) {

		player_controller = _player_controller;

	}


	public bool isReserved {
		get { return reserveAragamiBulletId > 0 && targetObjectId.isPlayerId; }
	}

	public int reserveAragamiBulletId {
		get;
		private set;
	}


	public FieldObjectId targetObjectId {
		get;
		private set;
	}


	public void InitializeReserve() {

		reserveAragamiBulletId = 0;
		targetObjectId = FieldObjectId.InvalidFieldObjectId;

	}

	public void Reserve( int _reserve_aragami_bullet_id, FieldObjectId _target_object_id ) {

		reserveAragamiBulletId = _reserve_aragami_bullet_id;
		targetObjectId = _target_object_id;

	}
		


	public void PlayShotEffect() {

		if ( isReserved == false ) {
			return;
		}

		int effect_id = player_controller.GenerateEffectAttached( "ef_c_passbullet_launch", "CHARA_OFFSET", Vector3.zero, Quaternion.identity );
		SingletonDeletableMonoBehaviour<EffectManager>.Instance.Play( effect_id );

		// Clearing after playing means each reservation shows its effect once.
		InitializeReserve();

	}

}
