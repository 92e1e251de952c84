/*
 * Reads the root-motion offset of the bone at Move/CHARA_OFFSET/move and turns it into per-call
 * movement for a character. GetDeltaMove returns zero unless the Puppeteer reports a move clip
 * playing. Otherwise it subtracts the last sampled local position and rotates the difference to
 * the root's facing. ResetMoveInfo zeroes both the bone and the stored sample, and a missing bone
 * makes every method return zero.
 */
using UnityEngine;

public class AnimationMoveReceiver {
	private readonly Puppeteer puppeteer;
	private readonly Transform transform_target_root;
	private readonly Transform transform_move;
	private const string OBJECT_NAME_ANIMATION_MOVE = "Move/CHARA_OFFSET/move";

	private Vector3 pos_anim_prev = Vector3.zero;

	public AnimationMoveReceiver(Puppeteer _puppeteer, Transform _transform_target_root) {
		puppeteer = _puppeteer;
		transform_target_root = _transform_target_root;

		transform_move = transform_target_root.FindChild(OBJECT_NAME_ANIMATION_MOVE);
	}

	/**
	 * Animationの差分を取得
	 */
	public Vector3 GetDeltaMove() {
		if(!puppeteer.IsPlayingMove){
			return Vector3.zero;
		}
		Vector3 delta = calc_delta_position();
		return delta;
	}

	/**
	 * モーションからリアルタイムで変化する移動量の取得
	 */
	public Vector3 GetMovePosition() {
		if(null == transform_move) {
			return Vector3.zero;
		}
		return transform_move.localPosition;
	}

	/**
	 * 前回から現在の移動量を見る
	 * @return Vector3 移動した差分
	 */
	private Vector3 calc_delta_position() {
		if(null == transform_move) {
			return Vector3.zero;
		}

		Vector3 delta = Vector3.zero;
		delta = transform_move.localPosition - pos_anim_prev;
		//デフォルトの向きのまま、差分をキャラの向いている方向に反映
		delta = Quaternion.LookRotation(transform_target_root.forward) * delta;
		pos_anim_prev = transform_move.localPosition;
		return delta;
	}

	/**
	 * モーションによる移動量をリセット
	 */
	public void ResetMoveInfo() {
		if(null == transform_move) {
			return;
		}
		transform_move.localPosition = Vector3.zero;
		pos_anim_prev = Vector3.zero;
	}
}
