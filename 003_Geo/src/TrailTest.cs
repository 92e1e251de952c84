/*
 * Context-menu command that calls EffectManager.GenerateTrailGradation with trail_id, a zero
 * vector and target.
 */
using UnityEngine;

public class TrailTest : MonoBehaviour {
	public Transform target;
	public int trail_id;

	[ContextMenu("TrailTest")]
	public void TrailComposeTest() {
		SingletonDeletableMonoBehaviour<EffectManager>.Instance.GenerateTrailGradation(trail_id, Vector3.zero, target);
	}
}
