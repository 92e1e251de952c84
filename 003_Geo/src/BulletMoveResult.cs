/*
 * Carries the position and rotation produced by a simulated bullet move, set together by the
 * constructor.
 */
using UnityEngine;

/**
 * 弾移動のシュミレートの結果
 */
public struct BulletMoveResult {
	//フィールド
	/**
	 * 移動後のポジション
	 */
	public Vector3 position;

	/**
	 * 移動後の回転情報
	 */
	public Quaternion rotation;


	//コンストラクタ
	public BulletMoveResult(Vector3 _position, Quaternion _rotation) {
		position = _position;
		rotation = _rotation;
	}
}
