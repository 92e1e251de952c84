/*
 * One-shot bootstrap: on Awake it makes sure the SysManager singleton is created, then destroys
 * its own GameObject.
 */
using UnityEngine;

internal class SysManagerDummyObj : MonoBehaviour {
	private void Awake() {
		SingletonMonoBehaviour<SysManager>.Instance.Create();
		Object.Destroy(gameObject);
	}
}
