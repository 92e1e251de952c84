/*
 * Marker effect that points from the player toward a target. Awake generates an effect attached to
 * this transform, keyed to the player's field object id, and plays it. Each LateUpdate moves the
 * object onto the player and turns it toward target_pos on the horizontal plane. Destroy removes
 * only the effect; the owner destroys the game object.
 */
using UnityEngine;

public class OrderReadyNavigator : MonoBehaviour
{
	private int effect_id;

	private Vector3 target_pos;

	private void Awake()
	{
		this.effect_id = SingletonDeletableMonoBehaviour<EffectManager>.Instance.GenerateEffect(
			new EffectManager.GenerateEffectParam(
				Geo.Common.FieldObjectId.CreateFieldObjectIdFromPlayerId(SingletonMonoBehaviour<GameManager>.Instance.playerController.PlayerId),
				"ef_ui_OrderSystemMark",
				this.gameObject.transform, 
				Vector3.zero,
				false,
				1.0f
			)
		);

		this.Play();
	}

	public void LateUpdate()
	{
		// 常に自身をキャラの位置にセット
		this.gameObject.transform.position = SingletonMonoBehaviour<GameManager>.Instance.playerController.transform.position;

		// target_pos is zero until SetTargetPos is called.
		Vector3 r = this.target_pos - this.gameObject.transform.position;
		// Zeroing y keeps the marker level, so a target above or below the player only changes its
		// heading.
		r.y = 0.0f;

		// ワールドの回転を差分の方向に
		this.gameObject.transform.rotation = Quaternion.LookRotation(r);
	}

	public void Destroy()
	{
        SingletonDeletableMonoBehaviour<EffectManager>.Instance.Remove(this.effect_id);
	}

	public void SetTargetPos(Vector3 _pos)
	{
		this.target_pos = _pos;
	}

	public void Play()
	{
        SingletonDeletableMonoBehaviour<EffectManager>.Instance.Play(this.effect_id);
	}

	public void Stop()
	{
        SingletonDeletableMonoBehaviour<EffectManager>.Instance.Stop(this.effect_id);
	}
}
